/*
 * Drives the whole game through the host's scenes the way a player would: the constructor boots
 * the player, and each test then waits with Program.Wait, taps named objects with Program.Tap, and
 * reads back scene objects, saved data and console output. Find looks objects up by name, so every
 * assertion rests on the scene's object names. Console output goes into m_Console for the life of
 * each test and is restored in Dispose, so tests can check text the game writes, such as a URL it
 * opens or an event it logs. Restart resets the engine and boots again on the same data, so
 * anything seen after it must have been saved.
 */
using System;
using System.IO;
using System.Linq;
using DataManagement;
using Example;
using Interfaces;
using Isometric;
using Isometric.SceneManagement;
using MatchAudio;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;
using static MatchLib.Utilities.WindowAssets;

namespace Tests
{
    /// <summary>The game as a player runs it, through the host's own scenes (jobs J1-J7).</summary>
    public class GameTests : EngineTest
    {
        /// <summary>
        /// Collects everything written to Console while a test runs; tests search its text for the
        /// lines the game logs.
        /// </summary>
        readonly StringWriter m_Console = new StringWriter();
        /// <summary>
        /// The console writer in place before the constructor redirected it, put back by Dispose.
        /// </summary>
        readonly TextWriter m_Out = Console.Out;

        public GameTests()
        {
            // Redirected before Launch so that output written during boot is captured too; the
            // initialization test counts a line logged at boot.
            Console.SetOut(m_Console);
            Launch();
        }

        public override void Dispose()
        {
            // The console is restored before the base teardown runs.
            Console.SetOut(m_Out);
            base.Dispose();
        }

        /// <summary>A new start of the player on the same data folder, as a new process would begin.</summary>
        static void Launch()
        {
            // Both data managers load before Program.Start, so the boot sees what earlier runs
            // saved.
            DataManager<GameDataManager>.Load();
            DataManager<CurrencyDataManager>.Load();
            Program.Start();
        }

        /// <summary>
        /// Resets the engine and boots again, then waits 3 seconds: the boot test shows the main
        /// scene is active by then.
        /// </summary>
        static void Restart()
        {
            Engine.Reset();
            Launch();
            Program.Wait(3f);
        }

        /// <summary>
        /// Searches the active scene's hierarchy, inactive objects included, followed by the active
        /// objects FindObjectsOfType returns; LastOrDefault makes a match from the second list win
        /// over an equally named one from the first, and gives null when no object has the name.
        /// </summary>
        static GameObject Find(string name) =>
            SceneManager.GetActiveScene().GetRootGameObjects()
                .SelectMany(root => root.GetComponentsInChildren<Transform>(true))
                .Concat(UnityEngine.Object.FindObjectsOfType<Transform>())
                .Select(t => t.gameObject).LastOrDefault(g => g.name == name);

        /// <summary>
        /// With no object of that name, Find returns null and the GetComponent call throws.
        /// </summary>
        static T Find<T>(string name) => Find(name).GetComponent<T>();

        /// <summary>
        /// Read anew on each use, so after Restart it reflects the reloaded currency data.
        /// </summary>
        static Currency.Gold Gold => DataManager<CurrencyDataManager>.Data.GetCurrency<Currency.Gold>();

        [Fact]
        public void BootShowsPreloaderAndVersionThenStartsMainScene()
        {
            // The label is read straight after boot, before any wait.
            var label = Find<Text>("LoadingLabel").text;
            Assert.DoesNotContain("Preloader_", label);
            Assert.NotEmpty(label);
            Assert.Equal("v: 1.0; b: null; pl: 0", Find<Text>("VersionText").text);

            // At one second the bar is only part way; at three seconds in total, the main scene
            // (build index 1) has replaced the boot scene.
            Program.Wait(1f);
            var slider = Find<Slider>("LoadingSlider");
            Assert.InRange(slider.value, 0.1f, 0.6f);

            Program.Wait(2f);
            Assert.Equal(1, SceneManager.GetActiveScene().buildIndex);
            // A destroyed Unity object compares equal to null through Unity's == operator, which
            // Assert.Null would not use, so the destroyed slider is checked with ==.
            Assert.True(slider == null, "the boot controller and its loading panel are gone");
            Assert.True(Find("TopInterfacePanel").activeInHierarchy);
            Assert.True(Find("MenuInterfacePart").activeInHierarchy);
            Assert.True(Find("SettingsInterfacePart").activeInHierarchy);
        }

