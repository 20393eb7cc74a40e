/*
 * Wires a level's menu buttons to a menu window. The open and close buttons ask that window to
 * open or close, and the map and replay buttons record a restart choice in PlayerPrefs. Listeners
 * are attached only in Initilize, after the base setup, so no button responds until it has run.
 */
using Isometric;
using Sirenix.OdinInspector;
using UnityEngine;
using UnityEngine.UI;
using static Interfaces.WindowManager;

namespace Interfaces.Level
{
    public class MenuInterfacePart : InterfaceElement
    {
        [SerializeField, BoxGroup("Main")] private LevelManager m_LevelManager;
        [SerializeField, BoxGroup("Main/Buttons")] private Button m_OpenButton;
        [SerializeField, BoxGroup("Main/Buttons")] private Button m_CloseButton;
        [SerializeField, BoxGroup("Main/Panels")] private Window m_MenuWindow;
        [SerializeField, BoxGroup("Main/Panels/Buttons")] private Button m_MapButton;
        [SerializeField, BoxGroup("Main/Panels/Buttons")] private Button m_ReplayButton;

        public override void Initilize()
        {
            base.Initilize();

            // Each button is optional, and a missing one is skipped instead of throwing. A second
            // call to Initilize would add every listener again.
            if (m_OpenButton) m_OpenButton.onClick.AddListener(OpenSettingsWindow);
            if (m_CloseButton) m_CloseButton.onClick.AddListener(CloseSettingsWindow);
            if (m_MapButton) m_MapButton.onClick.AddListener(BackToMap);
            if (m_ReplayButton) m_ReplayButton.onClick.AddListener(Replay);
        }

        // Menu

        public void OpenSettingsWindow()
        {
            m_MenuWindow.TryOpenWindow();
        }

        public void CloseSettingsWindow()
        {
            m_MenuWindow.TryCloseWindow();
        }
        // UI panels
        protected void Replay()
        {
            // Replay stores 1 and BackToMap stores 0 under the same "IsRestart" key, and
            // PlayerPrefs keeps the value across sessions.
            PlayerPrefs.SetInt("IsRestart", 1);
        }

        protected void BackToMap()
        {
            PlayerPrefs.SetInt("IsRestart", 0);
        }
    }
}
