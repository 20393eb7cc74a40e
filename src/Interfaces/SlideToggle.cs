/*
 * A two-state switch that slides a handle across a track and fades a graphic in or out. Left
 * clicks and submit events flip isOn through InternalToggle, and the setter raises onValueChanged.
 * PlayEffect recomputes the handle's two end positions from the current track and handle widths on
 * every change, on OnEnable and on Start, so resizing the track is picked up at the next toggle.
 */
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.Serialization;
using UnityEngine.EventSystems;
using System;
using Isometric;
using UnityEngine;

namespace Interfaces
{
    [AddComponentMenu("UI/SlideToggle", 35)]
    [RequireComponent(typeof(RectTransform))]
    public class SlideToggle : Selectable, IPointerClickHandler, ISubmitHandler, ICanvasElement
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool> { }

        public enum ToggleTransition
        {
            None,
            Fade
        }

        /// <summary>
        /// Left and Right are insets, in local units, that keep the handle away from the track's
        /// ends. Height is the handle's fixed anchored y.
        /// </summary>
        public float Left;
        public float Right;
        public float Height;
        public Graphic graphic;

        protected SlideToggle()
        { }

        [FormerlySerializedAs("m_IsActive")]
        [Tooltip("Is the toggle currently on or off?")]
        [SerializeField]
        private bool m_IsOn;

        [SerializeField]
        private RectTransform m_SlideArea;

        [SerializeField]
        private RectTransform m_Handler;

        public ToggleTransition toggleTransition = ToggleTransition.Fade;
        public ToggleEvent onValueChanged = new ToggleEvent();

        public virtual void Rebuild(CanvasUpdate executing) { }

        protected override void OnEnable()
        {
            base.OnEnable();
            PlayEffect(true);
        }

        public bool isOn
        {
            get { return m_IsOn; }

            set
            {
                Set(value);
            }
        }

        public void Set(bool value)
        {
            Set(value, true);
        }

        private void Set(bool value, bool sendCallback)
        {
            // Setting the current value again is a no-op, so neither the animation nor the event
            // fires.
            if (m_IsOn == value) return;
            m_IsOn = value;
            // With the None transition the handle jumps and the graphic's alpha changes at once.
            // Fade animates both over 0.1 s.
            PlayEffect(toggleTransition == ToggleTransition.None);
            if (sendCallback)
            {
                onValueChanged.Invoke(m_IsOn);
            }
        }
        private void PlayEffect(bool instant)
        {

            // Without a graphic the handle is not moved either, because the whole effect returns
            // here.
            if (graphic == null)
                return;

            // The end positions are symmetric about zero. With a 100-wide track, a 40-wide handle
            // and Left = Right = 5, maxPos is 30, the on position is 25 and the off position is
            // -25.
            float maxPos = (m_SlideArea.rect.width - m_Handler.rect.width) / 2;
            float onPos = maxPos - Right;
            float offPos = -(maxPos - Left);
            graphic.CrossFadeAlpha(m_IsOn ? 1f : 0f, instant ? 0f : 0.1f, true);

            // The handle always travels from the opposite end to the new end, regardless of where
            // it sits right now.
            CorouTween.CTween.Do(
                                      new Vector2(m_IsOn ? offPos : onPos, Height),
                                      new Vector2(m_IsOn ? onPos : offPos, Height),
                                      instant ? 0f : 0.1f,
                                      (Vector3 val) => m_Handler.anchoredPosition = val)
                            .Play();
        }

        protected override void Start()
        {
            PlayEffect(true);
        }

        private void InternalToggle()
        {
            // Disabled or non-interactable toggles ignore clicks and submits. isOn can still be
            // set from code.
            if (!IsActive() || !IsInteractable())
                return;

            isOn = !isOn;
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (eventData.button != PointerEventData.InputButton.Left)
                return;

            InternalToggle();
        }

        public virtual void OnSubmit(BaseEventData eventData)
        {
            InternalToggle();
        }

        /// <summary>
        /// Both ICanvasElement notifications are forwarded to graphic.
        /// </summary>
        public void LayoutComplete()
        {
            graphic.LayoutComplete();
        }

        public void GraphicUpdateComplete()
        {
            graphic.GraphicUpdateComplete();
        }
    }
}
