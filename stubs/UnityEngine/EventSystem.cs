// Plain stand-in for the Unity engine: only what DallaVo, its example and tests call.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
	/// <summary>Knows which screen rectangles are UI.</summary>
	public class EventSystem : MonoBehaviour
	{
		public static EventSystem current { get; private set; }
		public readonly List<Rect> uiRects = new List<Rect>();

		void OnEnable()
		{
			current = this;
		}

		void OnDisable()
		{
			if (current == this)
			{
				current = null;
			}
		}

		public bool IsPointerOverGameObject(int pointerId)
		{
			foreach (Touch t in Input.touches)
			{
				if (t.fingerId == pointerId)
				{
					return uiRects.Exists(r => r.Contains(t.position));
				}
			}
			return false;
		}
	}
}
