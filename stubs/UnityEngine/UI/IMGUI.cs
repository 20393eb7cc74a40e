// Stand-in for Unity's immediate-mode GUI (UnityEngine): GUI.skin, GUISkin, GUIStyle, GUIContent,
// GUILayout and GUILayoutOption. Nothing is drawn. A style sizes text by a fixed width per
// character and a fixed line height; GUILayout.Button is true when the host tapped its label.
using System.Collections.Generic;

namespace UnityEngine
{
    public class GUIContent
    {
        public GUIContent(string text)
        {
            this.text = text;
        }

        public string text { get; set; }
    }

    public sealed class GUILayoutOption
    {
        private GUILayoutOption()
        { }
    }

    public class GUIStyle
    {
        // At the default font size of 14 a character is 8 px wide and a line 16 px high.
        private const int DefaultFontSize = 14;
        private const float CharacterWidth = 8f;
        private const float LineHeight = 16f;

        private readonly int m_FontSize = DefaultFontSize;

        /// <summary>
        /// The size of content's text: the longest line's characters times the character width,
        /// and the number of lines times the line height (both scaled by the font size).
        /// </summary>
        public Vector2 CalcSize(GUIContent content)
        {
            string text = content == null || content.text == null ? string.Empty : content.text;
            string[] lines = text.Replace("\r\n", "\n").Split('\n');
            int longest = 0;
            foreach (var line in lines)
            {
                longest = Mathf.Max(longest, line.Length);
            }
            float scale = (float)m_FontSize / DefaultFontSize;
            return new Vector2(longest * CharacterWidth * scale, lines.Length * LineHeight * scale);
        }
    }

    public sealed class GUISkin
    {
        private readonly GUIStyle m_Box = new GUIStyle();

        public GUIStyle box
        {
            get { return m_Box; }
        }
    }

    public static class GUI
    {
        private static GUISkin s_Skin = new GUISkin();

        public static GUISkin skin
        {
            get { return s_Skin; }
            set { s_Skin = value ?? new GUISkin(); }
        }
    }

    public static class GUILayout
    {
        // Labels the host tapped that no Button has answered yet.
        private static readonly HashSet<string> s_Tapped = new HashSet<string>();

        /// <summary>
        /// Draws a button: true once for a label the host tapped (the tap is then used up).
        /// </summary>
        public static bool Button(string text, params GUILayoutOption[] options)
        {
            return text != null && s_Tapped.Remove(text);
        }

        #region Host side
        /// <summary>
        /// The host's part: the player taps the IMGUI button with this label. The next
        /// GUILayout.Button drawn with that label returns true.
        /// </summary>
        public static void Tap(string label)
        {
            if (label != null)
            {
                s_Tapped.Add(label);
            }
        }
        #endregion
    }
}
