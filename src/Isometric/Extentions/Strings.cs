/*
 * Measures the pixel width the text would take in the current GUI skin's box style.
 */
using UnityEngine;

namespace Isometric.Extentions
{
    public static class Strings
    {
        public static float Width(this string text)
        {
            return GUI.skin.box.CalcSize(new GUIContent(text)).x;
        }
    }
}
