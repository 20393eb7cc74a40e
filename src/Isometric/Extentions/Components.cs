/*
 * Unity helpers that fetch or create components and child objects, and that search a transform
 * hierarchy depth-first. The AddMissing methods return an existing instance when one is found and
 * add one only otherwise, so repeated calls do not duplicate components or children. On a null
 * target they log an error and return null. The two recursive searches visit nodes in the same
 * parent-then-children order but apply skip differently.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Isometric.Extentions
{
    public static class Components
    {
        public static T AddMissingComponent<T>(this GameObject gameObject) where T : Component
        {
            if (gameObject == null)
            {
                Debug.LogError("object is null"); return null;
            }

            T component = gameObject.GetComponent<T>();
            if (component) return component;

            component = gameObject.AddComponent<T>();
            return component;
        }

        public static Component AddMissingComponent(this GameObject gameObject, System.Type type)
        {
            if (gameObject == null)
            {
                Debug.LogError("object is null"); return null;
            }

            Component component = gameObject.GetComponent(type);
            if (component) return component;

            component = gameObject.AddComponent(type);
            return component;
        }

        public static Transform AddMissingChildren(this Transform transform, string name)
        {
            if (transform == null)
            {
                Debug.LogError("object is null"); return null;
            }

            // Transform.Find matches a direct child by name or a slash-separated path. A
            // same-named grandchild therefore does not count, and a new child is created.
            Transform target_child = transform.Find(name);
            if (target_child) return target_child;

            target_child = new GameObject(name).transform;
            target_child.parent = transform;
            return target_child;
        }

        public static T FindChildRecursive<T>(this Transform parent, Predicate<T> match, Predicate<Transform> skip = null) where T : Component
        {
            T child = parent.GetComponent<T>();
            // Here skip only disqualifies this transform's own component; its children are still
            // searched, and the first match in pre-order is returned.
            if (child != null && (skip == null || skip(parent) == false) && match(child))
            {
                return child;
            }

            for (int i = 0; i < parent.childCount; ++i)
            {
                var result = FindChildRecursive(parent.GetChild(i), match, skip);
                if (result != null)
                {
                    return result;
                }
            }

            return null;
        }

        public static List<T> FindAllChildsRecursive<T>(this Transform parent, Predicate<T> match, Predicate<Transform> skip = null) where T : Component
        {
            List<T> result_childs = new List<T>();

            // Unlike the single search, skip prunes the whole subtree, so neither this transform
            // nor its descendants are collected.
            if (skip != null && skip(parent))
            {
                return result_childs;
            }

            T child = parent.GetComponent<T>();
            if (child != null && match(child))
            {
                result_childs.Add(child);
            }

            for (int i = 0; i < parent.childCount; ++i)
            {
                // Results build up in pre-order: the parent first, then each child's subtree in
                // child index order.
                result_childs.AddRange(FindAllChildsRecursive(parent.GetChild(i), match, skip));
            }

            return result_childs;
        }
    }
}
