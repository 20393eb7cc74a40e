/*
 * Sample GUI screen with buttons that request the app link for the current launch and, on mobile
 * only, deferred app link data. Each result goes to HandleResult.
 */
using Facebook.Unity;
using UnityEngine;

namespace Facebook.Unity.Example
{
    internal class AppLinks : MenuBase
    {
        protected override void GetGui()
        {
            if (this.Button("Get App Link"))
            {
                FB.GetAppLink(HandleResult);
            }

            // Constants.IsMobile is checked first, so on other platforms the button is never
            // drawn.
            if (Constants.IsMobile && this.Button("Fetch Deferred App Link")){
                FB.Mobile.FetchDeferredAppLinkData(HandleResult);
            }
        }
    }
}
