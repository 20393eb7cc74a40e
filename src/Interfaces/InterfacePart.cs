/*
 * Manages a group of InterfaceElements stacked from one edge. SetActiveInterfaces takes element
 * types and matches them to m_AllParts by exact runtime type. It hides elements that are leaving
 * the visible set, stacks the visible ones by Order from the edge given by m_Alignment, and snaps
 * the leaving ones to their stored targets. It then shows newly visible elements and slides those
 * that stay visible to their new places. m_Visible and m_Hidden are deferred LINQ queries,
 * reassigned on each call.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Interfaces
{
    public class InterfacePart : MonoBehaviour
    {
        [SerializeField, BoxGroup("Base")] private BaseAlignment m_Alignment = BaseAlignment.Top;
        [SerializeField] private List<InterfaceElement> m_AllParts = new List<InterfaceElement>();
        private IEnumerable<InterfaceElement> m_Visible = new List<InterfaceElement>();
        private IEnumerable<InterfaceElement> m_Hidden = new List<InterfaceElement>();
        private IEnumerable<Type> m_AvilibleTypes = new List<Type>();
        protected readonly Dictionary<BaseAlignment, Vector2> m_AnchoredDirections = new Dictionary<BaseAlignment, Vector2>()
        {
            {BaseAlignment.Top,     Vector2.down },
            {BaseAlignment.Bottom,  Vector2.up },
            {BaseAlignment.Left,    Vector2.right },
            {BaseAlignment.Right,   Vector2.left },
        };

        public BaseAlignment Alignment => m_Alignment;

        public void Initilize()
        {
            foreach (var part in m_AllParts)
            {
                part.Initilize();
                // Every element starts hidden. m_Hidden is still empty, so the first
                // SetActiveInterfaces calls Hide on all elements not requested.
                part.HideImmediately();
            }
            // A deferred query over m_AllParts, giving one runtime type per element.
            m_AvilibleTypes = m_AllParts.Select(p => p.GetType());
        }

        private void GroupAndSort(IEnumerable<InterfaceElement> to_sort)
        {
            // With nothing visible, no positions are recalculated.
            if (to_sort == null || !to_sort.Any())
            {
                return;
            }

            var ordered = to_sort.OrderBy(element => element.Order);

            UpdateInterfacePosition(ordered);
        }

        private void SetPositions(IEnumerable<InterfaceElement> parts)
        {
            foreach (var elmt in parts)
            {
                elmt.SetElementToTargetPosition();
            }
        }

        private void SlidePositions(IEnumerable<InterfaceElement> parts)
        {
            foreach (var elmt in parts)
            {
                elmt.SlideElementToTargetPosition();
            }
        }

        public void SetActiveInterfaces(params Type[] interface_types)
        {
            // Copied into a list so the previous visible set survives after m_Visible is
            // reassigned.
            var prev_visible = new List<InterfaceElement>(m_Visible);
            // Intersect drops unknown and duplicate types and keeps the request order. Find picks
            // the first element of that exact type, so subclasses do not match.
            m_Visible = interface_types.Intersect(m_AvilibleTypes).Select(type => m_AllParts.Find(part => part.GetType() == type));

            // Example: all {A,B,C}, visible {A,B}, hidden {C}; a request for {B,C} gives to_hide
            // {A}. Then C is shown and B slides.
            var to_hide = m_AllParts.Except(m_Visible).Except(m_Hidden);
            m_Hidden = m_AllParts.Except(m_Visible);

            Hide(to_hide);
            GroupAndSort(m_Visible);
            SetPositions(to_hide);
            Show(m_Visible.Except(prev_visible));

            SlidePositions(prev_visible.Except(to_hide));
        }

        private void UpdateInterfacePosition(IEnumerable<InterfaceElement> parts)
        {
            Vector2 position = new Vector2();
            Vector2 dir = new Vector2();
            InterfaceElement prev_elmt = null;
            // Example: Top alignment gives direction (0,-1). With heights 50 and 30, the three
            // elements get targets (0,0), (0,-50) and (0,-80).
            for (int i = 0; i < parts.Count(); i++)
            {
                if (i > 0)
                {
                    prev_elmt = parts.ElementAt(i - 1);
                    if (m_AnchoredDirections.TryGetValue(m_Alignment, out dir))
                    {
                        Vector2 size = prev_elmt.GetElementSize();
                        size[0] *= dir[0];
                        size[1] *= dir[1];
                        position += size;
                    }
                }
                parts.ElementAt(i).SetElementTargetPosition(position);
            }
        }

        private void Show(IEnumerable<InterfaceElement> parts)
        {
            foreach (var elmt in parts)
            {
                elmt.Show();
            }
        }

        private void Hide(IEnumerable<InterfaceElement> parts)
        {
            foreach (var elmt in parts)
            {
                elmt.Hide();
            }
        }

        public void HideAll()
        {
            // An empty type list makes every currently visible element leave.
            SetActiveInterfaces();
        }

        public void ViewAll()
        {
            SetActiveInterfaces(m_AllParts.Select(part => part.GetType()).ToArray());
        }
    }
}
