/*
 * Animates a value of type T over time. Each frame, Validate divides the elapsed Timer by the
 * per-cycle m_Duration to get Progress, folds it into a 0..1 cycle position with LoopProgress,
 * gets the matching value from the abstract CurrentValue and writes it through Setter, then
 * advances Timer by DeltaTime. Start fills StartValue from Getter and restores a missing
 * DeltaTime, Complete writes the final value, and Reset zeroes Timer and CurrentLoop for a rerun.
 * The fluent Set methods configure looping, the delta-time source and easing; SetEase stores the
 * chosen curve in EaseMethod.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Isometric.Extentions;
using Sirenix.OdinInspector;
using UnityEngine;
using Math = System.Math;

namespace CorouTween
{
    /// <summary>
    /// Основной класс для всех твинов.
    /// Наследуйтесь от него, чтобы создавать свои!
    /// </summary>
    /// <typeparam name="T"></typeparam>
    [Serializable]
    public abstract class CTween<T> : CTween, IEnumerator
    {
        /// <summary>
        /// Called once per finished cycle with the zero-based index of that cycle, so the first
        /// completed cycle reports 0.
        /// </summary>
        [FoldoutGroup("Loop Settings"), SerializeField]
        public Action<int> OnLoopComplete = i => { };

        /// <summary>
        /// Selects how Progress is folded into a cycle position in LoopProgress; with None the
        /// tween stops once Progress reaches 1.
        /// </summary>
        [FoldoutGroup("Loop Settings")]
        [SerializeField, ShowInInspector]
        protected CTweenLoop LoopType;

        /// <summary>
        /// Number of cycles measured in Progress units (multiples of m_Duration); null never ends
        /// the tween from Validate, and a fraction such as 2.5 stops halfway through the third
        /// cycle.
        /// </summary>
        [FoldoutGroup("Loop Settings"), SerializeField]
        protected float? LoopCount;

        /// <summary>
        /// Count of cycles already finished, kept as a float so it can be subtracted from Progress
        /// directly in LoopProgress and Validate.
        /// </summary>
        protected float CurrentLoop;
        
        [SerializeField, HideInInspector]
        protected CTweenEase m_EaseType;

        [FoldoutGroup("Ease Settings"), SerializeField]
        public float Overshoot = 1f;
        
        [FoldoutGroup("Ease Settings"), SerializeField]
        public float Period = .3f;

        /// <summary>
        /// Assigned only in the constructors, so a tween's target cannot change after it is built.
        /// </summary>
        public readonly T GoalValue;

        /// <summary>
        /// Defaults to returning default(T) so Start can call it without a null check when no
        /// getter was supplied.
        /// </summary>
        [ShowInInspector, SerializeField]
        protected Func<T> Getter = () => default;

        /// <summary>
        /// No-op default so Validate and Complete can always call it.
        /// </summary>
        [ShowInInspector, SerializeField]
        protected Action<T> Setter = val => { };

        /// <summary>
        /// Начальное значение твина
        /// </summary>
        [HideInInspector]
        public T StartValue;

        [SerializeField]
        protected float m_Duration = 1f;

        /// <summary>
        /// Seconds elapsed in the whole run, including all loops; only Validate increases it and
        /// only Reset clears it.
        /// </summary>
        protected float Timer;
        /// <summary>
        /// Source of each frame's time step; the default follows the scaled Time.deltaTime, so the
        /// tween slows or pauses with Time.timeScale.
        /// </summary>
        protected Func<float> DeltaTime = () => Time.deltaTime;
        protected abstract T CurrentValue(float percent);

        public CTween()
        {
            // Same no-op defaults as the field initializers, giving a parameterless tween that
            // writes nothing and lasts one second.
            Getter = () => default;
            Setter = val => { };
            GoalValue = default;
            m_Duration = 1f;
            EaseMethod = Linear;
        }

        public CTween(Func<T> getter, Action<T> setter, T value, float duration)
        {
            Getter = getter;
            Setter = setter;
            GoalValue = value;
            m_Duration = duration;
            EaseMethod = Linear;
        }

        /// <summary>
        /// Задать тип цикла
        /// <r>clamp - проигрывает анимацию от начала до конца, и телепортирует обратно в начало.</r>
        /// <r>pingpong - проигрывает анимацию от начала до конца, и сразу обратно к началу.</r>
        /// <r>constant - ничего не делает и не приносит пользы.</r>
        /// </summary>
        /// <param name="loop">тип цикла</param>
        /// <param name="loopCount">количество циклов, null - бесконечный цикл. (опционально)</param>
        /// <returns></returns>
        public CTween<T> SetLoopType(CTweenLoop loop, float? loopCount = null)
        {
            // Looping is read on every Validate call, so changing it mid-run takes effect on the
            // next frame.
            LoopType = loop;
            LoopCount = loopCount;
            return this;
        }

        public CTween<T> SetOnLoopComplete(Action<int> onComplete)
        {
            // Replaces every existing listener with the given one instead of adding to them.
            OnLoopComplete = null;
            OnLoopComplete = onComplete;
            return this;
        }
        
        public CTween<T> AddListenerOnLoopComplete(Action<int> onComplete)
        {//остааля для совместимости с Dotween
            // Appends to the existing multicast delegate, so earlier listeners keep firing.
            OnLoopComplete += onComplete;
            return this;
        }        
        
        public CTween<T> RemoveAllListenersOnLoopComplete(Action<int> onComplete)
        {//остааля для совместимости с Dotween
            // Behaves the same as SetOnLoopComplete: all current listeners are dropped and the
            // argument becomes the only one.
            OnLoopComplete = null;
            OnLoopComplete = onComplete;
            return this;
        }

        protected override void Start()
        {
            // A paused tween is resumed here, otherwise Validate would keep returning true without
            // advancing.
            if (IsPaused)
            {
                Resume();
            }

            // Guards against a null time source, for example after SetDeltaTime(null), because
            // Validate calls DeltaTime without checking.
            if (DeltaTime == null)
            {
                DeltaTime = () => Time.deltaTime;
            }

            // The starting value is read when the tween starts, not when it is constructed, so it
            // reflects whatever the target holds at that moment.
            StartValue = Getter();
        }
        
        /// <summary>
        /// Это файнал процесса <see cref="Validate"/>.
        /// Установите <see cref="GoalValue"/> в <see cref="Setter"/>.
        /// </summary>
        protected override void Complete()
        {
            // For a counted loop the last value comes from the cycle position at Progress 1; with
            // PingPong that is PingPong(2, 1) = 0, the start of a cycle, and with Clamp it is 1
            // minus CurrentLoop clamped to 0..1.
            if (LoopCount.HasValue)
            {
                var percent = LoopProgress(1);
                var value = CurrentValue(percent);
                Setter(value);
            }
            else
            {
                // Without a loop count the goal value is written exactly, regardless of rounding
                // in the last frame's interpolation.
                Setter(GoalValue);
            }
        }

        /// <summary>
        /// Maps overall Progress to a 0..1 position inside the current cycle, for example Progress
        /// 1.3 with CurrentLoop 1 gives 0.3 under Clamp.
        /// </summary>
        protected float LoopProgress(float progress)
        {
            switch (LoopType)
            {
                case CTweenLoop.Clamp:
                    return Mathf.Clamp01(progress - CurrentLoop);
                case CTweenLoop.PingPong:
                    // Doubling makes one Progress unit a full out-and-back trip: 0.25 gives 0.5,
                    // 0.5 gives 1, 0.75 gives 0.5 and 1 gives 0.
                    return Mathf.PingPong(progress * 2, 1);
                default:
                    // Any other loop type just clamps, so values past 1 hold at the end.
                    return Mathf.Clamp01(progress);
            }
        }

        /// <summary>
        /// Проверяющий метод, он запускается каждый фрейм.
        /// В нем обрабатываетса анимация и ее прогресс.
        /// </summary>
        /// <returns></returns>
        protected override bool Validate()
        {
            // Returning true while paused keeps the tween alive without moving Timer or writing a
            // value.
            if (IsPaused)
            {
                return true;
            }

            // Progress is computed from Timer before it is incremented, so the first frame always
            // writes the value at Progress 0.
            Progress = m_Duration > 0f ? Timer / m_Duration : 1f;

            NormilizedProgress = LoopProgress(Progress);
            // Listeners receive the folded cycle position, not the overall Progress.
            OnProgress?.Invoke(NormilizedProgress);
            
            var value = CurrentValue(NormilizedProgress);
            
            Setter(value);

            // Looping tweens end only through LoopCount; the Progress >= 1 stop applies just to
            // the None case.
            if (LoopType != CTweenLoop.None)
            {
                // Example: duration 2 and Timer 2.05 give Progress 1.025; with CurrentLoop 0 the
                // difference reaches 1, CurrentLoop becomes 1 and listeners get index 0.
                if (Progress - CurrentLoop >= 1)
                {
                    CurrentLoop++;
                    OnLoopComplete?.Invoke((int) CurrentLoop - 1);
                    if (LoopType == CTweenLoop.None) return false;
                }

                // With LoopCount 3 and duration 2 the tween stops once Timer reaches 6 seconds; a
                // null count keeps it running indefinitely.
                if (LoopCount.HasValue && Progress >= LoopCount.Value)
                    return false;
            }
            else if (Progress >= 1f)
            {
                return false;
            }

            // Time advances only after the value for this frame is written, and only on frames
            // that did not end the tween.
            Timer += DeltaTime();

            return true;
        }

        public CTween<T> SetOvershoot(float overshoot)
        {
            Overshoot = overshoot;
            return this;
        }

        public CTween<T> SetPeriod(float period)
        {
            Period = period;
            return this;
        }

        /// <summary>
        /// Signature shared by every easing function: takes 0..1 progress and returns the eased
        /// value, which may leave 0..1 for Back and Elastic curves.
        /// </summary>
        public delegate float EaseTypeAction(float val);

        [ShowInInspector, FoldoutGroup("Ease Settings")]
        public CTweenEase EaseType
        {
            get => m_EaseType;
            // Routing the setter through SetEase keeps EaseMethod in step when EaseType is changed
            // from the inspector.
            set => SetEase(value);
        }
        
        [HideInInspector, SerializeField]
        protected EaseTypeAction EaseMethod = Linear;
        
        public CTween<T> SetEase(CTweenEase ease, float? overshoot = null, float? period = null)
        {
            // Setting the same ease again returns early, so any overshoot or period passed along
            // with it is not applied.
            if (m_EaseType == ease) return this;
            if (overshoot.HasValue)
            {
                SetOvershoot(overshoot.Value);
            }

            if (period.HasValue)
            {
                SetPeriod(period.Value);
            }

            // The ease type is stored before the switch, so a value with no case updates EaseType
            // but leaves the previous EaseMethod in place.
            m_EaseType = ease;
            switch (ease)
            {
                case CTweenEase.Linear:
                    EaseMethod = Linear;
                    break;
                case CTweenEase.EaseInQuad:
                    EaseMethod = EaseInQuad;
                    break;
                case CTweenEase.EaseOutQuad:
                    EaseMethod = EaseOutQuad;
                    break;
                case CTweenEase.EaseInOutQuad:
                    EaseMethod = EaseInOutQuad;
                    break;
                case CTweenEase.EaseInCubic:
                    EaseMethod = EaseInCubic;
                    break;
                case CTweenEase.EaseOutCubic:
                    EaseMethod = EaseOutCubic;
                    break;
                case CTweenEase.EaseInOutCubic:
                    EaseMethod = EaseInOutCubic;
                    break;
                case CTweenEase.EaseInQuart:
                    EaseMethod = EaseInQuart;
                    break;
                case CTweenEase.EaseOutQuart:
                    EaseMethod = EaseOutQuart;
                    break;
                case CTweenEase.EaseInOutQuart:
                    EaseMethod = EaseInOutQuart;
                    break;
                case CTweenEase.EaseInQuint:
                    EaseMethod = EaseInQuint;
                    break;
                case CTweenEase.EaseOutQuint:
                    EaseMethod = EaseOutQuint;
                    break;
                case CTweenEase.EaseInOutQuint:
                    EaseMethod = EaseInOutQuint;
                    break;
                case CTweenEase.EaseInSine:
                    EaseMethod = EaseInSine;
                    break;
                case CTweenEase.EaseOutSine:
                    EaseMethod = EaseOutSine;
                    break;
                case CTweenEase.EaseInOutSine:
                    EaseMethod = EaseInOutSine;
                    break;
                case CTweenEase.EaseInExpo:
                    EaseMethod = EaseInExpo;
                    break;
                case CTweenEase.EaseOutExpo:
                    EaseMethod = EaseOutExpo;
                    break;
                case CTweenEase.EaseInOutExpo:
                    EaseMethod = EaseInOutExpo;
                    break;
                case CTweenEase.EaseInCirc:
                    EaseMethod = EaseInCirc;
                    break;
                case CTweenEase.EaseOutCirc:
                    EaseMethod = EaseOutCirc;
                    break;
                case CTweenEase.EaseInOutCirc:
                    EaseMethod = EaseInOutCirc;
                    break;
                case CTweenEase.EaseOutElastic:
                    // These lambdas read the Overshoot and Period fields on each call, so later
                    // SetOvershoot or SetPeriod calls change the curve without calling SetEase
                    // again.
                    EaseMethod = val => EaseOutElastic(val, Overshoot, Period);
                    break;
                case CTweenEase.EaseInOutElastic:
                    EaseMethod = val => EaseInOutElastic(val, Overshoot, Period);
                    break;
                case CTweenEase.EaseInBack:
                    EaseMethod = val => EaseInBack(val, Overshoot);
                    break;
                case CTweenEase.EaseOutBack:
                    EaseMethod = val => EaseOutBack(val, Overshoot);
                    break;
                case CTweenEase.EaseInOutBack:
                    EaseMethod = val => EaseInOutBack(val, Overshoot);
                    break;
                case CTweenEase.EaseInBounce:
                    EaseMethod = EaseInBounce;
                    break;
                case CTweenEase.EaseOutBounce:
                    EaseMethod = EaseOutBounce;
                    break;
                case CTweenEase.EaseInOutBounce:
                    EaseMethod = EaseInOutBounce;
                    break;
                case CTweenEase.EaseInCircOutElastic:
                    EaseMethod = val => EaseInCircOutElastic(val, Overshoot, Period);
                    break;
            }

            return this;
        }

        public CTween<T> SetEase(AnimationCurve curve)
        {
            // EaseType is not changed here, and the overshoot argument passed along is not used by
            // EaseCurve.
            EaseMethod = val => EaseCurve(val, curve, Overshoot);
            return this;
        }


        /// <summary>
        /// Plain power curve: progress 0.5 with pow 2 gives 0.25.
        /// </summary>
        public static float EaseInPow(float progress, int pow)
        {
            return Mathf.Pow(progress, pow);
        }

        public static float EaseOutPow(float progress, int pow)
        {
            // sign is -1 for even powers and +1 for odd ones, flipping the mirrored curve so it
            // rises from 0 to 1 in both cases; pow 2 at 0.5 gives ((-0.5)^2 - 1) * -1 = 0.75, pow
            // 3 gives (-0.125 + 1) = 0.875.
            var sign = Mathf.Sign(-Mathf.Pow(-1, pow));
            return (Mathf.Pow(progress - 1, pow) + sign) * sign;
        }

        public static float EaseInOutPow(float progress, int pow)
        {
            // The first half runs the ease-in curve over a doubled range and halves it; the second
            // half shifts to -1..0 and applies the mirrored ease-out, e.g. pow 2 at 0.75 gives p =
            // -0.5 and (0.25 - 2) * -1 / 2 = 0.875.
            progress *= 2;

            if (progress < 1)
                return EaseInPow(progress, pow) / 2f;

            progress -= 2;

            var sign = Mathf.Sign(-Mathf.Pow(-1, pow));
            return sign * (Mathf.Pow(progress, pow) + sign * 2) / 2f;
        }

        public static float Linear(float val)
        {
            return val;
        }

        public static float EaseInQuad(float progress)
        {
            return EaseInPow(progress, 2);
        }

        public static float EaseOutQuad(float progress)
        {
            return EaseOutPow(progress, 2);
        }

        public static float EaseInOutQuad(float progress)
        {
            return EaseInOutPow(progress, 2);
        }

        public static float EaseInCubic(float progress)
        {
            return EaseInPow(progress, 3);
        }

        public static float EaseOutCubic(float progress)
        {
            return EaseOutPow(progress, 3);
        }

        public static float EaseInOutCubic(float progress)
        {
            return EaseInOutPow(progress, 3);
        }

        public static float EaseInQuart(float progress)
        {
            return EaseInPow(progress, 4);
        }

        public static float EaseOutQuart(float progress)
        {
            return EaseOutPow(progress, 4);
        }

        public static float EaseInOutQuart(float progress)
        {
            return EaseInOutPow(progress, 4);
        }

        public static float EaseInQuint(float progress)
        {
            return EaseInPow(progress, 5);
        }

        public static float EaseOutQuint(float progress)
        {
            return EaseOutPow(progress, 5);
        }

        public static float EaseInOutQuint(float progress)
        {
            return EaseInOutPow(progress, 5);
        }

        public static float EaseInSine(float progress)
        {
            // Quarter cosine wave: 0 gives 0, 1 gives 1, and 0.5 gives about 0.293.
            return -Mathf.Cos(progress * Mathf.PI / 2) + 1;
        }

        
        public static float EaseOutSine(float progress)
        {
            return Mathf.Sin(progress * Mathf.PI / 2);
        }

        public static float EaseInOutSine(float progress)
        {
            // Half cosine wave rescaled from 0..2 to 0..1, so 0.5 maps to exactly 0.5.
            progress = -(Mathf.Cos(Mathf.PI * progress) - 1);
            return progress / 2;
        }

        public static float EaseInExpo(float progress)
        {
            // Progress 0 gives 2^-10, about 0.00098, and progress 1 gives 1.
            return Mathf.Pow(2, 10 * (progress - 1));
        }

        public static float EaseOutExpo(float progress)
        {
            return -Mathf.Pow(2, -10 * (progress)) + 1;
        }

        public static float EaseInOutExpo(float progress)
        {
            // Each half uses an exponential over a doubled range and is halved; the second half is
            // offset by 1 so it joins the first at 0.5.
            progress *= 2;

            if (progress < 1)
            {
                progress = Mathf.Pow(2, 10 * (progress - 1));
                return progress / 2f;
            }

            progress--;
            progress = (-Mathf.Pow(2, -10 * progress) + 2) / 2;
            return progress;
        }

        public static float EaseInCirc(float progress)
        {
            // Quarter circle: the result is 1 - sqrt(1 - p^2), so 0.5 gives about 0.134.
            return -(Mathf.Sqrt(1 - (progress * progress)) - 1);
        }

        public static float EaseOutCirc(float progress)
        {
            return Mathf.Sqrt(1 - Mathf.Pow(progress - 1, 2));
        }

        public static float EaseInOutCirc(float progress)
        {
            progress *= 2;
            if (progress < 1)
            {
                progress = -(Mathf.Sqrt(1 - (progress * progress)) - 1);
                return progress / 2f;
            }

            // Shifts the second half into -1..0 so sqrt(1 - p^2) + 1 rises from 1 to 2 before
            // halving.
            progress -= 2;
            progress = Mathf.Sqrt(1 - (progress * progress)) + 1;
            return progress / 2f;
        }

        /// <summary>
        /// Four upward parabolas split at 1/2.75, 2/2.75 and 2.5/2.75; the first scales by 1/n/n =
        /// 7.5625, and each later one dips to 0.75, 0.9375 and 0.984375 at its centre, e.g. val
        /// 1.5/2.75 gives 0.75.
        /// </summary>
        public static float EaseOutBounce(float val)
        {
            float n;
            if (val < (n = 1 / 2.75f))
            {
                val = 1 / n / n * val * val;
            }
            else if (val < (n = 2 / 2.75f))
            {
                val = val - (1.5f / 2.75f);
                val = 7.5625f * val * val + 1f - 0.25f;
            }
            else if (val < (n = 2.5f / 2.75f))
            {
                val = val - (2.25f / 2.75f);
                val = 7.5625f * val * val + 1f - 0.0625f;
            }
            else
            {
                val = val - (2.625f / 2.75f);
                val = 7.5625f * val * val + 1f - 0.015625f;
            }

            return val;
        }

        public static float EaseInBounce(float val)
        {
            // Mirrors the ease-out bounce in time and value, so bounces happen at the start.
            return 1 - EaseOutBounce(1 - val);
        }

        public static float EaseInOutBounce(float val)
        {
            if (val < 0.5f)
            {
                // Each half replays a full bounce over a doubled range and is scaled into 0..0.5
                // or 0.5..1.
                return EaseInBounce(val * 2) * .5f;
            }

            return EaseOutBounce(val * 2 - 1) * .5f + .5f;
        }

        public static float EaseInBack(float val, float overshoot = 1f)
        {
            // The constant is scaled by overshoot; with overshoot 1 and val 0.5 the result is 0.25
            // * (2.70158 * 0.5 - 1.70158), about -0.088, dipping below 0 before rising.
            var s = 1.70158f * overshoot;

            return val * val * ((s + 1) * val - s);
        }

        public static float EaseOutBack(float val, float overshoot = 1f)
        {
            var s = 1.70158f * overshoot;
            // Shifting val to -1..0 mirrors the ease-in back curve so it passes 1 and settles back
            // at 1.
            val = val - 1;
            return 1f * ((val) * val * ((s + 1) * val + s) + 1);
        }

        public static float EaseCurve(float val, AnimationCurve curve, float overshoot = 1f)
        {
            // Only the curve's own keys shape the result; overshoot is accepted for signature
            // compatibility with the other Back-style calls and is not used.
            return curve.Evaluate(val);
        }

        public static float EaseInOutBack(float val, float overshoot = 1f)
        {
            var s = 1.70158f * overshoot;

            // Doubles val into 0..2, and both halves scale the constant by a further 1.525 so the
            // dips on each side are stronger than in the single-sided Back curves.
            val /= .5f;
            if (val < 1)
            {
                s *= 1.525f;

                return 0.5f * (val * val * ((s + 1) * val - s));
            }

            val -= 2;
            s *= 1.525f;

            return 0.5f * ((val) * val * ((s + 1) * val + s) + 2);
        }

        public float EaseOutElastic(float val, float overshoot = 1f, float period = .3f)
        {
            // A quarter period shift makes the sine term equal -1 at val 0, so the formula starts
            // near 0.
            float s = period / 4;
            float a = 1;

            // The endpoints are returned exactly, avoiding the small residue the exponential
            // leaves at 0 and 1.
            if (val <= Mathf.Epsilon)
                return 0f;
            if (Mathf.Abs(Mathf.Abs(val) - 1) <= Mathf.Epsilon)
                return 1f;

            // An overshoot above 1 ramps in linearly over the first 0.4 of progress, e.g.
            // overshoot 2 at val 0.2 becomes 1.5, so the motion starts without a jump.
            if (overshoot > 1 && val < .4f) overshoot = 1 + (val / .4f) * (overshoot - 1);

            return (a * Mathf.Pow(2, -10f * val) * Mathf.Sin((val - s) * (2 * Mathf.PI) / period) * overshoot + 1);
        }

        public float EaseInOutElastic(float val, float overshoot = 1f, float period = .3f)
        {
            var s = 0f;
            var a = 0f;

            if (val == 0)
                return 0f;

            // Doubles val to 0..2; 0 and 2 are answered directly as 0 and 1.
            val /= .5f;
            if (val == 2)
                return 1f;

            if (a == 0 || a < Mathf.Abs(1))
            {
                a = 1;
                s = period / 4;
            }
            else
            {
                s = period / (2 * Mathf.PI) * Mathf.Asin(1f / a);
            }

            // Overshoot above 1 is reduced near the start, e.g. overshoot 3 at doubled val 0.1
            // becomes 1 + 0.5 * 2 = 2.
            if (overshoot > 1)
            {
                if (val < .2f) overshoot = 1 + (val / .2f) * (overshoot - 1);
                else if (val > .8f) overshoot = 1 + ((1 - val) / .2f) * (overshoot - 1);
            }

            if (val < 1)
            {
                val--;
                 return -.5f * (a * Mathf.Pow(2, 10 * val) * Mathf.Sin((val - s) * (2 * Mathf.PI) / period) * overshoot);
            }

            val--;
            return 1f + a * Mathf.Pow(2, -10 * val) * Mathf.Sin((val - s) * (2 * Mathf.PI) / period) * .5f * overshoot;
        }

        public float EaseInCircOutElastic(float val, float overshoot = 1f, float period = .3f)
        {
            // The halves join continuously: circular easing gives 0.5 at val 0.5, and the elastic
            // half there has doubled val 1 and shift 0, giving 1 + sin(-pi/2) * 0.5 * 1 = 0.5.
            if (val < .5f) return EaseInOutCirc(val);
            return EaseInOutElastic(val, overshoot, period);
        }

        public override float Duration()
        {
            // This is the length of one cycle only; looped runs last LoopCount times this value.
            return m_Duration;
        }

        /// <summary>
        /// Добавляет пользователского подсчета дельты времени твину.
        /// </summary>
        /// <param name="deltaTime">Функция расчета.</param>
        /// <returns></returns>
        public CTween<T> SetDeltaTime(Func<float> deltaTime)
        {
            // Replaces the time source used by Validate; a null here is replaced by scaled delta
            // time on the next Start.
            DeltaTime = deltaTime;
            return this;
        }

        /// <summary>
        /// Добавляет подсчет дельты времени без учета <see cref="Time.timeScale"/>.
        /// </summary>
        /// <returns></returns>
        public CTween<T> SetUnscaledDeltaTime()
        {
            // Ignores Time.timeScale, so the tween keeps running while the game is paused through
            // timeScale 0.
            DeltaTime = () => Time.unscaledDeltaTime;
            return this;
        }

        /// <summary>
        /// Процесс для анимации, где 0 это начало, а 1 это конец.
        /// </summary>
        [PropertyRange(0, 1), ShowInInspector]
        public float NormilizedProgress { get; protected set; }

        /// <summary>
        /// Общий прогресс твина (прошедшее время / длительность), с учетом циклов.
        /// </summary>
        [ShowInInspector]
        public float Progress { get; protected set; }

        /// <summary>
        /// Вызывается каждый фрейм с нормализованным прогрессом.
        /// </summary>
        [ShowInInspector, SerializeField] public Action<float> OnProgress = val => { };

        /// <summary>
        /// Обнуляет твин для перезапуска.
        /// </summary>
        public override void Reset()
        {
            // Only the time and loop counters are cleared here; StartValue is read again from
            // Getter on the next Start.
            base.Reset();
            Timer = 0;
            CurrentLoop = 0;
        }
    }
}
