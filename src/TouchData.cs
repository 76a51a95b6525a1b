using UnityEngine;

namespace DallaVo
{
	/// <summary>
	/// One finger's state over its lifespan, from Began to Ended or Canceled. Unity reuses finger
	/// ids, so an update whose phase is Began starts a new lifespan.
	/// </summary>
	public class TouchData
	{
		/// <summary>
		/// Smaller than the 15-pixel swipe distance, so a swipe never also counts as a tap.
		/// </summary>
		public const float intentionalMoveDistance = 10f;

		Vector2 startPosition;
		float previousPressure;
		float pressure;

		public int FingerId { get; private set; }
		public TouchPhase Phase { get; private set; }
		public Vector2 Position { get; private set; }
		public bool HasAlwaysBeenOverUi { get; private set; }
		public bool HasBeenIntentionallyMovedDuringLifespan { get; private set; }

		public bool IsActive
		{
			get
			{
				return Phase != TouchPhase.Ended && Phase != TouchPhase.Canceled;
			}
		}

		public TouchData(Touch touch, Vector2 offset, bool isUiTouched)
		{
			startPosition = touch.position + offset;
			HasAlwaysBeenOverUi = true;
			UpdateTouchData(touch, offset, isUiTouched);
		}

		public void UpdateTouchData(Touch touch, Vector2 offset, bool isUiTouched)
		{
			FingerId = touch.fingerId;
			Phase = touch.phase;
			Position = touch.position + offset;
			previousPressure = pressure;
			pressure = touch.pressure;

			if (Phase == TouchPhase.Began)
			{
				startPosition = Position;
				previousPressure = 0f;
				HasAlwaysBeenOverUi = true;
				HasBeenIntentionallyMovedDuringLifespan = false;
			}

			HasAlwaysBeenOverUi = HasAlwaysBeenOverUi && isUiTouched;
			if (Vector2.Distance(startPosition, Position) > intentionalMoveDistance)
			{
				HasBeenIntentionallyMovedDuringLifespan = true;
			}
		}

		/// <summary>
		/// The pressure crossed the threshold upward between the last update and this one.
		/// </summary>
		public bool WasPressureExceeded(float threshold)
		{
			return previousPressure < threshold && pressure >= threshold;
		}

		/// <summary>
		/// The pressure crossed the threshold downward between the last update and this one.
		/// </summary>
		public bool WasPressureReleased(float threshold)
		{
			return previousPressure >= threshold && pressure < threshold;
		}
	}
}
