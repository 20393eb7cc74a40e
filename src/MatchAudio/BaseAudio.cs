using UnityEngine;



#if UNITY_EDITOR
using UnityEditor;
#endif

namespace MatchAudio{
    public class BaseAudio : MonoBehaviour{
        //Components
        AudioSource m_audio_source;
        public virtual AudioSource audioSource{
            get{
                if (m_audio_source == null){
                    m_audio_source = GetComponent<AudioSource>();
                }
                return m_audio_source;
            }
        }

        public bool Loop;
        public float LocalVolume = 1;

        public bool IsPlaying(){
            return audioSource.isPlaying;
        }
        void Awake(){
            Initialization();
        }
        public virtual void Initialization(){
        }
        public virtual float GetGlobalVolume(){
            return 0;
        }

        public virtual void ApplyVolume(float volume){
            if (audioSource == null || audioSource.clip == null){
                return;
            }
            audioSource.volume = LocalVolume * volume;
        }

        public virtual void Play(){
            if (audioSource == null || audioSource.clip == null){
                return;
            }
            if (audioSource.time > 0f && audioSource.isPlaying == false){
                audioSource.volume = GetGlobalVolume() * LocalVolume;
                audioSource.UnPause();
            } else{
                audioSource.volume = GetGlobalVolume() * LocalVolume;
                audioSource.Play();
            }
        }
        public virtual void PlayOneShot(){
            if (audioSource == null || audioSource.clip == null){
                return;
            }
            audioSource.loop = false;
            audioSource.PlayOneShot(audioSource.clip);
        }
        public virtual float Duration(){
            return audioSource.clip.length;
        }
        public virtual void PlayLoop(){
            if (audioSource == null || audioSource.clip == null){
                return;
            }
            audioSource.loop = true;
            audioSource.Play();
        }
        public virtual void Pause(){
            audioSource.Pause();
        }
        public virtual void UnPause(){
            audioSource.volume = GetGlobalVolume() * LocalVolume;
            audioSource.UnPause();

        }
        public virtual void Stop(){
            audioSource.Stop();
        }


        public virtual void SetAudioClip(AudioClip clip){

            //if the clip has been changed already make sure to stop the audio
            bool was_playing = IsPlaying();
            if (was_playing){
                audioSource.Stop();
            }
            audioSource.clip = clip;
            //play the audio after the clip was changed if needed
            if (was_playing){
                audioSource.Play();
            }
        }
    }
}
