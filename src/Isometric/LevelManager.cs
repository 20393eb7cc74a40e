/*
 * Adapts the meta-manager lifecycle for a level. Initialisation (which runs once), focus and
 * activation all call Play, while unfocus and deactivation call Stop, and both of those are empty.
 * The interfaces it reports come from a serialized collection.
 */
using System;
using Isometric;
using Interfaces;
using Isometric.Management;
using Sirenix.OdinInspector;
using UnityEngine;
using MatchAudio;

namespace Isometric
{
    public class LevelManager : MetaManager
    {
        [SerializeField, HideLabel, BoxGroup("Main")] 
        private InterfaceTypeCollection m_InterfaceCollection = new InterfaceTypeCollection();
        
        private bool m_IsInited = false;

        public override void Initilize()
        {
            if(m_IsInited) return;
            m_IsInited = true;

            Play();
        }
        protected override void OnFocus()
        {
            Play();
        }
        protected override void OnUnfocus()
        {
            Stop();
        }

        protected void Play()
        {
        }
        protected void Stop()
        {
        }

        protected override void OnAcitvate()
        {
            Play();
        }
        protected override void OnDeactivate()
        {
            Stop();
        }

        /// <summary>
        /// Forwards to the base push-manager call and returns its result.
        /// </summary>
        public bool SendLevelManagerCall()
        { 
            return SendPushManagerCall();
        }


        public override Type[] GetInterfaces()
        {
            return m_InterfaceCollection.GetInterfaces();
        }
    }
}
