/*
 * Runs the TouchManager inside a Rig with touches scripted frame by frame and checks which
 * notifications and behaviour calls result. It covers taps split by the UI area or by an
 * input-handling manager, swipes, finger history, zoom and tilt, and registering touchables on
 * scene load. It also covers dispatch to linked behaviours, double taps, pressure, and the ray
 * camera. Each test disposes its Rig, so objects and static Input do not leak into the next one.
 * The lists from Hear are created before the frames they should catch.
 */
using System.Linq;
using DallaVo.NotificationManagement;
using UnityEngine;
using Xunit;
using static DallaVo.Tests.Rig;

namespace DallaVo.Tests
{
	public class TouchManagerTests
	{
		[Fact]
		public void TapOutsideUiIsATap()
		{
			using (var rig = new Rig())
			{
				var taps = rig.Hear<NotificationSingleTouchAndLift>();
				var uiTaps = rig.Hear<NotificationSingleUiTouchAndLift>();
				// (500, 500) lies outside the 0..200 by 0..100 UI area, and no touchable exists,
				// so there is one plain tap with no object.
				rig.Tap(500, 500);
				Assert.False(Assert.Single(taps).HasTouchedObject);
				Assert.Empty(uiTaps);
			}
		}

		[Fact]
		public void TapOverUiIsAUiTap()
		{
			using (var rig = new Rig())
			{
				var taps = rig.Hear<NotificationSingleTouchAndLift>();
				var uiTaps = rig.Hear<NotificationSingleUiTouchAndLift>();
				// (50, 50) lies inside the UI area, so only the UI tap is heard.
				rig.Tap(50, 50);
				Assert.Single(uiTaps);
				Assert.Empty(taps);
			}
		}

		[Fact]
		public void InputHandlerManagerClaimingAPointerMakesItAUiTouch()
		{
			using (var rig = new Rig(boot => boot.AddComponent<Claimer>()))
			{
				var uiTaps = rig.Hear<NotificationSingleUiTouchAndLift>();
				// (500, 500) is off the UI area, but Claimer takes pointer 0, so the tap still
				// counts as UI.
				rig.Tap(500, 500);
				Assert.Single(uiTaps);
			}
		}

		[Fact]
		public void QuickMoveIsASwipeAndNoTap()
		{
			using (var rig = new Rig())
			{
				var swipes = rig.Hear<NotificationInputSwipe>();
				var taps = rig.Hear<NotificationSingleTouchAndLift>();
				// The finger moves 40 pixels in each frame of 1/30 s. The swipe keeps the
				// positions it passed, and the one at index 1 is the 540 from the Moved frame.
				rig.Frame(Finger(0, TouchPhase.Began, 500, 500));
				rig.Frame(Finger(0, TouchPhase.Moved, 540, 500));
				rig.Frame(Finger(0, TouchPhase.Ended, 580, 500));
				Assert.Equal(540, Assert.Single(swipes).SwipeData.touchPositions[1].x);
				Assert.Empty(taps);
			}
		}

		[Fact]
		public void SecondFingerCancelsTheTap()
		{
			using (var rig = new Rig())
			{
				var taps = rig.Hear<NotificationSingleTouchAndLift>();
				rig.Frame(Finger(0, TouchPhase.Began, 500, 500));
				// Finger 1 starts while finger 0 is still down. Finger 0 then lifts alone, but it
				// has not been a single-finger touch all along, so no tap is heard.
				rig.Frame(Finger(0, TouchPhase.Stationary, 500, 500), Finger(1, TouchPhase.Began, 700, 500));
				rig.Frame(Finger(0, TouchPhase.Stationary, 500, 500), Finger(1, TouchPhase.Ended, 700, 500));
				rig.Frame(Finger(0, TouchPhase.Ended, 500, 500));
				Assert.Empty(taps);
			}
		}

		[Fact]
		public void FingersKeepTheirHistoryWhenALowerFingerLifts()
		{
			using (var rig = new Rig())
			{
				var continues = rig.Hear<NotificationMultiTouchContinues>();
				rig.Frame(Finger(0, TouchPhase.Began, 500, 500), Finger(1, TouchPhase.Began, 700, 500), Finger(2, TouchPhase.Began, 900, 500));
				// Finger 0 lifts in the same frame in which finger 1 moves 60 pixels. In the next
				// frame finger 1 is first in the touches array, and its history must follow its
				// fingerId, not its index.
				rig.Frame(Finger(0, TouchPhase.Ended, 500, 500), Finger(1, TouchPhase.Moved, 760, 500), Finger(2, TouchPhase.Stationary, 900, 500));
				rig.Frame(Finger(1, TouchPhase.Stationary, 760, 500), Finger(2, TouchPhase.Stationary, 900, 500));
				Assert.True(continues.Last().Touches.Single(touch => touch.FingerId == 1).HasBeenIntentionallyMovedDuringLifespan);
			}
		}

