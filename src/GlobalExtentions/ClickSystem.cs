/*
 * Polls one mouse button each frame through MoveNext and turns what it sees into press, drag,
 * long-press, swipe, click and release callbacks. On a press it can first ask the UI event system
 * what lies under the pointer; if the optional predicate accepts one of those rects, the press
 * goes to OnUIRaycast and is dropped. On later frames it checks release first, then swipe, then
 * drag and the long-press timer, in that order. With AutoReset the instance clears itself after
 * each gesture and keeps returning true. Otherwise the final state is left readable and MoveNext
 * returns false.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace GlobalExtentions
{
    public class ClickSystem : System.Collections.IEnumerator
    {
        /// <summary>
        /// While true, MoveNext ignores all input, even a release, and still returns true; Reset
        /// clears it.
        /// </summary>
        public bool IsPaused { get; set; }

        bool Pressed = false;
        /// <summary>
        /// Null until the button is released, then true until the next Reset.
        /// </summary>
        public bool? Upped { get; private set; }

        /// <summary>
        /// Seconds the button has been held, summed from Time.deltaTime on every frame after the
        /// press, including the press frame; compared with BreakDelay.
        /// </summary>
        public float PressedTime { get; private set; }
        /// <summary>
        /// Hold time after which a long press fires OnBreak once; null turns long presses off.
        /// </summary>
        float? BreakDelay = null;

        public Vector3 StartPosition { get; private set; }
        /// <summary>
        /// Pointer position at the press or the last DragMove frame; it stays put during DragHold
        /// frames, so the deltas are measured from there.
        /// </summary>
        Vector3 m_LastPosition;

        #region Events
        public event Action<Vector3> OnDown = (Vector3 point) => { };
        public event Action<Vector3> OnUp = (Vector3 point) => { };
        /// <summary>
        /// Called on every held frame that does not count as a move, including the press frame
        /// itself.
        /// </summary>
        public Action<Vector3> OnDrag = (Vector3 point) => { };
        public event Action<Vector3> OnDragMoved = (Vector3 point) => { };
        public event Action<Vector3> OnBreak = (Vector3 point) => { };
        /// <summary>
        /// Raised on release unless a long press already fired OnBreak.
        /// </summary>
        public event Action<Vector3> OnClick = (Vector3 point) => { };

        /// <summary>
        /// Receives the pointer position and the first UI rect accepted by the blocking predicate.
        /// </summary>
        public Action<Vector3, RectTransform> OnUIRaycast;
        #endregion

        #region Swipe
        public enum SwipeDirection
        {
            /// <summary>
            /// The order matches the score array built in MoveNext, because the winning index is
            /// cast straight to this enum.
            /// </summary>
            Up, Right, Down, Left
        }

        public Action<SwipeDirection> OnSwipeDir;
        public Action<Vector2> OnSwipeVec;

        /// <summary>
        /// Screen-pixel distance from the press point that triggers the single swipe of a gesture;
        /// null disables swipes by marking them as already done.
        /// </summary>
        float? MinSwipeDistance = 1f;
        bool swiped = false;
        #endregion

        Predicate<RectTransform> BlockUIMatch = null;
        /// <summary>
        /// Collects the RectTransform of every object that the current EventSystem's raycasters
        /// report under the mouse. It returns false only when there is no EventSystem, and the
        /// caller then treats the press as blocked.
        /// </summary>
        bool BlockUIRaycastLayer(out List<RectTransform> rects)
        {
            rects = null;
            if (!EventSystem.current)
            {
                Debug.LogError("Can't find event system!");
                return false;
            }
            PointerEventData eventData = new PointerEventData(EventSystem.current);
            eventData.position = Input.mousePosition;

            List<RaycastResult> results = new List<RaycastResult>();
            EventSystem.current.RaycastAll(eventData, results);


            rects = new List<RectTransform>();
            if (results.Count > 0)
            {
                foreach (var result in results)
                {
                    rects.Add(result.gameObject.GetComponent<RectTransform>());
                }
            }

            return true;
        }

        bool AutoReset;
        int MouseButton;
        UnityEngine.Camera TargetCamera;

        public List<RectTransform> AllUI { get; private set; }
        public bool BlockedByUI { get; private set; }

        /// <summary>
        /// Reset runs before the fields are assigned, so it sees the field default for
        /// MinSwipeDistance; the null check below sets swiped correctly when minSwipeDistance is
        /// null.
        /// </summary>
        public ClickSystem(Camera targetCamera, bool autoReset, float? breakDelay = null, Predicate<RectTransform> blockUIMatch = null, float? minSwipeDistance = 1, int mouseButton = 0)
        {
            Reset();

            TargetCamera = targetCamera;
            BreakDelay = breakDelay;

            MinSwipeDistance = minSwipeDistance;
            BlockUIMatch = blockUIMatch;

            AutoReset = autoReset;
            MouseButton = mouseButton;

            AllUI = new List<RectTransform>();

            if (minSwipeDistance == null)
            {
                swiped = true;
            }
        }

        public Vector3 m_MousePosition => Input.mousePosition;

        public Vector3 LastDeltaPixels { get; private set; }
        public Vector3 LastDeltaPosition { get; private set; }

        /// <summary>
        /// Pixel distance from the press point that separates a held drag from a moving one.
        /// </summary>
        float DeltaMagnitude => 15f;


        public enum State
        {
            Null,
            Start,
            DragHold,
            DragMove,
            Break,
            End
        }

        public State CurrentState { get; private set; } = State.Null;

        public bool Moved { get; private set; } = false;

        public object Current => null;
        public bool MoveNext()
        {
            if (IsPaused) return true;

            if (!Pressed)
            {
                if (Input.GetMouseButtonDown(MouseButton))
                {
                    Pressed = true;
                    CurrentState = State.Start;
                    m_LastPosition = m_MousePosition;
                    StartPosition = m_MousePosition;

                    // Without a predicate no UI check runs, so presses over UI are tracked like
                    // any other press.
                    if (BlockUIMatch != null)
                    {
                        List<RectTransform> rects = null;
                        if (BlockUIRaycastLayer(out rects))
                        {
                            // Takes the first rect, in raycast-result order, that the predicate
                            // accepts.
                            var comp = Array.Find(rects.ToArray(), BlockUIMatch);
                            if (comp != null)
                            {
                                BlockedByUI = true;
                                OnUIRaycast?.Invoke(m_MousePosition, comp);

                                // Blocked presses never raise OnDown. With AutoReset, Reset also
                                // clears BlockedByUI, so the flag stays set only when AutoReset is
                                // off.
                                if (AutoReset)
                                {
                                    Reset();
                                    return true;
                                }
                                else return false;
                            }
                        }
                        else
                        {
                            BlockedByUI = true;

                            if (AutoReset)
                            {
                                Reset();
                                return true;
                            }
                            else return false;
                        }
                    }

                    // Execution falls through, so the press frame also runs the release, swipe,
                    // drag and timer checks below.
                    OnDown(m_MousePosition);
                }
                else return true;
            }


            // Release is checked before movement, so a release frame never raises drag or swipe
            // callbacks.
            if (Input.GetMouseButtonUp(MouseButton))
            {
                LastDeltaPixels = Vector3.zero;
                Upped = true;
                CurrentState = State.End;

                if (!Breaked)
                {
                    OnClick?.Invoke(m_MousePosition);
                }

                OnUp?.Invoke(m_MousePosition);

                if (AutoReset)
                {
                    Reset();
                    return true;
                }
                else return false;
            }


            //check if swipe
            if (!swiped)
            {
                // Example: a press at (100,100) with the pointer now at (103,96) gives a distance
                // of 5, which is at least the default of 1, so the swipe fires; swiped then blocks
                // repeats.
                if (Vector2.Distance(StartPosition, m_MousePosition) >= MinSwipeDistance)
                {
                    swiped = true;

                    var normalized = (Vector2)(m_MousePosition - StartPosition).normalized;

                    // Scores are in Up, Right, Down, Left order, and the largest wins; ties keep
                    // the earlier direction. Movement (3,-4) normalizes to (0.6,-0.8), giving
                    // scores -0.8, 0.6, 0.8 and -0.6, so Down is chosen.
                    var scores = new float[] { normalized.y, normalized.x, -normalized.y, -normalized.x };

                    int best = 0;
                    for (int i = 1; i < scores.Length; i++)
                    {
                        if (scores[best] < scores[i])
                        {
                            best = i;
                        }
                    }

                    OnSwipeDir?.Invoke((SwipeDirection)best);
                    OnSwipeVec?.Invoke(normalized);
                }
            }


            // Previous position minus current position, so the vector points against the pointer's
            // motion.
            LastDeltaPixels = (m_LastPosition - m_MousePosition);
            LastDeltaPosition = m_LastPosition.ToWorldPosition(TargetCamera, -10) - m_MousePosition.ToWorldPosition(TargetCamera, -10);


            // A move needs more than 15 pixels of distance from the press point and a world delta
            // above Mathf.Epsilon; m_LastPosition advances only in this branch.
            if ((StartPosition - m_MousePosition).magnitude > DeltaMagnitude && LastDeltaPosition.magnitude > Mathf.Epsilon)
            {
                CurrentState = State.DragMove;
                m_LastPosition = m_MousePosition;

                if (!Moved)
                {
                    Moved = true;
                }

                OnDragMoved?.Invoke(m_MousePosition);
            }
            else
            {
                CurrentState = State.DragHold;
                OnDrag?.Invoke(m_MousePosition);
            }            

            // Example: with BreakDelay 0.5 and about 0.1 s per frame, OnBreak fires near the fifth
            // held frame. Breaked limits it to one call and later suppresses OnClick. The Break
            // state lasts only that frame, because the next frame sets DragHold or DragMove.
            PressedTime += Time.deltaTime;
            if (BreakDelay != null)
            {
                if (PressedTime >= BreakDelay)
                {
                    if (!Breaked)
                    {
                        OnBreak?.Invoke(m_MousePosition);
                        CurrentState = State.Break;

                        Breaked = true;
                    }

                    return true;
                }
            }

            return true;
        }

        /// <summary>
        /// Returns default(RaycastHit), whose collider is null, when nothing matches.
        /// </summary>
        public RaycastHit Find(Predicate<RaycastHit> match)
        {
            return GetAll().ToList().Find(match);
        }

        public RaycastHit Find(LayerMask mask, Predicate<RaycastHit> match)
        {
            return GetAll(mask).ToList().Find(match);
        }

        public RaycastHit[] GetAll()
        {
            return Physics.RaycastAll(TargetCamera.ScreenPointToRay(m_MousePosition));
        }

        public RaycastHit[] GetAll(LayerMask mask)
        {
            // The masked overloads limit rays to 100 units; the unmasked ones use no distance
            // limit.
            return Physics.RaycastAll(TargetCamera.ScreenPointToRay(m_MousePosition), 100, mask);
        }


        public RaycastHit2D Find2D(Predicate<RaycastHit2D> match)
        {
            return GetAll2D().ToList().Find(match);
        }

        public RaycastHit2D Find2D(LayerMask mask, Predicate<RaycastHit2D> match)
        {
            return GetAll2D(mask).ToList().Find(match);
        }

        public RaycastHit2D[] GetAll2D()
        {
            // Physics2D takes Vector2 arguments, so only the X and Y parts of the ray's origin and
            // direction are used.
            var ray = TargetCamera.ScreenPointToRay(m_MousePosition);
            return Physics2D.RaycastAll(ray.origin, ray.direction);
        }

        public RaycastHit2D[] GetAll2D(LayerMask mask)
        {
            var ray = TargetCamera.ScreenPointToRay(m_MousePosition);
            return Physics2D.RaycastAll(ray.origin, ray.direction, 100, mask);
        }

        public bool Breaked { get; private set; } = false;

        public void HardReset()
        {
            Reset();

            var up = OnUp;
            OnUp = null;
            Upped = true;
            OnUp = up;

            Reset();
        }

        /// <summary>
        /// Clears the per-gesture flags and unpauses; StartPosition, the deltas and any subscribed
        /// callbacks are kept.
        /// </summary>
        public void Reset()
        {
            CurrentState = State.Null;
            PressedTime = 0;
            Pressed = false;
            Moved = false;
            BlockedByUI = false;
            Breaked = false;
            Upped = null;

            IsPaused = false;

            if (MinSwipeDistance == null)
            {
                swiped = true;
            }
            else
            {
                swiped = false;
            }
        }
    }
}
