/*
 * Replays recorded touches through the library without the engine. The library's managers, a
 * camera, an event system with one UI rect and a touchable box are built first, and a printing
 * listener is registered for each touch notification. The scene holding the box is then announced.
 * After that, each non-comment line of the input file becomes one frame's touch array, game time
 * advances by a fixed step, and Update then LateUpdate are sent to the boot object.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DallaVo.Execution;
using DallaVo.NotificationManagement;
using UnityEngine;
using UnityEngine.EventSystems;

namespace DallaVo.Example
{
	/// <summary>
	/// A scene as the engine's scene loading hands it on.
	/// </summary>
	class ExampleScene : SceneManager.IScene
	{
		public List<GameObject> RootGameObjectList { get; } = new List<GameObject>();
	}

	/// <summary>
	/// The behaviour that the touchable box stands for.
	/// </summary>
	class Box : UnityBehaviour, ITouchableBehaviour
	{
		public void OnTouched()
		{
			Program.Print("Box.OnTouched");
		}
	}

	/// <summary>
	/// Plays the Unity engine's part: boots the managers, loads a scene with a touchable box, and
	/// replays a file of frames, one line a frame, each touch as "finger phase x y pressure",
	/// touches separated by ';'. Lines starting with '#' are comments.
	/// </summary>
	static class Program
	{
		/// <summary>
		/// Counts replayed lines, so anything printed before replay shows frame 0 and the first
		/// input line is frame 1.
		/// </summary>
		static int frame;
		/// <summary>
		/// A plain object rather than a Unity object, so NotificationCenter never drops these
		/// callbacks as destroyed.
		/// </summary>
		static readonly object listener = new object();

		public static void Print(string line)
		{
			Console.WriteLine("frame " + frame + ": " + line);
		}

		/// <summary>
		/// Prints the type name without its generic suffix, so
		/// "NotificationTouchableObjectTouched`1" prints as "NotificationTouchableObjectTouched".
		/// </summary>
		static void Print<T>(Func<T, string> describe) where T : INotification
		{
			listener.Listen<T>(listener, notification => Print(typeof(T).Name.Split('`')[0] + " " + describe(notification)));
		}

		static string Describe(Vector2 position)
		{
			return "(" + position.x + ", " + position.y + ")";
		}

		static string Describe(TouchData touch)
		{
			return "finger " + touch.FingerId + " at " + Describe(touch.Position);
		}

		static string Describe(TouchManager.TouchedObjectsInfo info)
		{
			// Returns an empty string when nothing was hit, so the printed line ends after the
			// touch.
			return info.hasTouchedObject ? " hits " + string.Join(", ", info.TouchedObjects.Select(touched => touched.name)) : "";
		}

		static void Main(string[] args)
		{
			var boot = new GameObject("Boot");
			boot.AddComponent<UpdateManager>();
			boot.AddComponent<TouchManager>();
			boot.AddComponent<Initialiser>();
			new GameObject("Camera").AddComponent<Camera>();
			new GameObject("EventSystem").AddComponent<EventSystem>().uiRects.Add(new Rect(0, 0, 200, 100));

			var box = new GameObject("Box");
			var collider = box.AddComponent<Collider>();
			// The box spans 250 to 350 on x and y.
			collider.center = new Vector3(300, 300, 10);
			collider.size = new Vector3(100, 100, 1);
			box.AddComponent<TouchableObject>().linkedBehaviour = box.AddComponent<Box>();

			Print<NotificationFirstTouchBegunOverUi>(notification => Describe(notification.Touch));
			Print<NotificationSingleTouchContinuesOverUi>(notification => Describe(notification.Touch));
			Print<NotificationSingleUiTouchAndLift>(notification => Describe(notification.Touch));
			Print<NotificationFirstTouchBegun>(notification => Describe(notification.Touch) + Describe(notification.TouchedObjectsInfo));
			Print<NotificationSingleTouchContinues>(notification => Describe(notification.Touch) + Describe(notification.TouchedObjectsInfo));
			Print<NotificationSingleTouchAndLift>(notification => Describe(notification.Touch) + (notification.HasTouchedObject ? " on an object" : ""));
			// Trigger looks up listeners by the notification's runtime type. With no parent class
			// name, the notification is closed over the behaviour's own type, Box, so this key
			// matches.
			Print<NotificationTouchDownOnTouchableObject<Box>>(notification => notification.Behaviour.name);
			Print<NotificationTouchableObjectTouched<Box>>(notification => notification.Behaviour.name);
			Print<NotificationAdditionalTouchBegun>(notification => notification.Touches.Count + " touches");
			Print<NotificationMultiTouchContinues>(notification => notification.Touches.Count + " touches");
			Print<NotificationTouchedLifted>(notification => notification.Touches.Count + " touches");
			Print<NotificationIsTouchingScreen>(notification => "");
			Print<NotificationNoTouches>(notification => "for " + notification.InactivityTime + " s");
			Print<NotificationInputSwipe>(notification => string.Join(" ", notification.SwipeData.touchPositions.Select(Describe)));
			Print<NotificationSinglePressureTouch>(notification => Describe(notification.Touch) + " " + notification.PressureMode);
			Print<NotificationInputZoom>(notification => "by " + notification.ZoomData.Delta + ", in all " + notification.ZoomData.TotalDelta);
			Print<NotificationInputRotate>(notification => "by " + notification.RotateData.Delta + ", in all " + notification.RotateData.TotalDelta);
			Print<NotificationInputTilt>(notification => "by " + notification.TiltData.Delta + ", in all " + notification.TiltData.TotalDelta);

			// Listeners are registered before the scene is announced, because Trigger only reaches
			// callbacks already present.
			var scene = new ExampleScene();
			scene.RootGameObjectList.Add(box);
			boot.Trigger(new NotificationAssetSceneLoaded(scene));

			boot.SendMessage("Start");
			Input.touchPressureSupported = true;
			// args[0] is the file path. Comment lines do not advance the frame, and an empty line
			// gives a frame with no touches.
			foreach (var line in File.ReadLines(args[0]).Where(line => !line.StartsWith("#")))
			{
				frame++;
				Input.touches = line.Split(';', StringSplitOptions.RemoveEmptyEntries).Select(ParseTouch).ToArray();
				// A fixed step of 1/30 s for both clocks, so Time.time reaches about 1 s after 30
				// frames.
				Time.deltaTime = Time.unscaledDeltaTime = 1f / 30f;
				Time.time += Time.deltaTime;
				boot.SendMessage("Update");
				boot.SendMessage("LateUpdate");
			}
		}

		/// <summary>
		/// For example, "0 Began 300 300 0.5" gives finger 0, phase Began, position (300, 300) and
		/// pressure 0.5. The phase must match a TouchPhase name exactly, and the numbers use '.' as
		/// the decimal point in any locale.
		/// </summary>
		static Touch ParseTouch(string text)
		{
			var parts = text.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			var touch = new Touch();
			touch.fingerId = int.Parse(parts[0]);
			touch.phase = Enum.Parse<TouchPhase>(parts[1]);
			touch.position = new Vector2(float.Parse(parts[2], CultureInfo.InvariantCulture), float.Parse(parts[3], CultureInfo.InvariantCulture));
			touch.pressure = float.Parse(parts[4], CultureInfo.InvariantCulture);
			return touch;
		}
	}
}
