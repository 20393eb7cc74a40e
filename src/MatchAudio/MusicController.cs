/*
 * Plays one music track through its AudioSource under the shared music volume, registering with
 * the music channel on initialisation and unregistering when destroyed. Volume fades are tweens; a
 * fade to zero can pause playback and remember the position, so the next fade resumes from there.
 */
using System;
using UnityEngine;
using CorouTween;

namespace MatchAudio
{
    [RequireComponent(typeof(AudioSource))]
    public class MusicController : BaseAudio
    {
        [SerializeField] MusicType music_type;
        protected float resumeTime;
        protected CTweenFloat fadeTween;


        public MusicType GetMusicType => music_type;
        public Audio.Music GetAudio => AudioManager.Music;

        public override float GetGlobalVolume()
        {
            return GetAudio.GetVolume();
        }
        public override void Initialization()
        {
            GetAudio.AddMusic(this);
            this.ApplyVolume(GetAudio.GetVolume());

            audioSource.loop = Loop;
            audioSource.spatialBlend = 0;
        }
        public override void ApplyVolume(float volume)
        {
            base.ApplyVolume(volume);
        }
        public override void Play()
        {
            // The effective volume is the channel volume times the local volume, so 0.5 and 0.8
            // give 0.4.
            audioSource.volume = GetGlobalVolume() * LocalVolume;
            audioSource.Play();
        }
        public override void Pause()
        {
            base.Pause();
        }
        public override void UnPause()
        {
            base.UnPause();
        }
        public override void Stop()
        {
            base.Stop();
        }
        public override void SetAudioClip(AudioClip clip)
        {
            base.SetAudioClip(clip);
        }
        public void FadeVolume(float endVolume = 0f, float time = 0.3f, CTweenEase ease = CTweenEase.Linear, bool pauseOnZero = true)
        {
            var tween = this.FadeVolumeTweener(endVolume, time, pauseOnZero);
            tween.SetEase(ease);
            tween.Play();
        }
        public CTweenFloat FadeVolumeTweener(float endVolume = 0f, float time = 0.3f, bool pauseOnZero = true)
        {
            // Any earlier fade is destroyed first so that it stops driving the volume.
            if (fadeTween != null)
            {
                fadeTween.Destroy(true);
                fadeTween = null;
            }

            // A stopped or paused source is restarted, and with pauseOnZero it seeks to the time
            // saved by the last fade to zero.
            if (!audioSource.isPlaying)
            {
                audioSource.Play();
                if (pauseOnZero)
                    audioSource.time = resumeTime;
            }

            fadeTween = new CTweenFloat(() => audioSource.volume, _value => audioSource.volume = _value, endVolume, time)
            {
                OnComplete = () =>
                {
                    // Only an exact zero end volume pauses playback; a fade out that ends at track
                    // time 42.5 saves 42.5, and a later fade in resumes from there.
                    if (pauseOnZero && endVolume.Equals(0f)) 
                    {
                        resumeTime = audioSource.time;
                        audioSource.Pause();
                    }
                },
            };
            return fadeTween;
        }

        void OnDestroy()
        {
            GetAudio.RemoveMusic(this);
        }
    }
}
