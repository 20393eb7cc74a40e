/*
 * Base class for a manager that can be active or inactive and focused or unfocused. It can ask its
 * owning controller to make it the single focus or to release it. The public state methods set the
 * flag first and then call the subclass hook. The push and pop delegates are no-ops until a
 * ManagersController assigns them, with push returning false. Inspector buttons expose push, pop,
 * activate and deactivate in play mode.
 */
using System;
using UnityEngine;
using Sirenix.OdinInspector;

namespace Isometric.Management
{
    public abstract class MetaManager : MonoBehaviour
    {
        public delegate bool PushManagerMessage(MetaManager manager);
        public delegate void PopManagerMessage();

        /// <summary>
        /// Internal, so only code in the same assembly, such as the managers controller, can rewire
        /// these callbacks.
        /// </summary>
        internal PushManagerMessage OnPushManagerMessage = manager => false;
        internal PopManagerMessage OnPopManagerMessage = delegate { };

        bool m_IsActive;
        bool m_IsFocused;

        public bool IsActive => m_IsActive;
        public bool IsFocused => m_IsFocused;

        public abstract Type[] GetInterfaces();

        public abstract void Initilize();

        #region Visial

        protected abstract void OnFocus();
        protected abstract void OnUnfocus();

        protected abstract void OnAcitvate();
        protected abstract void OnDeactivate();

        #endregion

        #region interface override

        [FoldoutGroup("Scene management")]
        [ButtonGroup("Scene management/G1"), DisableInEditorMode]

        protected bool SendPushManagerCall()
        {
            // Returns whether the controller accepted the push. It is false when no controller has
            // wired the callback yet or when this manager is already the target.
            return OnPushManagerMessage(this);
        }

        [ButtonGroup("Scene management/G1"), DisableInEditorMode]
        protected virtual void SendPopManagerCall()
        {
            OnPopManagerMessage();
        }

        #endregion

        #region Visual

        public void Focus()
        {
            m_IsFocused = true;
            OnFocus();
        }
        public void Unfocus()
        {
            m_IsFocused = false;
            OnUnfocus();
        }

        /// <summary>
        /// The button is disabled while the manager is already active, and the Deactivate button
        /// only while it is inactive. Calls from code are not checked and run the hook again.
        /// </summary>
        [ButtonGroup("Scene management/G2"), DisableInEditorMode, DisableIf("m_IsActive")]
        public void Activate()
        {
            m_IsActive = true;
            OnAcitvate();
        }
        [ButtonGroup("Scene management/G2"), DisableInEditorMode, EnableIf("m_IsActive")]
        public void Deactivate()
        {
            m_IsActive = false;
            OnDeactivate();
        }

        #endregion
    }
}
