/*
 * Runs the in-level settings window. Buttons open and close it, two slide toggles mute or unmute
 * sound and music through AudioManager, and a help button opens a prefilled support e-mail.
 * Initilize attaches each toggle's listener and then sets the toggle from AudioManager's current
 * state, so it shows the stored choice.
 */
using CorouTween;
using MatchAudio;
using Sirenix.OdinInspector;
using System;
using UnityEngine;
using UnityEngine.UI;
using static Interfaces.WindowManager;

namespace Interfaces.Level
{
    public class SettingsInterfacePart : InterfaceElement
    {
        [SerializeField, BoxGroup("Button")] private Button m_OpenButton;
        [SerializeField, BoxGroup("Button")] private Button m_CloseButton;
        [BoxGroup("Panels"), SerializeField, BoxGroup("Panels/Settings")] private Window m_SettingsWindow;
        [SerializeField, BoxGroup("Panels/Settings")] private SlideToggle m_SoundSlideButton;
        [SerializeField, BoxGroup("Panels/Settings")] private SlideToggle m_MusicSlideButton;
        [SerializeField, BoxGroup("Panels/Settings")] private Button m_HelpButton;

        [SerializeField] private MusicController m_MusicController;
        [SerializeField] private string m_PrivacyPolicyURL;
        [SerializeField] private string m_FeedbackURL;
        [SerializeField] private string m_SupportTextLabel = "For any issues contact support:";
        [SerializeField] private string m_InputTextLabel = "Input text here, Rentatro:";



        public override void Initilize()
        {
            base.Initilize();

            if (m_OpenButton) m_OpenButton.onClick.AddListener(OpenSettingsWindow);
            if (m_CloseButton) m_CloseButton.onClick.AddListener(CloseSettingsWindow);
            if (m_SoundSlideButton)
            {
                m_SoundSlideButton.onValueChanged.AddListener(UseSound);
                m_SoundSlideButton.isOn = AudioManager.Sound.Unmuted;
            }
            if (m_MusicSlideButton)
            {
                m_MusicSlideButton.onValueChanged.AddListener(UseMusic);
                m_MusicSlideButton.isOn = AudioManager.Music.Unmuted;
            }
            if (m_HelpButton) m_HelpButton.onClick.AddListener(OpenMailSender);
        }

        // Menu

        public void OpenSettingsWindow()
        {
            m_SettingsWindow.TryOpenWindow();
        }

        public void CloseSettingsWindow()
        {
            m_SettingsWindow.TryCloseWindow();
        }


        private CTween SwitchText(string text0,string text1, float full_time, Action<string> onUpdate)
        {
            float full_len = text0.Length + text1.Length;
            float first_time = full_time * text0.Length / full_len;
            float second_time = full_time - first_time;
            var q = CTween.Queue();
            q.Append(CTween.DoValueInvert(first_time, (precent) => { onUpdate(text0.Substring(0, Mathf.RoundToInt(text0.Length * precent))); }),
                    CTween.DoValue(second_time, (precent) => { onUpdate(text1.Substring(0, Mathf.RoundToInt(text1.Length * precent))); }));
            return q;
        }
        private void UseSound(bool value)
        {
            AudioManager.Sound.Unmuted = value;
        }

        private void UseMusic(bool value)
        {
            AudioManager.Music.Unmuted = value;
            // Turning music back on first silences the source and then fades it up over 0.3
            // seconds. The target is the controller's local volume scaled by the global music
            // volume, so a local 0.8 and a global 0.5 give 0.4. Muting takes no fade path here.
            if (value && m_MusicController)
            {
                m_MusicController.audioSource.volume = 0f;
                float max_volume = m_MusicController.LocalVolume * AudioManager.Music.GetVolume();
                m_MusicController.FadeVolumeTweener(max_volume, 0.3f, true).Play();
            }
        }

        private void OpenPrivecyPoliceURL()
        {
            Application.OpenURL(m_PrivacyPolicyURL);
        }

        private void OpenMailSender()
        {
            // m_FeedbackURL becomes the recipient of the mailto link, so it must hold a plain
            // e-mail address and not a web URL.
            string email = m_FeedbackURL;
            string subject = MyEscapeURL("Interior story support");
            string body = MyEscapeURL("Describe a problem that is preventing you from playing or your proposal to improve the game.");
            Application.OpenURL("mailto:" + email + "?subject=" + subject + "&body=" + body);
        }

        private string MyEscapeURL(string url)
        {
            return WWW.EscapeURL(url).Replace("+", "%20");
        }
    }
}
