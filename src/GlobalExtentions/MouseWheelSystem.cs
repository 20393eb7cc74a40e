/*
 * Polls the scroll axis and left-button presses each frame, forwarding any non-zero wheel value
 * and reporting a double click when two presses land within a short timer window.
 */
using System.Collections;
using System;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GlobalExtentions
{
    public class MouseWheelSystem : System.Collections.IEnumerator
    {
        public bool IsPaused { get; set; }

        float Timer = 0f;
        float DefaultTimer = 0.2f;
        int Clicks = 0;

        public event System.Action<float> OnScroll = (float f) => { };
        public event System.Action OnDoubleClick = () => { };


        public object Current => null;
        public bool MoveNext()
        {
            if (IsPaused) return true;

            float wheel = Input.GetAxis("Mouse ScrollWheel");
            if (Mathf.Abs(wheel) > Mathf.Epsilon)
            {
                OnScroll(wheel);
            }

            if (Input.GetMouseButtonDown(0))
            {
                Clicks++;
                if (Clicks >= 2)
                {
                    Clicks = 0;
                    Timer = 0f;

                    OnDoubleClick();
                }
            }

            // The timer starts on the frame of the first press and resets both counters once it
            // reaches 0.2 s. At 60 fps, the second press must come within about 12 frames.
            if (Clicks > 0)
            {
                Timer += Time.deltaTime;
                if (Timer >= DefaultTimer)
                {
                    Clicks = 0;
                    Timer = 0f;
                }
            }

            return true;
        }

        public void Reset()
        {

        }
    }
}
