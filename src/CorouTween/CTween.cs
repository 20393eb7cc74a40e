/*
 * Runs tweens as Unity coroutines. Each tween is an IEnumerator: its MoveNext runs Start once,
 * then calls the subclass's Validate every frame, and on the first false runs Complete and
 * OnComplete and stops. Play creates a hidden GameObject with an empty CTweener for the tween when
 * needed and starts the coroutine on it. Destroy takes the tween out of a static Guid-keyed
 * registry and destroys that object. Pause and Resume only change flags that MoveNext reads.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Isometric.Extentions;
using Sirenix.OdinInspector;


namespace CorouTween {
	[Serializable]
	public abstract class CTween : IEnumerator
	{
		/// <summary>
		/// Registry of live tweens keyed by ID. Each constructor adds itself and Destroy removes
		/// it, so the static Play, Pause and Destroy by Guid find only tweens that have not been
		/// destroyed.
		/// </summary>
		protected static Dictionary<Guid, CTween> Tweens = new Dictionary<Guid, CTween>();

		/// <summary>
		/// Used when a tween has no DestroyOnComplete of its own. While true, a finished tween is
		/// removed from the registry and its host object destroyed, so it cannot be replayed.
		/// </summary>
		public static bool DestroyTweensOnComplete = true;
		public static bool LogTweens = false;

		/// <summary>
		/// Host component for this tween's coroutine; the Owner property creates it.
		/// </summary>
		private CTweener _Owner;

		[FoldoutGroup("Base")]
		public Guid ID {get; protected set;}
		[FoldoutGroup("Base")]
		public bool IsCompleted {get; protected set;}

		[FoldoutGroup("Base")]
		public bool IsTweening {get; protected set;}
		[FoldoutGroup("Base")]
		public bool IsDestroyed {get; protected set;}
		public bool IsPaused {get; private set;}

		/// <summary>
		/// Overrides DestroyTweensOnComplete for this tween; null means the static default decides.
		/// </summary>
		[FoldoutGroup("Base")] [SerializeField] private bool? DestroyOnComplete;

		/// <summary>
		/// These start as no-op delegates. The Set and RemoveAll methods can leave them null, which
		/// the ?.Invoke calls handle.
		/// </summary>
		[FoldoutGroup("Base")] public Action OnStart = () => { };
		[FoldoutGroup("Base")] public Action OnComplete = () => { };
		/// <summary>
		/// Filled by Merge. Each entry is stepped from this tween's MoveNext once per frame, only
		/// while this tween keeps running, and its return value is ignored.
		/// </summary>
		private List<CTween> Adjacents = new List<CTween>();
		/// <summary>
		/// Every tween is registered under a fresh Guid as soon as it is built, even if it is never
		/// played.
		/// </summary>
		protected CTween()
		{
			ID = Guid.NewGuid();
			Tweens.Add(ID, this);
		}
		protected abstract bool Validate();
		/// <summary>
		/// Returns null after Destroy. Otherwise it creates the host on first use, or again if
		/// Unity destroyed the old one, because a destroyed Unity object tests false.
		/// </summary>
		protected CTweener Owner
		{
			get {
				if(IsDestroyed)
					return null;
				if (!_Owner)
				{
					_Owner = new GameObject("COtweener").AddComponent<CTweener>();
					_Owner.gameObject.hideFlags = HideFlags.HideInHierarchy;
				}
				return _Owner;
			}
		}
		public void SetDontDestoryOnLoad()
        {
			UnityEngine.Object.DontDestroyOnLoad(Owner.gameObject);
        }

		/// <summary>
		/// NaN stands for an unknown length; the empty tween overrides this with 0.
		/// </summary>
		public virtual float Duration() => float.NaN;
		
		private bool _Began;
		protected virtual void Start() {}
		protected virtual void Complete() {}
		
		public object Current => null;
		public bool MoveNext()
		{
			// While paused the coroutine keeps yielding without calling Validate, so nothing
			// advances.
			if (IsPaused)
				return true;
			
			// Reset clears _Began, so a replayed tween runs its setup and OnStart again.
			if (!_Began)
			{
				_Began = true;
				Start();
				OnStart?.Invoke();
				IsTweening = true;
			}
			
			// Once completed, MoveNext falls through to false, so stepping a finished tween again,
			// for example as a merged tween, does nothing.
			if(!IsCompleted)
				if (Validate())
				{
					Adjacents.ForEach((t)=> t.MoveNext());
					return true;
				}
				else
				{
					// Completion callbacks run here, so Destroy is called with complete: false to
					// keep them from running twice.
					Complete();
					OnComplete?.Invoke();
					
					IsTweening = false;
					IsCompleted = true;
					
					// The tween's own setting wins, and only an unset value defers to the static
					// default.
					if(DestroyOnComplete.HasValue)
					{
						if(DestroyOnComplete.Value)
							Destroy(complete: false);
					}
					else if(DestroyTweensOnComplete)
						Destroy(complete: false);
				}
			
			return false;
		}

		/// <summary>
		/// Returns this so calls chain. Adding the same target twice steps it twice per frame.
		/// </summary>
		public CTween Merge(CTween target)
		{
			Adjacents.Add(target);
			return this;
		}
		
		/// <summary>
		/// Clears the run state so the next run starts with Start again. It leaves IsDestroyed, the
		/// registry entry and the merged tweens unchanged.
		/// </summary>
		public virtual void Reset()
		{
			_Began = false;
			IsCompleted = false;
			IsTweening = false;
			IsPaused = false;
		}

		/// <summary>
		/// For an unknown or destroyed ID this returns false and sets tween to null.
		/// </summary>
		public static bool GetTween(Guid id, out CTween tween)
		{
			tween = null;
			if (Tweens.ContainsKey(id))
			{
				tween = Tweens[id];
				return true;
			}

			if (LogTweens)
				Debug.LogErrorFormat("Tween with id:{0} doesn't exists", id);
			return false;
		}
		
		/// <summary>
		/// Does nothing while the tween is already running. Reading Owner creates the host here on
		/// the first call and gives null only after Destroy.
		/// </summary>
		public void Play()
		{
			if(IsTweening)
				return;

			if(!Owner)
            {
				if(LogTweens)
					Debug.LogError("Tween is destroyed!");
				return;
            }

			// A paused tween only has its flags cleared, instead of starting a second coroutine on
			// the same enumerator.
			if (IsPaused)
			{
				IsTweening = true;
				IsPaused = false;
				return;
			}

			IsTweening = true;
            Owner.StartCoroutine(this);
		}
		
		/// <summary>
		/// Returns null when the ID is not registered, as the static Play does.
		/// </summary>
		public static CTween Pause(Guid id)
		{
			if (GetTween(id, out CTween tween))
				tween.Pause();
			
			return tween;
		}

		/// <summary>
		/// Only sets flags; MoveNext then yields without advancing until Resume or Play clears
		/// them.
		/// </summary>
		public virtual void Pause()
		{
			if(IsPaused)
				return;

			IsPaused = true;
			IsTweening = false;
		}

		public virtual void Resume()
		{
			if(!IsPaused)
				return;

			IsPaused = false;
			IsTweening = true;
		}

		public static CTween Play(Guid id)
		{
			if (GetTween(id, out CTween tween))
				tween.Play();
			
			return tween;
		}
		
		/// <summary>
		/// A second call returns at once. With complete true, an unfinished tween still fires
		/// Complete and OnComplete first. Destroying the host GameObject also stops its coroutine.
		/// </summary>
		public virtual void Destroy(bool complete = true)
		{
			if(IsDestroyed)
				return;
			IsDestroyed = true;

			if (complete && !IsCompleted)
			{
				IsCompleted = true;
				Complete();
				OnComplete?.Invoke();
			}
			
			Tweens.Remove(ID);

			if (_Owner)
				UnityEngine.Object.Destroy(_Owner.gameObject);
		}
		
		public static void Destroy(Guid id, bool complete = true)
		{
			if (GetTween(id, out CTween tween))
				tween.Destroy(complete);
		}

		/// <summary>
		/// Returns a new CTweenQueue built from a fresh delay followed by this tween.
		/// </summary>
		public CTweenQueue SetDelay(float delay)
		{
			return new CTweenQueue(new CTweenDelay(delay), this);
		}

		/// <summary>
		/// Replaces every listener, including the initial no-op; passing null leaves none.
		/// </summary>
		public CTween SetOnStart(Action onStart)
		{
			OnStart = null;
			OnStart = onStart;
			return this;
		}
		public CTween SetOnComplete(Action onComplete)
		{
			OnComplete = null;
			OnComplete = onComplete;
			return this;
		}
		/// <summary>
		/// Appends to the existing listeners, which are invoked in the order they were added.
		/// </summary>
		public CTween AddListenerOnStart(Action onStart)
		{
			OnStart += onStart;
			return this;
		}
		public CTween AddListenerOnComplete(Action onComplete)
		{
			OnComplete += onComplete;
			return this;
		}
		public CTween RemoveAllListenersOnStart()
		{
			OnStart = null;
			return this;
		}
		public CTween RemoveAllListenersComplete()
		{
			OnComplete = null;
			return this;
		}
		public CTween SetDestroyOnComplete(bool destroyOnComplete)
		{
			DestroyOnComplete = destroyOnComplete;
			return this;
		}
		
		/// <summary>
		/// These overloads only build the tween; the Play overloads below also start it. Overloads
		/// that take a start value wrap it in a getter that returns that constant.
		/// </summary>
		public static CTween<float> Do(Func<float> getter, Action<float> setter, float value, float duration) => new CTweenFloat(getter, setter, value, duration);
		public static CTween<float> Do(float start, float goal, float duration, Action<float> setter) => new CTweenFloat(()=>start, setter, goal, duration);
		public static CTween<Vector3> Do(Func<Vector3> getter, Action<Vector3> setter, Vector3 value, float duration) => new CTweenVector3(getter, setter, value, duration);
		public static CTween<Vector3> Do(Vector3 start, Vector3 value, float duration, Action<Vector3> setter) => new CTweenVector3(()=>start, setter, value, duration);
		/// <summary>
		/// DoValue drives a progress value from 0 to 1, and DoValueInvert from 1 to 0, for setters
		/// that compute their own output.
		/// </summary>
		public static CTween<float> DoValue(float duration, Action<float> setter)=> new CTweenFloat(()=>0, setter, 1, duration);
		public static CTween<float> DoValueInvert(float duration, Action<float> setter)=>new CTweenFloat(()=>1, setter, 0, duration);
		/// <summary>
		/// The progress value is eased before it reaches the curve, so the easing sets the speed
		/// along the Bezier.
		/// </summary>
		public static CTween<float> DoBezier(Vector3 p0, Vector3 p1, Vector3 p2, float duration, Action<Vector3> setter) => DoValue(duration, t => setter.Invoke(CTweenBezier3.CalculateBezierPoint(t, p0, p1, p2)));
		public static CTween<float> DoBezier(Vector2 p0, Vector2 p1, Vector2 p2, float duration, Action<Vector2> setter) => DoValue(duration, t => setter.Invoke(CTweenBezier3.CalculateBezierPoint(t, p0, p1, p2)));
		public static CTween<float> DoBezier(Vector2 p0, Vector2 p1, Vector2 p2, float duration, Action<Vector2> setter, Action<float> z_rot) => DoValue(duration, (t) => {
			var point = CTweenBezier3.CalculateBezierPoint(t, p0, p1, p2);
			// Samples a point slightly ahead to get the direction of travel, which becomes a Z
			// angle in degrees; moving straight up, (0, 1), gives 90.
			var next = CTweenBezier3.CalculateBezierPoint(t + 0.01f, p0, p1, p2);
			setter(point);
			z_rot(GetAngleFromDirection(next - point));
		});

		/// <summary>
        /// Returns the angle of a direction based on X and Y Plane (Normal: Vector.forward || (0, 0, 1))
        /// </summary>
        /// <param name="dir">Direction that you want to know the angle of</param>
        /// <returns></returns>
        public static float GetAngleFromDirection(Vector2 dir) => Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg;

		public static CTween<Vector2> Do(Func<Vector2> getter, Action<Vector2> setter, Vector2 value, float duration) => new CTweenVector2(getter, setter, value, duration);
		public static CTween<Color> Do(Func<Color> getter, Action<Color> setter, Color value, float duration) => new CTweenColor(getter, setter, value, duration);
		/// <summary>
		/// The object initializer replaces the default no-op OnComplete.
		/// </summary>
		public static CTweenDelay DelayCall(float duration, Action onComplete) => new CTweenDelay(duration){OnComplete = onComplete};
		public static CTweenDelay Interval(float duration) => new CTweenDelay(duration);

		/// <summary>
		/// The empty tween's Validate returns false, so OnComplete runs on the first frame it is
		/// stepped and the tween ends there.
		/// </summary>
		public static CTween Action(Action onComplete) => new CTweenEmpty(){OnComplete = onComplete};

		/// <summary>
		/// Realtime Counter that controls Ticks in second! I mean You Can Use if You Want to Make TimeTicks
		/// </summary>
		public class RealStopwatch : CTween
		{
			private DateTime m_StartTime;
			private float m_TickInterval;
			/// <summary>
			/// Null means the stopwatch ticks forever.
			/// </summary>
			private int? LoopsCount;
			private int m_CurrentLoop;

			public RealStopwatch(float tick_interval, int? loops_count)
			{
				m_TickInterval = tick_interval;
				LoopsCount = loops_count;
			}

			public event Action<double> OnTimerTick = (elapsed) => { };

			protected override void Start()
			{
				base.Start();
				// DateTime.Now makes ticks follow wall-clock time, unaffected by Time.timeScale.
				m_StartTime = DateTime.Now;
				m_CurrentLoop = 0;
			}
			protected override bool Validate()
			{
				var diff = DateTime.Now - m_StartTime;

				// Each threshold is measured from the start, not from the last tick, so late
				// frames add no drift. At most one tick fires per frame. With interval 0.5 and 3
				// loops, ticks fire after 0.5, 1.0 and 1.5, and the third ends the tween.
				if (diff.TotalSeconds >= m_TickInterval * (m_CurrentLoop + 1))
				{
					m_CurrentLoop++;
					OnTimerTick.Invoke(diff.TotalSeconds);
					if (!LoopsCount.HasValue)
						return true;
					else
					{
						if (m_CurrentLoop >= LoopsCount.Value)
							return false;

						return true;
					}
				}

				return true;
			}
		}
		/// <summary>
		/// Counter That Controls Time With Custom Tick Interval and Ignorable When Game Pauses! So This Class is not Affectable by Unity Time Scale!
		/// </summary>
		public class RealTimer : CTween
		{
			private DateTime m_StartTime;
			private readonly float m_TickInterval;
			/// <summary>
			/// Updated only at ticks, and it can end below zero.
			/// </summary>
			private float m_Duration;
			public float RemainingDuration { get => m_Duration; }

			public RealTimer(float duration, float tick_interval = 1f)
			{
				m_TickInterval = tick_interval;
				m_Duration = duration;
			}

			public event Action<float> OnTimerTick = (time_rest) => { };

			protected override void Start()
			{
				base.Start();
				m_StartTime = DateTime.Now;
			}
			protected override bool Validate()
			{
				var diff = DateTime.Now - m_StartTime;

				// On a tick the whole elapsed span is subtracted and the start moves forward to
				// now. With duration 3 and interval 1, ticks near 1.02, 2.03 and 3.01 leave about
				// 1.98, 0.97 and -0.04, and the last one ends the tween.
				if (diff.TotalSeconds >= m_TickInterval)
				{
					m_StartTime = m_StartTime.Add(diff);
					m_Duration -= (float)diff.TotalSeconds;
					OnTimerTick.Invoke(m_Duration);
					if (m_Duration <= 0)
						return false;
				}

				return true;
			}
		}

		/// <summary>
		/// Keeps running while the predicate is true; a given onComplete replaces the default
		/// listener.
		/// </summary>
		public static CTween WaitWhile(Func<bool> predicate, Action onComplete = null)
        {
			var w_while = new CTweenWaitWhilePredicate(predicate);

			if (onComplete != null)
				w_while.SetOnComplete(onComplete);

			return w_while;
        }

		public static CTween WaitUntil(Func<bool> predicate, Action onComplete = null)
        {
			var w_until = new CTweenWaitUntilPredicate(predicate);

			if (onComplete != null)
				w_until.SetOnComplete(onComplete);

			return w_until;
        }

		/// <summary>
		/// The message is logged when the tween completes, not when it is built.
		/// </summary>
		public static CTween Log(object message) => new CTweenEmpty().SetOnComplete(() => Debug.Log(message));

		public static CTweenQueue Queue() => new CTweenQueue();
		public static CTweenGroup Group() => new CTweenGroup();

		/// <summary>
		/// Sequence that support both Queue and Groups
		/// </summary>
		/// <returns></returns>
		public static CTweenSequence Sequence() => new CTweenSequence();

		public static CTween LogFormat(string format, object[] message) => new CTweenEmpty().SetOnComplete(() => Debug.LogFormat(format, message));
		/// <summary>
		/// These build the tween and start it at once, which creates its hidden host.
		/// </summary>
		public static CTweenDelay PlayDelayCall(float duration, Action onComplete)
		{
			var delay = new CTweenDelay(duration){OnComplete = onComplete};
			delay.Play();
			return delay;
		}
		public static CTween<float> Play(Func<float> getter, Action<float> setter, float value, float duration)
		{
			var tween = new CTweenFloat(getter, setter, value, duration);
			tween.Play();
			return tween;
		}
		public static CTween<Vector3> Play(Func<Vector3> getter, Action<Vector3> setter, Vector3 value, float duration)
		{
			var tween = new CTweenVector3(getter, setter, value, duration);
			tween.Play();
			return tween;
		}
		public static CTween<Vector2> Play(Func<Vector2> getter, Action<Vector2> setter, Vector2 value, float duration)
		{
			var tween = new CTweenVector2(getter, setter, value, duration);
			tween.Play();
			return tween;
		}
		public static CTween<Color> Play(Func<Color> getter, Action<Color> setter, Color value, float duration)
		{
			var tween = new CTweenColor(getter, setter, value, duration);
			tween.Play();
			return tween;
		}

		/// <summary>
		/// Each read builds a new empty tween and adds a new registry entry.
		/// </summary>
		public static CTween Empty => new CTweenEmpty();
	}
	
	/// <summary>
	/// A MonoBehaviour with no members of its own, used only to host tween coroutines, one instance
	/// per tween.
	/// </summary>
	public class CTweener : MonoBehaviour
	{
		
	}
}