        [Fact]
        public void ClickerEarnsBuysAndKeepsWhatWasBought()
        {
            // Three seconds of boot plus nine of play earn exactly 100 gold.
            Program.Wait(3f + 9f);
            Assert.Equal(100, Gold.Count);
            Assert.True(Find("Phone1").activeSelf || Find("Phone2").activeSelf);

            // This purchase leaves gold at 100 and hides the Ad object.
            Program.Tap("BuyAd");
            Assert.Equal(100, Gold.Count);
            Assert.False(Find("Ad").activeSelf);

            // Employee1 costs all 100 gold and sets delay to 0.9; the half-second wait lets the
            // objects switch over.
            Program.Tap("BuyEmployee1");
            Program.Wait(0.5f);
            Assert.Equal(0, Gold.Count);
            Assert.True(Find("Employee1").activeSelf);
            Assert.False(Find("BuyEmployee1").activeSelf);
            Assert.Equal(0.9f, DataManager<GameDataManager>.Data.delay, 3);

            // No time passes between the earn and the tap, so the robot purchase ends on exactly 0
            // gold and sets delay to 0.5.
            Gold.Earn(1000);
            Program.Tap("BuyRobot");
            Assert.Equal(0, Gold.Count);
            Assert.Equal(0.5f, DataManager<GameDataManager>.Data.delay, 3);

            // Closed without losing focus: what the purchases saved must come back.
            Restart();
            Assert.True(Find("Employee1").activeSelf);
            Assert.False(Find("BuyEmployee1").activeSelf);
            Assert.True(Find("Robot").activeSelf);
            Assert.False(Find("BuyRobot").activeSelf);
            // Gold is still 0 even after the 3-second wait inside Restart.
            Assert.Equal(0, Gold.Count);
        }

        [Fact]
        public void GoldPanelCountsUpToTheNewCount()
        {
            Program.Wait(3f);
            // A first earn of 1 shows at once.
            Gold.Earn(1);
            Assert.Equal("1", Find<Text>("GoldCount").text);
            // A jump of 100 is counted up over time: 0.2 s in, the text lies between 2 and 100,
            // and by 0.6 s it reads the full 101.
            Gold.Earn(100);
            Program.Wait(0.2f);
            var shown = int.Parse(Find<Text>("GoldCount").text);
            Assert.InRange(shown, 2, 100);
            Program.Wait(0.4f);
            Assert.Equal("101", Find<Text>("GoldCount").text);
        }

        [Fact]
        public void MenuOpensClosesAndReplaysTheLevel()
        {
            Program.Wait(3f);
            Program.Tap("MenuButton");
            Program.Wait(0.5f);
            Assert.True(Find("MenuWindow").activeSelf);
            Program.Tap("MenuClose");
            Program.Wait(0.5f);
            Assert.False(Find("MenuWindow").activeSelf);

            // Kept across the replay so it can be checked as destroyed afterwards.
            var level = UnityEngine.Object.FindObjectOfType<LevelSceneController>();
            var music = Find<AudioSource>("Music");
            Assert.True(music.isPlaying);
            Program.Tap("MenuButton");
            Program.Wait(0.5f);
            // Replay sets IsRestart to 1 in PlayerPrefs at once; 0.6 s later the loading screen is
            // up, the interfaces refuse activation and the music has stopped.
            Program.Tap("ReplayButton");
            Assert.Equal(1, PlayerPrefs.GetInt("IsRestart"));
            Program.Wait(0.6f);
            Assert.True(Find("LevelLoading").activeInHierarchy);
            Assert.False(Find<InterfaceController>("Interfaces").SetActiveInterfaces());
            Assert.False(music.isPlaying);

            Program.Wait(3f);
            // Compared with == for the same destroyed-object reason as the slider in the boot
            // test.
            Assert.True(level == null, "the old level is gone");
            Assert.NotNull(UnityEngine.Object.FindObjectOfType<LevelSceneController>());
            Assert.True(Find("MenuInterfacePart").activeInHierarchy);

            Program.Tap("MenuButton");
            Program.Wait(0.5f);
            // Going to the map sets IsRestart back to 0.
            Program.Tap("MapButton");
            Assert.Equal(0, PlayerPrefs.GetInt("IsRestart"));
        }

        [Fact]
        public void SettingsTogglesAreKeptAndHelpOpensMail()
        {
            Program.Wait(3f);
            Program.Tap("SettingsButton");
            Program.Wait(0.5f);
            Assert.True(Find("SettingsWindow").activeSelf);
            // Sound is on before any tap.
            Assert.True(Find<SlideToggle>("SoundToggle").isOn);

            Program.Tap("SoundToggle");
            Assert.False(AudioManager.Sound.Unmuted);
            Program.Tap("MusicToggle");
            Assert.False(AudioManager.Music.Unmuted);
            // Music is switched off and back on; after 0.5 s it is unmuted at full volume 1.
            Program.Tap("MusicToggle");
            Program.Wait(0.5f);
            Assert.True(AudioManager.Music.Unmuted);
            Assert.Equal(1f, Find<AudioSource>("Music").volume, 3);

            // Help is checked only through the text it writes to the captured console.
            Program.Tap("HelpButton");
            Assert.Contains("OpenURL: mailto:support@example.com?subject=", m_Console.ToString());
            Program.Tap("SettingsClose");
            Program.Wait(0.5f);
            Assert.False(Find("SettingsWindow").activeSelf);

            // After the restart the sound toggle still shows off and music on, so both choices
            // were saved.
            Restart();
            Assert.False(Find<SlideToggle>("SoundToggle").isOn);
            Assert.True(Find<SlideToggle>("MusicToggle").isOn);
        }

