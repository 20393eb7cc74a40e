/*
 * Checks the CorouTween library: value, vector, colour, rotation, angle and Bézier tweens, eases,
 * loops, queues, groups and sequences, callbacks, pausing, destroying, wait predicates, real-time
 * timers, component extensions and view components. Tweens are configured by chained setters and
 * started with Play. Time then passes through Engine.Frame, directly, through Frames or through
 * the inherited Play(seconds). Tweens given SetDeltaTime step by that fixed amount each frame,
 * whatever the frame length, which keeps their recorded sequences exact.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Threading;
using CorouTween;
using CorouTween.Extentions;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    public class TweenTests : EngineTest
    {
        /// <summary>
        /// Writes a private instance field by reflection to configure the views; a wrong name makes
        /// GetField return null and the call throw.
        /// </summary>
        static void SetField(object target, string name, object value) =>
            target.GetType().GetField(name, BindingFlags.Instance | BindingFlags.NonPublic).SetValue(target, value);

        static void Frames(int count)
        {
            for (int i = 0; i < count; i++)
                Engine.Frame(1f / 60f);
        }

        [Fact]
        public void EachKindReachesItsGoalOverItsDuration()
        {
            float f = 0;
            Vector2 v2 = Vector2.zero;
            Vector3 b3 = Vector3.zero, b4 = Vector3.zero, start = new Vector3(1, 1, 0), control = new Vector3(5, 9, 0), goal = new Vector3(10, 1, 0);
            Color color = Color.white;
            Quaternion q = Quaternion.identity;
            var bezier3 = new CTweenBezier3(v => b3 = v, () => start, control, goal, 1f);
            var bezier4 = new CTweenBezier4(v => b4 = v, () => start, new Vector3(3, 6, 0), new Vector3(7, -6, 0), goal, 2f);
            var group = CTween.Group()
                .Join(CTween.Do(() => f, v => f = v, 10f, 1f))
                .Join(CTween.Do(() => v2, v => v2 = v, new Vector2(4, -2), 1f))
                .Join(CTween.Do(() => color, v => color = v, Color.blue, 1f))
                .Join(new CTweenQuaternion(() => q, v => q = v, Quaternion.Euler(0, 0, 90), 1f))
                .Join(bezier3, bezier4);
            // A group lasts as long as its longest member: the 2 s cubic curve against four 1 s
            // tweens.
            Assert.Equal(2f, group.Duration());
            group.Play();
            // an angle tween of NaN duration takes 1 s per 360 degrees, the short way round
            var angles = new List<float>();
            // From 10 to 350 the short way is 20 degrees backwards through 0 to −10, so with NaN
            // duration it takes 20/360 ≈ 0.056 s; earlier values stay within ±10 and the last is
            // reported as 350.
            new CTweenAngle(() => 10f, angles.Add, 350f, float.NaN).Play();

            Play(0.5f);
            Assert.Equal(350f, angles.Last());
            Assert.All(angles.Take(angles.Count - 1), a => Assert.InRange(a, -10f, 10f));
            Assert.InRange(f, 3f, 7f);
            Assert.InRange(color.r, 0.3f, 0.7f);
            Assert.InRange(q.eulerAngles.z, 30f, 60f);
            // the curves are followed from the start their getters gave
            Assert.Equal(CTweenBezier3.CalculateBezierPoint(bezier3.NormilizedProgress, start, control, goal), b3);
            Assert.Equal(CTweenBezier4.CalculateBezierPoint(bezier4.NormilizedProgress, start, new Vector3(3, 6, 0), new Vector3(7, -6, 0), goal), b4);
            // Reference arc length of the quadratic from 2000 chords; Length must match it to two
            // decimals and InterpolatedLength to one, also on a fresh tween never played.
            double length = 0;
            for (int i = 1; i <= 2000; i++)
                length += (CTweenBezier3.CalculateBezierPoint(i / 2000f, start, control, goal) - CTweenBezier3.CalculateBezierPoint((i - 1) / 2000f, start, control, goal)).magnitude;
            Assert.Equal(length, bezier3.Length, 2);
            Assert.Equal(length, bezier3.InterpolatedLength, 1);
            Assert.Equal(length, new CTweenBezier3(v => { }, () => start, control, goal, 1f).InterpolatedLength, 1);
            // a path is sampled from the start to the goal
            var path3 = CTweenBezier3.GetBezierPath(5, start, control, goal);
            var path4 = CTweenBezier4.GetBezierPath(5, start, control, control, goal);
            Assert.Equal((start, goal, start, goal), (path3[0], path3[4], path4[0], path4[4]));
            // a control point on an end gives the straight line; start and goal the same, the way out and back
            Assert.Equal(9.0, new CTweenBezier3(v => { }, () => start, goal, goal, 1f).Length, 4);
            // Control at the goal gives the segment (1,1,0) to (10,1,0), length 9; from the origin
            // back to it with control (3,4,0) the curve peaks at (1.5,2,0), 2.5 away, so out and
            // back is 5.
            Assert.Equal(5.0, new CTweenBezier3(v => { }, () => Vector3.zero, new Vector3(3, 4, 0), Vector3.zero, 1f).Length, 4);

            // At 1.1 s the 1 s tweens sit on their goals while the 2 s cubic keeps the group
            // tweening; one more second completes it.
            Play(0.6f);
            Assert.Equal((10f, new Vector2(4, -2), Color.blue, goal), (f, v2, color, b3));
            Assert.Equal(90f, q.eulerAngles.z, 3);
            Assert.True(group.IsTweening);
            Play(1f);
            Assert.Equal(goal, b4);
            Assert.True(group.IsCompleted);
        }

        [Fact]
        public void EveryEaseStartsAtZeroAndEndsAtOne()
        {
            var curves = new Dictionary<CTweenEase, List<float>>();
            foreach (CTweenEase ease in Enum.GetValues(typeof(CTweenEase)))
            {
                var values = curves[ease] = new List<float>();
                // A 1 s value tween per ease at 0.25 s per step; six reports are expected, the
                // first near 0, the fifth near 1 and the last exactly 1, which puts index 2 at
                // halfway.
                CTween.DoValue(1f, values.Add).SetEase(ease).SetDeltaTime(() => 0.25f).Play();
            }
            Frames(5);
            foreach (var pair in curves)
            {
                var values = pair.Value;
                Assert.Equal(6, values.Count);
                Assert.True(Math.Abs(values[0]) < 1e-3f, pair.Key + " starts at " + values[0]);
                Assert.True(Math.Abs(values[4] - 1f) < 1e-3f, pair.Key + " ends at " + values[4]);
                Assert.Equal(1f, values[5]);
            }
            // the halfway value follows each curve
            Assert.Equal(0.25f, curves[CTweenEase.EaseInQuad][2], 5);
            // At t = 0.5: in-quad 0.5² = 0.25, out-quad 1 − 0.5² = 0.75, out-bounce 7.5625 × (0.5
            // − 1.5/2.75)² + 0.75 = 0.765625, in-back 0.25 × (2.70158 × 0.5 − 1.70158) ≈
            // −0.0876975, below zero.
            Assert.Equal(0.75f, curves[CTweenEase.EaseOutQuad][2], 5);
            Assert.Equal(0.765625f, curves[CTweenEase.EaseOutBounce][2], 5);
            Assert.Equal(-0.0876975f, curves[CTweenEase.EaseInBack][2], 5);
        }

        [Fact]
        public void LoopsClampAndPingPongWithAndWithoutCount()
        {
            var clamp = new List<float>();
            var pingPong = new List<float>();
            var loops = new List<string>();
            // Two clamped 1 s loops at 0.25 s per frame: the second loop begins at 0.25, not 0,
            // and after the last the value goes back to 0; loop callbacks get 0 and 1.
            CTween.DoValue(1f, clamp.Add).SetLoopType(CTweenLoop.Clamp, 2).SetOnLoopComplete(i => loops.Add("clamp" + i)).SetDeltaTime(() => 0.25f).Play();
            // One ping-pong loop goes 0 to 1 and back within the single second, so each 0.25 s
            // step moves the value by 0.5.
            CTween.DoValue(1f, pingPong.Add).SetLoopType(CTweenLoop.PingPong, 1).AddListenerOnLoopComplete(i => loops.Add("pingpong" + i)).SetDeltaTime(() => 0.25f).Play();
            // With no count the loops never end; over 12 frames, 3 s, each of the two reports
            // loops 0, 1 and 2, interleaved as 0, 0, 1, 1, 2, 2.
            var endless = new CTween<float>[] { CTween.DoValue(1f, v => { }).SetLoopType(CTweenLoop.Clamp), CTween.DoValue(1f, v => { }).SetLoopType(CTweenLoop.PingPong) };
            var endlessLoops = new List<int>();
            foreach (var tween in endless)
                tween.SetOnLoopComplete(endlessLoops.Add).SetDeltaTime(() => 0.25f).Play();
            Frames(12);

            // clamp jumps back to the start each loop and is left at the start when the count is done
            Assert.Equal(new[] { 0f, .25f, .5f, .75f, 1f, .25f, .5f, .75f, 1f, 0f }, clamp);
            // ping-pong goes there and back within one duration
            Assert.Equal(new[] { 0f, .5f, 1f, .5f, 0f, 0f }, pingPong);
            Assert.Equal(new[] { "clamp0", "pingpong0", "clamp1" }, loops);
            Assert.All(endless, t => Assert.True(t.IsTweening));
            Assert.Equal(new[] { 0, 0, 1, 1, 2, 2 }, endlessLoops);

            // a loop reset and played again starts from its first loop
            var again = new List<float>();
            var looped = CTween.DoValue(1f, again.Add).SetLoopType(CTweenLoop.Clamp, 2).SetDeltaTime(() => 0.5f);
            // SetDestroyOnComplete(false) keeps the finished tween so Reset can rewind it; the
            // replay gives a full two-loop run from the first loop.
            looped.SetDestroyOnComplete(false).Play();
            Frames(6);
            again.Clear();
            looped.Reset();
            looped.Play();
            Frames(6);
            Assert.Equal(new[] { 0f, .5f, 1f, .5f, 1f, 0f }, again);
        }

        [Fact]
        public void DelaysQueuesGroupsAndSequencesKeepTheirOrder()
        {
            var log = new List<string>();
            Action<string> at = name => log.Add(name + "@" + Mathf.RoundToInt(Time.time * 10));
            float delayed = 0;
            // The 0.5 s delay precedes the 0.5 s tween, so delayed is still 0 at 0.5 s and reaches
            // 1 with its callback at 1.0 s.
            CTween.Do(0f, 1f, 0.5f, v => delayed = v).SetDelay(0.5f).SetOnComplete(() => at("delayed")).Play();
            CTween.PlayDelayCall(0.3f, () => at("playDelayCall"));
            var delayCall = CTween.DelayCall(0.2f, () => at("delayCall"));

            var queue = CTween.Queue()
                .Append(CTween.DoValue(0.2f, v => { }).SetOnComplete(() => at("q1")))
                .AppendInterval(0.3f)
                .AppendCallback(() => at("q2"))
                .Append(CTween.Interval(0.2f).SetOnComplete(() => at("q3")));
            // InsertCallback puts q0 at the front, logged at 0; the queue runs 0.2 + 0.3 + 0 + 0.2
            // = 0.7 s, with q2 at 0.5 and q3 at 0.7.
            queue.InsertCallback(() => at("q0"));
            var group = new CTweenGroup(CTween.DoValue(0.4f, v => { }).SetOnComplete(() => at("g1")), CTween.DoValue(0.2f, v => { }).SetOnComplete(() => at("g2")));
            group.JoinCallback(() => at("g0"));
            // Append starts a new step and Join adds to the current one, so s1 and s2 run together
            // for 0.3 s, s12 fires as that step ends, and s3 follows to 0.5 s.
            var sequence = CTween.Sequence()
                .Append(CTween.DoValue(0.3f, v => { }).SetOnComplete(() => at("s1")))
                .Join(CTween.DoValue(0.1f, v => { }).SetOnComplete(() => at("s2")))
                .SetOnGroupComplete(() => at("s12"))
                .Append(CTween.DoValue(0.2f, v => { }).SetOnComplete(() => at("s3")));
            Assert.Equal(0.7f, queue.Duration(), 4);
            Assert.Equal(0.4f, group.Duration(), 4);
            Assert.Equal(0f, CTween.Group().Duration());
            Assert.Equal(0.5f, sequence.Duration(), 4);
            Assert.True(float.IsNaN(new CTweenQueue(CTween.Interval(1f), CTween.WaitWhile(() => true)).Duration()));
            // One frame passes before these four play; 1/60 s is too small to move a rounded mark,
            // so delayCall ends near 0.217 s and still logs @2.
            Engine.Frame(1 / 60f);
            delayCall.Play();
            queue.Play();
            group.Play();
            sequence.Play();

            Play(0.5f);
            Assert.Equal(0f, delayed);
            Play(1f);
            Assert.Equal(1f, delayed);
            // each at the tenth of a second the durations give
            Assert.Equal(new[] { "q0@0", "g0@0", "g2@2", "s2@1", "delayCall@2", "q1@2", "playDelayCall@3", "s1@3", "s12@3", "g1@4", "q2@5", "s3@5", "q3@7", "delayed@10" }.OrderBy(e => e),
                log.OrderBy(e => e));
        }

        [Fact]
        public void CallbacksPauseResumeAndDestroy()
        {
            var log = new List<string>();
            float a = 0, b = 0, c = 0, d = 0;
            // The second SetOnStart and SetOnComplete replace the first, leaving startA and
            // completeA; AddListenerOnComplete adds completeA2 after it.
            var ta = CTween.Do(0f, 10f, 1f, v => a = v)
                .SetOnStart(() => log.Add("replaced")).SetOnStart(() => log.Add("startA"))
                .SetOnComplete(() => log.Add("replaced")).SetOnComplete(() => log.Add("completeA"))
                .AddListenerOnComplete(() => log.Add("completeA2"));
            var tb = CTween.Do(0f, 10f, 1f, v => b = v).AddListenerOnStart(() => log.Add("startB")).RemoveAllListenersOnStart()
                .SetOnComplete(() => log.Add("completeB")).RemoveAllListenersComplete();
            var tc = CTween.Do(0f, 10f, 2f, v => c = v).SetOnComplete(() => log.Add("completeC"));
            var td = CTween.Do(0f, 10f, 2f, v => d = v).SetOnComplete(() => log.Add("completeD"));
            foreach (var t in new[] { ta, tb, tc, td })
                t.Play();
            Assert.Equal(new[] { "startA" }, log);
            Play(0.25f);

            // Pausing by instance and by ID both freeze the values for the next 0.5 s; Resume and
            // CTween.Play with the ID let them go on.
            ta.Pause();
            CTween.Pause(tb.ID);
            var paused = (a, b);
            Assert.True(ta.IsPaused && !ta.IsTweening);
            Play(0.5f);
            Assert.Equal(paused, (a, b));
            ta.Resume();
            CTween.Play(tb.ID);
            Play(0.25f);
            Assert.True(a > paused.a && b > paused.b);

            // Destroy() jumps tc to its end, c = 10, running completeC; td destroyed with
            // complete: false keeps d near 5, skips its callback and vanishes from lookup.
            tc.Destroy();
            CTween.Destroy(td.ID, complete: false);
            Assert.Equal(10f, c);
            Assert.True(td.IsDestroyed);
            Assert.False(CTween.GetTween(td.ID, out _));
            Play(1f);
            Assert.InRange(d, 4f, 6f);
            // ta and tb had 0.5 s of running time, so one more second finishes both; B's callbacks
            // were removed, so completeB never shows.
            Assert.Equal((10f, 10f), (a, b));
            Assert.Equal(new[] { "startA", "completeC", "completeA", "completeA2" }, log);
        }

        [Fact]
        public void WaitWhileAndWaitUntilFollowTheirPredicates()
        {
            bool busy = true, ready = false;
            var log = new List<string>();
            CTween.WaitWhile(() => busy, () => log.Add("while")).Play();
            CTween.WaitUntil(() => ready, () => log.Add("until")).Play();
            Play(0.5f);
            Assert.Empty(log);
            busy = false;
            Play(0.1f);
            Assert.Equal(new[] { "while" }, log);
            ready = true;
            Play(0.1f);
            Assert.Equal(new[] { "while", "until" }, log);
        }

        [Fact]
        public void RealTimersTickInRealTimeAndUnscaledTweensIgnoreTimeScale()
        {
            var stopwatchTicks = new List<double>();
            var timerTicks = new List<float>();
            // Three ticks 0.05 s apart in real time; each tick value may lag its ideal 0.05 × (i +
            // 1) by up to 0.1 s.
            var stopwatch = new CTween.RealStopwatch(0.05f, 3);
            stopwatch.OnTimerTick += stopwatchTicks.Add;
            // Counts 1 s down in ticks of about 0.3 s; ticks subtract the time gone, and the last
            // one, at or below zero, equals RemainingDuration.
            var timer = new CTween.RealTimer(1f, 0.3f);
            timer.OnTimerTick += timerTicks.Add;
            // a time scale of zero holds only the tweens of scaled time
            Time.timeScale = 0f;
            float scaled = 0, unscaled = 0;
            CTween.DoValue(0.3f, v => scaled = v).Play();
            CTween.DoValue(0.3f, v => unscaled = v).SetUnscaledDeltaTime().Play();
            stopwatch.Play();
            timer.Play();
            // Up to 100 frames with 20 ms real sleeps, about 2 s at most, stopping once the timer
            // completes.
            for (int i = 0; i < 100 && !timer.IsCompleted; i++)
            {
                Thread.Sleep(20);
                Engine.Frame(0.02f);
            }
            // At time scale 0 the scaled 0.3 s tween never leaves 0 while the unscaled one reaches
            // 1.
            Assert.Equal((0f, 1f), (scaled, unscaled));
            Assert.True(stopwatch.IsCompleted);
            Assert.Equal(3, stopwatchTicks.Count);
            Assert.All(stopwatchTicks.Select((s, i) => s - 0.05 * (i + 1)), late => Assert.InRange(late, 0, 0.1));
            // each tick takes the time gone from what is left; it ends when none is left
            Assert.True(timer.IsCompleted);
            Assert.InRange(timerTicks[0], 0.5f, 0.7f);
            Assert.InRange(timerTicks[timerTicks.Count - 2], 0f, 0.4f);
            Assert.InRange(timer.RemainingDuration, -0.4f, 0f);
            Assert.Equal(timerTicks.Last(), timer.RemainingDuration);
        }

        [Fact]
        public void DoExtensionsTweenTheirTargets()
        {
            var t = new GameObject("target").transform;
            var rect = new GameObject("rect", typeof(RectTransform)).GetComponent<RectTransform>();
            var image = new GameObject("image").AddComponent<Image>();
            var sprite = new GameObject("sprite").AddComponent<SpriteRenderer>();
            var cg = t.gameObject.AddComponent<CanvasGroup>();
            Renderer renderer = new GameObject("renderer").AddComponent<SpriteRenderer>();
            // All run together for 1 s except the local move, which waits 1 s first and ends at 2
            // s.
            new CTweenGroup(
                t.DOMove(new Vector3(1, 2, 3), 1f),
                t.DOScale(2f, 3f, 1f),
                t.DORotateZ(90f, 1f),
                rect.DOAnchoredMove(new Vector2(5, 6), 1f),
                rect.transform.DOLocalMove(new Vector2(5, 6), new Vector2(7, 8), 1f).SetDelay(1f),
                image.DOColor(Color.red, 1f),
                image.DOFillHorizontal(0.25f, 1f, Image.OriginHorizontal.Right),
                sprite.DOColor(Color.white, Color.blue, 1f),
                cg.DOFade(0.2f, 1f),
                renderer.DOFade(0.3f, 1f)).Play();
            Play(0.5f);
            Assert.InRange(t.localScale.x, 2.3f, 2.7f);
            Play(0.6f);
            Assert.Equal((new Vector3(1, 2, 3), Vector3.one * 3f, Color.blue, 0.2f), (t.position, t.localScale, sprite.color, cg.alpha));
            Assert.Equal(90f, t.eulerAngles.z, 3);
            Assert.Equal((0.25f, Image.Type.Filled, Image.FillMethod.Horizontal, 1), (image.fillAmount, image.type, image.fillMethod, image.fillOrigin));
            var block = new MaterialPropertyBlock();
            renderer.GetPropertyBlock(block);
            // The renderer fade is read back from the property block's _Color, white at alpha 0.3;
            // DOFillHorizontal has set the image to Filled, Horizontal, origin 1 for Right.
            Assert.Equal((new Color(1, 1, 1, 0.3f), Color.red), (block.GetColor("_Color"), image.color));
            // Fading after DOColor keeps red's rgb and sets alpha, giving (1,0,0,0.5); after 2.15
            // s in all the delayed local move has reached (7,8,0).
            image.DOFade(0.5f, 1f).Play();
            Play(1.05f);
            Assert.Equal((new Vector3(7, 8, 0), new Color(1, 0, 0, 0.5f)), (rect.localPosition, image.color));
        }

        [Fact]
        public void ViewsPlayTheirTweens()
        {
            var anchor = new GameObject("anchor").transform;
            anchor.position = new Vector3(6, 0, 0);
            var moveView = new GameObject("move").AddComponent<CTweenMoveView>();
            SetField(moveView, "SecondAnchor", anchor);
            SetField(moveView, "Time", 0.5f);
            var bezier3View = new GameObject("bezier3").AddComponent<CTweenBezier3View>();
            bezier3View.transform.position = new Vector3(0, 1, 0);
            // Points 1 and 2 come through the indexer; the view is expected to end on point 2,
            // (4,1,0).
            bezier3View[1] = new Vector3(2, 5, 0);
            bezier3View[2] = new Vector3(4, 1, 0);
            var bezier4View = new GameObject("bezier4").AddComponent<CTweenBezier4View>();
            SetField(bezier4View, "Points", new[] { Vector3.zero, new Vector3(1, 3, 0), new Vector3(2, -3, 0), new Vector3(3, 0, 0) });
            SetField(bezier4View, "Ease", CTweenEase.EaseInQuad);
            moveView.Play();
            bezier3View.Play();
            bezier4View.Play();

            Play(0.5f);
            var tween4 = (CTween<Vector3>)bezier4View.CurrentTween;
            Assert.Equal(CTweenEase.EaseInQuad, tween4.EaseType);
            // The ease is applied to the progress before the curve is evaluated, so the position
            // is the cubic point at EaseInQuad(progress).
            Assert.Equal(CTweenBezier4.CalculateBezierPoint(CTween<float>.EaseInQuad(tween4.NormilizedProgress), Vector3.zero, new Vector3(1, 3, 0), new Vector3(2, -3, 0), new Vector3(3, 0, 0)), bezier4View.transform.position);
            Play(0.6f);
            Assert.Equal((anchor.position, new Vector3(4, 1, 0), new Vector3(3, 0, 0)), (moveView.transform.position, bezier3View.transform.position, bezier4View.transform.position));

            // Finished tweens are destroyed with their owners, so a view plays again.
            Assert.Empty(UnityEngine.Object.FindObjectsOfType<CTweener>());
            Assert.DoesNotContain(UnityEngine.Object.FindObjectsOfType<GameObject>(), g => g.name == "COtweener");
            // Moving the anchor and playing again works because the earlier tween and its owner
            // are gone; the view ends on the new anchor.
            anchor.position = new Vector3(-2, 0, 0);
            moveView.Play();
            Play(0.6f);
            Assert.Equal(anchor.position, moveView.transform.position);
        }
    }
}
