/*
 * Serializable list of type-name strings chosen in the Odin inspector and turned into Types for
 * InterfaceController. GetInterfaces resolves each string with Type.GetType, which returns null
 * for names it cannot resolve. GetInterfaceTypes and Namespaces reflect over the assembly that
 * holds InterfaceElement for its concrete subclasses and cache the result in a field.
 * GetInterfaceTypes also filters to the stored m_Namespace. FormatType strips the namespace prefix
 * and the words InterfacePart, View and Panel through FindAndRemove.
 */
using Isometric.Extentions;
using Sirenix.OdinInspector;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace Interfaces
{
    [Serializable]
    public class InterfaceTypeCollection
    {
        [SerializeField, HideInInspector] private string m_Namespace;

        private bool HasNamespace => !string.IsNullOrEmpty(m_Namespace);

        [SerializeField, CustomValueDrawer("DrawInterfacesList"), ListDrawerSettings(OnTitleBarGUI = "InterfacesListTitleBar", HideAddButton = true, DraggableItems = false)]
        private List<string> m_Interfaces = new List<string>();

        public Type[] GetInterfaces()
        {
            return m_Interfaces.Select(value => Type.GetType(value)).ToArray();
        }

        private string[] Namespaces
        {
            get
            {
                if (m_Namespaces.IsNullOrEmpty())
                {
                    // Yields one namespace entry per matching concrete subclass.
                    m_Namespaces = Assembly.GetAssembly(typeof(InterfaceElement))
                        .GetTypes()
                        .Where(t => !t.IsAbstract && t.IsSubclassOf(typeof(InterfaceElement)))
                        .Select(t => t.Namespace)
                        .ToArray();
                }
                return m_Namespaces;
            }
        }

        private string[] m_Namespaces = new string[0];

        private string FormatType(string value)
        {
            return value.FindAndRemove(m_Namespace + ".").FindAndRemove("InterfacePart").FindAndRemove("View").FindAndRemove("Panel");
        }

        private Type[] m_InterfaceTypes;

        public Type[] GetInterfaceTypes()
        {
            if (m_InterfaceTypes.IsNullOrEmpty())
            {
                // Only types whose namespace equals m_Namespace exactly are kept.
                m_InterfaceTypes = Assembly.GetAssembly(typeof(InterfaceElement))
                    .GetTypes()
                    .Where(t => !t.IsAbstract && t.IsSubclassOf(typeof(InterfaceElement)) && t.Namespace == m_Namespace).ToArray();
            }
            return m_InterfaceTypes;
        }
    }
}
