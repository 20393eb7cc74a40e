// Plain stand-in for the Facebook SDK example screens' base class (Facebook.Unity.Example).
// The SDK (analytics and sign-in) is not rebuilt: a screen draws its buttons from OnGUI and
// logs the results it is handed.
using UnityEngine;

namespace Facebook.Unity.Example
{
    public abstract class MenuBase : MonoBehaviour
    {
        public IResult LastResponse { get; private set; }

        protected abstract void GetGui();

        protected bool Button(string label)
        {
            return GUILayout.Button(label);
        }

        protected void HandleResult(IResult result)
        {
            LastResponse = result;
            if (result == null)
            {
                Debug.Log("Empty Response");
            }
            else if (!string.IsNullOrEmpty(result.Error))
            {
                Debug.LogError("Error Response: " + result.Error);
            }
            else if (!string.IsNullOrEmpty(result.RawResult))
            {
                Debug.Log(result.RawResult);
            }
            else
            {
                Debug.Log("Empty Response");
            }
        }

        protected void OnGUI()
        {
            GetGui();
        }
    }
}
