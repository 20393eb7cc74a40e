/*
 * Loading controller for a level scene. Replaying reloads the current scene, and going back loads
 * the configured map scene; both lock the interface first. A direction popup serves as the show
 * and hide effect, and a slider shows progress. When the level scene unloads, the meta background
 * music, if it is playing, fades out and then stops.
 */
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using CorouTween;
using Isometric.Management;
using Interfaces;
using MatchAudio;
using Localization;

namespace Isometric.SceneManagement
{
    public class LevelSceneController : SimpleSceneController<LevelManagersController>
    {
        [SerializeField, Scene("LoadAsync")] int m_SceneIndex;

        [SerializeField, BoxGroup("Main")]
        InterfaceController m_InterfaceController;
        [SerializeField, BoxGroup("Main")]
        LevelManager m_LevelManager;

        [SerializeField, BoxGroup("Loading")]
        DirectionPopup LoadingPanel;
        [SerializeField, BoxGroup("Loading")]
        Slider LoadingSlider;
        [SerializeField, BoxGroup("Loading")]
        protected Text m_LoadingLabel;
        protected LocalizeMain.String pre_loadText;

        protected override void Awake()
        {
            base.Awake();

            // Frees assets left over from the previous scene as soon as this controller wakes.
            UnityEngine.Resources.UnloadUnusedAssets();

            var rnd_value = UnityEngine.Random.Range(1, 9);
            pre_loadText = new LocalizeMain.String(string.Format("Preloader_{0}", rnd_value));

            m_LoadingLabel.text = pre_loadText;
        }

        public void ReplayLevel()
        {
            m_InterfaceController.LockInterface(true);
            ReloadCurrentScene();
        }

        public void BackToMap()
        {
            m_InterfaceController.LockInterface(true);
            LoadAsync(m_SceneIndex);
        }

        protected override CTween ShowSceneEffect()
        {
            return LoadingPanel.Activate(true);
        }

        protected override CTween HideSceneEffect()
        {
            return LoadingPanel.Activate(false);
        }

        protected override void ViewProgress(float value)
        {
            LoadingSlider.value = value;
        }

        protected override void OnUnloadThisScene()
        {
            // The base call unloads unused assets before the music is handled.
            base.OnUnloadThisScene();

            var music = AudioManager.Music.GetMusicByType(MusicType.MetaFon);
            if (music != null && music.IsPlaying())
            {
                // Stop is attached as the completion callback, so the track stops only after the
                // fade finishes instead of cutting off.
                var fade_out = music.FadeVolumeTweener(0, 0.2f, false);
                fade_out.SetOnComplete(music.Stop);
                fade_out.Play();
            }
        }
    }
}
