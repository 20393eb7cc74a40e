/*
 * Drives the AppLinks example screen, created by type name from Assembly-CSharp, through IMGUI
 * taps and frames. Off mobile, a deferred-link tap leaves LastResponse null and a get-app-link tap
 * yields an IAppLinkResult with no error and an empty Url. With Constants.IsMobile on, the
 * deferred tap yields a different result object.
 */
using System;
using Facebook.Unity;
using Facebook.Unity.Example;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class AppLinksTests : EngineTest
    {
        [Fact]
        public void GetAppLinkButtonHandsOnTheAppLinkAndTheDeferredButtonOnlyOnMobile()
        {
            var screen = (MenuBase)new GameObject("app links")
                .AddComponent(Type.GetType("Facebook.Unity.Example.AppLinks, Assembly-CSharp", true));
            Engine.Frame(1f / 60f);
            Assert.Null(screen.LastResponse);

            GUILayout.Tap("Fetch Deferred App Link");
            Engine.Frame(1f / 60f);
            Assert.Null(screen.LastResponse);

            GUILayout.Tap("Get App Link");
            Engine.Frame(1f / 60f);
            var result = Assert.IsAssignableFrom<IAppLinkResult>(screen.LastResponse);
            Assert.Null(result.Error);
            Assert.Equal(string.Empty, result.Url);

            // On a phone the deferred button is drawn and hands on its result.
            Constants.IsMobile = true;
            try
            {
                // A tap that no Button has answered stays queued in the GUILayout stub's set, so
                // if the earlier tap is still there this one adds nothing.
                GUILayout.Tap("Fetch Deferred App Link");
                Engine.Frame(1f / 60f);
                Assert.NotSame(result, Assert.IsAssignableFrom<IAppLinkResult>(screen.LastResponse));
            }
            finally
            {
                // IsMobile is static, so it is put back for the tests that run after this one.
                Constants.IsMobile = false;
            }
        }
    }
}
