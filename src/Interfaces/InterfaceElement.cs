/*
 * Base for a UI element that an InterfacePart positions and toggles. The part sets a target
 * anchored position, and the element either snaps there or slides there over 0.2 seconds. Show and
 * Hide each run a queue that combines a 200-unit slide with a CanvasGroup fade over 0.2 seconds,
 * moving from or toward m_HideDirection. Each of them claims m_VisibilityID and destroys the
 * previous visibility tween, so the most recent call wins. The immediate variants only set the
 * active flags, with no animation.
 */
using CorouTween;
using System;
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.EventSystems;
using Isometric.Extentions;
using System.Collections;
using CorouTween.Extentions;

namespace Interfaces
{
    [RequireComponent(typeof(CanvasGroup))]
    public abstract class InterfaceElement : UIBehaviour
    {
        [SerializeField, BoxGroup("Base")] protected bool m_IsActive = true;
        [SerializeField, BoxGroup("Base")] protected RectTransform m_BaseRectTransform;
        [SerializeField, BoxGroup("Base")] protected CanvasGroup m_CanvasGroup;
        [SerializeField, BoxGroup("Base")] private BaseAlignment m_HideDirection;
        /// <summary>
        /// Unit vectors per alignment, scaled by 200 to get the off-screen point for show and hide.
        /// </summary>
        protected readonly Dictionary<BaseAlignment, Vector2> m_HideDirections = new Dictionary<BaseAlignment, Vector2>()
        {
            {BaseAlignment.Top,     Vector2.up },
            {BaseAlignment.Bottom,  Vector2.down },
            {BaseAlignment.Left,    Vector2.left },
            {BaseAlignment.Right,   Vector2.right },
        };
        [SerializeField, BoxGroup("Base")] private int m_Order = 0;

        /// <summary>
        /// Written by InterfacePart's layout pass. Every snap, slide, show and hide moves toward or
        /// from this point.
        /// </summary>
        private Vector2 m_TargetPosition;

        private Guid m_MoveID;

        protected Guid m_VisibilityID;

        public int Order => m_Order;

        public Vector2 GetElementSize()
        {
            if (m_BaseRectTransform)
            {
                return m_BaseRectTransform.rect.size;
            }
            // A missing base rect logs an error and reports zero size, so it adds no offset to the
            // stacking in InterfacePart.
            Debug.LogErrorFormat("Base rect for {0} is NULL!", this);
            return Vector2.zero;
        }

        public virtual void Initilize()
        {
            // The fades in BaseEffect use this group, so it must be bound before Show or Hide run.
            m_CanvasGroup = m_BaseRectTransform.gameObject.AddMissingComponent<CanvasGroup>();
        }

        public void SetElementTargetPosition(Vector2 position)
        {
            m_TargetPosition = position;
        }

        public void SetElementToTargetPosition()
        {
            m_BaseRectTransform.anchoredPosition = m_TargetPosition;
        }

        public void SlideElementToTargetPosition()
        {
            // Stopping the previous slide keeps two tweens from driving the rect at once.
            CTween.Destroy(m_MoveID);
            var move_queue = CTween.Queue();
            m_MoveID = move_queue.ID;
            move_queue.Append(m_BaseRectTransform.DOAnchoredMove(m_TargetPosition, .2F).SetEase(CTweenEase.EaseOutCirc));
            move_queue.Play();
        }

        protected virtual CTween ShowTween()
        {
            // Example: target (0,-100) with hide direction Top starts the slide at (0,100).
            Vector2 start_pos = m_TargetPosition + m_HideDirections[m_HideDirection] * 200F;
            return BaseEffect(start_pos, m_TargetPosition, CTweenEase.EaseOutCirc, 0F, 1F, 0.2F);
        }

        protected virtual CTween HideTween()
        {
            Vector2 end_pos = m_TargetPosition + m_HideDirections[m_HideDirection] * 200F;
            return BaseEffect(m_TargetPosition, end_pos, CTweenEase.EaseOutCirc, 1F, 0F, 0.2F);
        }

        protected CTween BaseEffect(Vector2 start_p, Vector2 end_p, CTweenEase ease, float start_f, float end_f, float time)
        {
            // The setter fetches the RectTransform again if the reference is null when the tween
            // runs.
            var move = CTween.Do(() => start_p, (Vector2 val) =>
            {
                if (m_BaseRectTransform == null)
                {
                    m_BaseRectTransform = GetComponent<RectTransform>();
                }
                m_BaseRectTransform.anchoredPosition = val;
            }, end_p, time).SetEase(ease);
            var fade = m_CanvasGroup.DOFade(start_f, end_f, time);

            // Move and fade are wrapped in one CTweenGroup so the queue appends them as a single
            // step.
            return new CTweenGroup(new CTween[] { move, fade });
        }

        public void Show()
        {
            var seq = CTween.Queue();
            seq.AppendCallback(() =>
            {
                // The ID is claimed inside the first callback, so an earlier visibility tween is
                // destroyed only once this queue actually starts.
                CTween.Destroy(m_VisibilityID); m_VisibilityID = seq.ID;
                m_IsActive = true;
                // The object is activated before the tween so it is visible while it slides in.
                gameObject.SetActive(true);
            });
            seq.Append(ShowTween());
            seq.SetDontDestoryOnLoad();
            seq.Play();
        }

        public void Hide()
        {
            var seq = CTween.Queue();
            seq.AppendCallback(() =>
            {
                CTween.Destroy(m_VisibilityID); m_VisibilityID = seq.ID;
                m_IsActive = false;
            });
            seq.Append(HideTween());
            seq.AppendCallback(() =>
            {
                // The object is deactivated only after the slide and fade have finished.
                gameObject.SetActive(false);
            });
            seq.Play();
        }

        public virtual void ShowImmediately()
        {
            m_IsActive = true;
            // This acts on the base rect's object, which may differ from the gameObject that Show
            // and Hide toggle.
            m_BaseRectTransform.gameObject.SetActive(true);
        }

        public virtual void HideImmediately()
        {
            m_IsActive = false;
            m_BaseRectTransform.gameObject.SetActive(false);
        }
    }
}
