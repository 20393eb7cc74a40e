/*
 * Defines serializable animation keys, each pairing a percent position and a name with an
 * inspector-wired UnityEvent that CallAction fires, plus a line type that gathers such keys in a
 * list.
 */
using System;
using UnityEngine;
using UnityEngine.Events;
using CorouTween;
using Sirenix.OdinInspector;
using System.Collections.Generic;

namespace Isometric
{
    [Serializable]
    public struct AnimationKey
    {
        [SerializeField] string m_Key;
        public string Key => m_Key;

        [SerializeField] float m_Percent;
        public float Percent => m_Percent;

        [SerializeField] UnityEvent Action;

        /// <summary>
        /// A key built without a name gets a fixed placeholder name; both constructors create an
        /// empty event so CallAction has an instance to invoke.
        /// </summary>
        public AnimationKey(float percent)
        {
            m_Percent = percent;
            m_Key = "Animation Key";
            Action = new UnityEvent();
        }
        public AnimationKey(float percent, string key_name)
        {
            m_Percent = percent;
            m_Key = key_name;
            Action = new UnityEvent();
        }

        public void CallAction()
        {
            this.Action.Invoke();
        }
    }

    [Serializable]
    public class AnimationKeysLine
    {
        [SerializeField, HideInInspector]
        int KeyNum = -1;

        public int KeyNumber => KeyNum;

        [SerializeField] public List<AnimationKey> Keys = new List<AnimationKey>();

        public AnimationKeysLine() { }
        /// <summary>
        /// Keys are structs, so each one is copied into the list, but the copies still refer to the
        /// same UnityEvent instances as the source keys.
        /// </summary>
        public AnimationKeysLine(List<AnimationKey> keys)
        {
            foreach (var key in keys)
            {
                Keys.Add(key);
            }
        }
    }
}
