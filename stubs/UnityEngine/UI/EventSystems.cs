// Stand-in for Unity's UnityEngine.EventSystems: UIBehaviour, EventSystem (current, RaycastAll
// over the active graphics under a screen point), the pointer event data, the handler interfaces
// and EventTrigger. There is no input module: the host delivers a tap with EventSystem.Click.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Events;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour
    {
        protected UIBehaviour()
        { }

        protected virtual void Awake()
        { }

        protected virtual void OnEnable()
        { }

        protected virtual void Start()
        { }

        protected virtual void OnDisable()
        { }

        protected virtual void OnDestroy()
        { }

        public virtual bool IsActive()
        {
            return isActiveAndEnabled;
        }
    }

    public interface IEventSystemHandler
    { }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface ISubmitHandler : IEventSystemHandler
    {
        void OnSubmit(BaseEventData eventData);
    }

    public class BaseEventData
    {
        protected readonly EventSystem m_EventSystem;

        public BaseEventData(EventSystem eventSystem)
        {
            m_EventSystem = eventSystem;
        }
    }

    public class PointerEventData : BaseEventData
    {
        public enum InputButton
        {
            Left = 0,
            Right = 1,
            Middle = 2
        }

        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        { }

        /// <summary>Screen position of the pointer.</summary>
        public Vector2 position { get; set; }

        public InputButton button { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public class EventSystem : UIBehaviour
    {
        // Enabled event systems, the most recently enabled last.
        private static readonly List<EventSystem> s_Enabled = new List<EventSystem>();

        public static EventSystem current
        {
            get { return s_Enabled.Count > 0 ? s_Enabled[s_Enabled.Count - 1] : null; }
        }

        protected EventSystem()
        { }

        protected override void OnEnable()
        {
            base.OnEnable();
            s_Enabled.Remove(this);
            s_Enabled.Add(this);
        }

        protected override void OnDisable()
        {
            s_Enabled.Remove(this);
            base.OnDisable();
        }

        /// <summary>
        /// Every active graphic that takes raycasts (raycastTarget, no disabled-blocking CanvasGroup
        /// above it) whose world rect holds eventData.position, topmost first. Screen space is world
        /// space, as on a screen-space overlay canvas; what is drawn later (later in the hierarchy:
        /// children over their parent, later siblings over earlier ones) is on top.
        /// </summary>
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
            var drawOrder = DrawOrder();
            var corners = new Vector3[4];
            var hits = new List<Graphic>();
            foreach (var graphic in FindObjectsOfType<Graphic>())
            {
                if (!graphic.IsActive() || !graphic.raycastTarget || !BlocksRaycasts(graphic.transform))
                {
                    continue;
                }
                var rect = graphic.rectTransform;
                if (rect == null)
                {
                    continue;
                }
                rect.GetWorldCorners(corners);
                float xMin = corners[0].x, xMax = corners[0].x, yMin = corners[0].y, yMax = corners[0].y;
                for (int i = 1; i < 4; i++)
                {
                    xMin = Mathf.Min(xMin, corners[i].x);
                    xMax = Mathf.Max(xMax, corners[i].x);
                    yMin = Mathf.Min(yMin, corners[i].y);
                    yMax = Mathf.Max(yMax, corners[i].y);
                }
                Vector2 p = eventData.position;
                if (p.x >= xMin && p.x <= xMax && p.y >= yMin && p.y <= yMax)
                {
                    hits.Add(graphic);
                }
            }
            foreach (var graphic in hits.OrderByDescending(g => drawOrder[g.transform]))
            {
                raycastResults.Add(new RaycastResult { gameObject = graphic.gameObject });
            }
        }

        // False when an enabled CanvasGroup on the object or a parent has blocksRaycasts off.
        private static bool BlocksRaycasts(Transform t)
        {
            for (; t != null; t = t.parent)
            {
                foreach (var group in t.GetComponents<CanvasGroup>())
                {
                    if (group.enabled && !group.blocksRaycasts)
                    {
                        return false;
                    }
                }
            }
            return true;
        }

        // The order in which the active hierarchy is drawn: roots in scene order, each depth first.
        private static Dictionary<Transform, int> DrawOrder()
        {
            var order = new Dictionary<Transform, int>();
            foreach (var root in FindObjectsOfType<Transform>().Where(t => t.parent == null))
            {
                Number(root, order);
            }
            return order;
        }

        private static void Number(Transform t, Dictionary<Transform, int> order)
        {
            order[t] = order.Count;
            foreach (Transform child in t)
            {
                Number(child, order);
            }
        }

        #region Host side
        /// <summary>
        /// The host's part (the input module's work): a left-button tap on target. If target is
        /// active in the hierarchy, each enabled IPointerClickHandler behaviour on it gets
        /// OnPointerClick, with the pointer at the centre of its RectTransform. Each handler
        /// applies its own rules (a Button checks IsActive and IsInteractable). Returns whether
        /// any handler was reached.
        /// </summary>
        public static bool Click(GameObject target)
        {
            if (target == null || !target.activeInHierarchy)
            {
                return false;
            }
            var eventData = new PointerEventData(current)
            {
                button = PointerEventData.InputButton.Left,
                position = Centre(target)
            };
            bool reached = false;
            foreach (var handler in target.GetComponents<IPointerClickHandler>())
            {
                var behaviour = handler as Behaviour;
                if (behaviour != null && behaviour.enabled && target.activeInHierarchy)
                {
                    handler.OnPointerClick(eventData);
                    reached = true;
                }
            }
            return reached;
        }

        private static Vector2 Centre(GameObject target)
        {
            var rect = target.transform as RectTransform;
            if (rect == null)
            {
                return Vector2.zero;
            }
            var corners = new Vector3[4];
            rect.GetWorldCorners(corners);
            return new Vector2((corners[0].x + corners[2].x) / 2f, (corners[0].y + corners[2].y) / 2f);
        }
        #endregion
    }

    public enum EventTriggerType
    {
        PointerClick = 4
    }

    public class EventTrigger : MonoBehaviour, IPointerClickHandler
    {
        public class TriggerEvent : UnityEvent<BaseEventData>
        { }

        public class Entry
        {
            public EventTriggerType eventID = EventTriggerType.PointerClick;
            public TriggerEvent callback = new TriggerEvent();
        }

        private List<Entry> m_Delegates;

        protected EventTrigger()
        { }

        public List<Entry> triggers
        {
            get
            {
                if (m_Delegates == null)
                {
                    m_Delegates = new List<Entry>();
                }
                return m_Delegates;
            }
            set { m_Delegates = value; }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            foreach (var entry in triggers.ToArray())
            {
                if (entry.eventID == EventTriggerType.PointerClick && entry.callback != null)
                {
                    entry.callback.Invoke(eventData);
                }
            }
        }
    }
}
