/*
 * Slides a window along a set direction while fading its CanvasGroup alpha, and supplies the four
 * effect tweens that the WindowManager.Window base runs during open, close, show and hide.
 * Initialize records the resting local position and wires the close button. Every effect then
 * moves between that position and a point Distance units away along Direction. Open and close use
 * the point behind the resting position, and show and hide use the point ahead of it, so a window
 * covered by a newer one leaves forward and returns from that same side.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using GlobalExtentions;
using UnityEngine.EventSystems;
using Isometric;
using Isometric.Extentions;

namespace Interfaces
{
    public class DirectionWindow : WindowManager.Window
    {
        [BoxGroup("Tween Parametrs")]
        [SerializeField]
        [LabelText("In:")]
        [HorizontalGroup("Tween Parametrs/OutParams")]
        private CorouTween.CTweenEase InEase = CorouTween.CTweenEase.EaseOutCirc;

        [SerializeField]
        [LabelText("Time: ")]
        [LabelWidth(40)]
        [HorizontalGroup("Tween Parametrs/OutParams")]
        protected float InTime = 0.3f;

        [SerializeField]
        [LabelText("Out:")]
        [HorizontalGroup("Tween Parametrs/InParams")]
        private CorouTween.CTweenEase OutEase = CorouTween.CTweenEase.EaseInCirc;

        [SerializeField]
        [LabelText("Time: ")]
        [LabelWidth(40)]
        [HorizontalGroup("Tween Parametrs/InParams")]
        protected float OutTime = 0.3f;

        [BoxGroup("Tween Parametrs")]
        [SerializeField]
        private float Distance = 2f;

        [BoxGroup("Tween Parametrs")]
        [SerializeField]
        [Direction]
        private Vector2 Direction = Vector2.right;

        [SerializeField]
        private Button m_CloseButton;

        /// <summary>
        /// Captured once in Initialize from the transform's local position. All four effects are
        /// offsets from it, so moving the window after Initialize without updating this makes the
        /// next tween snap back to the old spot.
        /// </summary>
        [NonSerialized]
        [HideInInspector]
        public Vector2 StartPosition;

        private CanvasGroup m_CanvasGroup;

        /// <summary>
        /// Reads 0 when no CanvasGroup was attached, which happens when Reset found no
        /// RectTransform.
        /// </summary>
        private float GetAlpha()
        {
            if (m_CanvasGroup) return m_CanvasGroup.alpha; return 0f;
        }
        private void SetAlpha(float value)
        {
            if (m_CanvasGroup)
            {
                // Skips the write when alpha is already near the target. Without a CanvasGroup
                // nothing is written, so the window animates position only.
                if (m_CanvasGroup.alpha.NearTo(value)) return;
                m_CanvasGroup.alpha = value;
            }
        }

        public override void Initialize()
        {
            StartPosition = transform.localPosition;
            if (m_CloseButton) m_CloseButton.onClick.AddListener(CloseWindow);
            // Attaches the CanvasGroup that SetAlpha drives. Until this runs, the alpha half of
            // every effect does nothing.
            Reset();
        }

        protected override CorouTween.CTween OnOpenEffects()
        {
            // With Direction (1,0) and Distance 2, an open starts at StartPosition-(2,0) and ends
            // at StartPosition while alpha goes from 0 to 1.
            return MainEffect(StartPosition - Direction * Distance, StartPosition, InEase, 0f, 1f, InTime);
        }

        protected override CorouTween.CTween OnCloseEffects()
        {
            return MainEffect(StartPosition, StartPosition - Direction * Distance, OutEase, 1f, 0f, OutTime);
        }

        protected override CorouTween.CTween OnShowEffects()
        {
            return MainEffect(StartPosition + Direction * Distance, StartPosition, OutEase, 0f, 1f, InTime);
        }

        protected override CorouTween.CTween OnHideEffects()
        {
            return MainEffect(StartPosition, StartPosition + Direction * Distance, InEase, 1f, 0f, OutTime);
        }

        private CorouTween.CTween MainEffect(Vector2 start_p, Vector2 end_p, CorouTween.CTweenEase ease, float start_f, float end_f, float time)
        {
            var pos_tween = CorouTween.CTween.Do(() => start_p, (val) => transform.localPosition = val, end_p, time).SetEase(ease);
            // Alpha runs for 70% of the move time (0.21 s of a 0.3 s open), so the fade finishes
            // before the slide. Both tweens share the ease and run together in one group.
            var alpha_tween = CorouTween.CTween.Do(start_f, end_f, time * 0.7f, SetAlpha).SetEase(ease);
            return new CorouTween.CTweenGroup(pos_tween, alpha_tween);
        }

        private void Reset()
        {
            if (GetComponent<RectTransform>()) m_CanvasGroup = gameObject.AddMissingComponent<CanvasGroup>();
        }
    }
}
