/*
 * Turns Unity's per-frame touch input into notifications and events. Each Update rebuilds up to
 * five TouchData records and derives counts and flags from their phases. It then raises begin,
 * continue and end events, UI tap notifications, single-tap, swipe and pressure notifications, and
 * two-finger tilt, zoom and rotate data. TouchableObject components found under loaded scenes or
 * registered assets are kept as managed objects, and their layer masks are gathered.
 * CheckForTouchableObjectHit uses those masks to raycast and dispatch to the touchables whose
 * collider was hit.
 */
using System;
using System.Collections.Generic;
using DallaVo.NotificationManagement;
using UnityEngine;
using UnityEngine.EventSystems;

namespace DallaVo
{
	public class TouchManager : Manager
	{
		/// <summary>
		/// This camera is optional; when it is unset or destroyed, the Camera property falls back
		/// to Camera.main.
		/// </summary>
		private Camera rayCamera;

		private InputTiltData tiltData;
		private InputZoomData zoomData;
		private InputRotateData rotateData;
		/// <summary>
		/// These tap-validity flags for the current single touch persist across frames, and each is
		/// set on its touch's Began frame. All three are cleared when a finger is added while more
		/// than one touch is active. The two non-UI flags are also cleared by intentional movement.
		/// validSingleTapObjectAndLift is set only when the begin hit a touchable, and UI contact
		/// also clears it.
		/// </summary>
		private bool validSingleTapAndLift;
		private bool validSingleUiTapAndLift;
		private bool validSingleTapObjectAndLift;
		/// <summary>
		/// This accumulates unscaled seconds while no touch is active and returns to zero on any
		/// active frame.
		/// </summary>
		private float inactivityTime;

		/// <summary>
		/// currentLayerMasks holds the distinct masks of all managed touchables and is rebuilt by
		/// UpdateLayerMasks. checkLayerMasks is a scratch copy that CheckForTouchableObjectHit
		/// iterates, so touchables registered or released from its notifications rebuild a set that
		/// is not being enumerated.
		/// </summary>
		private HashSet<LayerMask> currentLayerMasks;
		private HashSet<LayerMask> checkLayerMasks;

		private const int mouseZoomMultiplier = 100;

		/// <summary>
		/// Touches past the fifth are ignored, because touchesCount is capped here and the slot
		/// arrays hold exactly this many.
		/// </summary>
		public const int maxTouches = 5;
		private int touchesCount;
		private int activeTouchesCount;
		private int persistentTouchesCount;
		private const float doubleTapTimeThreshold = 0.4f;
		/// <summary>
		/// These are true when any counted touch is in Began, or respectively in Ended or Canceled,
		/// this frame. Update uses them to decide which event sets to raise.
		/// </summary>
		private bool touchesAdded;
		private bool touchesRemoved;
		private TouchData[] touches;
		private TouchData[] previousTouches;

		/// <summary>
		/// This threshold is used by TouchData's pressure checks, both for pressure notifications
		/// and for choosing a touchable's pressure phase.
		/// </summary>
		public float pressureThreshold = 2f;

		/// <summary>
		/// This holds slots zero to touchesCount minus one in slot order and is rebuilt every
		/// frame. It is the list handed to the multi-touch notifications and the touch events.
		/// </summary>
		private List<TouchData> nonNullTouches = new List<TouchData>();
		private InputSwipeData swipeData = new InputSwipeData();

		[DebugLogging.Category]
		public static readonly string LogCategory = nameof(TouchManager);


		public event Action<TouchData> OnTouchBegin;
		public event Action<TouchData> OnTouchContinues;
		public event Action<TouchData> OnTouchEnd;

		private Camera Camera
		{
			get
			{
				if (rayCamera == null)
				{
					return Camera.main;
				}

				return rayCamera;
			}
		}

		public Vector2 TouchOffset { get; private set; }

		/// <summary>
		/// This is true only with two or more touches in Moved or Stationary. Otherwise Update
		/// discards the gesture data, so each gesture starts fresh.
		/// </summary>
		bool IsPerformingMultiTouch
		{
			get
			{
				return persistentTouchesCount > 1;
			}
		}

