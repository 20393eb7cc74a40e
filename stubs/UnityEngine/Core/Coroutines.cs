// Stand-in for Unity's coroutine types: Coroutine, YieldInstruction and AsyncOperation. A
// coroutine runs its first step at once; a yielded IEnumerator runs nested and the parent goes on
// when it ends; null waits a frame; a yielded Coroutine or AsyncOperation waits until it is done.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class YieldInstruction
    {
    }

    public class AsyncOperation : YieldInstruction
    {
        internal readonly int BuildIndex;

        internal AsyncOperation(int buildIndex)
        {
            BuildIndex = buildIndex;
        }

        public float progress { get; internal set; }
        public bool isDone { get; private set; }

        internal void Complete()
        {
            progress = 1f;
            isDone = true;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        readonly MonoBehaviour m_Owner;
        readonly Stack<IEnumerator> m_Stack = new Stack<IEnumerator>();
        object m_Wait;
        int m_SteppedFrame = -1;

        internal readonly IEnumerator Root;
        internal bool IsDone { get; private set; }

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_Owner = owner;
            Root = routine;
            m_Stack.Push(routine);
        }

        internal bool Ready()
        {
            if (IsDone || m_SteppedFrame == Time.frameCount)
                return false;
            switch (m_Wait)
            {
                case Coroutine coroutine:
                    return coroutine.IsDone;
                case AsyncOperation operation:
                    return operation.isDone;
                // Any other wait, null included, resumes on the next frame in this stub, unlike
                // Unity, which holds a WaitForSeconds or similar instruction until its own
                // condition is met.
                default:
                    return true;
            }
        }

        internal void Step()
        {
            m_SteppedFrame = Time.frameCount;
            while (m_Stack.Count > 0 && !IsDone)
            {
                var top = m_Stack.Peek();
                bool moved;
                try
                {
                    moved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    Stop();
                    return;
                }
                if (!moved)
                {
                    m_Stack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator nested)
                {
                    m_Stack.Push(nested);
                    continue;
                }
                m_Wait = top.Current;
                return;
            }
            Stop();
        }

        internal void Stop()
        {
            IsDone = true;
            m_Owner.m_Coroutines.Remove(this);
        }
    }
}