		[Fact]
		public void TwoFingersMovingApartZoomWithoutTiltOrRotation()
		{
			using (var rig = new Rig())
			{
				var zooms = rig.Hear<NotificationInputZoom>();
				var tilts = rig.Hear<NotificationInputTilt>();
				var rotations = rig.Hear<NotificationInputRotate>();
				rig.Frame(Finger(0, TouchPhase.Began, 400, 600), Finger(1, TouchPhase.Began, 600, 600));
				for (var step = 1; step <= 3; step++)
				{
					// The gap between the fingers grows from 200 to 220, 240 and 260, while both
					// stay on y = 600, so the angle between them does not change.
					rig.Frame(Finger(0, TouchPhase.Moved, 400 - 10 * step, 600), Finger(1, TouchPhase.Moved, 600 + 10 * step, 600));
				}

				// The asserted 40 is the change from the first moved frame's 220 to the last
				// frame's 260, not from the 200 at Began.
				Assert.Equal(40, zooms.Last().ZoomData.TotalDelta, 3);
				Assert.True(zooms.Last().ZoomData.HasStarted);
				Assert.Equal(0, tilts.Last().TiltData.TotalDelta);
				Assert.Equal(0, rotations.Last().RotateData.TotalDelta, 3);
			}
		}

		[Fact]
		public void FingersMovingUpTogetherTiltAndTiltBlocksZoom()
		{
			using (var rig = new Rig())
			{
				var zooms = rig.Hear<NotificationInputZoom>();
				var tilts = rig.Hear<NotificationInputTilt>();
				rig.Frame(Finger(0, TouchPhase.Began, 400, 600), Finger(1, TouchPhase.Began, 600, 600));
				// The first Moved frame has no motion. The next frame lifts both fingers by 20 and
				// the last by 10 more, while the gap also widens from 200 to 240.
				rig.Frame(Finger(0, TouchPhase.Moved, 400, 600), Finger(1, TouchPhase.Moved, 600, 600));
				rig.Frame(Finger(0, TouchPhase.Moved, 400, 620), Finger(1, TouchPhase.Moved, 600, 620));
				rig.Frame(Finger(0, TouchPhase.Moved, 380, 630), Finger(1, TouchPhase.Moved, 620, 630));
				// Tilt adds up the joint upward motion, 20 plus 10. The widening in the last frame
				// gives no zoom once a tilt is under way.
				Assert.Equal(30, tilts.Last().TiltData.TotalDelta);
				Assert.Equal(0, zooms.Last().ZoomData.TotalDelta);
			}
		}

		[Fact]
		public void LoadedSceneRegistersItsTouchablesAndUnloadingReleasesThem()
		{
			using (var rig = new Rig())
			{
				var root = rig.Add("Root");
				var child = rig.Add("Child");
				// The child is parented before loading, so Load(root) reaches it through the root.
				child.transform.parent = root.transform;
				var rootTouchable = root.AddComponent<TouchableObject>();
				var childTouchable = child.AddComponent<TouchableObject>();
				Assert.Empty(rig.TouchManager.GetManagedObjects<TouchableObject>());
				rig.Load(root);
				// Before Load nothing is managed. After it, the touchables come root first, then
				// child.
				Assert.Equal(new[] { rootTouchable, childTouchable }, rig.TouchManager.GetManagedObjects<TouchableObject>());
				rig.Boot.Trigger(new NotificationAssetSceneUnloaded(new Scene(new[] { root })));
				Assert.Empty(rig.TouchManager.GetManagedObjects<TouchableObject>());
			}
		}

		[Fact]
		public void TapOnTouchableCallsItsBehaviour()
		{
			using (var rig = new Rig())
			{
				var touchable = rig.AddTouchable<Plain>(300, 300);
				var touchDowns = rig.Hear<NotificationTouchDownOnTouchableObject<Plain>>();
				var taps = rig.Hear<NotificationSingleTouchAndLift>();
				// The box and the tap are both at (300, 300), so the ray hits the collider.
				rig.Tap(300, 300);
				Assert.Equal(1, ((Plain) touchable.LinkedBehaviour).touches);
				// The touch-down notification is typed by the linked behaviour's class and carries
				// that behaviour.
				Assert.Same(touchable.LinkedBehaviour, Assert.Single(touchDowns).Behaviour);
				Assert.True(Assert.Single(taps).HasTouchedObject);
			}
		}

		[Fact]
		public void ExtendedBehaviourIsCalledInsteadOfPlainOne()
		{
			using (var rig = new Rig())
			{
				var touchable = rig.AddTouchable<Extended>(300, 300);
				rig.Tap(300, 300);
				var extended = (Extended) touchable.LinkedBehaviour;
				// The plain OnTouched is not called. The data carries the touch position and the
				// collider that was hit.
				Assert.Equal(0, extended.touches);
				Assert.Equal(300, extended.data.Touch.Position.x);
				Assert.Same(touchable.gameObject.GetComponents<Collider>()[0], extended.data.Hit.collider);
			}
		}