		/// <summary>
		/// The slot arrays and mask sets that Update and the registration methods use are created
		/// here. The listeners register touchables of each loaded scene and release those of each
		/// unloaded one.
		/// </summary>
		protected override void OnInitialise()
		{
			base.OnInitialise();

			this.currentLayerMasks = new HashSet<LayerMask>();
			this.checkLayerMasks = new HashSet<LayerMask>();

			this.touches = new TouchData[maxTouches];
			this.previousTouches = new TouchData[maxTouches];

			this.Listen<NotificationAssetSceneLoaded>(this, AssetSceneLoadedListener);
			this.Listen<NotificationAssetSceneUnloaded>(this, AssetSceneUnloadedListener);

			ResetTouchOffset();
		}

		/// <summary>
		/// Inactive children are included, and the mask set is rebuilt once after the whole
		/// hierarchy is released.
		/// </summary>
		void ReleaseChildTouchableObjects(GameObject parentObject)
		{
			var childTouchables = parentObject.GetComponentsInChildren<TouchableObject>(true);
			foreach (var childTouchable in childTouchables)
			{
				ReleaseManagedObject(childTouchable);
			}

			UpdateLayerMasks();
		}

		/// <summary>
		/// A GameObject or a Component is accepted, using the component's GameObject; any other
		/// Object type is ignored.
		/// </summary>
		public void DeregisterAsset(UnityEngine.Object unityObject)
		{
			if (unityObject is GameObject)
			{
				ReleaseChildTouchableObjects(unityObject as GameObject);
			}

			if (unityObject is Component)
			{
				ReleaseChildTouchableObjects(((Component) unityObject).gameObject);
			}
		}

		void RegisterChildTouchableObjects(GameObject parentObject)
		{
			var childTouchables = parentObject.GetComponentsInChildren<TouchableObject>(true);
			foreach (var childTouchable in childTouchables)
			{
				this.RegisterManagedBehaviour(childTouchable);
			}

			UpdateLayerMasks();
		}

		public void RegisterAsset(UnityEngine.Object unityObject)
		{
			if (unityObject is GameObject)
			{
				RegisterChildTouchableObjects(unityObject as GameObject);
			}

			if (unityObject is Component)
			{
				RegisterChildTouchableObjects(((Component) unityObject).gameObject);
			}
		}

		public void DeregisterScene(SceneManager.IScene scene)
		{
			foreach (var topObject in scene.RootGameObjectList)
			{
				ReleaseChildTouchableObjects(topObject);
			}
		}

		public void RegisterScene(SceneManager.IScene scene)
		{
			foreach (var topObject in scene.RootGameObjectList)
			{
				RegisterChildTouchableObjects(topObject);
			}
		}

		void AssetSceneLoadedListener(NotificationAssetSceneLoaded notification)
		{
			RegisterScene(notification.loadedScene);
		}

		void AssetSceneUnloadedListener(NotificationAssetSceneUnloaded notification)
		{
			DeregisterScene(notification.UnloadedScene);
		}

		void UnregisterTouchableObject(TouchableObject touchableObject)
		{
			ReleaseManagedObject(touchableObject);
			UpdateLayerMasks();
		}

		/// <summary>
		/// Duplicate masks collapse in the set, so three touchables sharing one mask cost a single
		/// raycast per check.
		/// </summary>
		void UpdateLayerMasks()
		{
			IEnumerable<TouchableObject> touchableObjects = this.GetManagedObjects<TouchableObject>();
			currentLayerMasks.Clear();
			foreach (var touchableObject in touchableObjects)
			{
				var mask = touchableObject.TouchLayerMask;
				currentLayerMasks.Add(mask);
			}
		}

