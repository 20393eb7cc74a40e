// Stand-in for Unity's GameObject: a named holder of components with its own active flag,
// living in a scene; the first component is always its Transform.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_ActiveSelf = true;
        internal SceneManagement.Scene m_Scene;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            m_Scene = SceneManagement.SceneManager.GetActiveScene();
            Attach(new Transform());
            Engine.Live.Add(this);
            foreach (var type in components)
                AddComponent(type);
        }

        public Transform transform => (Transform)m_Components[0];
        /// <summary>
        /// Any string is taken as a tag here, and CompareTag only compares strings, unlike Unity,
        /// which throws for a tag not defined in the tag manager.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }
        public SceneManagement.Scene scene => transform.root.gameObject.m_Scene;
        public bool activeSelf => m_ActiveSelf;
        public bool activeInHierarchy => !m_Destroyed && m_ActiveSelf && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public bool CompareTag(string tag) => this.tag == tag;

        public void SetActive(bool value)
        {
            if (m_ActiveSelf == value)
                return;
            var before = Engine.ActiveBehaviours(this);
            m_ActiveSelf = value;
            Engine.ActiveChanged(this, before);
        }

        #region Components
        internal Component Attach(Component component)
        {
            component.m_GameObject = this;
            if (component is Transform transform && m_Components.Count > 0)
            {
                transform.TakeOver(this.transform);
                m_Components[0] = transform;
            }
            else
                m_Components.Add(component);
            return component;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent require in type.GetCustomAttributes(typeof(RequireComponent), true))
                foreach (var required in require.Types.Where(t => t != null))
                    if (GetComponent(required) == null && !(required == typeof(Transform)))
                        AddComponent(required);
            if (type == typeof(RectTransform) && transform is RectTransform)
                return transform;
            var component = Attach((Component)Activator.CreateInstance(type, true));
            Engine.Added(component);
            return component;
        }

        public Component GetComponent(Type type) => m_Components.FirstOrDefault(c => !c.m_Destroyed && type.IsInstanceOfType(c));

        public T GetComponent<T>() => m_Components.Where(c => !c.m_Destroyed).OfType<T>().FirstOrDefault();

        public T[] GetComponents<T>() => m_Components.Where(c => !c.m_Destroyed).OfType<T>().ToArray();

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            if (!includeInactive && !activeInHierarchy)
                return new T[0];
            return GetComponents<T>().Concat(transform.m_Children.SelectMany(c => c.gameObject.GetComponentsInChildren<T>(includeInactive))).ToArray();
        }

        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var found = t.gameObject.GetComponent<T>();
                if (found != null)
                    return found;
            }
            return default;
        }
        #endregion
    }
}
