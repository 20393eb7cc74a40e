// Stand-in for Unity's Canvas, CanvasGroup (UnityEngine) and CanvasScaler, LayoutRebuilder,
// ICanvasElement, CanvasUpdate (UnityEngine.UI). Nothing is drawn and there is no layout system,
// so the rebuild calls do nothing; a CanvasGroup's alpha, interactable and blocksRaycasts are state
// that Selectable.IsInteractable and EventSystem.RaycastAll read.
using UnityEngine.EventSystems;

namespace UnityEngine
{
    [RequireComponent(typeof(RectTransform))]
    public sealed class Canvas : Behaviour
    {
        /// <summary>The outermost canvas among this one and its parents.</summary>
        public Canvas rootCanvas
        {
            get
            {
                Canvas root = this;
                for (var t = transform.parent; t != null; t = t.parent)
                {
                    var canvas = t.GetComponent<Canvas>();
                    if (canvas != null)
                    {
                        root = canvas;
                    }
                }
                return root;
            }
        }

        /// <summary>Brings every canvas's layout and geometry up to date: nothing to do here.</summary>
        public static void ForceUpdateCanvases()
        { }
    }

    public sealed class CanvasGroup : Behaviour
    {
        [SerializeField]
        private float m_Alpha = 1f;

        [SerializeField]
        private bool m_Interactable = true;

        [SerializeField]
        private bool m_BlocksRaycasts = true;

        /// <summary>Opacity of the group, kept between 0 and 1.</summary>
        public float alpha
        {
            get { return m_Alpha; }
            set { m_Alpha = Mathf.Clamp01(value); }
        }

        public bool interactable
        {
            get { return m_Interactable; }
            set { m_Interactable = value; }
        }

        public bool blocksRaycasts
        {
            get { return m_BlocksRaycasts; }
            set { m_BlocksRaycasts = value; }
        }
    }
}

namespace UnityEngine.UI
{
    [RequireComponent(typeof(Canvas))]
    public class CanvasScaler : UIBehaviour
    {
        [SerializeField]
        private float m_ReferencePixelsPerUnit = 100f;

        protected CanvasScaler()
        { }

        public float referencePixelsPerUnit
        {
            get { return m_ReferencePixelsPerUnit; }
            set { m_ReferencePixelsPerUnit = value; }
        }
    }

    public enum CanvasUpdate
    {
        Prelayout = 0,
        Layout = 1,
        PostLayout = 2,
        PreRender = 3,
        LatePreRender = 4
    }

    public interface ICanvasElement
    {
        void Rebuild(CanvasUpdate executing);

        void LayoutComplete();

        void GraphicUpdateComplete();
    }

    public static class LayoutRebuilder
    {
        /// <summary>Queues a layout rebuild for rect: there is no layout system here.</summary>
        public static void MarkLayoutForRebuild(RectTransform rect)
        { }

        /// <summary>Rebuilds rect's layout at once: there is no layout system here.</summary>
        public static void ForceRebuildLayoutImmediate(RectTransform layoutRoot)
        { }
    }
}