		/// <summary>
		/// Reuses the TouchData with the same finger id, so per-finger history carries across
		/// frames. Each one is stored at the slot matching its Unity index. It is looked up in a copy
		/// of last frame's slots, so no finger's data is overwritten when the indices shift. Slots
		/// at or beyond touchesCount keep stale data, so every reader must stop at touchesCount.
		/// </summary>
		void UpdateTouchDetection()
		{
			touchesCount = Mathf.Min(Input.touchCount, maxTouches);
			touches.CopyTo(previousTouches, 0);

			for (var i = touchesCount - 1; i >= 0; --i)
			{
				var unityTouch = Input.touches[i];
				TouchData neonTouch = null;

				// Any counted touch over UI cancels a pending tap-on-object here; the other tap
				// flags are left to Update.
				var isUiTouched = IsUiTouched(unityTouch.fingerId);

				for (var j = 0; j < previousTouches.Length; j++)
				{
					var touch = previousTouches[j];
					if (touch != null && touch.FingerId == unityTouch.fingerId)
					{
						neonTouch = touch;
						break;
					}
				}

				if (isUiTouched)
				{
					validSingleTapObjectAndLift = false;
				}

				if (neonTouch == null)
				{
					neonTouch = new TouchData(unityTouch, TouchOffset, isUiTouched);
				}
				else
				{
					neonTouch.UpdateTouchData(unityTouch, TouchOffset, isUiTouched);
				}

				touches[i] = neonTouch;
			}

			// The counters are rebuilt from scratch each frame. For example, one finger in Began
			// and one in Moved give touchesAdded true and persistentTouchesCount one, so no
			// multi-touch gesture starts yet.
			touchesAdded = false;
			touchesRemoved = false;
			activeTouchesCount = 0;
			persistentTouchesCount = 0;
			nonNullTouches.Clear();

			for (var i = 0; i < touchesCount; i++)
			{
				var touch = touches[i];
				nonNullTouches.Add(touch);
				if (touch != null)
				{
					if (touch.Phase == TouchPhase.Began)
					{
						touchesAdded = true;
					}

					if (touch.Phase == TouchPhase.Ended || touch.Phase == TouchPhase.Canceled)
					{
						touchesRemoved = true;
					}

					if (touch.IsActive)
					{
						activeTouchesCount += 1;
					}

					if (touch.Phase == TouchPhase.Moved || touch.Phase == TouchPhase.Stationary)
					{
						persistentTouchesCount += 1;
					}
				}
			}
		}

		/// <summary>
		/// Registered input handler managers are asked first, and the first that claims the pointer
		/// wins. Otherwise the EventSystem's pointer-over-UI test decides, and with no EventSystem
		/// the answer is false.
		/// </summary>
		private bool IsUiTouched(int pointerId)
		{
			var inputHandlerManagers = Initialiser.GetManagerImplementerList<IInputHandlerManager>();
			if (inputHandlerManagers != null)
			{
				foreach (var inputHandlerManager in inputHandlerManagers)
				{
					if (inputHandlerManager.IsHandlingInput(pointerId))
					{
						return true;
					}
				}
			}

			if (EventSystem.current != null)
			{
				return EventSystem.current.IsPointerOverGameObject(pointerId);
			}

			return false;
		}

		/// <summary>
		/// Raises the action in slot order for each touch whose phase passes the predicate. A null
		/// action, meaning no subscribers, skips the loop.
		/// </summary>
		private void HandleTouchEvent(IEnumerable<TouchData> touches, Predicate<TouchPhase> phasePredicate, Action<TouchData> action)
		{
			if (action != null)
			{
				var i = 0;
				foreach (var touch in touches)
				{
					//Don't process looping past our known total amount of touches or we could suffer
					//from stale TouchData entries from the last batch of touch data computations.
					if (i >= touchesCount)
					{
						break;
					}

					var touchPhase = touch.Phase;
					if (phasePredicate(touchPhase))
					{
						action(touch);
					}

					++i;
				}
			}
		}

