using System.Collections.Generic;
using System.Reflection;
using CorouTween;
using Isometric;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class PanelTests : EngineTest
    {
        static void SetField(object target, string name, object value) =>
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

        static Transform Canvas()
        {
            var canvas = new GameObject("canvas", typeof(RectTransform), typeof(Canvas));
            ((RectTransform)canvas.transform).sizeDelta = new Vector2(800, 600);
            return canvas.transform;
        }

        static T Panel<T>(Transform parent, Vector3 position) where T : Component
        {
            var go = new GameObject(typeof(T).Name);
            go.transform.SetParent(parent, false);
            go.transform.localPosition = position;
            return go.AddComponent<T>();
        }

        [Fact]
        public void TweenPanelOpensAndClosesWithItsDefaultTweens()
        {
            var panel = Panel<TweenPanel>(Canvas(), Vector3.zero);
            var group = panel.GetComponent<CanvasGroup>();
            var log = new List<string>();
            Engine.Frame(1 / 60f);
            Assert.False(panel.gameObject.activeSelf);

            panel.OpenPanel(() => log.Add("opened"));
            Assert.True(panel.gameObject.activeSelf && panel.IsActive && panel.IsChanging);
            Assert.Equal((0f, Vector3.zero), (group.alpha, panel.transform.localScale));
            Play(0.05f);
            // the fade waits for 40% of the open time, the scale does not
            Assert.Equal(0f, group.alpha);
            Assert.InRange(panel.transform.localScale.x, 0.1f, 1.2f);
            Assert.Empty(log);
            Play(0.2f);
            Assert.Equal((1f, Vector3.one), (group.alpha, panel.transform.localScale));
            Assert.Equal(new[] { "opened" }, log);
            Assert.False(panel.IsChanging);

            panel.ClosePanel(() => log.Add("closed"));
            Assert.False(panel.IsActive);
            Assert.True(panel.gameObject.activeSelf);
            Play(0.25f);
            Assert.False(panel.gameObject.activeSelf);
            Assert.Equal((0f, Vector3.zero), (group.alpha, panel.transform.localScale));
            Assert.Equal(new[] { "opened", "closed" }, log);

            // closing while it opens completes the opening first
            panel.OpenPanel();
            Play(0.05f);
            panel.ClosePanel();
            Assert.Equal((1f, Vector3.one), (group.alpha, panel.transform.localScale));
            Play(0.25f);
            Assert.False(panel.gameObject.activeSelf);
        }

        [Fact]
        public void TweenPanelMovesInFromAndOutToEachDirection()
        {
            var canvas = Canvas();
            var borders = new Dictionary<MoveDirection, Vector3>
            {
                { MoveDirection.Left, new Vector3(-450, 20) },
                { MoveDirection.Right, new Vector3(450, 20) },
                { MoveDirection.Top, new Vector3(10, 350) },
                { MoveDirection.Bottom, new Vector3(10, -350) },
            };
            var panels = new Dictionary<MoveDirection, TweenPanel>();
            foreach (var direction in borders.Keys)
            {
                var panel = direction == MoveDirection.Top ? Panel<BlurTweenPanel>(canvas, new Vector3(10, 20)) : Panel<TweenPanel>(canvas, new Vector3(10, 20));
                var info = new TweenInfo(TweenType.Move, CTweenEase.Linear);
                SetField(info, "m_Direction", direction);
                panel.ClearAllTweens();
                panel.AddOnOpenTween(info);
                panel.AddOnCloseTween(info);
                panels[direction] = panel;
            }
            Engine.Frame(1 / 60f);
            foreach (var panel in panels.Values)
                panel.OpenPanel();
            foreach (var pair in panels)
                Assert.Equal(borders[pair.Key], pair.Value.transform.localPosition);
            Play(0.1f);
            Assert.InRange(panels[MoveDirection.Left].transform.localPosition.x, -400f, -40f);
            Assert.InRange(panels[MoveDirection.Top].transform.localPosition.y, 60f, 320f);
            Play(0.15f);
            foreach (var panel in panels.Values)
                Assert.Equal(new Vector3(10, 20), panel.transform.localPosition);

            foreach (var panel in panels.Values)
                panel.ClosePanel();
            Play(0.25f);
            foreach (var pair in panels)
            {
                Assert.Equal(borders[pair.Key], pair.Value.transform.localPosition);
                Assert.False(pair.Value.gameObject.activeSelf);
            }
        }

        [Fact]
        public void TweenPanelGroupOpensAndClosesItsPanelsStaggered()
        {
            var group = Panel<TweenPanelGroup>(Canvas(), Vector3.zero);
            var first = Panel<TweenPanel>(group.transform, Vector3.zero);
            var second = Panel<TweenPanel>(group.transform, Vector3.zero);
            SetField(group, "Panels", new List<DelayedPanelPair>
            {
                new DelayedPanelPair { Panel = first, Delay = 0f },
                new DelayedPanelPair { Panel = second, Delay = 0.3f },
            });
            Engine.Frame(1 / 60f);
            Assert.False(group.gameObject.activeSelf);

            group.OpenPanel();
            Play(0.25f);
            Assert.True(group.gameObject.activeInHierarchy && first.IsActive && first.gameObject.activeSelf);
            Assert.Equal(Vector3.one, first.transform.localScale);
            Assert.False(second.IsActive || second.gameObject.activeSelf);
            Play(0.3f);
            Assert.True(second.IsActive && second.gameObject.activeSelf);
            Assert.Equal(Vector3.one, second.transform.localScale);

            group.ClosePanel();
            Play(0.25f);
            Assert.False(first.gameObject.activeSelf);
            Assert.True(second.gameObject.activeSelf && group.gameObject.activeSelf);
            Play(0.3f);
            Assert.False(second.gameObject.activeSelf || group.gameObject.activeSelf || group.IsActive);
        }

        [Fact]
        public void DirectionPopupSlidesAndFadesWithCanvasGroupOrSpriteRenderer()
        {
            var ui = new GameObject("ui", typeof(RectTransform));
            var world = new GameObject("world");
            ui.transform.localPosition = world.transform.localPosition = new Vector3(5, 0);
            var popups = new[] { ui.AddComponent<DirectionPopup>(), world.AddComponent<DirectionPopup>() };
            SetField(popups[1], "m_MoveBackOnClose", true);
            Engine.Frame(1 / 60f);
            var canvasGroup = ui.GetComponent<CanvasGroup>();
            var sprite = world.GetComponent<SpriteRenderer>();
            Assert.True(canvasGroup && sprite && !world.GetComponent<CanvasGroup>());
            (Vector3, Vector3, float, float) State() => (ui.transform.localPosition, world.transform.localPosition, canvasGroup.alpha, sprite.color.a);

            foreach (var popup in popups)
                popup.OpenPanel();
            Assert.Equal((new Vector3(3, 0), new Vector3(3, 0), 0f, 0f), State());
            Play(0.35f);
            Assert.Equal((new Vector3(5, 0), new Vector3(5, 0), 1f, 1f), State());

            foreach (var popup in popups)
                popup.ClosePanel();
            Play(0.35f);
            // on along the direction, or back where the opening started
            Assert.Equal((new Vector3(7, 0), new Vector3(3, 0), 0f, 0f), State());
            Assert.False(ui.activeSelf || world.activeSelf);
        }
    }
}
