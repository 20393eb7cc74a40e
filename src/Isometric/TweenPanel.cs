/*
 * A popup panel that builds its open and close animations from two editable lists of TweenInfo
 * entries. Each entry becomes one move, scale or fade tween on the panel's RectTransform or
 * CanvasGroup, and a list's tweens run together in a CTweenGroup, offset by their own delays.
 * Initialize records the resting position, scale and alpha that open tweens animate toward. It
 * must run before effects are built, since the tween lambdas read the fields it fills. Every tween
 * is set to unscaled delta time.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using CorouTween;
using Sirenix.OdinInspector;
using Isometric.Extentions;

namespace Isometric
{
    [RequireComponent(typeof(RectTransform))]
    [RequireComponent(typeof(CanvasGroup))]
    public class TweenPanel : PopupPanel
    {
        private RectTransform Rect;
        private CanvasGroup Group;

        /// <summary>
        /// Total times that each entry's window is scaled by; with 0.2 and a (0.4, 0.9) fade, the
        /// fade waits 0.08 and runs for 0.1.
        /// </summary>
        [SerializeField, BoxGroup("Time"), HorizontalGroup("Time/tGroup"), LabelText("Open"), LabelWidth(40)] protected float m_OpenTime = 0.2f;
        [SerializeField, HorizontalGroup("Time/tGroup"), LabelText("Close"), LabelWidth(40)] protected float m_CloseTime = 0.2f;

        #region Poses
        /// <summary>
        /// Resting pose captured by Initialize, plus the canvas used to find off-screen borders.
        /// </summary>
        private RectTransform m_CanvasRect;
        private Vector3 m_Position;
        private Vector3 m_Scale;
        private float m_Alpha;
        #endregion

        #region Animation Lists
        /// <summary>
        /// Defaults to a scale from zero over the whole time together with a fade from 40% to 90%
        /// of it; the add button and dragging are hidden in the inspector.
        /// </summary>
        [SerializeField, ListDrawerSettings(OnTitleBarGUI = "OpenTweensTitleBarGUI", HideAddButton = true, DraggableItems = false)] 
        private List<TweenInfo> m_OpenInfo = new List<TweenInfo>()
        {
            new TweenInfo(TweenType.Fade, CTweenEase.Linear, 0.4f, 0.9f),
            new TweenInfo(TweenType.Scale, CTweenEase.EaseOutBack, 0.0f, 1)
        };

        /// <summary>
        /// Mirrors the open defaults, but the scale uses EaseInBack on its way to zero.
        /// </summary>
        [SerializeField, ListDrawerSettings(OnTitleBarGUI = "CloseTweensTitleBarGUI", HideAddButton = true, DraggableItems = false)]
        private List<TweenInfo> m_CloseInfo = new List<TweenInfo>()
        {
            new TweenInfo(TweenType.Fade, CTweenEase.Linear, 0.4f, 0.9f),
            new TweenInfo(TweenType.Scale, CTweenEase.EaseInBack, 0.0f, 1)
        };
        #endregion

        /// <summary>
        /// With both lists emptied, the open and close groups contain no tweens until entries are
        /// appended again.
        /// </summary>
        public void ClearAllTweens()
        {
            m_OpenInfo.Clear();
            m_CloseInfo.Clear();
        }

        public void AddOnOpenTween(TweenInfo tween)
        {
            m_OpenInfo.Add(tween);
        }

        public void AddOnCloseTween(TweenInfo tween)
        {
            m_CloseInfo.Add(tween);
        }

        /// <summary>
        /// Must be called again if the panel's layout changes, because the resting pose and the
        /// canvas reference are read only here.
        /// </summary>
        public override void Initialize()
        {
            Canvas canvas = GetComponentInParent<Canvas>();
            // Without a parent Canvas, the panel's own RectTransform is used, so borders are then
            // measured against the panel itself.
            m_CanvasRect = canvas ? canvas.GetComponent<RectTransform>() : GetComponent<RectTransform>();
            Rect = GetComponent<RectTransform>();
            Group = gameObject.AddMissingComponent<CanvasGroup>();
            // Captures the current pose; calling Initialize in the middle of a tween would record
            // that in-between pose as the resting one.
            m_Position = Rect.localPosition;
            m_Scale = Rect.localScale;
            m_Alpha = Group.alpha;
        }

        /// <summary>
        /// Local position just outside the canvas on one side. Along the moving axis it is half the
        /// canvas size plus half the panel size, and the other axis keeps its resting coordinate.
        /// Example: a canvas 1920 wide and a panel 400 wide give x = -(960 + 200) = -1160 for Left.
        /// </summary>
        private Vector2 GetBorder(MoveDirection direction)
        {
            float x = 0, y = 0;
            if (direction == MoveDirection.Right || direction == MoveDirection.Left)
            {
                x = ((m_CanvasRect.rect.width / 2) + (Rect.rect.width / 2)) * (direction == MoveDirection.Left ? -1 : 1);
                y = m_Position.y;
            }
            else
            {
                x = m_Position.x;
                // Any direction other than Right or Left moves vertically, and only Bottom is
                // negative.
                y = ((m_CanvasRect.rect.height / 2) + (Rect.rect.height / 2)) * (direction == MoveDirection.Bottom ? -1 : 1);
            }
            return new Vector2(x, y);
        }

        /// <summary>
        /// A new group is built from the current list on every call, so list edits apply to the
        /// next open.
        /// </summary>
        protected override CTween OnOpenEffects()
        {
            return new CTweenGroup(m_OpenInfo.Select(ta => OpenTween(ta)).ToList());
        }

        protected override CTween OnCloseEffects()
        {
            return new CTweenGroup(m_CloseInfo.Select(ta => CloseTween(ta)).ToList());
        }
        #region Open tween
        private CTween OpenTween(TweenInfo action)
        {
            switch (action.TweenType)
            {
                case TweenType.Move:
                    // The move runs from the border to the resting position, with the border also
                    // used as the get value.
                    var move_queu = new CTweenVector3(
                                                        get: () => GetBorder(action.Direction), 
                                                        set: vec => Rect.localPosition = vec,
                                                        target: m_Position, 
                                                        duration: action.GetDuration(m_OpenTime))
                                      .SetUnscaledDeltaTime()
                                      .SetEase(action.EaseType)
                                      .SetDelay(action.GetDelay(m_OpenTime));

                    // The on-start callback snaps the panel to the border first, so the delay does
                    // not show the panel at rest.
                    move_queu.SetOnStart(() => Rect.localPosition = GetBorder(action.Direction));
                    return move_queu;
                case TweenType.Scale:
                    // The scale grows from zero to the recorded scale, and on start it snaps to
                    // zero.
                    var scale_queu = new CTweenVector3(
                                                        get: () => Vector3.zero, 
                                                        set: vec => Rect.localScale = vec, 
                                                        target: m_Scale,
                                                        duration: action.GetDuration(m_OpenTime))
                                      .SetUnscaledDeltaTime()
                                      .SetEase(action.EaseType)
                                      .SetDelay(action.GetDelay(m_OpenTime));

                    scale_queu.SetOnStart(() => Rect.localScale = Vector3.zero);
                    return scale_queu;
                case TweenType.Fade:
                    // The alpha fades from 0 to the recorded alpha, and on start it snaps to 0 so
                    // the panel is hidden during the delay.
                    var fade_queu = new CTweenFloat(
                                                        get: () => 0,
                                                        set: val => Group.alpha = val,
                                                        target: m_Alpha,
                                                        duration: action.GetDuration(m_OpenTime))
                                      .SetUnscaledDeltaTime()
                                      .SetEase(action.EaseType)
                                      .SetDelay(action.GetDelay(m_OpenTime));

                    fade_queu.SetOnStart(() => Group.alpha = 0);
                    return fade_queu;
            }
            // Any other type, such as None, becomes a plain delay so that its window still takes
            // up time in the group.
            return new CTweenDelay(action.GetDuration(m_OpenTime)).SetUnscaledDeltaTime().SetDelay(action.GetDelay(m_OpenTime));
        }
        #endregion

        #region Close tween
        /// <summary>
        /// Close tweens read the current pose as their get value and end at the border, at zero
        /// scale or at zero alpha.
        /// </summary>
        private CTween CloseTween(TweenInfo action)
        {
            // Only None, Move, Scale and Fade assign this before the shared SetDelay below.
            CTween tween = null;
            switch (action.TweenType)
            {
                case TweenType.None:
                    tween = CTween.Interval(action.GetDuration(m_CloseTime)).SetUnscaledDeltaTime();
                    break;
                case TweenType.Move:
                    tween = new CTweenVector3(
                                                get: () => Rect.localPosition,
                                                set: vec => Rect.localPosition = vec,
                                                target: GetBorder(action.Direction),
                                                duration: action.GetDuration(m_CloseTime))
                                .SetUnscaledDeltaTime()
                                .SetEase(action.EaseType);
                    break;
                case TweenType.Scale:
                    tween = new CTweenVector3(
                                                get: () => Rect.localScale,
                                                set: vec => Rect.localScale = vec,
                                                target: Vector3.zero,
                                                duration: action.GetDuration(m_CloseTime))
                                      .SetUnscaledDeltaTime()
                                      .SetEase(action.EaseType);
                                
                    break;
                case TweenType.Fade:
                    tween = new CTweenFloat(
                                                get: () => Group.alpha,
                                                set: val => Group.alpha = val,
                                                target: 0,
                                                duration: action.GetDuration(m_CloseTime))
                                      .SetUnscaledDeltaTime()
                                      .SetEase(action.EaseType);
                    break;
            }
            // The delay is applied once here for every case, while OpenTween sets it inside each
            // branch.
            return tween.SetDelay(action.GetDelay(m_CloseTime));
        }
        #endregion
    }
}