		void Update()
		{
			UpdateTouchDetection();

			//Check to see if we've got a valid UI touch event BEFORE processing this frame, as we create a bit of a race condition otherwise
			var hasAlwaysBeenOverUi = false;
			// Whether the frame counts as a UI touch depends only on slot zero, the first counted
			// touch.
			if (nonNullTouches.Count > 0)
			{
				if (touches[0].HasAlwaysBeenOverUi)
				{
					hasAlwaysBeenOverUi = true;
				}
			}

			// The UI-only notifications need exactly one touch. Every phase except Began and Ended
			// counts as continuing.
			if (hasAlwaysBeenOverUi && touchesCount == 1)
			{
				var touch = touches[0];
				if (touch.Phase == TouchPhase.Began)
				{
					this.Trigger(new NotificationFirstTouchBegunOverUi(touch));
				}

				if (touch.Phase != TouchPhase.Began && touch.Phase != TouchPhase.Ended)
				{
					this.Trigger(new NotificationSingleTouchContinuesOverUi(touch));
				}

			}

			// Within a frame, lifts are reported before continuing touches, and continuing touches
			// before new ones.
			if (touchesRemoved)
			{
				var phasePredicate = new Predicate<TouchPhase>((phase) => phase == TouchPhase.Ended || phase == TouchPhase.Canceled);
				this.Trigger(new NotificationTouchedLifted(nonNullTouches));
				HandleTouchEvent(nonNullTouches, phasePredicate, OnTouchEnd);
			}

			if (activeTouchesCount > 0)
			{
				var phasePredicate = new Predicate<TouchPhase>((phase) => phase == TouchPhase.Moved || phase == TouchPhase.Stationary);
				this.Trigger(new NotificationIsTouchingScreen());
				HandleTouchEvent(nonNullTouches, phasePredicate, OnTouchContinues);
			}

			if (activeTouchesCount == 0)
			{
				// The count is sent before it grows, so the first frame with no active touch
				// reports zero.
				this.Trigger(new NotificationNoTouches(inactivityTime));
				inactivityTime += Time.unscaledDeltaTime;
			}
			else
			{
				inactivityTime = 0.0f;
			}

			if (touchesAdded)
			{
				//Only trigger OnTouchBegin when we're processing single, touch or a multi-touch
				if (!hasAlwaysBeenOverUi || activeTouchesCount > 1)
				{
					var phasePredicate = new Predicate<TouchPhase>((phase) => phase == TouchPhase.Began);
					HandleTouchEvent(nonNullTouches, phasePredicate, OnTouchBegin);
				}

				if (activeTouchesCount > 1)
				{
					validSingleTapObjectAndLift = false;
					validSingleUiTapAndLift = false;
					validSingleTapAndLift = false;
				}

				if (activeTouchesCount >= 2)
				{
					this.Trigger(new NotificationAdditionalTouchBegun(nonNullTouches));
				}
			}


			//
			// All other touches
			//
			if (!hasAlwaysBeenOverUi)
			{
				if (activeTouchesCount == 1)
				{
					var touch = touches[0];
					if (touch.HasBeenIntentionallyMovedDuringLifespan)
					{
						validSingleTapObjectAndLift = false;
						validSingleTapAndLift = false;
					}

					if (touch.Phase != TouchPhase.Began && touch.Phase != TouchPhase.Ended)
					{
						var touchableObjectsInfo = CheckForTouchableObjectHit(touch);
						this.Trigger(new NotificationSingleTouchContinues(touch, touchableObjectsInfo));
					}
				}

				if (persistentTouchesCount > 0)
				{
					this.Trigger(new NotificationMultiTouchContinues(nonNullTouches));
				}

				UpdateTiltZoomRotate();
			}

			if (!IsPerformingMultiTouch)
			{
				zoomData = null;
				tiltData = null;
				rotateData = null;
			}

			//
			// Single, non-UI touches
			//
			if (!hasAlwaysBeenOverUi)
			{
				if (touchesCount == 1)
				{
					var touch = touches[0];

					if (touch.Phase == TouchPhase.Began)
					{
						// A new swipe starts with the began position and a zero timer. The timer
						// grows by Time.deltaTime at the end of each single-touch frame.
						swipeData = new InputSwipeData();
						swipeData.touchPositions.Add(touch.Position);
						swipeData.swipeTimer = 0;

						var touchableObjectsInfo = CheckForTouchableObjectHit(touch);

						if (touchableObjectsInfo.hasTouchedObject)
						{
							validSingleTapObjectAndLift = true;
						}
						this.Trigger(new NotificationFirstTouchBegun(touch, touchableObjectsInfo));
						this.Trigger(new NotificationAdditionalTouchBegun(nonNullTouches));

						validSingleTapAndLift = true;
					}

					if (touch.Phase == TouchPhase.Moved && swipeData.swipeTimer < 0.3f)
					{
						swipeData.touchPositions.Add(touch.Position);
					}

					CheckPressureTouch(touch);

					if (touch.Phase == TouchPhase.Ended)
					{
						var touchedObjectsInfo = CheckForTouchableObjectHit(touch);
						if (validSingleTapAndLift && !touch.HasBeenIntentionallyMovedDuringLifespan)
						{
							this.Trigger(new NotificationSingleTouchAndLift(touch, touchedObjectsInfo.hasTouchedObject));
						}

						// Check swipe
						if (swipeData.swipeTimer < 0.30f && swipeData.touchPositions.Count > 1 && Vector2.Distance(swipeData.touchPositions[0], swipeData.touchPositions[1]) > 15.0f)
						{
							this.Trigger(new NotificationInputSwipe(swipeData));
						}
					}

					swipeData.swipeTimer += Time.deltaTime;
				}
			}

			//
			// Single touch over UI
			//
			if (hasAlwaysBeenOverUi)
			{
				HandleSingleUiTouch();
				validSingleTapObjectAndLift = false;
			}
		}

