/*
 * Runs a list of tweens one after another. Each Validate step fires OnProgress, then walks the
 * list in order and advances members until one reports that it is still running. The Insert
 * overloads put tweens at the front and the Append overloads at the back, while the callback and
 * interval helpers wrap an Action or a delay as a queue member. Reset, Destroy, Pause, Resume and
 * Duration fan out over the same list.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace CorouTween
{
    /// <summary>
    /// Превоначальные твины, упорядочваются в одну очередь.
    /// </summary>
    public class CTweenQueue : CTween
    {
        /// <summary>
        /// The parameterless constructor keeps this empty list; the other two replace it with a
        /// ToList copy of their argument.
        /// </summary>
        private List<CTween> m_TweenQueue = new List<CTween>();
        public Action OnProgress = () => { };

        public CTweenQueue()
        {
        }
        
        /// <summary>
        /// Количество твинов в очереди.
        /// </summary>
        public int Count => m_TweenQueue?.Count ?? 0;
        
        public CTweenQueue(ICollection<CTween> group)
        {
            m_TweenQueue = group.ToList();
        }

        public CTweenQueue(params CTween[] group)
        {
            m_TweenQueue = group.ToList();
        }

        protected override bool Validate()
        {
            // Fires on every step, including the last one that returns false.
            OnProgress?.Invoke();
            
            // Stops at the first member whose MoveNext returns true, so later members do not
            // advance until every earlier member has returned false on that step.
            foreach (var t in m_TweenQueue)
            {
                if (t.MoveNext())
                    return true;
            }

            return false;
        }

        public CTweenQueue Insert(CTween tween)
        {
            // Each Insert goes ahead of everything already queued: Insert(a) followed by Insert(b)
            // runs b before a.
            m_TweenQueue.Insert(0, tween);
            return this;
        }
        public CTweenQueue Insert(Func<CTween> tween_getter)
        {
            // The getter is called right away, not when the queue reaches this slot.
            m_TweenQueue.Insert(0, tween_getter());
            return this;
        }
        public CTweenQueue Insert(params CTween[] tweens)
        {
            // InsertRange keeps the given order at the front, so Insert(x, y) on [a] gives [x, y,
            // a].
            m_TweenQueue.InsertRange(0, tweens);
            return this;
        }
        
        public CTweenQueue Insert(ICollection<CTween> tweens)
        {
            m_TweenQueue.InsertRange(0, tweens);
            return this;
        }
        
        public CTweenQueue Append(CTween tween)
        {
            m_TweenQueue.Add(tween);
            return this;
        }
        
        public CTweenQueue Append(Func<CTween> tween_getter)
        {
            m_TweenQueue.Add(tween_getter());
            return this;
        }
        
        public CTweenQueue Append(params CTween[] tweens)
        {
            m_TweenQueue.AddRange(tweens);
            return this;
        }
        public CTweenQueue Append(ICollection<CTween> tweens)
        {
            m_TweenQueue.AddRange(tweens);
            return this;
        }

        public CTweenQueue InsertCallback(Action action)
        {
            m_TweenQueue.Insert(0, CTween.Action(action));
            return this;
        }

        public CTweenQueue AppendCallback(Action action)
        {
            m_TweenQueue.Add(CTween.Action(action));
            return this;
        }

        public CTweenQueue AppendInterval(float duration)
        {
            m_TweenQueue.Add(new CTweenDelay(duration));
            return this;
        }

        public static CTweenQueue operator +(CTweenQueue queue, CTween tween)
        {
            queue.Append(tween);
            return queue;
        }
        
        public static CTweenQueue operator +(CTweenQueue queue, ICollection<CTween> tweens)
        {
            queue.Append(tweens);
            return queue;
        }

        /// <summary>
        /// Обнуляет твин для перезапуска.
        /// </summary>
        public override void Reset()
        {
            base.Reset();
            
            foreach (var t in m_TweenQueue)
            {
                t.Reset();
            }
        }
        /// <summary>
        /// Ломает твин.
        /// </summary>
        /// <param name="complete">Если true то при сломе, твин закончит трудится и произойдет процесс <see cref="CTween{T}.Complete"/></param>
        public override void Destroy(bool complete = true)
        {
            foreach (var t in m_TweenQueue)
            {
                t.Destroy(complete);
            }
            base.Destroy(complete);
        }
        
        public override void Pause()
        {
            // Members are paused before the queue itself, and Resume undoes this in the opposite
            // order.
            foreach (var t in m_TweenQueue)
            {
                t.Pause();
            }
            base.Pause();
        }

        public override void Resume()
        {
            base.Resume();
            foreach (var t in m_TweenQueue)
            {
                t.Resume();
            }
        }

        public override float Duration()
        {
            // A member with a NaN duration hands the answer to the base Duration. Otherwise the
            // durations add up, so 1 + 0.5 + 2 gives 3.5, and an empty queue gives 0.
            return m_TweenQueue.Any(t => float.IsNaN(t.Duration())) ?
                base.Duration() : m_TweenQueue.Sum(t => t.Duration());
        }
    }
}
