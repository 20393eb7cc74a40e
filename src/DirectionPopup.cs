/*
 * Slides a popup along a set direction while fading it, both when it opens and when it closes.
 * Initialize records the resting local position and picks what Alpha will drive: a CanvasGroup if
 * the object has a RectTransform, otherwise a SpriteRenderer, adding the component if it is
 * missing. Each effect builds a position tween and an Alpha tween and returns them together in a
 * CTweenGroup for the PopupPanel base. Initialize must run before either effect, because both read
 * StartPosition and Alpha needs one of its two targets set.
 */
using System;
using UnityEngine;
using CorouTween;
using Isometric;
using Isometric.Extentions;
using GlobalExtentions;
using Sirenix.OdinInspector;

public class DirectionPopup : PopupPanel
{
    #region Fields

    private CanvasGroup m_CanvasGroup;
    private SpriteRenderer m_SpriteRenderer;
    /// <summary>
    /// Resting local position captured by Initialize. The open tween ends here and the close tween
    /// starts here.
    /// </summary>
    [HideInInspector, NonSerialized]
    public Vector2 StartPosition;

    /// <summary>
    /// When true, closing slides back toward where opening started instead of carrying on along
    /// Direction.
    /// </summary>
    [SerializeField]
    private bool m_MoveBackOnClose;

    [HorizontalGroup("Tween Parametrs/OutParams"), LabelWidth(40), SerializeField, LabelText("Time: ")]
    private float InTime=0.3f;
    [BoxGroup("Tween Parametrs")]
    [HorizontalGroup("Tween Parametrs/OutParams"), SerializeField, LabelText("In:")]
    private CTweenEase InEase = CTweenEase.EaseOutCirc;
    [HorizontalGroup("Tween Parametrs/InParams"), LabelWidth(40), SerializeField, LabelText("Time: ")]
    private float OutTime=0.3f;
    [HorizontalGroup("Tween Parametrs/InParams"), SerializeField, LabelText("Out:")]
    private CTweenEase OutEase = CTweenEase.EaseInCirc;

    [BoxGroup("Tween Parametrs"), SerializeField]
    private float Distance = 2f;
    [BoxGroup("Tween Parametrs"), Direction, SerializeField]
    private Vector2 Direction=Vector2.right;
    #endregion
 
    #region Properties
    /// <summary>
    /// Reads and writes opacity on whichever target Reset assigned, checking the CanvasGroup first.
    /// The setter skips the write when the new value is near the current one.
    /// </summary>
    private float Alpha
    {
        get
        {
            return m_CanvasGroup ? m_CanvasGroup.alpha : m_SpriteRenderer.color.a;
        }

        set
        {
           if (m_CanvasGroup)                            
            {
                if (Isometric.Extentions.Math.NearTo(m_CanvasGroup.alpha, value)) return;
                m_CanvasGroup.alpha = value;
                return;
            }
            if (Isometric.Extentions.Math.NearTo(m_SpriteRenderer.color.a, value)) return;
            var color = m_SpriteRenderer.color;
            color.a = value;
            m_SpriteRenderer.color = color;
        }
    }

    #endregion
    #region Methods
    public override void Initialize()
    {
        StartPosition = transform.localPosition;
        Reset();
    }

    protected override CTween OnOpenEffects()
    {
        // Example: Direction (1,0), Distance 2 and StartPosition (5,0) give a slide from (3,0) to
        // (5,0) over InTime, eased by InEase.
        var tween = CTween.Do(() =>
        {
            return StartPosition - Direction * Distance;
        }, val =>
        {
            transform.localPosition = val;
        }, StartPosition, InTime).SetEase(InEase);
        // The fade from 0 to 1 lasts InTime but has no ease set, unlike the position tween.
        var tween2 = CTween.Do(() =>
        {
            return 0f;
        }, val =>
        {
            Alpha = val;
        }, 1f, InTime);

        return new CTweenGroup(tween, tween2);
    }

    protected override CTween OnCloseEffects()
    {
        // With m_MoveBackOnClose false, the example above ends at (7,0); with it true, the popup
        // returns to (3,0).
        var tween = CTween.Do(() =>
        {
            return StartPosition;
        }, val =>
        {
                transform.localPosition = val;
            }, StartPosition+Direction*Distance*(m_MoveBackOnClose ? -1 : 1), OutTime).SetEase(OutEase);
        var tween2 = CTween.Do(() =>
        {
            return 1f;
        }, val =>
        {
            Alpha = val;
        }, 0f, OutTime);

        return new CTweenGroup(tween, tween2);
    }

    private void Reset()
    {
        // Only an object with a RectTransform gets a CanvasGroup. Otherwise the CanvasGroup field
        // stays null and Alpha uses the SpriteRenderer.
        if (GetComponent<RectTransform>()) m_CanvasGroup = gameObject.AddMissingComponent<CanvasGroup>();else
        m_SpriteRenderer = gameObject.AddMissingComponent<SpriteRenderer>();
    }
    #endregion
}
