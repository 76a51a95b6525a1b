// Plain stand-in for the Unity engine: only what DallaVo, its example and tests call.
namespace UnityEngine
{
	/// <summary>Touch input, set by the host.</summary>
	public static class Input
	{
		public static Touch[] touches = new Touch[0];
		public static int touchCount => touches.Length;
		public static bool touchPressureSupported;
	}

	/// <summary>One finger on the screen.</summary>
	public struct Touch
	{
		public int fingerId;
		public TouchPhase phase;
		public Vector2 position;
		public float pressure;
	}

	/// <summary>Stage of a touch.</summary>
	public enum TouchPhase
	{
		Began,
		Moved,
		Stationary,
		Ended,
		Canceled
	}

	/// <summary>Frame times, set by the host.</summary>
	public static class Time
	{
		public static float time, deltaTime, unscaledDeltaTime;
	}

	/// <summary>The host always plays; there is no editor here.</summary>
	public static class Application
	{
		public static bool isPlaying = true;
	}
}