		/// <summary>
		/// Does nothing on devices without pressure support. If a touch both exceeds and releases
		/// in one frame, it is reported as surpassed.
		/// </summary>
		void CheckPressureTouch(TouchData singleTouch)
		{
			if (Input.touchPressureSupported)
			{
				var pressureExceeded = singleTouch.WasPressureExceeded(pressureThreshold);
				var pressureReleased = singleTouch.WasPressureReleased(pressureThreshold);
				if (pressureExceeded || pressureReleased)
				{
					var pressureState = pressureExceeded ? NotificationSinglePressureTouch.Mode.TouchedCapSurpassed : NotificationSinglePressureTouch.Mode.TouchedCapCeded;
					var hitInfo = CheckForTouchableObjectHit(singleTouch);
					//Trigger notification
					this.Trigger(new NotificationSinglePressureTouch(singleTouch, pressureState, hitInfo.hasTouchedObject, pressureThreshold));
				}
			}
		}

		/// <summary>
		/// A UI tap is raised only when the lone touch's Began frame set the flag and the touch was
		/// not intentionally moved before Ended. Frames with more than one touch are ignored here.
		/// </summary>
		void HandleSingleUiTouch()
		{
			if (touchesCount == 1)
			{
				var touch = touches[0];

				switch (touch.Phase)
				{
					case TouchPhase.Began:
					{
						validSingleUiTapAndLift = true;
						break;
					}

					case TouchPhase.Ended:
					{
						if (validSingleUiTapAndLift && !touch.HasBeenIntentionallyMovedDuringLifespan)
						{
							this.Trigger(new NotificationSingleUiTouchAndLift(touch));
							validSingleUiTapAndLift = false;
						}

						break;
					}

					default:
					{
						break;
					}
				}
			}
		}

