/*
 * A UI Slider whose value setter also shows or hides a row of Image segments, so the number of
 * visible segments follows the normalized value.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.Events;
using UnityEngine.UI;

namespace Isometric
{
    public class SegmentedSlider : Slider
    {
        public Image[] Segments
        {
            get { return m_Segments; }
            set { m_Segments = value; }
        }

        [SerializeField]
        private Image[] m_Segments = new Image[0];


        /// <summary>
        /// Repeats the clamping and rounding, stores the value and refreshes the segments;
        /// onValueChanged fires whenever sendCallback is true, even if the value did not change.
        /// </summary>
        protected override void Set(float input, bool sendCallback = true)
        {
            float newValue = Mathf.Clamp(input, minValue, maxValue);
            if (wholeNumbers)
                newValue = Mathf.Round(newValue);

            m_Value = newValue;
            UpdateVisuals();

            if (sendCallback)
                onValueChanged.Invoke(newValue);
        }

        private void UpdateVisuals()
        {
            for (int i = 0; i < m_Segments.Length; i++)
            {
                // Segment i shows while normalizedValue exceeds i/N, and null entries are skipped.
                // Example: 4 segments at 0.5 show segments 0 and 1 but not 2, since 0.5 > 0.5 is
                // false.
                if (m_Segments[i])
                    m_Segments[i].gameObject.SetActive(normalizedValue > (float)i / m_Segments.Length);
            }
        }
    }
}
