/*
 * Serializable description of one panel tween: its type, ease, optional move direction and a
 * start/end window given as fractions of a total time. GetDelay and GetDuration scale that window
 * by whatever time the caller passes.
 */
using UnityEngine;
using Sirenix.OdinInspector;
using CorouTween;
namespace Isometric
{
    [System.Serializable]
    public class TweenInfo
    {
        [SerializeField] private TweenType m_TweenType;
        [SerializeField] private CTweenEase m_EaseType;
        /// <summary>
        /// x is the start fraction and y the end fraction; the slider limits inspector edits to
        /// 0..1, but constructor values are not clamped.
        /// </summary>
        [SerializeField, MinMaxSlider(0, 1)] private Vector2 m_Duration = new Vector2(0, 1);
        [SerializeField, ShowIf("TweenType", TweenType.Move)] private MoveDirection m_Direction;

        public TweenType TweenType { get { return m_TweenType; } }
        public CTweenEase EaseType { get { return m_EaseType; } }
        public MoveDirection Direction { get { return m_Direction; } }

        public float GetDelay(float time)
        {
            return m_Duration.x * time;
        }

        /// <summary>
        /// Window length times time. Example: a window of (0.4, 0.9) with time 0.2 gives a delay of
        /// 0.08 and a duration of 0.1.
        /// </summary>
        public float GetDuration(float time)
        {
            return (m_Duration.y - m_Duration.x) * time;
        }

        public TweenInfo() { }
        public TweenInfo(TweenType type, CTweenEase ease)
        {
            m_TweenType = type;
            m_EaseType = ease;
        }

        /// <summary>
        /// percent_duration is stored as the end fraction, so the resulting duration is
        /// percent_duration minus percent_delay.
        /// </summary>
        public TweenInfo(TweenType type, CTweenEase ease, float percent_delay, float percent_duration)
        {
            m_TweenType = type;
            m_EaseType = ease;
            m_Duration = new Vector2(percent_delay, percent_duration);
        }
    }
}
