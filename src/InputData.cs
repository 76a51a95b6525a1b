using System.Collections.Generic;
using UnityEngine;

namespace DallaVo
{
	/// <summary>
	/// The positions sampled during a single touch and the time since it began.
	/// </summary>
	public class InputSwipeData
	{
		public List<Vector2> touchPositions = new List<Vector2>();
		public float swipeTimer;
	}

	/// <summary>
	/// A two-finger gesture measured from the finger positions it was built from. Delta is the
	/// change since the last update, TotalDelta the change since that baseline; the gesture has
	/// started once TotalDelta passes its threshold. A blocked update reports no change.
	/// </summary>
	public abstract class InputGestureData
	{
		Vector2 previousPositionOne;
		Vector2 previousPositionTwo;

		public float Delta { get; private set; }
		public float TotalDelta { get; private set; }

		public bool HasStarted
		{
			get
			{
				return Mathf.Abs(TotalDelta) > StartThreshold;
			}
		}

		protected abstract float StartThreshold { get; }

		protected InputGestureData(Vector2 positionOne, Vector2 positionTwo)
		{
			previousPositionOne = positionOne;
			previousPositionTwo = positionTwo;
		}

		protected abstract float MeasureChange(Vector2 previousOne, Vector2 previousTwo, Vector2 positionOne, Vector2 positionTwo);

		protected void UpdateGesture(Vector2 positionOne, Vector2 positionTwo, bool isBlocked)
		{
			Delta = isBlocked ? 0f : MeasureChange(previousPositionOne, previousPositionTwo, positionOne, positionTwo);
			TotalDelta += Delta;
			previousPositionOne = positionOne;
			previousPositionTwo = positionTwo;
		}

		protected static bool IsStarted(InputGestureData gesture)
		{
			return gesture != null && gesture.HasStarted;
		}
	}

	/// <summary>
	/// Vertical movement of the fingers' midpoint, counted only in a frame where both fingers moved
	/// the same vertical way. Blocked while zoom or rotate has started.
	/// </summary>
	public class InputTiltData : InputGestureData
	{
		public const float tiltStartThreshold = 10f;

		protected override float StartThreshold { get { return tiltStartThreshold; } }

		public InputTiltData(Vector2 positionOne, Vector2 positionTwo) : base(positionOne, positionTwo)
		{
		}

		public void UpdateTilt(Vector2 positionOne, Vector2 positionTwo, InputZoomData zoomData, InputRotateData rotateData)
		{
			UpdateGesture(positionOne, positionTwo, IsStarted(zoomData) || IsStarted(rotateData));
		}

		protected override float MeasureChange(Vector2 previousOne, Vector2 previousTwo, Vector2 positionOne, Vector2 positionTwo)
		{
			var moveOne = positionOne.y - previousOne.y;
			var moveTwo = positionTwo.y - previousTwo.y;
			return moveOne * moveTwo > 0f ? (moveOne + moveTwo) / 2f : 0f;
		}
	}

	/// <summary>
	/// Change in the distance between the fingers. Blocked while tilt has started.
	/// </summary>
	public class InputZoomData : InputGestureData
	{
		public const float zoomStartThreshold = 10f;

		protected override float StartThreshold { get { return zoomStartThreshold; } }

		public InputZoomData(Vector2 positionOne, Vector2 positionTwo) : base(positionOne, positionTwo)
		{
		}

		public void UpdateZoom(Vector2 positionOne, Vector2 positionTwo, InputTiltData tiltData, InputRotateData rotateData)
		{
			UpdateGesture(positionOne, positionTwo, IsStarted(tiltData));
		}

		protected override float MeasureChange(Vector2 previousOne, Vector2 previousTwo, Vector2 positionOne, Vector2 positionTwo)
		{
			return Vector2.Distance(positionOne, positionTwo) - Vector2.Distance(previousOne, previousTwo);
		}
	}

	/// <summary>
	/// Change in the angle of the line between the fingers, in degrees, signed and wrapped to
	/// ±180. Blocked while tilt has started.
	/// </summary>
	public class InputRotateData : InputGestureData
	{
		public const float rotateStartThreshold = 5f;

		protected override float StartThreshold { get { return rotateStartThreshold; } }

		public InputRotateData(Vector2 positionOne, Vector2 positionTwo) : base(positionOne, positionTwo)
		{
		}

		public void UpdateRotate(Vector2 positionOne, Vector2 positionTwo, InputTiltData tiltData, InputZoomData zoomData)
		{
			UpdateGesture(positionOne, positionTwo, IsStarted(tiltData));
		}

		static float Angle(Vector2 positionOne, Vector2 positionTwo)
		{
			return Mathf.Atan2(positionTwo.y - positionOne.y, positionTwo.x - positionOne.x) * Mathf.Rad2Deg;
		}

		protected override float MeasureChange(Vector2 previousOne, Vector2 previousTwo, Vector2 positionOne, Vector2 positionTwo)
		{
			return Mathf.DeltaAngle(Angle(previousOne, previousTwo), Angle(positionOne, positionTwo));
		}
	}
}
