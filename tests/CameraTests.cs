/*
 * Feeds CameraController mouse, wheel and touch input through the Input stub one frame at a time.
 * After each gesture, Play lets the camera settle, then the test checks its position and
 * orthographic size. Build loads scene 0, builds the camera over a plane inside Engine.Build, and
 * sets the controller's private fields by reflection. Each expected value follows from
 * UnitsPerPixel or from the zoom range.
 */
using System.Reflection;
using GlobalExtentions;
using Isometric;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Tests
{
    /// <summary>
    /// J8: CameraController in a scene as the host builds it: a top-down camera at (0, 10, 0) over
    /// a 20 x 20 plane, default size 8 in the range 5..10. A pixel moves the camera
    /// 16 / 1920 * 10 (sensitivity) units.
    /// </summary>
    public class CameraTests : EngineTest
    {
        /// <summary>
        /// Works out to about 0.0833 units a pixel, so a 60 px drag moves the camera 5 units and 36
        /// px moves it 3.
        /// </summary>
        const float UnitsPerPixel = 16f / 1920f * 10f;

        static void Frame() => Engine.Frame(1f / 60f);

        static Touch Finger(int id, float x, float y, TouchPhase phase = TouchPhase.Moved) =>
            new Touch { fingerId = id, position = new Vector2(x, y), phase = phase };

        static void Wheel(float value)
        {
            // The axis is cleared after one frame so only that frame sees the scroll.
            Input.SetAxis("Mouse ScrollWheel", value);
            Frame();
            Input.SetAxis("Mouse ScrollWheel", 0f);
        }

        /// <summary>
        /// Press for one frame, release for one frame. Two Clicks in a row make the double click
        /// that resets zoom.
        /// </summary>
        static void Click()
        {
            Input.SetMouseButton(0, true);
            Frame();
            Input.SetMouseButton(0, false);
            Frame();
        }

        static void Tap(float x, float y)
        {
            // A touch begins for one frame and then all touches end; two Taps in a row make a
            // double tap.
            Input.SetTouches(Finger(0, x, y, TouchPhase.Began));
            Frame();
            Input.SetTouches();
            Frame();
        }

        /// <summary>Presses at the screen centre, moves by (dx, dy) in steps of a frame, releases.</summary>
        static void MouseDrag(float dx, float dy, int steps = 10)
        {
            Input.mousePosition = new Vector3(540, 960);
            Input.SetMouseButton(0, true);
            Frame();
            for (int i = 1; i <= steps; i++)
            {
                // Step i of steps lies at i/steps of the offset, so the last frame lands exactly
                // on it: -60 in 10 steps moves 6 px a frame.
                Input.mousePosition = new Vector3(540 + dx * i / steps, 960 + dy * i / steps);
                Frame();
            }
            Input.SetMouseButton(0, false);
            Frame();
        }

        static CameraController Build(bool lockXAxis = false)
        {
            Engine.RegisterScene(0, "main", () => { });
            Engine.LoadScene(0);
            CameraController controller = null;
            Engine.Build(() =>
            {
                new GameObject("EventSystem", typeof(EventSystem));
                var plane = new GameObject("plane").AddComponent<MeshFilter>();
                // A 20 x 20 box centred on the origin puts the plane's edges at ±10 on x and z,
                // where DragStopsAtPlaneBounds expects the camera to stop.
                plane.mesh = new Mesh { bounds = new Bounds(Vector3.zero, new Vector3(20, 0, 20)) };
                var uiCamera = new GameObject("ui camera").AddComponent<Camera>();
                var go = new GameObject("camera") { tag = "MainCamera" };
                go.transform.position = new Vector3(0, 10, 0);
                // Looking straight down, so the camera pans on x and z while AssertAt expects y to
                // stay at 10.
                go.transform.rotation = Quaternion.Euler(90, 0, 0);
                controller = go.AddComponent<CameraController>();
                Set(controller, "_Plane", plane);
                Set(controller, "m_UICamera", uiCamera);
                Set(controller, "lockXAxisOnMinZoom", lockXAxis);
            });
            return controller;
        }

        static void Set(object target, string field, object value) =>
            target.GetType().GetField(field, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

        static void AssertAt(CameraController controller, float x, float z)
        {
            var position = controller.Camera.transform.position;
            Assert.Equal(x, position.x, 2);
            Assert.Equal(10f, position.y, 2);
            Assert.Equal(z, position.z, 2);
        }

        [Fact]
        public void MouseDragPansWheelZoomsDoubleClickResets()
        {
            // The mouse tests set isEditor; the touch test keeps the false that EngineTest sets.
            Application.isEditor = true;
            var controller = Build();
            Assert.Same(controller, CameraController.Instance);

            // The world follows the pointer: moving it left and down moves the camera right and up.
            MouseDrag(-60, -36);
            Play(3);
            // 60 px left and 36 px down move the camera +5 on x and +3 on z.
            AssertAt(controller, 60 * UnitsPerPixel, 36 * UnitsPerPixel);

            Wheel(0.1f);
            Play(3);
            // A wheel value of 0.1 is expected to raise the size from 8 to 9, and a double click
            // to bring it back to 8.
            Assert.Equal(9f, controller.Camera.orthographicSize, 2);

            Click();
            Click();
            Play(3);
            Assert.Equal(8f, controller.Camera.orthographicSize, 2);
        }

        [Fact]
        public void TouchDragPansPinchZoomsDoubleTapResets()
        {
            var controller = Build();

            Input.SetTouches(Finger(0, 540, 960, TouchPhase.Began));
            Frame();
            // Ten frames of (-6, -3) px drag 60 by 30 px, which comes to 5 and 2.5 units.
            for (int i = 1; i <= 10; i++)
            {
                Input.SetTouches(Finger(0, 540 - 6 * i, 960 - 3 * i));
                Frame();
            }
            Input.SetTouches();
            Play(3);
            AssertAt(controller, 60 * UnitsPerPixel, 30 * UnitsPerPixel);

            // Spreading from 100 to 388 px apart: 288 / 1920 screen heights, times 10, zooms in by 1.5;
            // pinching from 392 to 200 px zooms out by 1.
            Input.SetTouches(Finger(0, 500, 960, TouchPhase.Began));
            Frame();
            // The second finger begins while the first holds still, so the pinch starts from 100
            // px apart. Eight frames of 18 px per side give 388.
            Input.SetTouches(Finger(0, 500, 960, TouchPhase.Stationary), Finger(1, 600, 960, TouchPhase.Began));
            Frame();
            for (int i = 1; i <= 8; i++)
            {
                Input.SetTouches(Finger(0, 500 - 18 * i, 960), Finger(1, 600 + 18 * i, 960));
                Frame();
            }
            Input.SetTouches();
            Play(3);
            Assert.Equal(6.5f, controller.Camera.orthographicSize, 2);

            Input.SetTouches(Finger(0, 400, 960, TouchPhase.Began), Finger(1, 792, 960, TouchPhase.Began));
            Frame();
            // Both fingers move 96 px inward in one frame: 392 becomes 200, a 192 px pinch.
            Input.SetTouches(Finger(0, 496, 960), Finger(1, 696, 960));
            Frame();
            Input.SetTouches();
            Play(3);
            Assert.Equal(7.5f, controller.Camera.orthographicSize, 2);
            // Pinching changes only the size; the position from the drag is unchanged.
            AssertAt(controller, 60 * UnitsPerPixel, 30 * UnitsPerPixel);

            Tap(300, 300);
            Tap(300, 300);
            Play(3);
            Assert.Equal(8f, controller.Camera.orthographicSize, 2);
        }

        [Fact]
        public void ZoomStaysInRangeAndSetZoomRangeNarrowsIt()
        {
            Application.isEditor = true;
            var controller = Build();

            // A wheel value of 1 would move the size 10, but it stops at the range end of 10, and
            // -1 stops at 5.
            Wheel(1f);
            Play(3);
            Assert.Equal(10f, controller.Camera.orthographicSize, 2);
            Wheel(-1f);
            Play(3);
            Assert.Equal(5f, controller.Camera.orthographicSize, 2);

            controller.SetZoomRange(new Range(6f, 7f));
            Play(3);
            Wheel(1f);
            Play(3);
            // With the range narrowed to 6..7, the wheel now stops at 7, and a zoom action asked
            // for 2 ends at 6.
            Assert.Equal(7f, controller.Camera.orthographicSize, 2);
            controller.GetZoomAction(2f).Play();
            Play(4);
            Assert.Equal(6f, controller.Camera.orthographicSize, 2);
        }

        [Fact]
        public void DragStopsAtPlaneBounds()
        {
            Application.isEditor = true;
            var controller = Build();

            // 600 px asks for a 50 unit move, but the camera stops at the plane edge of 10. The
            // return drag of 1200 px stops at -10.
            MouseDrag(-600, -600, 30);
            Play(5);
            AssertAt(controller, 10f, 10f);

            MouseDrag(1200, 1200, 60);
            Play(5);
            AssertAt(controller, -10f, -10f);
        }

        [Fact]
        public void DragKeepsXWhenLockedAtDefaultZoom()
        {
            Application.isEditor = true;
            var controller = Build(lockXAxis: true);
            // The camera is moved to x = 3 first, so a locked x shows as staying at 3 while z
            // still moves 3 units.
            controller.SetTargetPosition(new Vector2(3, 0));
            Play(3);

            MouseDrag(-60, -36);
            Play(3);
            AssertAt(controller, 3f, 36 * UnitsPerPixel);
        }

        [Fact]
        public void TweensReachTargetsAndStopEndsInput()
        {
            var controller = Build();

            // GetMoveAction flips z, as its code does.
            controller.GetMoveAction(new Vector3(3, 0, -4), 1f).Play();
            Play(0.5f);
            // Halfway through the 1 s tween, the target x lies between the start and the end.
            Assert.InRange(controller.UserInputModule.TargetPosition.x, 0.5f, 2.5f);
            Play(3);
            AssertAt(controller, 3f, 4f);

            controller.GetZoomAction(6f).Play();
            Play(3);
            Assert.Equal(6f, controller.Camera.orthographicSize, 2);

            controller.SetTargetPosition(new Vector2(-2, 1));
            Play(3);
            AssertAt(controller, -2f, 1f);

            // While stopped, a double tap leaves the size at 6. After Play, the same taps reset it
            // to 8.
            controller.Stop();
            Tap(300, 300);
            Tap(300, 300);
            Play(1);
            Assert.Equal(6f, controller.Camera.orthographicSize, 2);

            controller.Play();
            Tap(300, 300);
            Tap(300, 300);
            Play(3);
            Assert.Equal(8f, controller.Camera.orthographicSize, 2);
        }
    }
}
