/*
 * Drives the top panel of value displays. Initilize runs the base setup and then initializes every
 * ViewValuePanel in m_Panels. ShowTween wraps the base show tween in a queue.
 */
using CorouTween;
using Isometric;
using UnityEngine;

namespace Interfaces.Level
{
    public class TopInterfacePanel : InterfaceElement
    {
        [SerializeField] private ViewValuePanel[] m_Panels;

        public override void Initilize()
        {
            base.Initilize();
            foreach (var panel in m_Panels)
                panel.Initilize();
        }

        protected override CTween ShowTween()
        {
            var q = CTween.Queue();
            q.Append(base.ShowTween());
            return q;
        }
    }
}
