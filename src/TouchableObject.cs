using UnityEngine;

namespace DallaVo
{
	/// <summary>
	/// Sits on a GameObject with colliders and stands for LinkedBehaviour when TouchManager's rays
	/// hit one of them. A touch is matched against its phase, mode and tap settings.
	/// </summary>
	public class TouchableObject : UnityBehaviour
	{
		public enum TouchMode
		{
			Normal,
			Pressure,
			NormalAndPressure
		}

		public enum PressureTouchPhase
		{
			Pressed,
			Released
		}

		public LayerMask touchLayerMask = 1;
		public TouchPhase validTouchPhase = TouchPhase.Ended;
		public TouchMode validTouchMode = TouchMode.Normal;
		public PressureTouchPhase validPressureTouchPhase = PressureTouchPhase.Pressed;
		public bool doesNotRequireSingleTapAndLift;
		public bool requiresDoubleTap;
		public UnityBehaviour linkedBehaviour;
		public bool castEventToParentClass;
		public string parentClassName;

		public LayerMask TouchLayerMask { get { return touchLayerMask; } }
		public TouchPhase ValidTouchPhase { get { return validTouchPhase; } }
		public TouchMode ValidTouchMode { get { return validTouchMode; } }
		public PressureTouchPhase ValidPressureTouchPhase { get { return validPressureTouchPhase; } }
		public bool DoesNotRequireSingleTapAndLift { get { return doesNotRequireSingleTapAndLift; } }
		public bool RequiresDoubleTap { get { return requiresDoubleTap; } }
		public UnityBehaviour LinkedBehaviour { get { return linkedBehaviour; } }
		public bool CastEventToParentClass { get { return castEventToParentClass; } }
		public string ParentClassName { get { return parentClassName; } }

		/// <summary>
		/// Before any interaction it lies infinitely far in the past, so the first tap of a double
		/// tap is only stamped.
		/// </summary>
		public float LastValidInteractionTime { get; private set; } = float.NegativeInfinity;

		public void SetLastValidInteractionTime(float time)
		{
			LastValidInteractionTime = time;
		}

		/// <summary>
		/// True for a collider on this GameObject or below it.
		/// </summary>
		public bool IsLinkedToCollider(Collider collider)
		{
			for (var parent = collider.transform; parent != null; parent = parent.parent)
			{
				if (parent == transform)
				{
					return true;
				}
			}

			return false;
		}
	}

	/// <summary>
	/// A behaviour that a touch on its TouchableObject calls.
	/// </summary>
	public interface ITouchableBehaviour
	{
		void OnTouched();
	}

	/// <summary>
	/// A behaviour that a touch on its TouchableObject calls with the touch and the hit. Preferred
	/// over ITouchableBehaviour.
	/// </summary>
	public interface ITouchableBehaviourExtended
	{
		void OnTouched(TouchableBehaviourData data);
	}

	/// <summary>
	/// The touch and hit handed to an ITouchableBehaviourExtended.
	/// </summary>
	public class TouchableBehaviourData
	{
		public TouchData Touch { get; private set; }
		public RaycastHit Hit { get; private set; }
		public bool IsPressureTouch { get; private set; }

		public TouchableBehaviourData(TouchData touch, RaycastHit hit, bool isPressureTouch)
		{
			Touch = touch;
			Hit = hit;
			IsPressureTouch = isPressureTouch;
		}
	}
}
