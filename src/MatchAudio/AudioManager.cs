using System;
using System.Collections.Generic;
using UnityEngine;
using Facebook.Unity;

#if UNITY_EDITOR
using UnityEditor;
#endif

namespace MatchAudio{
    public class AudioManager{
        [SerializeField]
        readonly Dictionary<Type, Audio> Audios = new Dictionary<Type, Audio>(){
            {typeof(Audio.Sound), new Audio.Sound() },
            {typeof(Audio.Music), new Audio.Music() }
        };

        static AudioManager m_Data;
        static AudioManager Data{
            get{
                if (m_Data == null){
                    m_Data = new AudioManager();
                }
                return m_Data;
            }
        }
        static Audio.Music m_Music;
        public static Audio.Music Music{
            get{
                if (m_Music == null){
                    m_Music = Data.GetAudio<Audio.Music>();
                }
                return m_Music;
            }
        }

        static Audio.Sound m_Sound;

        public static Audio.Sound Sound{
            get{
                if (m_Sound == null){
                    m_Sound = Data.GetAudio<Audio.Sound>();
                }
                return m_Sound;
            }
        }

        public Audio GetAudio(Type audio_type){
            if ( !audio_type.IsSubclassOf(typeof(Audio))){
                throw new Exception($"Type {audio_type.Name} is not subclass of Currency");
            }
            if ( !Audios.ContainsKey(audio_type)){
                Audios.Add(audio_type, Activator.CreateInstance(audio_type) as Audio);
            }
            return Audios[audio_type];
        }
        public T GetAudio<T>() where T : Audio{
            var audio_type = typeof(T);
            if ( !Audios.ContainsKey(audio_type)){
                Audios.Add(audio_type, Activator.CreateInstance<T>());
            }
            return (T)Audios[audio_type];
        }
    }
}
