/*
 * Polls the touches each frame through MoveNext, as ClickSystem polls the mouse. One finger drags
 * (OnDragMoved with the world delta of the touch centre), two fingers pinch (OnDeltaChange with the
 * change in their spread) and two taps in a short window make a double tap. A gesture that starts
 * on UI accepted by the optional predicate is ignored until every finger is up. With AutoReset the
 * instance clears itself after each gesture and keeps returning true; otherwise MoveNext returns
 * false once the fingers are up.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;

namespace GlobalExtentions
{
    public class TouchSystem : System.Collections.IEnumerator
    {
        bool AutoReset;
        UnityEngine.Camera TargetCamera;
        Predicate<RectTransform> BlockUIMatch = null;

        /// <summary>
        /// Seconds from the first tap within which a second tap makes a double tap.
        /// </summary>
        float DoubleTapDelay;
        float m_TapTimer = 0f;
        int m_Taps = 0;

        bool m_Touched = false;
        bool m_BlockedByUI = false;
        int m_LastCount = 0;
        int m_LastFingerId;
        Vector3 m_LastCenter;
        /// <summary>
        /// Distance between the first two fingers, in screen heights.
        /// </summary>
        float m_LastSpread;

        /// <summary>
        /// Last centre minus current centre, in world units, so it points against the finger's
        /// motion, as ClickSystem.LastDeltaPosition does.
        /// </summary>
        public Vector3 LastCenterMoveDeltaUnits { get; private set; }

        #region Events
        public event Action<Vector3> OnDragMoved = (Vector3 point) => { };
        /// <summary>
        /// Last spread minus current spread, in screen heights: negative while the fingers move
        /// apart, positive while they pinch, as a wheel value that grows the orthographic size.
        /// </summary>
        public event Action<float> OnDeltaChange = (float delta) => { };
        public event Action OnDoubleClick = () => { };
        #endregion

        public TouchSystem(Camera targetCamera, bool autoReset, float doubleTapDelay, Predicate<RectTransform> blockUIMatch = null)
        {
            TargetCamera = targetCamera;
            AutoReset = autoReset;
            DoubleTapDelay = doubleTapDelay;
            BlockUIMatch = blockUIMatch;
        }

        /// <summary>
        /// Collects what the current EventSystem's raycasters report under the point; no
        /// EventSystem counts as blocked, as in ClickSystem.
        /// </summary>
        bool BlockUIRaycastLayer(Vector2 point)
        {
            if (!EventSystem.current)
            {
                Debug.LogError("Can't find event system!");
                return true;
            }
            PointerEventData eventData = new PointerEventData(EventSystem.current);
            eventData.position = point;

            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, results);

            return results.Exists(result => BlockUIMatch(result.gameObject.GetComponent<RectTransform>()));
        }

        float Spread(Vector3 a, Vector3 b)
        {
            return (a.ToWorldPosition(TargetCamera, -10) - b.ToWorldPosition(TargetCamera, -10)).magnitude / (2f * TargetCamera.orthographicSize);
        }

        public object Current => null;
        public bool MoveNext()
        {
            // The window runs from the first tap, as in MouseWheelSystem.
            if (m_Taps > 0)
            {
                m_TapTimer += Time.deltaTime;
                if (m_TapTimer >= DoubleTapDelay)
                {
                    m_Taps = 0;
                    m_TapTimer = 0f;
                }
            }

            if (Input.touchCount == 0)
            {
                if (!m_Touched) return true;

                if (AutoReset)
                {
                    Reset();
                    return true;
                }
                else return false;
            }

            Touch first = Input.GetTouch(0);
            if (!m_Touched)
            {
                m_Touched = true;
                m_BlockedByUI = BlockUIMatch != null && BlockUIRaycastLayer(first.position);
            }
            if (m_BlockedByUI) return true;

            // Only a lone finger counts as a tap, so the second finger of a pinch does not.
            if (Input.touchCount == 1 && first.phase == TouchPhase.Began && ++m_Taps >= 2)
            {
                m_Taps = 0;
                m_TapTimer = 0f;
                OnDoubleClick();
            }

            Vector3 center = first.position;
            float spread = Input.touchCount > 1 ? Spread(first.position, Input.GetTouch(1).position) : 0f;

            // A finger put down or lifted restarts tracking from the touches as they are now.
            if (Input.touchCount != m_LastCount || first.fingerId != m_LastFingerId)
            {
                m_LastCount = Input.touchCount;
                m_LastFingerId = first.fingerId;
                m_LastCenter = center;
                m_LastSpread = spread;
                return true;
            }

            if (Input.touchCount == 1)
            {
                LastCenterMoveDeltaUnits = m_LastCenter.ToWorldPosition(TargetCamera, -10) - center.ToWorldPosition(TargetCamera, -10);
                if (LastCenterMoveDeltaUnits.magnitude > Mathf.Epsilon)
                {
                    m_LastCenter = center;
                    OnDragMoved(center);
                }
            }
            else if (Mathf.Abs(m_LastSpread - spread) > Mathf.Epsilon)
            {
                float delta = m_LastSpread - spread;
                m_LastSpread = spread;
                OnDeltaChange(delta);
            }

            return true;
        }

        /// <summary>
        /// Drops the fingers being tracked and any pending tap, so that tracking starts afresh where
        /// the camera now stands. The position needs no keeping: deltas are measured under the
        /// camera as it stands each frame.
        /// </summary>
        public void ResetPosition(Vector3 position)
        {
            Reset();
            m_Taps = 0;
            m_TapTimer = 0f;
            LastCenterMoveDeltaUnits = Vector3.zero;
        }

        public void Reset()
        {
            m_Touched = false;
            m_BlockedByUI = false;
            m_LastCount = 0;
        }
    }

    public static class CameraStaffs
    {
        /// <summary>
        /// World point under a screen point, z units from the camera along its view. For an
        /// orthographic camera the depth moves every point alike, so deltas do not depend on it.
        /// </summary>
        public static Vector3 ToWorldPosition(this Vector3 screenPoint, Camera camera, float z)
        {
            return camera.ScreenToWorldPoint(new Vector3(screenPoint.x, screenPoint.y, z));
        }
    }
}
