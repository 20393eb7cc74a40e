/*
 * Runs a list of tweens side by side. Each Validate step advances every member once, and the group
 * keeps running while any member still reports progress. The Join overloads and the + operators
 * add to that list and return the same group. Reset, Destroy and Duration fan out over the same
 * list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CorouTween
{
    /// <summary>
    /// Группирует твины для одновременного исполнения без смещения.
    /// </summary>
    public class CTweenGroup : CTween
    {
        /// <summary>
        /// Both constructors replace this with a ToList copy, so later edits to the caller's
        /// collection do not reach the group.
        /// </summary>
        private List<CTween> m_TweenGroup = new List<CTween>();
        
        public CTweenGroup(ICollection<CTween> group)
        {
            m_TweenGroup = group.ToList();
        }

        public CTweenGroup(params CTween[] group)
        {
            m_TweenGroup = group.ToList();
        }

        protected override bool Validate()
        {
            var anyRunning = false;
            // There is no early exit: every member gets its MoveNext call on each step, even after
            // another member has already returned true, which keeps the members in lockstep.
            foreach (var t in m_TweenGroup)
                if (t.MoveNext())
                    anyRunning = true;
            return anyRunning;
        }

        public CTweenGroup Join(CTween tween)
        {
            m_TweenGroup.Add(tween);
            return this;
        }
        public CTweenGroup Join(params CTween[] tweens)
        {
            m_TweenGroup.AddRange(tweens);
            return this;
        }
        public CTweenGroup Join(ICollection<CTween> tweens)
        {
            m_TweenGroup.AddRange(tweens);
            return this;
        }
        
        public CTweenGroup JoinCallback(Action action)
        {
            m_TweenGroup.Add(CTween.Action(action));
            return this;
        }
        
        public CTweenGroup Join(CTweenGroup group)
        {
            // Takes the other group's members by reference, so those tween objects then belong to
            // both groups.
            m_TweenGroup.AddRange(group.m_TweenGroup);
            return this;
        }

        public static CTweenGroup operator +(CTweenGroup group, CTween tween)
        {
            group.Join(tween);
            return group;
        }
        
        public static CTweenGroup operator +(CTweenGroup group, ICollection<CTween> tweens)
        {
            group.Join(tweens);
            return group;
        }

        /// <summary>
        /// Обнуляет твин для перезапуска.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            foreach (var t in m_TweenGroup)
                t.Reset();
        }
        /// <summary>
        /// Ломает твин.
        /// </summary>
        /// <param name="complete">Если true то при сломе, твин закончит трудится и произойдет процесс <see cref="CTween{T}.Complete"/></param>
        public override void Destroy(bool complete = true)
        {
            foreach (var t in m_TweenGroup)
                t.Destroy(complete);
            
            base.Destroy(complete);
        }
        
        public override float Duration()
        {
            // A member with a NaN duration makes the group fall back to the base Duration.
            // Otherwise the longest member wins, so durations of 1 and 2.5 give 2.5. An empty list
            // gives 0 because Max over nullables returns null.
            return m_TweenGroup.Any(t => float.IsNaN(t.Duration())) ? 
                base.Duration() : m_TweenGroup.Max(t => (float?)t.Duration()) ?? 0f;
        }
    }
}
