/*
 * Tests SlideToggle and SegmentedSlider on RectTransform objects built by hand. The toggle's
 * private slide area and handle fields are set by reflection, and every value it reports is
 * recorded. Clicks, pointer events and submits go in through EventSystem or straight to the
 * handlers, then Play lets the handle slide. The slider's value and wholeNumbers are set directly,
 * and the test counts the active segment objects.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Interfaces;
using Isometric;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class ControlTests : EngineTest
    {
        static GameObject Ui(string name, Transform parent, Vector2 size)
        {
            var go = new GameObject(name, typeof(RectTransform));
            // SetParent with false keeps the local values, so sizeDelta is set against the new
            // parent. A null parent makes a root.
            go.transform.SetParent(parent, false);
            ((RectTransform)go.transform).sizeDelta = size;
            return go;
        }

        static void SetField(object target, string name, object value) =>
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

        /// <summary>
        /// xUnit makes a new test class instance for each test, so this list starts empty every
        /// time.
        /// </summary>
        readonly List<bool> m_Changes = new List<bool>();
        SlideToggle m_Toggle;
        RectTransform m_Handle;
        Image m_Graphic;

        void BuildToggle()
        {
            var canvas = Ui("canvas", null, new Vector2(800, 600)).AddComponent<CanvasGroup>();
            m_Toggle = Ui("toggle", canvas.transform, new Vector2(120, 60)).AddComponent<SlideToggle>();
            m_Graphic = Ui("handle", m_Toggle.transform, new Vector2(60, 60)).AddComponent<Image>();
            m_Handle = m_Graphic.rectTransform;
            m_Toggle.graphic = m_Graphic;
            // With a 120 px area and a 60 px handle, the asserts expect an off x of -(120 - 60) /
            // 2 + 5 = -25, an on x of 30 - 10 = 20, and a y equal to Height, 2.
            m_Toggle.Left = 5;
            m_Toggle.Right = 10;
            m_Toggle.Height = 2;
            SetField(m_Toggle, "m_SlideArea", m_Toggle.transform);
            SetField(m_Toggle, "m_Handler", m_Handle);
            // The method group becomes a UnityAction<bool>, so each change the toggle reports is
            // appended.
            m_Toggle.onValueChanged.AddListener(m_Changes.Add);
            // The first frame's instant slide puts the handle at rest at once.
            Play(1 / 60f);
        }

        [Fact]
        public void SlideToggleClickedSlidesItsHandleAndTellsItsValue()
        {
            BuildToggle();
            // off: the handle rests on the left, less the Left inset, its graphic faded out
            Assert.Equal((new Vector2(-25, 2), 0f), (m_Handle.anchoredPosition, m_Graphic.color.a));

            // True means a click handler on the toggle received the click.
            Assert.True(EventSystem.Click(m_Toggle.gameObject));
            Assert.True(m_Toggle.isOn);
            Assert.Equal(new[] { true }, m_Changes);
            Play(0.05f);
            // 0.05 s in, the handle is still between its two rest points.
            Assert.InRange(m_Handle.anchoredPosition.x, -20f, 15f);
            Play(0.1f);
            Assert.Equal((new Vector2(20, 2), 1f), (m_Handle.anchoredPosition, m_Graphic.color.a));
        }

        [Fact]
        public void SlideToggleTakesOnlyLeftClicksAndSubmitsWhileActiveAndInteractable()
        {
            BuildToggle();
            // A right click is ignored, but a submit toggles.
            m_Toggle.OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Right });
            Assert.False(m_Toggle.isOn);
            m_Toggle.OnSubmit(new BaseEventData(EventSystem.current));
            Assert.True(m_Toggle.isOn);

            // Each blocking condition is undone before the next: not interactable, a parent
            // CanvasGroup turned off, then the component disabled. Each one alone must stop the
            // toggle.
            m_Toggle.interactable = false;
            EventSystem.Click(m_Toggle.gameObject);
            m_Toggle.interactable = true;
            m_Toggle.transform.parent.GetComponent<CanvasGroup>().interactable = false;
            m_Toggle.OnSubmit(new BaseEventData(EventSystem.current));
            m_Toggle.transform.parent.GetComponent<CanvasGroup>().interactable = true;
            m_Toggle.enabled = false;
            m_Toggle.OnSubmit(new BaseEventData(EventSystem.current));
            m_Toggle.enabled = true;
            Assert.True(m_Toggle.isOn);

            m_Toggle.OnPointerClick(new PointerEventData(EventSystem.current) { button = PointerEventData.InputButton.Left });
            Assert.False(m_Toggle.isOn);
            // The blocked attempts reported nothing; only the submit and this left click did.
            Assert.Equal(new[] { true, false }, m_Changes);
            Play(0.15f);
            Assert.Equal((new Vector2(-25, 2), 0f), (m_Handle.anchoredPosition, m_Graphic.color.a));
        }

        [Fact]
        public void SegmentedSliderShowsTheSegmentsUpToItsValue()
        {
            var slider = Ui("slider", null, new Vector2(400, 40)).AddComponent<SegmentedSlider>();
            var segments = Enumerable.Range(0, 4).Select(i => Ui("segment" + i, slider.transform, new Vector2(100, 40)).AddComponent<Image>()).ToArray();
            var values = new List<float>();
            slider.onValueChanged.AddListener(values.Add);
            slider.Segments = segments;
            slider.maxValue = 4;
            // Shown counts the segment objects that are active themselves.
            int Shown() => segments.Count(s => s.gameObject.activeSelf);

            Assert.Equal(0, Shown());
            slider.value = 2f;
            Assert.Equal(2, Shown());
            // 7 is clamped to the maxValue of 4, so all four segments show.
            slider.value = 7f;
            Assert.Equal(4, Shown());
            slider.wholeNumbers = true;
            // With wholeNumbers on, 0.6 rounds to 1, so one segment shows.
            slider.value = 0.6f;
            Assert.Equal(1, Shown());
            slider.value = 0f;
            Assert.Equal(0, Shown());
            Assert.Equal(new[] { 0f, 2f, 4f, 4f, 1f, 0f }, values);
        }
    }
}
