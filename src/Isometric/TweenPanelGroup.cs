/*
 * A popup panel that animates a list of other panels instead of itself. Opening or closing calls
 * Activate on each listed panel and runs the returned tweens together, each shifted by its pair's
 * delay. Initialize does nothing.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CorouTween;
namespace Isometric
{
    public class TweenPanelGroup : PopupPanel
    {
        #region Main Params
        [SerializeField] private List<DelayedPanelPair> Panels;
        #endregion

        public override void Initialize()
        {
            
        }

        protected override CTween OnOpenEffects()
        {
            // Each pair's Delay is used both for opening and for closing, so panels enter and
            // leave in the same order.
            var tween_array = Panels.Select(pd => pd.Panel.Activate(true).SetDelay(pd.Delay)).ToArray();
            return new CTweenGroup(tween_array);
        }

        protected override CTween OnCloseEffects()
        {
            var tween_array = Panels.Select(pd => pd.Panel.Activate(false).SetDelay(pd.Delay)).ToArray();
            return new CTweenGroup(tween_array);
        }
    }
}
