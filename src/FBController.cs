/*
 * Keeps a Facebook SDK object alive across scene loads and reports app activation. At Start it
 * activates at once if the SDK is initialized, also logging an "App start" event with the local
 * time. Otherwise it initializes and activates in the callback, without that event. Each regain of
 * focus activates again, initializing first if needed.
 */
using Facebook.Unity;
using System.Collections.Generic;
using UnityEngine;

public class FBController : MonoBehaviour
{
    void Start()
    {
        DontDestroyOnLoad(gameObject);

        Debug.Log("fb Activate 0");
        if (FB.IsInitialized)
        {
            Debug.Log("fb Activate 1");

            FB.ActivateApp();
            FB.LogAppEvent("App start",
                                parameters: new Dictionary<string, object>() { { "Appstarted: ", System.DateTime.Now.ToString() } });
        }
        else
        {
            Debug.Log("fb not inited => init");

            FB.Init(delegate { Debug.Log("fb Activate 2"); FB.ActivateApp(); });
        }

    }

    void OnApplicationFocus(bool focus)
    {
        if (focus)
        {
            if (FB.IsInitialized)
            {
                FB.ActivateApp();
            }
            else
            {
                FB.Init(FB.ActivateApp);
            }
        }
    }
}
