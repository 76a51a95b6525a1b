/*
 * Builds a small engine scene for each test and runs frames by hand. The constructor puts the
 * managers on a boot GameObject, then adds a camera and an EventSystem whose only UI area is
 * 0..200 by 0..100, and finally sends Start. Frame sets the static touches and times, then sends
 * Update and LateUpdate to Boot only. Dispose destroys everything the rig made and resets the
 * static Input fields. Static engine state is shared between tests, so parallel test runs are
 * turned off.
 */
using System;
using System.Collections.Generic;
using DallaVo.Execution;
using DallaVo.NotificationManagement;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace DallaVo.Tests
{
	/// <summary>
	/// Plays the engine as the example does: a boot GameObject with the managers and the
	/// Initialiser, a camera, an EventSystem with UI at 0..200 x 0..100, scenes and frames.
	/// </summary>
	sealed class Rig : IDisposable
	{
		public readonly GameObject Boot = new GameObject("Boot");
		public readonly TouchManager TouchManager;
		readonly List<GameObject> created = new List<GameObject>();

		/// <summary>
		/// addManagers runs after UpdateManager and TouchManager but before Initialiser, so any
		/// extra managers already exist when Initialiser is added and when Start is sent.
		/// </summary>
		public Rig(Action<GameObject> addManagers = null)
		{
			Boot.AddComponent<UpdateManager>();
			TouchManager = Boot.AddComponent<TouchManager>();
			addManagers?.Invoke(Boot);
			Boot.AddComponent<Initialiser>();
			Add("Camera").AddComponent<Camera>();
			// A tap at (50, 50) falls on this UI area, and one at (500, 500) does not.
			Add("EventSystem").AddComponent<EventSystem>().uiRects.Add(new Rect(0, 0, 200, 100));
			Boot.SendMessage("Start");
		}

		public GameObject Add(string name)
		{
			var gameObject = new GameObject(name);
			created.Add(gameObject);
			return gameObject;
		}

		/// <summary>
		/// The returned list fills as notifications of type T are triggered. Call this before the
		/// frames whose notifications it should catch.
		/// </summary>
		public List<T> Hear<T>() where T : INotification
		{
			var heard = new List<T>();
			Boot.Listen<T>(Boot, heard.Add);
			return heard;
		}

		/// <summary>
		/// A 100-pixel box around (x, y) with a TouchableObject linked to a new T, in a loaded scene.
		/// </summary>
		public TouchableObject AddTouchable<T>(float x, float y) where T : UnityBehaviour
		{
			var box = Add("Box");
			var collider = box.AddComponent<Collider>();
			// The stub camera sits at the origin and casts along +z from (x, y) on screen. This
			// box, spanning x-50..x+50 and y-50..y+50, is hit by taps within 50 of its centre. A
			// tap at (300, 300) hits a box at 300; a box at 600 is missed.
			collider.center = new Vector3(x, y, 10);
			collider.size = new Vector3(100, 100, 1);
			var touchable = box.AddComponent<TouchableObject>();
			touchable.linkedBehaviour = box.AddComponent<T>();
			// The scene-loaded notification is how TouchManager learns about the touchable.
			Load(box);
			return touchable;
		}

		public void Load(params GameObject[] roots)
		{
			Boot.Trigger(new NotificationAssetSceneLoaded(new Scene(roots)));
		}

		public void Frame(params Touch[] touches)
		{
			Input.touches = touches;
			// Each frame lasts 1/30 s. Time.time grows by that amount on every frame, and Dispose
			// leaves it as it is.
			Time.deltaTime = Time.unscaledDeltaTime = 1f / 30f;
			Time.time += Time.deltaTime;
			// Update is sent before LateUpdate, as in the engine. FixedUpdate is never sent.
			Boot.SendMessage("Update");
			Boot.SendMessage("LateUpdate");
		}

		public void Tap(float x, float y)
		{
			// A tap is finger 0 beginning in one frame and ending at the same place in the next.
			Frame(Finger(0, TouchPhase.Began, x, y));
			Frame(Finger(0, TouchPhase.Ended, x, y));
		}

		public static Touch Finger(int fingerId, TouchPhase phase, float x, float y, float pressure = 1f)
		{
			return new Touch { fingerId = fingerId, phase = phase, position = new Vector2(x, y), pressure = pressure };
		}

		public void Dispose()
		{
			// Destroyed objects compare equal to null. The stub's static camera and collider lists
			// skip them, so later tests do not see them.
			UnityEngine.Object.Destroy(Boot);
			created.ForEach(UnityEngine.Object.Destroy);
			Input.touches = new Touch[0];
			Input.touchPressureSupported = false;
		}
	}

	/// <summary>
	/// A loaded scene that holds only the given roots.
	/// </summary>
	class Scene : SceneManager.IScene
	{
		public Scene(GameObject[] roots)
		{
			RootGameObjectList = new List<GameObject>(roots);
		}

		public List<GameObject> RootGameObjectList { get; private set; }
	}

	/// <summary>
	/// Counts calls to the plain touch callback.
	/// </summary>
	class Plain : UnityBehaviour, ITouchableBehaviour
	{
		public int touches;

		public void OnTouched()
		{
			touches++;
		}
	}

	/// <summary>
	/// Has both callbacks. The tests expect only the one with data to be called.
	/// </summary>
	class Extended : Plain, ITouchableBehaviourExtended
	{
		public TouchableBehaviourData data;

		public void OnTouched(TouchableBehaviourData data)
		{
			this.data = data;
		}
	}

	/// <summary>
	/// Implements no touch interface, so it can only be reached through notifications.
	/// </summary>
	class Silent : UnityBehaviour
	{
	}

	class SilentChild : Silent
	{
	}

	/// <summary>
	/// Claims pointer 0, which is the finger that every Tap uses.
	/// </summary>
	class Claimer : Manager, IInputHandlerManager
	{
		public bool IsHandlingInput(int pointerId)
		{
			return pointerId == 0;
		}
	}
}
