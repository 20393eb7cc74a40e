/*
 * String extensions that wrap text in Unity rich-text tags for bold, italic, size and color.
 */
using UnityEngine;

namespace Isometric.Extentions
{
    public static class RichText
    {
        public static string Bold(this string text)
        {
            return string.Format("<b>{0}</b>", text);
        }

        public static string Italic(this string text)
        {
            return string.Format("<i>{0}</i>", text);
        }

        public static string Size(this string text, int size)
        {
            return string.Format("<size={1}>{0}</size>", text, size);
        }

        public static string Color(this string text, Color color)
        {
            // ToHtmlStringRGB yields six hex digits with no leading '#' and drops alpha; the
            // string overload adds the '#'.
            return Color(text, ColorUtility.ToHtmlStringRGB(color));
        }

        public static string Color(this string text, string hex)
        {
            // The hex argument is expected without '#'; for example, "FF0000" gives
            // <color=#FF0000>.
            return string.Format("<color=#{1}>{0}</color>", text, hex);
        }
    }
}
