/*
 * Holds per-category audio state. Each Audio subclass keeps a mute flag persisted in PlayerPrefs
 * and a runtime list of BaseAudio components, and pushes a volume of 0 or 1 to them when the flag
 * changes. Lookups go by GameObject name, and loop control acts only on sources with loop enabled.
 * Music keeps a second list of MusicController items, and its ApplyVolume targets that list
 * instead.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;



namespace MatchAudio{
    [Serializable]
    public abstract class Audio{
        public bool Unmuted{
            // The key includes the runtime type, so Sound and Music are stored separately; a
            // missing key reads as 1, so audio starts unmuted.
            get => PlayerPrefs.GetInt($"mute_audio_{GetType()}", 1) == 1;
            set{
                // An unchanged value returns early, skipping the PlayerPrefs write, the volume
                // push and the save.
                if (Unmuted == value){
                    return;
                }
                PlayerPrefs.SetInt($"mute_audio_{GetType()}", value ? 1 : 0);
                ApplyVolume();
                PlayerPrefs.Save();
            }
        }
        public float GetVolume(){
            if ( !Unmuted){
                return 0;
            } else{
                return 1;
            }
        }

        /// <summary>
        /// Not serialized, so the property recreates it lazily when it is null, and it holds only
        /// components registered at runtime.
        /// </summary>
        [NonSerialized] List<BaseAudio> base_audio_list;
        public List<BaseAudio> Base_audio_list{
            get{
                if (base_audio_list == null){
                    base_audio_list = new List<BaseAudio>();
                }
                return base_audio_list;
            }
        }
        public virtual BaseAudio GetAudio(string name){
            // Returns the first component whose GameObject name matches, or null when none does.
            var audio = Base_audio_list.FirstOrDefault(x => x.gameObject.name == name);
            if (audio == null){
                audio = null;
            }
            return audio;
        }
        protected virtual bool ContainsAudio(BaseAudio audio){
            return Base_audio_list.Contains(audio);
        }

        public virtual void RemoveAudio(BaseAudio audio){
            if (Base_audio_list.Contains(audio) == false){
                return;
            }           
            Base_audio_list.Remove(audio);
        }

        /// <summary>
        /// There is no duplicate check, so the same component can be added twice, and RemoveAudio
        /// then removes one entry per call.
        /// </summary>
        public virtual void AddAudio(BaseAudio audio){
            Base_audio_list.Add(audio);
        }
        
        /// <summary>
        /// Only sources that are both playing and looping are paused, so non-looping sources keep
        /// playing.
        /// </summary>
        public void PauseAllLoops(){
            if (Base_audio_list != null){
                foreach (var audio in Base_audio_list){
                    if (audio.audioSource.isPlaying && audio.audioSource.loop){
                        audio.audioSource.Pause();
                    }
                }
            }
        }
        /// <summary>
        /// Calls UnPause on every looping source, whether or not it was paused here.
        /// </summary>
        public void UnpauseAllLoops(){
            if (Base_audio_list != null){
                foreach (var audio in Base_audio_list){
                    if (audio.audioSource.loop){
                        audio.audioSource.UnPause();
                    }
                }
            }
        }
        public void StopAllLoops(){
            if (Base_audio_list != null){
                foreach (var audio in Base_audio_list){
                    if (audio.audioSource.isPlaying && audio.audioSource.loop){
                        audio.Stop();
                    }
                }
            }

        }
        /// <summary>
        /// Each component multiplies the 0 or 1 from GetVolume by its LocalVolume: a LocalVolume of
        /// 0.6 becomes 0.6 when unmuted and 0 when muted.
        /// </summary>
        public virtual void ApplyVolume(){
            if (Base_audio_list != null){
                foreach (var audio in Base_audio_list){
                    audio.ApplyVolume(GetVolume());
                }
            }
        }
        /// <summary>
        /// Replaces the list instead of clearing it, so a reference taken earlier from
        /// Base_audio_list keeps the old entries.
        /// </summary>
        public void ClearBaseAudioList(){
            base_audio_list = new List<BaseAudio>();
        }

        [Serializable]
        public class Sound : Audio{
            
        }
        [Serializable]
        public class Music : Audio{
            [NonSerialized] List<MusicController> music_list;
            public List<MusicController> Music_List{
                get{
                    if (music_list == null){
                        music_list = new List<MusicController>();
                    }
                    return music_list;
                }
            }
            public MusicController GetMusic(string name){
                var music = Music_List.FirstOrDefault(x => x.gameObject.name == name);
                if (music == null){
                    music = null;
                }
                return music;
            }
            public MusicController GetMusicByType(MusicType musicType){
                var music = Music_List.FirstOrDefault(x => x.GetMusicType == musicType);
                if (music == null){
                    music = null;
                }
                return music;
            }



            public bool ContainsMusic(MusicController music){
                return Music_List.Contains(music);
            }

            public void AddMusic(MusicController music){
                Music_List.Add(music);
            }

            public void RemoveMusic(MusicController music){
                if (ContainsMusic(music) == false){
                    return;
                }           
                Music_List.Remove(music);
            }

            /// <summary>
            /// Pushes the volume to the MusicController list only; BaseAudio components registered
            /// on the Music instance are not updated here.
            /// </summary>
            public override void ApplyVolume(){
                if (Music_List != null){
                    foreach (var music in Music_List){
                        music.ApplyVolume(GetVolume());
                    }
                }
            }

        }
    }
}