		[Fact]
		public void BehaviourWithNoTouchableInterfaceIsNotifiedByItsTypeOrNamedParent()
		{
			using (var rig = new Rig())
			{
				var silent = rig.AddTouchable<Silent>(300, 300);
				// The boxes span 250..350 and 550..650 in x, so each tap hits only one of them.
				var child = rig.AddTouchable<SilentChild>(600, 300);
				child.castEventToParentClass = true;
				child.parentClassName = nameof(Silent);
				var silentTouches = rig.Hear<NotificationTouchableObjectTouched<Silent>>();
				var childTouches = rig.Hear<NotificationTouchableObjectTouched<SilentChild>>();
				rig.Tap(300, 300);
				rig.Tap(600, 300);
				// The child's notification is raised under the parent class named by
				// parentClassName, so both taps arrive as Silent and none as SilentChild.
				Assert.Equal(new[] { silent.LinkedBehaviour, child.LinkedBehaviour }, silentTouches.Select(touch => touch.Behaviour));
				Assert.Empty(childTouches);
			}
		}

		[Fact]
		public void DoubleTapObjectSwallowsTheFirstTap()
		{
			using (var rig = new Rig())
			{
				var touchable = rig.AddTouchable<Plain>(300, 300);
				touchable.requiresDoubleTap = true;
				// The first tap only arms the double tap and calls nothing. The second tap, four
				// frames of 1/30 s later in all, calls the behaviour once.
				rig.Tap(300, 300);
				Assert.Equal(0, ((Plain) touchable.LinkedBehaviour).touches);
				rig.Tap(300, 300);
				Assert.Equal(1, ((Plain) touchable.LinkedBehaviour).touches);
			}
		}

		[Fact]
		public void PressureCrossingNotifiesAndReachesOnlyPressureObjects()
		{
			using (var rig = new Rig())
			{
				Input.touchPressureSupported = true;
				var pressureOnly = rig.AddTouchable<Plain>(300, 300);
				pressureOnly.validTouchMode = TouchableObject.TouchMode.Pressure;
				// A second TouchableObject on the same box accepts only Moved touches. Load is
				// sent again so that TouchManager also learns of it.
				var normalOnly = pressureOnly.gameObject.AddComponent<TouchableObject>();
				normalOnly.linkedBehaviour = pressureOnly.gameObject.AddComponent<Plain>();
				normalOnly.validTouchPhase = TouchPhase.Moved;
				rig.Load(pressureOnly.gameObject);
				var pressures = rig.Hear<NotificationSinglePressureTouch>();

				rig.Frame(Finger(0, TouchPhase.Began, 300, 300));
				// Pressure 3 in a Moved frame reaches the pressure object. The plain object stays
				// at 0 in that frame even though its phase matches.
				rig.Frame(Finger(0, TouchPhase.Moved, 300, 300, 3f));
				Assert.NotEqual(0, ((Plain) pressureOnly.LinkedBehaviour).touches);
				Assert.Equal(0, ((Plain) normalOnly.LinkedBehaviour).touches);
				// The same pressure in the next Moved frame now reaches the plain object, once.
				rig.Frame(Finger(0, TouchPhase.Moved, 300, 300, 3f));
				Assert.Equal(1, ((Plain) normalOnly.LinkedBehaviour).touches);
				rig.Frame(Finger(0, TouchPhase.Moved, 300, 300, 1f));

				var modes = pressures.Select(pressure => pressure.PressureMode);
				// Only two pressure notifications occur: one when pressure first rises to 3 and
				// one when it drops back to 1. The frame that holds 3 raises none.
				Assert.Equal(new[] { NotificationSinglePressureTouch.Mode.TouchedCapSurpassed, NotificationSinglePressureTouch.Mode.TouchedCapCeded }, modes);
				Assert.True(pressures[0].HasTouchedObject);
			}
		}

		[Fact]
		public void DestroyedRayCameraFallsBackToMainCamera()
		{
			using (var rig = new Rig())
			{
				var touchable = rig.AddTouchable<Plain>(300, 300);
				var offCamera = rig.Add("Off").AddComponent<Camera>();
				offCamera.transform.position = new Vector3(1000, 0, 0);
				// The off camera's ray starts at (1300, 300), far from the box spanning 250..350,
				// so the first tap misses.
				rig.TouchManager.SetRayCamera(offCamera);
				rig.Tap(300, 300);
				Assert.Equal(0, ((Plain) touchable.LinkedBehaviour).touches);
				// A destroyed camera compares equal to null. TouchManager then uses Camera.main,
				// the rig's camera at the origin, and the tap hits.
				UnityEngine.Object.Destroy(offCamera);
				rig.Tap(300, 300);
				Assert.Equal(1, ((Plain) touchable.LinkedBehaviour).touches);
			}
		}
	}
}