		/// <summary>
		/// Both scans take the first slots that are not Ended or Canceled, defaulting to slots zero
		/// and one. At least two slots below touchesCount are Moved or Stationary, so both scans
		/// stop before reaching stale slots.
		/// </summary>
		void UpdateTiltZoomRotate()
		{
			if (persistentTouchesCount > 1)
			{
				if (persistentTouchesCount > 1)
				{
					var touchIndex = 0;
					var touchOne = touches[0];
					var touchTwo = touches[1];

					for (; touchIndex < touches.Length; ++touchIndex)
					{
						var touch = touches[touchIndex];
						var phase = touch.Phase;

						if (phase != TouchPhase.Ended && phase != TouchPhase.Canceled)
						{
							touchOne = touch;
							break;
						}
					}

					++touchIndex;

					for (; touchIndex < touches.Length; ++touchIndex)
					{
						var touch = touches[touchIndex];
						var phase = touch.Phase;

						if (phase != TouchPhase.Ended && phase != TouchPhase.Canceled)
						{
							touchTwo = touch;
							break;
						}
					}

					// Each gesture value is created on the first two-finger frame and updated
					// afterwards. Tilt is updated with last frame's zoom and rotate, zoom with the
					// new tilt, and rotate with both new values, so reordering these blocks
					// changes what each one sees.
					if (tiltData == null)
					{
						tiltData = new InputTiltData(touchOne.Position, touchTwo.Position);
					}
					else
					{
							tiltData.UpdateTilt(touchOne.Position, touchTwo.Position, zoomData, rotateData);
					}

					if (zoomData == null)
					{
						zoomData = new InputZoomData(touchOne.Position, touchTwo.Position);
					}
					else
					{
						zoomData.UpdateZoom(touchOne.Position, touchTwo.Position, tiltData, rotateData);
					}

					if (rotateData == null)
					{
						rotateData = new InputRotateData(touchOne.Position, touchTwo.Position);
					}
					else
					{
						rotateData.UpdateRotate(touchOne.Position, touchTwo.Position, tiltData, zoomData);
					}

					if (tiltData != null)
					{
						this.Trigger(new NotificationInputTilt(tiltData));
					}
					this.Trigger(new NotificationInputZoom(zoomData));
					if (rotateData != null)
					{
						this.Trigger(new NotificationInputRotate(rotateData));
					}
				}
			}
			else
			{
				zoomData = null;
				tiltData = null;
				rotateData = null;
			}
		}

		
		/// <summary>
		/// Takes effect from the next frame's UpdateTouchDetection, which passes the offset into
		/// every TouchData.
		/// </summary>
		public void SetTouchOffset(Vector2 offset)
		{
			TouchOffset = offset;
		}

        public void ResetTouchOffset()
		{
			TouchOffset = Vector2.zero;
		}

		public void SetRayCamera(Camera camera)
		{
			rayCamera = camera;
		}

		/// <summary>
		/// A default value has hasTouchedObject false and both lists null. The lists are created
		/// together on the first add, so they keep equal length and matching indices.
		/// </summary>
		public struct TouchedObjectsInfo
		{
			public bool hasTouchedObject;
			public List<TouchableObject> TouchedObjects { get; private set; }
			public List<RaycastHit> TouchedObjectsHitInfo { get; private set; }

			public void AddTouchedTouchableObject(TouchableObject touchableObject, RaycastHit hitInfo)
			{
				if (TouchedObjects == null)
				{
					TouchedObjects = new List<TouchableObject>();
					TouchedObjectsHitInfo = new List<RaycastHit>();
				}

				TouchedObjects.Add(touchableObject);
				TouchedObjectsHitInfo.Add(hitInfo);
			}
		}

