/*
 * Runs a panel's open and close sequences as tweens. Activate builds a queue whose first step
 * cancels any running transition and records the new state, followed by the open or close
 * sequence; the subclass supplies the visual effects and may hook the OnOpen, OnOpened, OnClose
 * and OnClosed steps around them. The public OpenPanel and ClosePanel overloads wrap that queue,
 * add an optional completion callback and play it.
 */
using CorouTween;
using Sirenix.OdinInspector;
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;

namespace Isometric
{
    public abstract class PopupPanel : InitializableBehavior
    {
        /// <summary>
        /// Serialized initial state: Start applies it to the GameObject, and Activate updates it
        /// when a transition begins.
        /// </summary>
        [SerializeField] bool m_IsActive;
        protected CTween m_CurrentTween;


        protected abstract CTween OnOpenEffects();
        protected abstract CTween OnCloseEffects();

        public bool IsChanging => m_CurrentTween is null ? false : m_CurrentTween.IsTweening;
        public bool IsActive => this.m_IsActive;


        protected new void Start()
        {
            base.Start();
            this.gameObject.SetActive(this.m_IsActive);
        }

        #region Service (Coroutine, Delayed?)

        /// <summary>
        /// The queue is returned unplayed, and the state changes only when it starts playing. At
        /// that point a still-running earlier transition is destroyed, the new one becomes current
        /// and, when opening, the object is switched on before the effects run.
        /// </summary>
        public CTween Activate(bool value)
        {
            this.StartInitialization();

            var queue = CTween.Queue();

            var tween = value ? OpenPanelCoroutine() : ClosePanelCoroutine();

            queue.AppendCallback(() =>
            {
                if(this.IsChanging) m_CurrentTween.Destroy(true);

                m_CurrentTween = queue;

                m_IsActive = value;

                if (this.m_IsActive) this.gameObject.SetActive(true);
            });
            queue.Append(tween);

            return queue;
        }


        protected virtual void OnOpen() { }
        protected virtual void OnOpened() { }
        protected virtual void OnClose() { }
        protected virtual void OnClosed() { }

        #endregion

        #region Simple Methods (ButtonsCalls)

        [Sirenix.OdinInspector.ButtonGroup("_DefaultGroup"), Sirenix.OdinInspector.HideInEditorMode, Sirenix.OdinInspector.DisableIf("IsActive")]
        public void OpenPanel() { this.OpenPanel(null); }

        [Sirenix.OdinInspector.ButtonGroup("_DefaultGroup"), Sirenix.OdinInspector.HideInEditorMode, Sirenix.OdinInspector.EnableIf("IsActive")]
        public void ClosePanel() { this.ClosePanel(null); }

        /// <summary>
        /// The nested queue makes on_complete run only after the whole open sequence, effects
        /// included.
        /// </summary>
        public virtual void OpenPanel(Action on_complete)
        {
            var queue = CTween.Queue();
            queue.Append(Activate(true));
            if (on_complete != null) queue.AppendCallback(on_complete);
            queue.Play();
        }

        public virtual void ClosePanel(Action on_complete)
        {
            var queue = CTween.Queue();
            queue.Append(Activate(false));
            if (on_complete != null) queue.AppendCallback(on_complete);
            queue.Play();
        }

        #endregion

        #region Coroutines

        /// <summary>
        /// The object is activated and OnOpen is called before the effects, so the effects play on
        /// an active object; OnOpened runs after they finish.
        /// </summary>
        protected CTween OpenPanelCoroutine()
        {
            var queue = CTween.Queue();
            queue.AppendCallback(() =>
            {
                this.gameObject.SetActive(true);
                this.OnOpen();
            });
            queue.Append(this.OnOpenEffects());
            queue.AppendCallback(this.OnOpened);

            return queue;
        }

        protected CTween ClosePanelCoroutine()
        {
            var queue = CTween.Queue();
            queue.AppendCallback(this.OnClose);
            queue.Append(this.OnCloseEffects());
            // OnClosed runs before deactivation, and the object is switched off only if it still
            // exists.
            queue.AppendCallback(() =>
            {
                this.OnClosed();
                if (this.gameObject) this.gameObject.SetActive(false); // for anim events in effects =)
            });

            return queue;
        }

        #endregion
    }
}
