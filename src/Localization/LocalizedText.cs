/*
 * A Unity UI Text that is registered with LocalizedFontUpdateTracker only between its OnEnable and
 * OnDisable calls.
 */
using UnityEngine.UI;

namespace Localization
{
    public class LocalizedText : Text
    {
        protected override void OnEnable()
        {
            base.OnEnable();
            LocalizedFontUpdateTracker.TrackText(this);
        }

        protected override void OnDisable()
        {
            LocalizedFontUpdateTracker.UntrackText(this);
            base.OnDisable();
        }
    }
}