        [Fact]
        public void WindowsStackOverTheFadeAndCloseFromIt()
        {
            Program.Wait(3f);
            var windows = Find<WindowManager>("WindowManager");
            var menu = Find<WindowManager.Window>("MenuWindow");
            var settings = Find<WindowManager.Window>("SettingsWindow");
            // 0.1 s after the tap the menu is still fading in, with its CanvasGroup alpha between
            // 0.05 and 0.95.
            Program.Tap("MenuButton");
            Program.Wait(0.1f);
            Assert.InRange(Find<CanvasGroup>("MenuWindow").alpha, 0.05f, 0.95f);
            Program.Wait(0.4f);
            // With a window open, the Fade backdrop shows and WindowManager holds the focus; the
            // menu part is hidden while the top panel stays.
            Assert.True(Find("Fade").activeSelf);
            Assert.True(windows.IsFocused);
            Assert.False(Find("MenuInterfacePart").activeSelf);
            Assert.True(Find("TopInterfacePanel").activeSelf);

            // Pushing settings over the menu makes it the top of the stack and hides the menu
            // beneath it.
            Assert.True(WindowManager.PushWindow(settings));
            Program.Wait(0.5f);
            Assert.Same(settings, windows.PeekWindow());
            Assert.False(Find("MenuWindow").activeSelf);

            // Tapping the fade closes only the top window, bringing the menu back.
            Program.Tap("Fade");
            Program.Wait(0.5f);
            Assert.False(Find("SettingsWindow").activeSelf);
            Assert.True(Find("MenuWindow").activeSelf);

            // With CloseOnFadeClick false, the menu ignores the fade tap.
            menu.CloseOnFadeClick = false;
            Program.Tap("Fade");
            Program.Wait(0.5f);
            Assert.True(Find("MenuWindow").activeSelf);

            // Popping the last window removes the fade, gives up the focus and shows the menu part
            // again.
            Assert.True(WindowManager.PopWindow());
            Program.Wait(0.5f);
            Assert.False(Find("Fade").activeSelf);
            Assert.False(windows.IsFocused);
            Assert.True(Find("MenuInterfacePart").activeSelf);

            // the focused manager asking for the focus again keeps it
            var level = Find<LevelManager>("LevelManager");
            Assert.True(level.SendLevelManagerCall());
            Assert.False(level.SendLevelManagerCall());
            Assert.True(level.IsFocused);
        }

        [Fact]
        public void WindowGroupOpensItsWindowsStaggered()
        {
            Program.Wait(3f);
            DirectionWindowGroup group = null;
            // The group is built inside Engine.Build and given its private Panels list by
            // reflection: MenuWindow with delay 0 and SettingsWindow with delay 0.5 (index times
            // 0.5).
            Engine.Build(() =>
            {
                group = new GameObject("Group").AddComponent<DirectionWindowGroup>();
                var field = typeof(DirectionWindowGroup).GetField("Panels", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
                field.SetValue(group, new[] { "MenuWindow", "SettingsWindow" }.Select((n, i) =>
                    new DelayedWindowPair { Window = Find<WindowManager.Window>(n), Delay = i * 0.5f }).ToList());
            });
            Program.Wait(0.1f);
            group.OpenWindow();
            // At 0.3 s only the first window is open; by 0.9 s the second, due at 0.5 s, is open
            // too.
            Program.Wait(0.3f);
            Assert.True(Find("MenuWindow").activeSelf);
            Assert.False(Find("SettingsWindow").activeSelf);
            Program.Wait(0.6f);
            Assert.True(Find("SettingsWindow").activeSelf);
        }

        [Fact]
        public void FacebookInitializesActivatesAndLogsTheStart()
        {
            // The non-public setter of IsInitialized is invoked with false, so the boot has to
            // initialize it itself.
            typeof(Facebook.Unity.FB).GetProperty("IsInitialized").GetSetMethod(true).Invoke(null, new object[] { false });
            Program.Wait(3f);
            Assert.True(Facebook.Unity.FB.IsInitialized);
            // The boot logs exactly one ActivateApp line, and a focus gain adds a second.
            var activations = m_Console.ToString().Split('\n').Count(l => l.Contains("ActivateApp"));
            Assert.Equal(1, activations);
            Engine.SendFocus(true);
            Assert.Equal(2, m_Console.ToString().Split('\n').Count(l => l.Contains("ActivateApp")));

            // A later start (the level reloaded) finds FB ready and logs the start event.
            Find<LevelSceneController>("Level").ReplayLevel();
            Program.Wait(4f);
            Assert.Contains("App start", m_Console.ToString());
        }
    }
}
