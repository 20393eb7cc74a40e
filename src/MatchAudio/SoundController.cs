/*
 * Plays a sound effect through its AudioSource under the shared sound volume, registering with the
 * sound channel during initialisation and unregistering when destroyed.
 */
using UnityEngine;

namespace MatchAudio
{
    [RequireComponent(typeof(AudioSource))]
    public class SoundController : BaseAudio
    {
        public bool autoPlay;


        public Audio GetAudio => AudioManager.Sound;
        public float MusicVolume => AudioManager.Music.GetVolume();

        public override float GetGlobalVolume()
        {
            return GetAudio.GetVolume();
        }
        /// <summary>
        /// The volume, loop and auto-play settings are applied to the source here, and auto-play
        /// sounds start at once.
        /// </summary>
        public override void Initialization()
        {
            GetAudio.AddAudio(this);

            audioSource.playOnAwake = autoPlay;
            audioSource.spatialBlend = 0;
            audioSource.volume = LocalVolume * GetAudio.GetVolume();
            audioSource.loop = Loop;

            if (autoPlay) this.Play();
        }
        public override void ApplyVolume(float volume)
        {
            base.ApplyVolume(volume);
        }
        public override void Play()
        {
            audioSource.Play();
        }
        /// <summary>
        /// Loop is cleared on the source itself, so a later Play won't loop either.
        /// </summary>
        public override void PlayOneShot()
        {
            audioSource.loop = false;
            audioSource.PlayOneShot(audioSource.clip);
        }
        public override void PlayLoop()
        {
            audioSource.loop = true;
            audioSource.Play();
        }
        /// <summary>
        /// Instantiating the AudioSource copies its whole GameObject, so each call plays on its own
        /// copy, and that copy is destroyed after Duration() seconds.
        /// </summary>
        public void PlayClone()
        {
            var clonedSource = Instantiate(this.audioSource);

            clonedSource.Play();


            Destroy(clonedSource.gameObject, Duration());
        }
        public override void Stop()
        {
            audioSource.Stop();
        }

        void OnDestroy()
        {
            GetAudio.RemoveAudio(this);
        }
    }
}
