/*
 * Holds DelayedWindowPair, a WindowManager.Window paired with a delay, serializable for Unity's
 * inspector.
 */
using System;
using Interfaces;

namespace MatchLib.Utilities
{
    public static class WindowAssets
    {
        [Serializable]
        public class DelayedWindowPair
        {
            public WindowManager.Window Window;
            public float Delay;
        }
    }
}
