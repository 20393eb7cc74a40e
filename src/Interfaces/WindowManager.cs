/*
 * Keeps a stack of windows in which only the top one is shown, and animates pushes and pops as
 * tweens built from each Window's open, close, show and hide sequences. Windows reach the manager
 * through static events that Initilize points at this instance. Window.OpenWindow, CloseWindow and
 * the static PushWindow and PopWindow therefore all route to PushWindowLocal and PopWindowLocal,
 * and before Initilize those events just return false. The first push fades in a shared backdrop
 * and the last pop fades it out. Clicking the backdrop pops the top window when that window allows
 * it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using CorouTween;
using Isometric;
using Isometric.Extentions;
using Isometric.Management;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Interfaces
{
    public class WindowManager : MetaManager
    {
        public enum WindowOperation
        {
            Push,
            Pop
        }

        public override System.Type[] GetInterfaces()
        {
            // Requires a window on the stack, since PeekWindow returns null when the stack is
            // empty.
            return PeekWindow().GetInterfaces();
        }

        public delegate void OperationCallback(Window window, WindowOperation operation);

        /// <summary>
        /// Base for stackable windows. Subclasses supply the open and close effect tweens, and the
        /// base wraps them in queues that switch the GameObject, IsActive, the virtual hooks and
        /// the registered listeners in a fixed order.
        /// </summary>
        public abstract class Window : InitializableBehavior
        {
            [SerializeField]
            [HideLabel]
            private InterfaceTypeCollection m_InterfaceCollection = new InterfaceTypeCollection();

            public delegate void Callback();
            public enum CallbackType
            {
                OnOpen,
                OnOpened,
                OnClose,
                /// <summary>
                /// OnClosed is set to 4 explicitly, so the values are 0, 1, 2 and 4.
                /// </summary>
                OnClosed = 4
            }
            public delegate bool OperationCallback(Window window = null);
            /// <summary>
            /// The queue currently driving this window. ActivationTween and VisibilityTween destroy
            /// it if it is still running before they store their own.
            /// </summary>
            protected CTween m_CurrentTween;

            [SerializeField]
            private bool m_CloseOnFadeClick = true;

            [SerializeField]
            private bool m_DontPlayFuckingSound;

            private Dictionary<CallbackType, Callback> m_Callbacks = new Dictionary<CallbackType, Callback>();
            protected abstract CTween OnOpenEffects();
            protected abstract CTween OnCloseEffects();

            [SerializeField]
            private bool m_IsActive = false;

            public bool IsChanging => m_CurrentTween == null ? false : m_CurrentTween.IsTweening;
            public bool CloseOnFadeClick { get => m_CloseOnFadeClick; set => m_CloseOnFadeClick = value; }
            public bool DontPlayFuckingSound { get => m_DontPlayFuckingSound; set => m_DontPlayFuckingSound = value; }
            public bool IsActive { get => m_IsActive; protected set => m_IsActive = value; }
            public System.Type[] GetInterfaces()
            {
                return m_InterfaceCollection.GetInterfaces();
            }

            public void AddListener(CallbackType type, Callback callback)
            {
                // Each type is seeded with an empty delegate so the += and later calls never see
                // null.
                if (!m_Callbacks.ContainsKey(type)) m_Callbacks.Add(type, () => { });
                m_Callbacks[type] += callback;
            }

            public void RemoveListener(Callback callback, CallbackType type)
            {
                if (!m_Callbacks.ContainsKey(type)) return;
                // Rebuilds the delegate from its invocation list without the callback. List.Remove
                // drops only the first match, so a listener added twice stays registered once.
                var list = m_Callbacks[type].GetInvocationList().ToList();
                if (list.Contains(callback))
                {
                    list.Remove(callback);
                    m_Callbacks[type] = delegate { };
                    foreach (var listener in list)
                    {
                        m_Callbacks[type] += listener as Callback;
                    }
                }
            }

            public void RemoveAllListeners(CallbackType type)
            {
                if (!m_Callbacks.ContainsKey(type)) return;
                m_Callbacks[type] = delegate { };
            }

            public void RemoveAllListeners()
            {
                m_Callbacks.Clear();
            }

            private void Invoke(CallbackType type)
            {
                // Types never added, or cleared by the parameterless RemoveAllListeners, are
                // skipped silently.
                if (m_Callbacks.TryGetValue(type, out var callback))
                {
                    callback();
                }
            }

            public CTween ActivationTween(bool value)
            {
                StartInitialization();
                var queue = CTween.Queue();
                var target_coroutine = value ? OpenPanelCoroutine() : ClosePanelCoroutine();
                // The swap runs when the queue starts playing, not when it is built. If the window
                // is still tweening, that tween is destroyed so an open and a close never run at
                // once.
                queue.AppendCallback(() => { if (IsChanging) m_CurrentTween.Destroy(); m_CurrentTween = queue; m_IsActive = value; });
                queue.Append(target_coroutine);
                return queue;
            }

            public CTween VisibilityTween(bool value)
            {
                StartInitialization();
                var queue = CTween.Queue();
                var target_coroutine = value ? ShowPanelCoroutine() : HidePanelCoroutine();
                // Unlike ActivationTween, IsActive is left to the show and hide coroutines
                // themselves.
                queue.AppendCallback(() => { if (IsChanging) m_CurrentTween.Destroy(); m_CurrentTween = queue; });
                queue.Append(target_coroutine);
                return queue;
            }

            public bool TryOpenWindow()
            {
                // Returns false if the window is already on the stack or no manager has
                // initialized.
                return OnTryPushWindow(this);
            }

            public void OpenWindow()
            {
                OnTryPushWindow(this);
            }

            public bool TryCloseWindow()
            {
                // Pops this window: the top one with its full close animation, or one deeper in
                // the stack by removing it and closing it in place.
                return OnTryPopWindow(this);
            }

            public void CloseWindow()
            {
                OnTryPopWindow(this);
            }

            protected new void Start()
            {
                base.Start();
                // The GameObject starts hidden unless the serialized m_IsActive flag marks the
                // window as open.
                gameObject.SetActive(m_IsActive);
            }

            protected virtual void OnOpen() { }
            protected virtual void OnOpened() { }
            protected virtual void OnClose() { }
            protected virtual void OnClosed() { }

            protected virtual CTween OnShowEffects()
            {
                // By default, show and hide reuse the open and close effects. DirectionWindow
                // overrides them to slide the other way.
                return OnOpenEffects();
            }
            protected virtual CTween OnHideEffects()
            {
                return OnCloseEffects();
            }
            protected CTween OpenPanelCoroutine()
            {
                CTweenQueue sequence = CTween.Queue();
                // Activation, OnOpen and its listeners run before the effect so the effect plays
                // on a visible object. OnOpened follows only after the effect finishes.
                sequence.AppendCallback(() =>
                {
                    if (!m_IsActive) m_IsActive = true;
                    if (gameObject) gameObject.SetActive(true);
                    OnOpen();
                    Invoke(CallbackType.OnOpen);
                });
                sequence.Append(OnOpenEffects());
                sequence.AppendCallback(() =>
                {
                    OnOpened();
                    Invoke(CallbackType.OnOpened);
                });
                return sequence;
            }

            protected CTween ClosePanelCoroutine()
            {
                CTweenQueue sequence = CTween.Queue();
                // This mirrors opening. The object is deactivated and IsActive cleared only after
                // OnClosed and its listeners, so they still run while the object is active.
                sequence.AppendCallback(() =>
                {
                    OnClose();
                    Invoke(CallbackType.OnClose);
                });
                sequence.Append(OnCloseEffects());
                sequence.AppendCallback(() =>
                {
                    OnClosed();
                    Invoke(CallbackType.OnClosed);
                    if (gameObject) gameObject.SetActive(false);
                    if (m_IsActive) m_IsActive = false;
                });
                return sequence;
            }

            protected CTween ShowPanelCoroutine()
            {
                CTweenQueue sequence = CTween.Queue();
                sequence.AppendCallback(() =>
                {
                    if (!m_IsActive) m_IsActive = true;
                    if (gameObject) gameObject.SetActive(true);
                });
                sequence.Append(OnShowEffects());
                return sequence;
            }

            protected CTween HidePanelCoroutine()
            {
                CTweenQueue sequence = CTween.Queue();
                // Unlike ClosePanelCoroutine, no hooks or listeners fire, so a window covered by a
                // newer one is not reported as closed.
                sequence.Append(OnHideEffects());
                sequence.AppendCallback(() =>
                {
                    if (m_IsActive) m_IsActive = false;
                    if (gameObject) gameObject.SetActive(false);
                });
                return sequence;
            }
        }

        /// <summary>
        /// Window history with the shown window on top.
        /// </summary>
        [HideInEditorMode]
        [ShowInInspector]
        [HideIf("IsNullOrEmpty")]
        private Stack<Window> m_Windows = new Stack<Window>();

        [SerializeField]
        private InterfaceController m_TestInterfaceController;

        [SerializeField]
        private Isometric.PopupPanel m_Fade;

        /// <summary>
        /// ID of the last push or pop tween. It is destroyed when the next one starts so only one
        /// stack transition animates at a time.
        /// </summary>
        private Guid m_CurrentTweenID;

        public bool IsNullOrEmpty => m_Windows.IsNullOrEmpty();

        public static event OperationCallback OnOperationComplete = (window, operation) => { };
        /// <summary>
        /// The default handlers answer false until Initilize assigns this manager's methods.
        /// </summary>
        private static event Window.OperationCallback OnTryPushWindow = window => false;
        private static event Window.OperationCallback OnTryPopWindow = window => false;
        private static event Window.OperationCallback OnTryFindWindow = window => false;

        public override void Initilize()
        {

            // Plain assignment rather than +=, so the latest manager to initialize replaces any
            // earlier one's handlers.
            OnTryPushWindow = TryPushWindow;
            OnTryPopWindow = TryPopWindow;
            OnTryFindWindow = Contains;

            var trigger = m_Fade.gameObject.AddMissingComponent<EventTrigger>();
            var entry = new EventTrigger.Entry() { eventID = EventTriggerType.PointerClick };
            entry.callback.AddListener(FadeClick);
            // Replaces the backdrop's trigger list entirely, leaving a single PointerClick entry
            // that calls FadeClick.
            trigger.triggers = new List<EventTrigger.Entry>();
            trigger.triggers.Add(entry);
        }

        private CTween PushWindowTween(Window window)
        {
            // The covered window's hide, the backdrop fade and the new window's open run in
            // parallel inside one group, and the completion event fires after all of them. The
            // stack is updated while the tween is built, so Contains sees the window at once.
            CTweenQueue sequence = CTween.Queue();
            CTweenGroup simulation = CTween.Group();

            Window curWin = PeekWindow();
            if (curWin)
                simulation.Join(curWin.VisibilityTween(false));

            // For the first window, the backdrop is activated and SendPushManagerCall runs in
            // place of SetActiveInterfaces, both at build time.
            if (IsNullOrEmpty)
            {
                if (m_Fade)
                    simulation.Join(m_Fade.Activate(true));
                m_Windows.Push(window);
                SendPushManagerCall();
            }
            else
            {
                m_Windows.Push(window);
                m_TestInterfaceController.SetActiveInterfaces(window.GetInterfaces());
            }
            simulation.Join(window.ActivationTween(true));
            sequence.Append(simulation);
            sequence.AppendCallback(() => OnOperationComplete(window, WindowOperation.Push));
            return sequence;
        }

        public bool PushWindowLocal(Window window)
        {
            // Duplicates are refused, so the same window cannot sit twice in the stack.
            if (Contains(window)) return false;
            var tween = PushWindowTween(window);
            CTween.Destroy(m_CurrentTweenID);
            m_CurrentTweenID = tween.ID;
            tween.Play();
            return true;
        }

        private CTween PopWindowTween()
        {
            // Returns an empty tween when there is nothing to pop. PopWindowLocal already returns
            // false before reaching here in that case.
            if (IsNullOrEmpty) return CTween.Empty;
            CTweenQueue sequence = CTween.Queue();
            CTweenGroup simulation = CTween.Group();

            // Popped at build time. The revealed window's show and its interface switch run
            // alongside the closing window's close.
            Window prev_panel = m_Windows.Pop();
            simulation.Join(prev_panel.ActivationTween(false));
            if (!IsNullOrEmpty)
            {
                Window top_panel = PeekWindow();
                if (top_panel)
                {
                    simulation.Join(top_panel.VisibilityTween(true));
                    simulation.JoinCallback(() => m_TestInterfaceController.SetActiveInterfaces(top_panel.GetInterfaces()));
                }
            }
            else
            {
                // The backdrop is faded out only when it exists and is active.
                if (m_Fade && m_Fade.IsActive)
                    simulation.Join(m_Fade.Activate(false));
                SendPopManagerCall();
            }

            sequence.Append(simulation);
            sequence.AppendCallback(() => OnOperationComplete(prev_panel, WindowOperation.Pop));
            return sequence;
        }

        [Button]
        [HideIf("IsNullOrEmpty")]
        [HideInEditorMode]
        private bool PopWindowLocal(Window window)
        {
            if (IsNullOrEmpty) return false;
            if (window)
            {
                if (!Contains(window)) return false;
                Window curWin = PeekWindow();
                //Удаление из всего стека window, которое не является текущим
                if (window != curWin)
                {
                    // ToList yields top-first order [C, B, A]. Removing B and reversing gives [A,
                    // C], and the Stack constructor pushes in that order so C stays on top.
                    var list = m_Windows.ToList();
                    list.Remove(window);
                    list.Reverse();
                    m_Windows = new Stack<Window>(list);
                    window.ActivationTween(false).Play();
                    return true;
                }
            }
            var tween = PopWindowTween();
            CTween.Destroy(m_CurrentTweenID);
            m_CurrentTweenID = tween.ID;
            tween.Play();
            return true;
        }

        public Window PeekWindow()
        {
            if (IsNullOrEmpty) return null;
            return m_Windows.Peek();
        }

        public bool Contains(Window window)
        {
            return m_Windows.Contains(window);
        }

        private bool TryPushWindow(Window window)
        {
            return PushWindowLocal(window);
        }

        private bool TryPopWindow(Window window = null)
        {
            return PopWindowLocal(window);
        }

        public static bool PopWindow()
        {
            return OnTryPopWindow(null);
        }

        public static bool PushWindow(Window window)
        {
            return OnTryPushWindow(window);
        }

        public static bool ContainsWindow(Window window)
        {
            return OnTryFindWindow(window);
        }

        public void FadeClick(BaseEventData data)
        {
            // Does nothing while the stack is empty or when the top window has CloseOnFadeClick
            // off. Otherwise it pops through the static route.
            Window curWin = PeekWindow();
            if (!IsNullOrEmpty && curWin && curWin.CloseOnFadeClick)
                PopWindow();
        }

        protected override void OnFocus()
        {

        }

        protected override void OnUnfocus()
        {

        }

        protected override void OnAcitvate()
        {

        }

        protected override void OnDeactivate()
        {
        }

        private void OnDestroy()
        {
            // Detaches this instance's handlers so the static events stop reaching a destroyed
            // manager.
            OnTryPushWindow -= TryPushWindow;
            OnTryPopWindow -= TryPopWindow;
            OnTryFindWindow -= Contains;
        }
    }
}
