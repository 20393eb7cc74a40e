// Plain stand-in for the Facebook SDK's FB entry point (Facebook.Unity). The SDK (analytics and
// sign-in) is not rebuilt: Init marks it initialized and calls back, app events are printed, and
// app link requests answer that no link started this run.
using System.Collections.Generic;
using System.Text;
using UnityEngine;

namespace Facebook.Unity
{
    public delegate void InitDelegate();

    public delegate void FacebookDelegate<T>(T result) where T : IResult;

    public static class FB
    {
        public static bool IsInitialized { get; private set; }

        public static void Init(InitDelegate onInitComplete)
        {
            IsInitialized = true;
            onInitComplete?.Invoke();
        }

        public static void ActivateApp()
        {
            Debug.Log("FB app event: ActivateApp");
        }

        public static void LogAppEvent(string logEvent, float? valueToSum = null, Dictionary<string, object> parameters = null)
        {
            var text = new StringBuilder("FB app event: ").Append(logEvent);
            if (valueToSum.HasValue)
            {
                text.Append(" value=").Append(valueToSum.Value);
            }
            if (parameters != null)
            {
                foreach (var pair in parameters)
                {
                    text.Append(" [").Append(pair.Key).Append('=').Append(pair.Value).Append(']');
                }
            }
            Debug.Log(text.ToString());
        }

        public static void GetAppLink(FacebookDelegate<IAppLinkResult> callback)
        {
            callback?.Invoke(new AppLinkResult());
        }

        public static class Mobile
        {
            public static void FetchDeferredAppLinkData(FacebookDelegate<IAppLinkResult> callback)
            {
                callback?.Invoke(new AppLinkResult());
            }
        }
    }
}
