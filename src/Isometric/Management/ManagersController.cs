/*
 * Base controller that wires a set of MetaManagers to a single focus slot and keeps the interface
 * controller in step. On first Start it gives each manager its push and pop callbacks, then
 * initializes the managers and the interface. When a manager is pushed, all managers are
 * deactivated and the pushed one is focused. Popping unfocuses it, reactivates every manager and
 * restores the default interface state. Subclasses decide what starting and ending the game do.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using CorouTween;

namespace Isometric.Management
{
    public abstract class ManagersController : MonoBehaviour
    {
        [SerializeField, BoxGroup("Base")]
        protected MetaManager[] m_Managers = new MetaManager[0];

        /// <summary>
        /// Read-only in the inspector in both modes; set only by PushManager and cleared only by
        /// PopManager.
        /// </summary>
        [ShowInInspector, DisableInPlayMode, DisableInEditorMode, BoxGroup("Base")]
        protected MetaManager m_TargetManager;

        [SerializeField, BoxGroup("Base")]
        protected Interfaces.InterfaceController m_InterfaceController;

        /// <summary>
        /// Guards Initilize so that callbacks are wired and managers initialized once, even if it
        /// is called before Start.
        /// </summary>
        bool m_IsInited;

        public abstract void StartTheGame();

        public abstract void EndTheGame();

        protected virtual void Start()
        {
            Initilize();
        }

        public virtual void Initilize()
        {
            if (m_IsInited) return;
            m_IsInited = true;

            foreach (var manager in m_Managers)
            {
                // Callbacks are assigned before any manager's Initilize runs, so a manager can
                // already push or pop during its own initialization.
                manager.OnPushManagerMessage = PushManager;
                manager.OnPopManagerMessage = PopManager;
            }

            for (int i = 0; i < m_Managers.Length; i++)
            {
                m_Managers[i].Initilize();
            }

            if (m_InterfaceController)
            {
                m_InterfaceController.Initilize();
            }
        }

        protected void ActivateManagers()
        {
            foreach (var manager in m_Managers)
            {
                manager.Activate();
            }
        }

        protected void DeactivateManagers()
        {
            foreach (var manager in m_Managers)
            {
                manager.Deactivate();
            }
        }

        protected void PopManager()
        {
            if (m_TargetManager)
            {
                m_TargetManager.Unfocus();
                m_TargetManager = null;
            }
            ActivateManagers();

            m_InterfaceController.SetDefaultStatement();
        }

        protected bool PushManager(MetaManager manager)
        {
            // Pushing the manager that is already the target is rejected with a warning and
            // returns false.
            if (manager && m_TargetManager == manager)
            {
                Debug.LogWarningFormat("Sosi bibos, manager {0} uzhe tut.", manager);
                return false;
            }

            // Managers are deactivated only when nothing was focused. Switching from one target to
            // another just unfocuses the old one, because the rest were deactivated by the earlier
            // push.
            if (m_TargetManager)
            {
                m_TargetManager.Unfocus();
            }
            else DeactivateManagers();

            m_TargetManager = manager;
            m_TargetManager.Focus();

            // The interface controller shows the interface types that the new target reports.
            m_InterfaceController.SetActiveInterfaces(m_TargetManager.GetInterfaces());
            return true;
        }

        protected virtual void OnDestroy()
        {
            foreach (var manager in m_Managers)
            {
                // Replaces the callbacks with no-ops, so managers that outlive this controller do
                // not call into it after it is destroyed.
                manager.OnPushManagerMessage = m => false;
                manager.OnPopManagerMessage = delegate { };
            }
        }
    }
}
