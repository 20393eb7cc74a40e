/*
 * A PopupPanel paired with a delay, serializable so Unity's inspector can edit it.
 */
using System;

namespace Isometric
{
    [Serializable]
    public class DelayedPanelPair
    {
        public PopupPanel Panel;
        public float Delay;
    }
}
