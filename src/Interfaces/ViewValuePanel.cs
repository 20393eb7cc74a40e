/*
 * Base for panels whose button can be shown or hidden by fading a CanvasGroup and, optionally, by
 * sliding a value text between two anchored positions. Animated calls build a queue from
 * SetButtonStatement and destroy the tween stored under m_ID before playing the new one. Immediate
 * calls set the same end state directly. m_PermanentHide makes the public show methods return
 * early, so such a panel stays hidden after Initilize.
 */
using CorouTween.Extentions;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;

namespace Interfaces
{
    public abstract class ViewValuePanel : MonoBehaviour
    {
        #region UI ELEMENTS
        [SerializeField]
        [BoxGroup("View value panel")]
        protected Button m_Button;

        [SerializeField]
        [BoxGroup("View value panel")]
        private RectTransform m_ValueTextRect;

        [SerializeField]
        private bool m_SlideText;

        [SerializeField]
        [BoxGroup("View value panel")]
        private Vector2 m_TextStartPos;

        [SerializeField]
        [BoxGroup("View value panel")]
        private Vector2 m_TextEndPos;

        [SerializeField]
        [BoxGroup("View value panel")]
        protected bool m_PermanentHide;

        [SerializeField]
        private CanvasGroup m_FadeGroup;
        #endregion
        /// <summary>
        /// ID of the last animated show or hide. It is destroyed before the next one starts so two
        /// tweens do not drive alpha and position at the same time.
        /// </summary>
        private System.Guid m_ID;

        public virtual void Initilize()
        {
            SetButtonStatementImmediately(!m_PermanentHide);
        }

        private CorouTween.CTween SetButtonStatement(bool value, float time = 0.2f)
        {
            var queue = CorouTween.CTween.Queue();
            // On show, the button is enabled first so it can be clicked while fading in. On hide,
            // disabling is appended only after the fade.
            if (value) queue.AppendCallback(() => m_Button.interactable = true);
            var group = CorouTween.CTween.Group();

            if (m_SlideText)
            {
                var targetPos = value ? m_TextStartPos : m_TextEndPos;
                // Only the text slide carries the EaseOutCirc ease. The fade below keeps the
                // default, and both run in parallel for the same time.
                group.Join(m_ValueTextRect.DOAnchoredMove(targetPos, time).SetEase(CorouTween.CTweenEase.EaseOutCirc));
            }
            float targetAlpha = value ? 1f : 0f;
            group.Join(m_FadeGroup.DOFade(targetAlpha, time));

            queue.Append(group);
            // Forces a canvas rebuild once the fade and slide finish, before interactable is
            // cleared on hide.
            queue.AppendCallback(Canvas.ForceUpdateCanvases);
            if (!value) queue.AppendCallback(() => m_Button.interactable = false);
            return queue;
        }

        public void ShowButton()
        {
            if (m_PermanentHide) return;
            var tween = SetButtonStatement(true);
            CorouTween.CTween.Destroy(m_ID);
            m_ID = tween.ID;
            tween.Play();
        }

        public void HideButton()
        {
            var tween = SetButtonStatement(false);
            CorouTween.CTween.Destroy(m_ID);
            m_ID = tween.ID;
            tween.Play();
        }

        /// <summary>
        /// Sets the same end state as SetButtonStatement, including interactable, without any
        /// animation.
        /// </summary>
        protected void SetButtonStatementImmediately(bool value)
        {
            if (m_SlideText)
                m_ValueTextRect.anchoredPosition = value ? m_TextStartPos : m_TextEndPos;
            m_FadeGroup.alpha = value ? 1f : 0f;
            m_Button.interactable = value;
        }

        public void ShowButtonImmediately()
        {
            if (m_PermanentHide) return;
            SetButtonStatementImmediately(true);
        }

        public void HideButtonImmediately()
        {
            SetButtonStatementImmediately(false);
        }
    }
}