		/// <summary>
		/// Casts one ray per distinct mask from the camera through the touch position, with
		/// unlimited distance, and checks every managed touchable against the collider hit. On a
		/// Began frame, a hit touchable gets a touch-down notification; it is dispatched to only if
		/// phase, mode and tap rules pass. With no camera nothing is checked, and
		/// forceMatchingTouchAndLift waives the tap-and-lift rule.
		/// </summary>
		public TouchedObjectsInfo CheckForTouchableObjectHit(TouchData touch, bool forceMatchingTouchAndLift = false)
		{
			var touchedObjectsInfo = new TouchedObjectsInfo();

			checkLayerMasks.Clear();
			checkLayerMasks.UnionWith(currentLayerMasks);

			foreach (var mask in checkLayerMasks)
			{
				if (Camera == null)
				{
					break;
				}

				RaycastHit hit;
				if (!Physics.Raycast(Camera.ScreenPointToRay(touch.Position), out hit, float.PositiveInfinity, mask))
				{
					continue;
				}

				foreach (var touchableObject in this.GetManagedObjects<TouchableObject>())
				{
					var isLinkedToCollider = touchableObject.IsLinkedToCollider(hit.collider);
					var isValidPhase = touchableObject.ValidTouchPhase == touch.Phase;

					var isValidTapAndLift = true;
					// Ended-phase touchables need an unbroken single tap on an object, unless they
					// opt out or the caller forces the match.
					if (touchableObject.ValidTouchPhase == TouchPhase.Ended && !touchableObject.DoesNotRequireSingleTapAndLift && !validSingleTapObjectAndLift && !forceMatchingTouchAndLift)
					{
						isValidTapAndLift = false;
					}

					// Requiring the touchable's own mask keeps it from being processed again under
					// another mask's ray.
					var isMatchingMask = touchableObject.TouchLayerMask.value == mask.value;

					var pressureExceeded = touch.WasPressureExceeded(pressureThreshold);
					var pressureReleased = touch.WasPressureReleased(pressureThreshold);
					var isPressureTouch = pressureExceeded || pressureReleased;

					var isInvalidTouchMode = false;
					// Pressure touches reach only touchables whose mode is not Normal and compare
					// ValidPressureTouchPhase instead of ValidTouchPhase. Other touches skip
					// Pressure-mode touchables.
					if (isPressureTouch)
					{
						if (touchableObject.ValidTouchMode == TouchableObject.TouchMode.Normal)
						{
							isInvalidTouchMode = true;
						}
						else
						{
							var pressureTouchPhase = pressureExceeded ? TouchableObject.PressureTouchPhase.Pressed : TouchableObject.PressureTouchPhase.Released;
							isValidPhase = touchableObject.ValidPressureTouchPhase == pressureTouchPhase;
						}
					}
					else if (touchableObject.ValidTouchMode == TouchableObject.TouchMode.Pressure)
					{
						isInvalidTouchMode = true;
					}

					var linkedBehaviour = touchableObject.LinkedBehaviour;

					if (isLinkedToCollider && isMatchingMask && touch.Phase == TouchPhase.Began)
					{
						INotification touchDownNotification;
						if (touchableObject.CastEventToParentClass)
						{
							touchDownNotification = NotificationTouchDownOnTouchableObject<UnityBehaviour>.CreateNotificationFromParentName(linkedBehaviour, touchableObject.ParentClassName);
						}
						else
						{
							touchDownNotification = NotificationTouchDownOnTouchableObject<UnityBehaviour>.CreateNotification(linkedBehaviour);
						}

						this.Trigger(touchDownNotification);
					}

					if (isLinkedToCollider && isMatchingMask && !isInvalidTouchMode && isValidTapAndLift && isValidPhase)
					{
						var isAwaitingSecondTap = false;
						// With double tap required, a tap at 10.0 s whose last interaction was
						// before 9.6 s only records 10.0 and waits. A tap at 10.3 s gives 9.9,
						// which is not above 10.0, so it is dispatched.
						if (touchableObject.RequiresDoubleTap && Time.time - doubleTapTimeThreshold > touchableObject.LastValidInteractionTime)
						{
							touchableObject.SetLastValidInteractionTime(Time.time);
							isAwaitingSecondTap = true;
						}

						if (!isAwaitingSecondTap)
						{
							var touchableBehaviour = linkedBehaviour as ITouchableBehaviour;
							var extendedTouchableBehaviour = linkedBehaviour as ITouchableBehaviourExtended;

							// An extended behaviour receives the touch, hit and pressure flag, and
							// a plain one gets a bare call. Otherwise a notification goes out,
							// named by the parent class when CastEventToParentClass is set.
							if (linkedBehaviour != null && extendedTouchableBehaviour != null)
							{
								extendedTouchableBehaviour.OnTouched(new TouchableBehaviourData(touch, hit, isPressureTouch));
							}
							else if (linkedBehaviour != null && touchableBehaviour != null)
							{
								touchableBehaviour.OnTouched();
							}
							else
							{
								INotification touchedNotification;
								if (touchableObject.CastEventToParentClass)
								{
									touchedNotification = NotificationTouchableObjectTouched<UnityBehaviour>.CreateNotificationFromParentName(linkedBehaviour, touchableObject.ParentClassName);
								}
								else
								{
									touchedNotification = NotificationTouchableObjectTouched<UnityBehaviour>.CreateNotification(linkedBehaviour);
								}

								this.Trigger(touchedNotification);
							}
						}
					}

					if (isLinkedToCollider && isMatchingMask)
					{
						touchedObjectsInfo.hasTouchedObject = true;
						touchedObjectsInfo.AddTouchedTouchableObject(touchableObject, hit);
					}
				}
			}

			return touchedObjectsInfo;
		}
	}
}
