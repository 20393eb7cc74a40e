/*
 * Exercises the MatchAudio controllers through the engine: each test builds objects holding an
 * AudioSource with a generated clip, adds a SoundController or MusicController, activates them and
 * advances time with Play. Controllers show up in AudioManager.Sound or AudioManager.Music. The
 * Unmuted flags of those managers set the volume of every controller the test made, and they
 * survive Engine.Reset. Music fades run through CorouTween and can pause at zero. Sounds can
 * auto-play, loop, play once, or be cloned into a temporary object that drops out of the list when
 * it goes.
 */
using System.Linq;
using CorouTween;
using MatchAudio;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class AudioTests : EngineTest
    {
        /// <summary>An object with an AudioSource holding a clip, as a scene sets it, then the controller.</summary>
        static T Controller<T>(string name, float seconds, float localVolume = 1f, bool autoPlay = false) where T : BaseAudio
        {
            var go = new GameObject(name);
            // Unity does not wake a component on an inactive object until it is activated, so the
            // controller first runs with LocalVolume and autoPlay already set, as it would from a
            // scene.
            go.SetActive(false);
            // A clip of seconds * 1000 samples at 1000 Hz in one channel lasts exactly that many
            // seconds: 0.5 gives 500 samples.
            go.AddComponent<AudioSource>().clip = AudioClip.Create(name, (int)(seconds * 1000), 1, 1000, false);
            var controller = go.AddComponent<T>();
            controller.LocalVolume = localVolume;
            if (controller is SoundController sound)
                sound.autoPlay = autoPlay;
            go.SetActive(true);
            return controller;
        }

        [Fact]
        public void MuteStateIsKeptAndAppliedToEveryController()
        {
            var click = Controller<SoundController>("click", 1f, 0.5f);
            var bell = Controller<SoundController>("bell", 1f);
            var theme = Controller<MusicController>("theme", 10f, 0.8f);
            Assert.Same(bell, AudioManager.Sound.GetAudio("bell"));
            Assert.Same(theme, AudioManager.Music.GetMusicByType(MusicType.MetaFon));

            // Muting sound zeroes both sound sources but leaves the music at its local volume of
            // 0.8.
            AudioManager.Sound.Unmuted = false;
            Assert.Equal(0f, click.audioSource.volume);
            Assert.Equal(0f, bell.audioSource.volume);
            Assert.Equal(0.8f, theme.audioSource.volume);

            AudioManager.Music.Unmuted = false;
            Assert.Equal(0f, theme.audioSource.volume);
            AudioManager.Sound.Unmuted = true;
            // Unmuting restores the local volume, 0.5, rather than 1.
            Assert.Equal(0.5f, click.audioSource.volume);

            // The next start reads the state back, and a new controller takes it up.
            Engine.Reset();
            Assert.True(AudioManager.Sound.Unmuted);
            Assert.False(AudioManager.Music.Unmuted);
            // A controller made after the reset comes up at 0 because music is still muted.
            Assert.Equal(0f, Controller<MusicController>("theme", 10f).audioSource.volume);
            Assert.Equal(0f, AudioManager.Music.GetVolume());
        }

        [Fact]
        public void MusicFadesOutToAPauseAndResumesWhereItWas()
        {
            var theme = Controller<MusicController>("theme", 10f);
            theme.Play();
            Assert.True(theme.IsPlaying());
            // One second of playback first, so the time where the fade pauses must lie past 1 s.
            Play(1f);

            theme.FadeVolume(0f, 0.3f);
            // At 0.2 s into a 0.3 s fade the volume is partway. By 0.4 s it is 0, and with the
            // default pauseOnZero the music has paused.
            Play(0.2f);
            Assert.InRange(theme.audioSource.volume, 0.01f, 0.99f);
            Play(0.2f);
            Assert.Equal(0f, theme.audioSource.volume);
            Assert.False(theme.IsPlaying());
            var paused_at = theme.audioSource.time;
            Assert.True(paused_at > 1f);

            Play(1f);
            // Fading in resumes at once from the paused time (checked to 3 decimals) instead of
            // restarting.
            theme.FadeVolume(1f, 0.3f, CTweenEase.EaseOutQuad);
            Assert.True(theme.IsPlaying());
            Assert.Equal(paused_at, theme.audioSource.time, 3);
            Play(0.4f);
            Assert.Equal(1f, theme.audioSource.volume);
            Assert.True(theme.IsPlaying());

            // Without pauseOnZero the music plays on silently.
            theme.FadeVolume(0f, 0.1f, CTweenEase.Linear, false);
            Play(0.2f);
            Assert.Equal(0f, theme.audioSource.volume);
            Assert.True(theme.IsPlaying());

            // A fade in started during a fade out finishes the old one first and plays on.
            theme.FadeVolume(1f, 0.1f);
            // The first fade in completes here, so the fade out below starts from 1.
            Play(0.2f);
            theme.FadeVolume(0f, 0.3f);
            // Only 0.1 s of the 0.3 s fade out runs before the fade in is started.
            Play(0.1f);
            theme.FadeVolume(1f, 0.1f);
            Play(0.2f);
            Assert.Equal(1f, theme.audioSource.volume);
            Assert.True(theme.IsPlaying());
        }

        [Fact]
        public void SoundPlaysOnItsOwnOnceLoopedAndCloned()
        {
            // An auto-playing 0.5 s sound is playing as soon as it is activated and has finished
            // by 0.6 s.
            var jingle = Controller<SoundController>("jingle", 0.5f, autoPlay: true);
            Assert.True(jingle.IsPlaying());
            Assert.True(jingle.audioSource.playOnAwake);
            Play(0.6f);
            Assert.False(jingle.IsPlaying());

            var step = Controller<SoundController>("step", 0.5f);
            Assert.False(step.IsPlaying());
            step.PlayLoop();
            // After 1.2 s, more than two lengths of the 0.5 s clip, a looping sound is still
            // playing.
            Play(1.2f);
            Assert.True(step.IsPlaying());
            step.Stop();
            step.PlayOneShot();
            // PlayOneShot after a loop turns looping off, so the sound ends within 0.6 s.
            Assert.False(step.audioSource.loop);
            Assert.True(step.IsPlaying());
            Play(0.6f);
            Assert.False(step.IsPlaying());

            step.PlayClone();
            // Unity names an instantiated copy with the suffix (Clone), so exactly one source
            // carries that name.
            var clone = Object.FindObjectsOfType<AudioSource>().Single(s => s.name == "step(Clone)");
            Assert.True(clone.isPlaying);
            Assert.NotNull(AudioManager.Sound.Base_audio_list.Find(a => a.audioSource == clone));
            Play(2.1f);
            // A destroyed Unity object compares equal to null. By 2.1 s the clone is gone, and the
            // list is back to the two controllers in the order they were made.
            Assert.True(clone == null);
            Assert.Equal(new BaseAudio[] { jingle, step }, AudioManager.Sound.Base_audio_list);
        }
    }
}
