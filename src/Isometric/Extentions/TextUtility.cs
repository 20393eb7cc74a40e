/*
 * Removes every occurrence of a substring and returns the input unchanged when the substring does
 * not appear.
 */
using UnityEngine;

namespace Isometric.Extentions
{
    public static class TextUtility
    {
        public static string FindAndRemove(this string text, string value)
        {
            if (text.Contains(value)==false)
            {
                return text;
            }

            return text.Replace(value, string.Empty);
        }
    }
}
