/*
 * Top-level switch for the screen's UI parts. Initilize runs once and initializes every
 * InterfacePart. SetActiveInterfaces forwards a set of element types to each part, which decides
 * what to show. While locked, that call does nothing and returns false. SetDefaultStatement passes
 * the types stored in the serialized collection.
 */
using CorouTween;
using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Interfaces
{
    public class InterfaceController : MonoBehaviour
    {
        [SerializeField, HideLabel]
        private InterfaceTypeCollection m_DefaultInterfaceStatement = new InterfaceTypeCollection();
        [SerializeField] List<InterfacePart> m_Parts = new List<InterfacePart>();
        private bool m_Initilized = false;
        private bool m_IsLocked = false;


        [ButtonGroup]
        public void Initilize()
        {
            // Repeat calls return at once, so parts are never initialized twice.
            if (m_Initilized)
            {
                return;
            }

            m_Initilized = true;
            foreach (var part in m_Parts)
            {
                part.Initilize();
            }
        }

        public void LockInterface(bool lock_interface)
        {
            m_IsLocked = lock_interface;
        }

        public bool SetActiveInterfaces(params Type[] interface_types)
        {
            if (m_IsLocked)
            {
                return false;
            }

            foreach (var part in m_Parts)
            {
                part.SetActiveInterfaces(interface_types);
            }
            return true;
        }

        [ButtonGroup]
        public void SetDefaultStatement()
        {
            SetActiveInterfaces(m_DefaultInterfaceStatement.GetInterfaces());
        }

        [ButtonGroup]
        public void HideAll()
        {
            // Unlike SetActiveInterfaces, this ignores the lock.
            foreach (var part in m_Parts)
            {
                part.HideAll();
            }
        }
    }
}
