/*
 * Moves a RectTransform's left and right insets to match the landscape side the device is turned
 * to. When running, CheckForChange polls Input.deviceOrientation once per frame while m_IsAlive is
 * set. On a switch to LandscapeLeft it tweens the left inset to m_MaxValue and the right to
 * m_MinValue over half a second, mirrored for LandscapeRight. The Odin buttons apply the same
 * layouts instantly for preview. OnDestroy clears m_IsAlive, which ends the loop on its next pass.
 */
using Isometric.Extentions;
using CorouTween;
using Sirenix.OdinInspector;
using System.Collections;
using UnityEngine;

namespace Interfaces
{
    public class IPhoneXField : MonoBehaviour
    {
        [SerializeField] private float m_MaxValue = 80F;
        [SerializeField] private RectTransform m_RectField;
        [SerializeField] private float m_MinValue;
        /// <summary>
        /// Starts at the enum's default value, Unknown, so the first landscape reading counts as a
        /// change.
        /// </summary>
        private DeviceOrientation m_Orientation;
        private bool m_IsAlive { get; set; }
        // Use this for initialization
        public void Start()
        {
            if (Globals.SendBuildLogs)
            {
                Debug.Log("BUILD LOG: Device isn't iphone!");
                return;
            }
        }

        [ButtonGroup]
        private void SimulateLeft()
        {
            m_RectField.SetLeft(m_MaxValue);
            m_RectField.SetRight(m_MinValue);
        }

        [ButtonGroup]
        private void Normalaize()
        {
            m_RectField.SetLeft(m_MinValue);
            m_RectField.SetRight(m_MinValue);
        }

        [ButtonGroup]
        private void SimulateRight()
        {
            m_RectField.SetLeft(m_MinValue);
            m_RectField.SetRight(m_MaxValue);
        }

        private IEnumerator CheckForChange()
        {
            // Keeps a second call from starting another polling loop while one is active.
            if (m_IsAlive)
            {
                yield break;
            }
            m_IsAlive = true;

            while (m_IsAlive)
            {
                // Portrait, flat and unknown readings are ignored, so the last landscape layout
                // stays in place.
                if (Input.deviceOrientation == DeviceOrientation.LandscapeLeft || Input.deviceOrientation == DeviceOrientation.LandscapeRight)
                {
                    if (m_Orientation != Input.deviceOrientation)
                    {
                        if (Globals.SendBuildLogs)
                        {
                            Debug.LogFormat("Switch orientation from [{0}] to [{1}]!", m_Orientation, Input.deviceOrientation);
                        }
                        m_Orientation = Input.deviceOrientation;
                        if (m_Orientation == DeviceOrientation.LandscapeLeft)
                        {
                            m_RectField.DoLeft(m_MaxValue, .5F).SetEase(CTweenEase.EaseOutQuad).Play();
                            m_RectField.DoRight(m_MinValue, .5F).SetEase(CTweenEase.EaseOutQuad).Play();
                        }
                        else
                        {
                            m_RectField.DoLeft(m_MinValue, .5F).SetEase(CTweenEase.EaseOutQuad).Play();
                            m_RectField.DoRight(m_MaxValue, .5F).SetEase(CTweenEase.EaseOutQuad).Play();
                        }
                    }
                }
                // Waits one frame between checks.
                yield return null;
            }
        }

        protected void OnDestroy()
        {
            m_IsAlive = false;
        }
    }
}
