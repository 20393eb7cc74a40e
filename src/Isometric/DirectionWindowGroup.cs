/*
 * Builds the window's open and close animations from a list of panels, starting each panel's
 * activation tween after its own delay and running them all together as one tween group.
 */
using System.Collections.Generic;
using System.Linq;
using CorouTween;
using MatchLib.Utilities;
using UnityEngine;
using static MatchLib.Utilities.WindowAssets;

namespace Isometric
{
    /// <summary>
    /// Window with varible direction animations
    /// </summary>
    public class DirectionWindowGroup : Interfaces.WindowManager.Window
    {
        [SerializeField] List<DelayedWindowPair> Panels;

        /// <summary>
        /// No setup is needed, because Panels is read only when an effect tween is built.
        /// </summary>
        public override void Initialize()
        {
        }

        protected override CTween OnOpenEffects()
        {
            var tweens = Panels.Select(pd =>
                (pd.Window.ActivationTween(true)).SetDelay(pd.Delay))
                .ToArray();
            return new CTweenGroup(tweens);
        }
        protected override CTween OnCloseEffects()
        {
            var tweens = Panels.Select(pd =>
                (pd.Window.ActivationTween(false)).SetDelay(pd.Delay))
                .ToArray();
            return new CTweenGroup(tweens);
        }
    }
}
