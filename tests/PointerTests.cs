/*
 * Drives ClickSystem and MouseWheelSystem with scripted mouse input, one frame at a time, and
 * records every callback in Log, so each test asserts on the exact order of gesture events. The
 * helpers set Input's mouse position or button and then advance one frame, giving the running
 * coroutine a frame to react to each step. Further tests cover 3D and 2D ray queries from the
 * pointer, UI filtering through a RectTransform predicate, and VirtualAxisManager's fallback to a
 * registered virtual axis.
 */
using System.Collections;
using System.Collections.Generic;
using GlobalExtentions;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>
    /// J9: ClickSystem and MouseWheelSystem run as coroutines, as CameraController runs them, with
    /// the mouse set frame by frame; VirtualAxisManager read against Input's axes. The camera
    /// looks along +z from (0, 0, -10) with size 5: the screen centre (540, 960) is world (0, 0).
    /// </summary>
    public class PointerTests : EngineTest
    {
        /// <summary>
        /// An empty component that only hosts StartCoroutine, since coroutines run on a
        /// MonoBehaviour.
        /// </summary>
        class Runner : MonoBehaviour
        {
        }

        /// <summary>
        /// Every callback writes here, so assertions see one ordered trail across all events of a
        /// test.
        /// </summary>
        readonly List<string> Log = new List<string>();
        readonly Camera Camera;

        /// <summary>
        /// xUnit builds a new instance for each test method, so every test gets its own camera and
        /// an empty Log.
        /// </summary>
        public PointerTests()
        {
            var go = new GameObject("camera");
            go.transform.position = new Vector3(0, 0, -10);
            Camera = go.AddComponent<Camera>();
        }

        static void Frame() => Engine.Frame(1f / 60f);

        /// <summary>
        /// Each call makes a new runner object, so several systems in one test run side by side.
        /// </summary>
        static Coroutine Run(IEnumerator routine) => new GameObject("runner").AddComponent<Runner>().StartCoroutine(routine);

        /// <summary>
        /// Position and button are both set before the frame, so the press is read at the new
        /// point.
        /// </summary>
        static void Press(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y);
            Input.SetMouseButton(0, true);
            Frame();
        }

        static void MoveTo(float x, float y)
        {
            Input.mousePosition = new Vector3(x, y);
            Frame();
        }

        static void Release()
        {
            Input.SetMouseButton(0, false);
            Frame();
        }

        /// <summary>
        /// Each handler logs a short tag; OnDragMoved adds the pointer's x, so the log shows where
        /// a move ended.
        /// </summary>
        ClickSystem Clicks(bool autoReset, float? breakDelay = null, System.Predicate<RectTransform> match = null)
        {
            var clicks = new ClickSystem(Camera, autoReset, breakDelay, match);
            clicks.OnDown += p => Log.Add("down");
            clicks.OnDrag = p => Log.Add("drag");
            clicks.OnDragMoved += p => Log.Add("moved " + p.x);
            clicks.OnBreak += p => Log.Add("break");
            clicks.OnSwipeDir = d => Log.Add("swipe " + d);
            clicks.OnClick += p => Log.Add("click");
            clicks.OnUp += p => Log.Add("up");
            clicks.OnUIRaycast = (p, rect) => Log.Add("ui " + rect.name);
            return clicks;
        }

        [Fact]
        public void ClickSystemReportsGestures()
        {
            var clicks = Clicks(true, 0.5f);
            Run(clicks);

            // The expected order shows only the second move reporting moved, at x 520. The first
            // move logs a drag and a Left swipe from the 10 px step.
            Press(540, 960);
            MoveTo(530, 960);
            MoveTo(520, 960);
            Release();
            Assert.Equal(new[] { "down", "drag", "swipe Left", "drag", "moved 520", "click", "up" }, Log);

            // A long press breaks once and then gives no click.
            Log.Clear();
            // With breakDelay 0.5, holding for 0.6 s logs break once. The release then gives up
            // but no click; drag entries are left out of the order check.
            Press(540, 960);
            Play(0.6f);
            Assert.Single(Log.FindAll(e => e == "break"));
            Release();
            Assert.Equal(new[] { "down", "break", "up" }, Log.FindAll(e => e != "drag"));
        }

        [Fact]
        public void SwipeTakesTheStrongestDirectionOncePerGesture()
        {
            var clicks = Clicks(true);
            Run(clicks);

            // Each case moves by the vector, then turns it a quarter turn to (-y, x), and only the
            // first direction is expected. For (3, -4), |y| 4 beats |x| 3, giving Down; the tie
            // (4, 4) gives Up.
            foreach (var move in new[] { new Vector2(0, 5), new Vector2(5, 0), new Vector2(0, -5), new Vector2(-5, 0), new Vector2(3, -4), new Vector2(4, 4) })
            {
                Press(540, 960);
                MoveTo(540 + move.x, 960 + move.y);
                MoveTo(540 - move.y, 960 + move.x);
                Release();
            }
            Assert.Equal(new[] { "Up", "Right", "Down", "Left", "Down", "Up" },
                Log.FindAll(e => e.StartsWith("swipe")).ConvertAll(e => e.Substring(6)));
        }

        [Fact]
        public void PressOnAcceptedUIGoesToOnUIRaycast()
        {
            var button = new GameObject("button", typeof(Image));
            button.transform.position = new Vector3(100, 100);
            new GameObject("label", typeof(Image)).transform.position = new Vector3(900, 100);
            new GameObject("EventSystem", typeof(EventSystem));
            System.Predicate<RectTransform> isButton = rect => rect.name == "button";

            // Without AutoReset the press stays blocked and the system is done.
            var once = Clicks(false, null, isButton);
            Run(once);
            Press(100, 100);
            Assert.True(once.BlockedByUI);
            Release();
            // This press at the screen centre adds nothing, so only the ui entry stays in Log.
            Press(540, 960);
            Assert.Equal(new[] { "ui button" }, Log);

            // With AutoReset it goes on: a press on other UI or off it is tracked.
            Release();
            Log.Clear();
            var clicks = Clicks(true, null, isButton);
            Run(clicks);
            // With AutoReset, BlockedByUI is false after the press on the button. The label at
            // (900, 100) fails isButton, so that press is a normal gesture: no ui entry, and no
            // swipe or moved since the pointer never moves.
            Press(100, 100);
            Assert.False(clicks.BlockedByUI);
            Release();
            Press(900, 100);
            Release();
            Assert.Equal(new[] { "ui button", "down", "drag", "click", "up" }, Log);

            // No event system counts as blocked.
            Log.Clear();
            // DestroyImmediate removes EventSystem.current before the next press is read.
            Object.DestroyImmediate(EventSystem.current.gameObject);
            var blind = Clicks(false, null, isButton);
            Run(blind);
            Press(540, 960);
            Assert.True(blind.BlockedByUI);
            Assert.Empty(Log);
        }

        [Fact]
        public void ReleaseWithoutAutoResetEndsTracking()
        {
            var clicks = Clicks(false);
            Run(clicks);
            Press(540, 960);
            Release();
            Press(540, 960);
            Release();
            Assert.Equal(new[] { "down", "drag", "click", "up" }, Log);
            // Upped and State.End show that the system finished at the first release, which is why
            // the second press logged nothing.
            Assert.True(clicks.Upped == true && clicks.CurrentState == ClickSystem.State.End);
        }

        [Fact]
        public void RaycastsFromThePointerHitCollidersUnderIt()
        {
            BoxCollider Box(string name, Vector3 position, int layer = 0)
            {
                var go = new GameObject(name) { layer = layer };
                go.transform.position = position;
                return go.AddComponent<BoxCollider>();
            }
            // near (z 0), layered (z 50, layer 3) and far (z 150) line up behind x 2; aside at x
            // -2 is off the pointer.
            var near = Box("near", new Vector3(2, 0, 0));
            Box("far", new Vector3(2, 0, 150));
            Box("layered", new Vector3(2, 0, 50), 3);
            Box("aside", new Vector3(-2, 0, 0));
            var flat = new GameObject("flat");
            flat.transform.position = new Vector3(2, 0, 0);
            flat.AddComponent<BoxCollider2D>();
            var flatAside = new GameObject("flat aside");
            flatAside.transform.position = new Vector3(-2, 0, 0);
            flatAside.AddComponent<BoxCollider2D>();

            var clicks = new ClickSystem(Camera, true);
            // The system is not run as a coroutine; these queries are called directly against the
            // pointer at world (2, 0, 0).
            Input.mousePosition = Camera.WorldToScreenPoint(new Vector3(2, 0, 0));

            // Hits are expected nearest first.
            Assert.Equal(new[] { "near", "layered", "far" }, System.Array.ConvertAll(clicks.GetAll(), h => h.collider.name));
            // Masking out layer 3 also drops far at z 150, so this masked call does not reach that
            // far.
            Assert.Equal(new[] { "near" }, System.Array.ConvertAll(clicks.GetAll(~(1 << 3)), h => h.collider.name));
            Assert.Same(near, clicks.Find(h => h.collider.name != "far").collider);
            // Searching only layer 3 misses far, and Find gives a default hit whose collider is
            // null.
            Assert.Null(clicks.Find(1 << 3, h => h.collider.name == "far").collider);

            // Only flat lies under the pointer in 2D, and no 2D collider is on layer 3.
            Assert.Equal(new[] { "flat" }, System.Array.ConvertAll(clicks.GetAll2D(), h => h.collider.name));
            Assert.Empty(clicks.GetAll2D(1 << 3));
            Assert.Equal("flat", clicks.Find2D(h => true).collider.name);
            // flat aside is off the pointer, so even with every layer no hit matches.
            Assert.Null(clicks.Find2D(~0, h => h.collider.name == "flat aside").collider);
        }

        [Fact]
        public void MouseWheelReportsScrollAndDoubleClick()
        {
            var wheel = new MouseWheelSystem();
            // Logging v times 10 makes 0.1 and -0.2 read as 1 and -2.
            wheel.OnScroll += v => Log.Add("scroll " + v * 10);
            wheel.OnDoubleClick += () => Log.Add("double");
            Run(wheel);

            Input.SetAxis("Mouse ScrollWheel", 0.1f);
            Frame();
            Input.SetAxis("Mouse ScrollWheel", 0f);
            Frame();
            Input.SetAxis("Mouse ScrollWheel", -0.2f);
            Frame();
            Input.SetAxis("Mouse ScrollWheel", 0f);
            // The zero-axis frames in between add no scroll entries.
            Assert.Equal(new[] { "scroll 1", "scroll -2" }, Log);

            // Two presses 0.1 s apart are a double click; 0.25 s apart they are not.
            Log.Clear();
            Press(540, 960);
            Release();
            Play(0.1f);
            Press(540, 960);
            Release();
            Assert.Equal(new[] { "double" }, Log);
            // The 0.25 s wait also keeps this press from pairing with the earlier double click, so
            // Log keeps its single entry.
            Play(0.25f);
            Press(540, 960);
            Release();
            Play(0.25f);
            Press(540, 960);
            Release();
            Assert.Single(Log);
        }

        [Fact]
        public void VirtualAxisFillsInWhileTheRealAxisIsIdle()
        {
            // The virtual value 0.5 is returned while the real Horizontal axis reads 0, and a
            // nonzero real value of -0.3 wins over it. The finally block removes the axis from the
            // manager's static registry so it cannot leak into other tests.
            var axis = new VirtualAxis("Horizontal") { Value = 0.5f };
            VirtualAxisManager.AddVirtualAxis(axis);
            try
            {
                Assert.Equal(0.5f, VirtualAxisManager.GetAxis("Horizontal"));
                Input.SetAxis("Horizontal", -0.3f);
                Assert.Equal(-0.3f, VirtualAxisManager.GetAxis("Horizontal"));
                Input.SetAxis("Horizontal", 0f);
            }
            finally
            {
                VirtualAxisManager.RemoveVirtualAxis(axis);
            }
            // After removal, GetAxis falls back to the real axis, now 0.
            Assert.Equal(0f, VirtualAxisManager.GetAxis("Horizontal"));
        }
    }
}
