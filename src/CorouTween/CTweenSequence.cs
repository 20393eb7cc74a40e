/*
 * Builds a tween that plays an ordered queue of CTweenGroup steps, where the tweens inside one
 * group run together. Append-style calls add a new group at the end. Join-style calls merge into
 * the last group, or create the first group when the queue is empty. The event setters attach to
 * whichever group is last at the time of the call, so call order decides which step each tween or
 * handler belongs to. Playback advances through Validate, and Reset, Destroy and Duration pass
 * through to every group.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace CorouTween{
    public class CTweenSequence : CTween{
        /// <summary>
        /// Index order is play order. Join and the event setters only ever touch the last entry.
        /// </summary>
        List<CTweenGroup> m_TweenQueue = new List<CTweenGroup>();

        #region API
        public int Count{
            get{ return m_TweenQueue.Count; }
        }

        public CTweenSequence AppendGroup(CTweenGroup group){
            m_TweenQueue.Add(group);
            return this;
        }
        /// <summary>
        /// All the given tweens share one new group and start together, unlike Append(params),
        /// which gives each tween its own step.
        /// </summary>
        public CTweenSequence AppendGroup(params CTween[] tweens){
            CTweenGroup group = new CTweenGroup(tweens);
            this.AppendGroup(group);
            return this;
        }
        public CTweenSequence AppendGroup(ICollection<CTween> tweens){
            this.AppendGroup(new CTweenGroup(tweens));
            return this;
        }
        public CTweenSequence Append(CTween tween){
            this.AppendGroup(new CTweenGroup(tween));
            return this;
        }
        public CTweenSequence AppendCallback(Action action){
            this.AppendGroup(new CTweenGroup(CTween.Action(action)));
            return this;
        }
        /// <summary>
        /// Each tween becomes a separate step, so three tweens play one after another.
        /// </summary>
        public CTweenSequence Append(params CTween[] tweens){
            foreach (var t in tweens){
                this.Append(t);
            }
            return this;
        }
        public CTweenSequence Append(ICollection<CTween> tweens){
            foreach (var t in tweens){
                this.Append(t);
            }
            return this;
        }

        public CTweenSequence JoinGroup(CTweenGroup group){
            if (m_TweenQueue.Count > 0){
                m_TweenQueue.Last().Join(group);
            } else{
                this.AppendGroup(group);
            }
            return this;
        }
        public CTweenSequence JoinGroup(params CTween[] tweens){
            this.JoinGroup(new CTweenGroup(tweens));
            return this;
        }
        public CTweenSequence JoinGroup(ICollection<CTween> tweens){
            this.JoinGroup(new CTweenGroup(tweens));
            return this;
        }


        /// <summary>
        /// With an empty queue this resolves to AppendGroup(params CTween[]) with one element,
        /// which creates the first group; later Join calls merge into it.
        /// </summary>
        public CTweenSequence Join(CTween tween){
            if (m_TweenQueue.Count > 0){
                m_TweenQueue.Last().Join(tween);
            } else{
                this.AppendGroup(tween);
            }
            return this;
        }

        public CTweenSequence JoinCallback(Action action){
            if (m_TweenQueue.Count > 0){
                m_TweenQueue.Last().Join(CTween.Action(action));
            } else{
                this.AppendGroup(CTween.Action(action));
            }
            return this;
        }
        /// <summary>
        /// Every tween lands in the same last group, so all of them play alongside that step.
        /// </summary>
        public CTweenSequence Join(params CTween[] tweens){
            foreach (var t in tweens){
                this.Join(t);
            }
            return this;
        }
        public CTweenSequence Join(ICollection<CTween> tweens){
            foreach (var t in tweens){
                this.Join(t);
            }
            return this;
        }



        #endregion

        #region Implementation
        /// <summary>
        /// Calls MoveNext on the groups in queue order and stops at the first one that returns
        /// true, so a group is only advanced once every earlier group returns false; false means no
        /// group reported progress.
        /// </summary>
        protected override bool Validate(){
            foreach (var item in m_TweenQueue){
                if (item.MoveNext()){
                    return true;
                }
            }
            return false;
        }
        #endregion


        #region Event Handling
        /// <summary>
        /// Targets the group that is last at call time, so call it right after appending the step
        /// it belongs to; with no groups it does nothing.
        /// </summary>
        public CTweenSequence SetOnGroupStart(Action action){
            if (m_TweenQueue.Count == 0){
                return this;
            }
            m_TweenQueue.Last().OnStart += action;
            return this;
        }
        public CTweenSequence SetOnGroupComplete(Action action){
            if (m_TweenQueue.Count == 0){
                return this;
            }
            m_TweenQueue.Last().OnComplete += action;
            return this;
        }

        #endregion
        public override void Reset(){
            base.Reset();
            foreach(var t_g in m_TweenQueue){
                t_g.Reset();
            }
        }

        public override void Destroy(bool complete = true){
            foreach (var t_g in m_TweenQueue){
                t_g.Destroy(complete);
            }
            base.Destroy(complete);
        }

        /// <summary>
        /// A single NaN would make the sum NaN, so the base duration is used instead. Otherwise the
        /// steps run back to back and their durations add up: groups of 1.5 and 0.5 give 2, and an
        /// empty queue gives 0.
        /// </summary>
        public override float Duration(){
            if (m_TweenQueue.Any(t_g=>float.IsNaN(t_g.Duration()))){
                return base.Duration();
            }
            return m_TweenQueue.Sum(t_g=>t_g.Duration());
        }
    }
}
