using System.Collections.Generic;

namespace DallaVo.NotificationManagement
{
	/// <summary>
	/// A notification about one touch.
	/// </summary>
	public abstract class TouchNotification : INotification
	{
		public TouchData Touch { get; private set; }

		protected TouchNotification(TouchData touch)
		{
			Touch = touch;
		}
	}

	/// <summary>
	/// A notification about one touch and the touchable objects under it.
	/// </summary>
	public abstract class TouchedObjectsNotification : TouchNotification
	{
		public TouchManager.TouchedObjectsInfo TouchedObjectsInfo { get; private set; }

		protected TouchedObjectsNotification(TouchData touch, TouchManager.TouchedObjectsInfo touchedObjectsInfo) : base(touch)
		{
			TouchedObjectsInfo = touchedObjectsInfo;
		}
	}

	/// <summary>
	/// A notification about the frame's touches, copied as they were when it was triggered.
	/// </summary>
	public abstract class TouchesNotification : INotification
	{
		public List<TouchData> Touches { get; private set; }

		protected TouchesNotification(List<TouchData> touches)
		{
			Touches = new List<TouchData>(touches);
		}
	}

	/// <summary>
	/// A single touch began over UI.
	/// </summary>
	public class NotificationFirstTouchBegunOverUi : TouchNotification
	{
		public NotificationFirstTouchBegunOverUi(TouchData touch) : base(touch)
		{
		}
	}

	/// <summary>
	/// A single touch that has always been over UI goes on.
	/// </summary>
	public class NotificationSingleTouchContinuesOverUi : TouchNotification
	{
		public NotificationSingleTouchContinuesOverUi(TouchData touch) : base(touch)
		{
		}
	}

	/// <summary>
	/// A tap on UI.
	/// </summary>
	public class NotificationSingleUiTouchAndLift : TouchNotification
	{
		public NotificationSingleUiTouchAndLift(TouchData touch) : base(touch)
		{
		}
	}

	/// <summary>
	/// One or more fingers lifted.
	/// </summary>
	public class NotificationTouchedLifted : TouchesNotification
	{
		public NotificationTouchedLifted(List<TouchData> touches) : base(touches)
		{
		}
	}

	/// <summary>
	/// At least one finger is on the screen.
	/// </summary>
	public class NotificationIsTouchingScreen : INotification
	{
	}

	/// <summary>
	/// No finger is on the screen; InactivityTime is the idle time before this frame.
	/// </summary>
	public class NotificationNoTouches : INotification
	{
		public float InactivityTime { get; private set; }

		public NotificationNoTouches(float inactivityTime)
		{
			InactivityTime = inactivityTime;
		}
	}

	/// <summary>
	/// A finger began while others are down, or a single touch began.
	/// </summary>
	public class NotificationAdditionalTouchBegun : TouchesNotification
	{
		public NotificationAdditionalTouchBegun(List<TouchData> touches) : base(touches)
		{
		}
	}

	/// <summary>
	/// Fingers that were already down go on.
	/// </summary>
	public class NotificationMultiTouchContinues : TouchesNotification
	{
		public NotificationMultiTouchContinues(List<TouchData> touches) : base(touches)
		{
		}
	}

	/// <summary>
	/// A single touch began outside UI.
	/// </summary>
	public class NotificationFirstTouchBegun : TouchedObjectsNotification
	{
		public NotificationFirstTouchBegun(TouchData touch, TouchManager.TouchedObjectsInfo touchedObjectsInfo) : base(touch, touchedObjectsInfo)
		{
		}
	}

	/// <summary>
	/// A single touch outside UI goes on.
	/// </summary>
	public class NotificationSingleTouchContinues : TouchedObjectsNotification
	{
		public NotificationSingleTouchContinues(TouchData touch, TouchManager.TouchedObjectsInfo touchedObjectsInfo) : base(touch, touchedObjectsInfo)
		{
		}
	}

	/// <summary>
	/// A tap outside UI.
	/// </summary>
	public class NotificationSingleTouchAndLift : TouchNotification
	{
		public bool HasTouchedObject { get; private set; }

		public NotificationSingleTouchAndLift(TouchData touch, bool hasTouchedObject) : base(touch)
		{
			HasTouchedObject = hasTouchedObject;
		}
	}

	/// <summary>
	/// A quick swipe of a single touch.
	/// </summary>
	public class NotificationInputSwipe : INotification
	{
		public InputSwipeData SwipeData { get; private set; }

		public NotificationInputSwipe(InputSwipeData swipeData)
		{
			SwipeData = swipeData;
		}
	}

	/// <summary>
	/// A single touch's pressure crossed the threshold.
	/// </summary>
	public class NotificationSinglePressureTouch : TouchNotification
	{
		public enum Mode
		{
			TouchedCapSurpassed,
			TouchedCapCeded
		}

		public Mode PressureMode { get; private set; }
		public bool HasTouchedObject { get; private set; }
		public float PressureThreshold { get; private set; }

		public NotificationSinglePressureTouch(TouchData touch, Mode pressureMode, bool hasTouchedObject, float pressureThreshold) : base(touch)
		{
			PressureMode = pressureMode;
			HasTouchedObject = hasTouchedObject;
			PressureThreshold = pressureThreshold;
		}
	}

	/// <summary>
	/// The two-finger tilt was updated.
	/// </summary>
	public class NotificationInputTilt : INotification
	{
		public InputTiltData TiltData { get; private set; }

		public NotificationInputTilt(InputTiltData tiltData)
		{
			TiltData = tiltData;
		}
	}

	/// <summary>
	/// The two-finger zoom was updated.
	/// </summary>
	public class NotificationInputZoom : INotification
	{
		public InputZoomData ZoomData { get; private set; }

		public NotificationInputZoom(InputZoomData zoomData)
		{
			ZoomData = zoomData;
		}
	}

	/// <summary>
	/// The two-finger rotation was updated.
	/// </summary>
	public class NotificationInputRotate : INotification
	{
		public InputRotateData RotateData { get; private set; }

		public NotificationInputRotate(InputRotateData rotateData)
		{
			RotateData = rotateData;
		}
	}
}
