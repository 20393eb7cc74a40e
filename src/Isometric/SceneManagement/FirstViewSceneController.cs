/*
 * Start-screen controller that, one frame after Awake, loads the meta scene through the base
 * loading flow. During the load it shows a slider and a randomly chosen localized preloader line.
 * A version label combines the application version, an optional forced build string and a remotely
 * configured integer, and it refreshes whenever remote settings update. On destruction, the
 * start-screen sprite is detached and its texture unloaded.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Sirenix.OdinInspector;
using CorouTween;
using Isometric.Management;
using Localization;

namespace Isometric.SceneManagement
{
    public class FirstViewSceneController : SimpleSceneController<ManagersController>
    {
        [SerializeField, Scene("LoadAsync")] int m_MetaSceneIndex;

        [SerializeField] Button m_CompleteButton;

        [SerializeField, BoxGroup("Loading")]
        protected Slider m_TestSlider;

        [SerializeField, BoxGroup("Loading")]
        protected Text m_LoadingLabel;

        [SerializeField, BoxGroup("Loading")]
        protected PopupPanel LoadingPanel;

        protected LocalizeMain.String pre_loadText;

        [SerializeField] Image m_StartScreenImage;
        [SerializeField] Text m_VersionText;
        [SerializeField] string m_ForcedBuildVersion;

        const string m_VersionFormat = "v: {0}; b: {1}; pl: {2}";

        protected override void Awake()
        {
            base.Awake();

            // The integer Range excludes its upper bound, so the key index runs from 1 to 8.
            var rnd_value = UnityEngine.Random.Range(1, 9);
            pre_loadText = new LocalizeMain.String(string.Format("Preloader_{0}", rnd_value));

            // Assigned straight to text, which relies on LocalizeMain.String converting to string.
            m_LoadingLabel.text = pre_loadText;

            StartCoroutine(StartScreenLoading());
            RemoteSettings.Updated += RemoteSettings_Updated;
            // Called once directly so the label is filled before any remote update arrives.
            RemoteSettings_Updated();
        }

        void AllBundlesUploaded(bool succsess, string bundle_name)
        {
            StartCoroutine(StartScreenLoading());
        }

        void RemoteSettings_Updated()
        {
            // Example: version 1.2, no forced build and no remote value give "v: 1.2; b: null; pl:
            // 0".
            m_VersionText.text = string.Format(m_VersionFormat,
                Application.version,
                string.IsNullOrEmpty(m_ForcedBuildVersion) ? "null" : m_ForcedBuildVersion,
                RemoteSettings.GetInt("project_link", 0)
            );
        }

        IEnumerator StartScreenLoading()
        {
            // Waits one frame so the rest of the scene finishes its first-frame setup before
            // loading begins.
            yield return null;
            // DontSave includes DontUnloadUnusedAsset, so the Resources.UnloadUnusedAssets call
            // during the switch leaves this texture alone. It is released explicitly in OnDestroy.
            m_StartScreenImage.sprite.texture.hideFlags = HideFlags.DontSave;
            LoadAsync(m_MetaSceneIndex);
        }

        protected override void OnSceneIsReady(AsyncOperation operation)
        {
            // Hides the slider before the base hides the loading panel and destroys this loader.
            m_TestSlider.gameObject.SetActive(false);
            base.OnSceneIsReady(operation);
        }

        protected override CTween ShowSceneEffect()
        {
            return CTween.Interval(0.5f);
        }

        protected override CTween HideSceneEffect()
        {
            return LoadingPanel.Activate(false);
        }

        protected override void ViewProgress(float value)
        {
            m_TestSlider.value = value;
        }

        void OnDestroy()
        {
            RemoteSettings.Updated -= RemoteSettings_Updated;
            // The image stops referencing the sprite before its texture is unloaded.
            var start_screen_sprite = m_StartScreenImage.sprite;
            m_StartScreenImage.sprite = null;
            Resources.UnloadAsset(start_screen_sprite.texture);
        }
    }
}
