// Stand-in for Unity's ParticleSystem: holds the settings of its modules (main, velocity over
// lifetime) and whether it plays; no particles are simulated or drawn. As in Unity, a module is
// a struct that writes through to its system, so setting a property on a copy changes the system.
namespace UnityEngine
{
    public enum ParticleSystemSimulationSpace
    {
        Local = 0,
        World = 1,
        Custom = 2
    }

    /// <summary>
    /// Only Constant and Curve exist here. Unity's enum also has TwoCurves and TwoConstants, so a
    /// value picked at random between two constants or two curves can't be made with this stub.
    /// </summary>
    public enum ParticleSystemCurveMode
    {
        Constant = 0,
        Curve = 1
    }

    public sealed class ParticleSystem : Component
    {
        [SerializeField]
        private MinMaxCurve m_StartLifetime = new MinMaxCurve(5f);
        [SerializeField]
        private bool m_VelocityEnabled;
        [SerializeField]
        private MinMaxCurve m_VelocityX = new MinMaxCurve(0f);
        [SerializeField]
        private MinMaxCurve m_VelocityY = new MinMaxCurve(0f);
        [SerializeField]
        private MinMaxCurve m_VelocityZ = new MinMaxCurve(0f);
        [SerializeField]
        private ParticleSystemSimulationSpace m_VelocitySpace = ParticleSystemSimulationSpace.Local;

        /// <summary>
        /// This starts false, and Play() is the only code that sets it, and only ever to true.
        /// Unlike in Unity, a system does not start playing on its own through playOnAwake, and it
        /// does not stop when its duration ends.
        /// </summary>
        private bool m_IsPlaying;

        public MainModule main
        {
            get
            {
                return new MainModule(this);
            }
        }

        public VelocityOverLifetimeModule velocityOverLifetime
        {
            get
            {
                return new VelocityOverLifetimeModule(this);
            }
        }

        public bool isPlaying
        {
            get
            {
                return m_IsPlaying;
            }
        }

        /// <summary>Starts this system and the particle systems below it, as Unity's Play() does.</summary>
        public void Play()
        {
            foreach (var system in GetComponentsInChildren<ParticleSystem>(true))
            {
                system.m_IsPlaying = true;
            }
        }

        /// <summary>
        /// A value that is either a constant or a curve scaled by a multiplier.
        /// </summary>
        [System.Serializable]
        public struct MinMaxCurve
        {
            [SerializeField]
            private ParticleSystemCurveMode m_Mode;
            [SerializeField]
            private float m_Constant;
            [SerializeField]
            private AnimationCurve m_Curve;
            [SerializeField]
            private float m_CurveMultiplier;

            public MinMaxCurve(float constant)
            {
                m_Mode = ParticleSystemCurveMode.Constant;
                m_Constant = constant;
                m_Curve = null;
                m_CurveMultiplier = 0f;
            }

            public MinMaxCurve(float multiplier, AnimationCurve curve)
            {
                m_Mode = ParticleSystemCurveMode.Curve;
                m_Constant = 0f;
                m_Curve = curve;
                m_CurveMultiplier = multiplier;
            }

            /// <summary>
            /// This is read-only here, as are constant, curve and curveMultiplier below. In Unity
            /// all four can also be set, so in this stub a different value needs a new MinMaxCurve
            /// built with a constructor.
            /// </summary>
            public ParticleSystemCurveMode mode
            {
                get
                {
                    return m_Mode;
                }
            }

            public float constant
            {
                get
                {
                    return m_Constant;
                }
            }

            public AnimationCurve curve
            {
                get
                {
                    return m_Curve;
                }
            }

            public float curveMultiplier
            {
                get
                {
                    return m_CurveMultiplier;
                }
            }

            /// <summary>
            /// The one scalar a module's "...Multiplier" property reads: the constant
            /// in Constant mode, the curve multiplier otherwise.
            /// </summary>
            internal float Scalar
            {
                get
                {
                    return m_Mode == ParticleSystemCurveMode.Constant ? m_Constant : m_CurveMultiplier;
                }
            }
        }

        public struct MainModule
        {
            private readonly ParticleSystem m_ParticleSystem;

            internal MainModule(ParticleSystem particleSystem)
            {
                m_ParticleSystem = particleSystem;
            }

            /// <summary>The start lifetime's scalar: its constant, or its curve's multiplier.</summary>
            public float startLifetimeMultiplier
            {
                // In Unity, startLifetimeMultiplier can also be set. In this stub it can only be
                // read.
                get
                {
                    return m_ParticleSystem.m_StartLifetime.Scalar;
                }
            }
        }

        public struct VelocityOverLifetimeModule
        {
            private readonly ParticleSystem m_ParticleSystem;

            internal VelocityOverLifetimeModule(ParticleSystem particleSystem)
            {
                m_ParticleSystem = particleSystem;
            }

            public bool enabled
            {
                get
                {
                    return m_ParticleSystem.m_VelocityEnabled;
                }
                set
                {
                    m_ParticleSystem.m_VelocityEnabled = value;
                }
            }

            public MinMaxCurve x
            {
                get
                {
                    return m_ParticleSystem.m_VelocityX;
                }
                set
                {
                    m_ParticleSystem.m_VelocityX = value;
                }
            }

            public MinMaxCurve y
            {
                get
                {
                    return m_ParticleSystem.m_VelocityY;
                }
                set
                {
                    m_ParticleSystem.m_VelocityY = value;
                }
            }

            public MinMaxCurve z
            {
                get
                {
                    return m_ParticleSystem.m_VelocityZ;
                }
                set
                {
                    m_ParticleSystem.m_VelocityZ = value;
                }
            }

            public ParticleSystemSimulationSpace space
            {
                get
                {
                    return m_ParticleSystem.m_VelocitySpace;
                }
                set
                {
                    m_ParticleSystem.m_VelocitySpace = value;
                }
            }
        }
    }
}
