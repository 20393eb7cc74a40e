/*
 * A version of the sine/cosine swirl that also drives a travel speed and lets the wave plane be
 * chosen. Each frame it rebuilds sine and cosine keys over twice _cilesCount half-waves. It then
 * wraps those keys and speedCurve in MinMaxCurves and assigns the three to velocity over lifetime
 * on the axes that axis selects, in the chosen simulation space. Amplitude grows with the cycle
 * count and is divided by the start lifetime multiplier. The phase bias moves forward every frame.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SinCosParticles0 : MonoBehaviour
{
    #region Fields
    /// <summary>
    /// Count of sin and cos <*2 waves*>
    /// </summary>
    [SerializeField]
    public int _cilesCount = 1;
    private int cilesCount
    {
        get
        {
            // Doubled so that one unit of _cilesCount covers two half-waves, a full sine cycle of
            // 2*PI phase.
            return _cilesCount * 2;
        }
    }
    private float waveAmplitude
    {
        get
        {
            // Example: _waveAmplitude PI, _cilesCount 1 and start lifetime 2 give PI*2/2 = PI.
            // Longer lifetimes lower the multiplier.
            return (_waveAmplitude * cilesCount) / system.main.startLifetimeMultiplier;
        }
    }
    public int quality = 10;
    public float _waveAmplitude = Mathf.PI;
    private Keyframe[] vecsSin = new Keyframe[0];
    private Keyframe[] vecsCos = new Keyframe[0];

    [Range(0,2*Mathf.PI)]
    public float bias = Mathf.PI;
    public float permanentBias = 0.01f;
    public Dircetion axis=Dircetion.Forward;
    public AnimationCurve attenuationCurve;

    public AnimationCurve sinAnimCurve;
    public AnimationCurve cosAnimCurve;


    public AnimationCurve speedCurve;
    public float speedMultiplyer;

    private ParticleSystem _system;
    private ParticleSystem system { get {
            if (!_system) _system = GetComponent<ParticleSystem>();
            return _system; } }


    private float mAmpl { get { return 1/Mathf.PI;} }//Сила кривых синуса <*визуальное*>
    /// <summary>
    /// Scales key times so the curve ends at 1. Example: cilesCount 2 and quality 10 give 21 keys,
    /// and the last sits at 20*0.1*PI/(2*PI) = 1.
    /// </summary>
    private float mLeng { get { return 1f/cilesCount/ Mathf.PI;} }//Расстояние между циклами синусоиды

    private ParticleSystem.MinMaxCurve sinParticleCurve;
    private ParticleSystem.MinMaxCurve cosParticleCurve;

    private ParticleSystem.MinMaxCurve particleSpeed;

    /// <summary>
    /// Names the axis the particles travel along.
    /// </summary>
    public enum Dircetion
    {
        Upward,
        Rightward,
        Forward
    }

    public ParticleSystemSimulationSpace simulationSpace;
    #endregion

    #region Methods
    private void Update()
    {
        int keyframesLenght = cilesCount * quality + 1;
        vecsSin = new Keyframe[keyframesLenght];
        vecsCos = new Keyframe[keyframesLenght];

        float step = 1f / quality;

        float time = 0;
        float phase = 0;
        for (int i = 0; i < keyframesLenght; i++)
        {
            time = step * i * Mathf.PI;
            phase = step * i * Mathf.PI + bias;
            vecsSin[i] = new Keyframe(time * mLeng, Mathf.Sin(phase) * mAmpl * Attenuation(i, keyframesLenght));
            vecsCos[i] = new Keyframe(time * mLeng, Mathf.Cos(phase) * mAmpl * Attenuation(i, keyframesLenght));
        }

        sinAnimCurve = new AnimationCurve(vecsSin);
        cosAnimCurve = new AnimationCurve(vecsCos);

        var velocity = system.velocityOverLifetime;
        velocity.enabled = true;
        // The space applies to all three velocity axes.
        velocity.space = simulationSpace;

        sinParticleCurve = new ParticleSystem.MinMaxCurve(waveAmplitude, new AnimationCurve(vecsSin));
        cosParticleCurve = new ParticleSystem.MinMaxCurve(waveAmplitude, new AnimationCurve(vecsCos));
        // speedCurve is scaled by speedMultiplyer and drives the travel axis.
        particleSpeed = new ParticleSystem.MinMaxCurve(speedMultiplyer, speedCurve);

        // The travel axis gets particleSpeed and the other two get sine and cosine. For example,
        // Forward swirls in the XY plane while moving along Z.
        switch (axis)
        {
            case Dircetion.Upward:
                {
                    velocity.x = sinParticleCurve;
                    velocity.y = particleSpeed;
                    velocity.z = cosParticleCurve;
                    break;
                }
            case Dircetion.Forward:
                {
                    velocity.x = sinParticleCurve;
                    velocity.y = cosParticleCurve;
                    velocity.z = particleSpeed;
                    break;
                }
            case Dircetion.Rightward:
                {
                    velocity.x = particleSpeed;
                    velocity.y = sinParticleCurve;
                    velocity.z = cosParticleCurve;
                    break;
                }
        }

        // Adds permanentBias each frame and wraps to 0 at 2*PI.
        if (bias < Mathf.PI * 2)
            bias += permanentBias;
        else
            bias = 0.0f;
    }

    /// <summary>
    /// Reads the curve at i/max, so the last key reads (n-1)/n and never exactly 1.
    /// </summary>
    public float Attenuation(float i, float max)
    {
        return attenuationCurve.Evaluate((i/max));
    }
    #endregion
}
