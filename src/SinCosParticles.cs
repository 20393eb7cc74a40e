/*
 * Every frame, in the editor as well as in play, rebuilds matching sine and cosine keyframe curves
 * and writes them into the particle system's velocity over lifetime on x and z, which makes
 * particles swirl. The curves are also kept in public fields and drawn as gizmos when sin or cos
 * is set. The phase bias moves forward each frame, so the swirl turns over time. Attenuation
 * scales each sample by attenuationCurve, read at the sample's fractional position along the wave.
 */
using UnityEngine;

[ExecuteInEditMode]
public class SinCosParticles : MonoBehaviour
{
    private ParticleSystem _system;
    /// <summary>
    /// Finds the ParticleSystem on this object on first use and caches it.
    /// </summary>
    private ParticleSystem system { get {
            if (!_system) _system = GetComponent<ParticleSystem>();
            return _system; } }

    [SerializeField]
    public int waveCount=1;
    public int quality = 10;
    public float waveAmplitude = Mathf.PI;
    public float waveLenght = Mathf.PI;
    /// <summary>
    /// With normalize set, the scale is 1/PI instead of waveAmplitude/PI.
    /// </summary>
    private float mAmpl { get { return (normalize ? 1f : waveAmplitude) / Mathf.PI; } }//Сила кривых синуса <*визуальное*>
    /// <summary>
    /// With normalize set, the scale is 1/(waveCount*PI), which squeezes the loop keys into a time
    /// span just under 1.
    /// </summary>
    private float mLeng { get { return (normalize?1f/waveCount:waveLenght)/Mathf.PI; } }//Расстояние между циклами синусоиды
    private Keyframe[] vecsSin = new Keyframe[0];
    private Keyframe[] vecsCos = new Keyframe[0];
    [Range(0,2*Mathf.PI)]
    public float bias = Mathf.PI;
    public float permanentBias = 0.01f;

    public bool normalize = false;
    public AnimationCurve attenuationCurve;

    public AnimationCurve sinCurve;
    public AnimationCurve cosCurve;
    public bool update = false;
    [Header("Draw")]
    public bool cos = false;
    public bool sin = false;


    private void Update()
    {
        // Gives one key per quality step across waveCount spans of PI phase, plus one. Example:
        // waveCount 1 and quality 10 give 11 keys.
        int keyframesLenght = waveCount*quality+1;
        vecsSin = new Keyframe[keyframesLenght];
        vecsCos = new Keyframe[keyframesLenght];

        float step = 1f / quality;

        float time = 0;
        float phase = 0;
        for (int i = 0; i < keyframesLenght; i++)
        {
            // Example: with quality 10, sample i sits at phase i*PI/10 plus bias, so each
            // waveCount unit covers half a sine cycle.
            time = step * i * Mathf.PI;
            phase = step * i * Mathf.PI + bias;
            vecsSin[i] = new Keyframe(time * mLeng, Mathf.Sin(phase) * mAmpl * Attenuation(i, keyframesLenght));
            vecsCos[i] = new Keyframe(time * mLeng, Mathf.Cos(phase) * mAmpl * Attenuation(i, keyframesLenght));
        }

        sinCurve = new AnimationCurve(vecsSin);
        cosCurve = new AnimationCurve(vecsCos);

        var velocity = system.velocityOverLifetime;
        velocity.enabled = true;
        // waveAmplitude is applied as the MinMaxCurve multiplier, on top of the mAmpl scaling
        // already in the keys.
        velocity.x = new ParticleSystem.MinMaxCurve(waveAmplitude, new AnimationCurve(vecsSin));
        velocity.z = new ParticleSystem.MinMaxCurve(waveAmplitude, new AnimationCurve(vecsCos));

        // bias grows by permanentBias each frame and returns to 0 once it reaches 2*PI, so the
        // drift rate depends on frame rate.
        if (bias < Mathf.PI * 2)
            bias += permanentBias;
        else
            bias = 0.0f;
    }

    void OnDrawGizmos()
    {
        Vector3 end;
        if (sin)
        {
            Gizmos.color = Color.red;
            // Draws segments between consecutive keys using curve time as world X and curve value
            // as world Y, whatever this object's position.
            for (int i = 1; i < waveCount * quality; i++)
            {
                if (sin)
                {
                    var start = new Vector3(vecsSin[i - 1].time, vecsSin[i - 1].value);
                    end = new Vector3(vecsSin[i].time, vecsSin[i].value);
                    Gizmos.DrawLine(start, end);
                }

            }
        }
        if (cos)
        {
            Gizmos.color = Color.blue;
            for (int i = 1; i < waveCount * quality; i++)
            {
                if (cos)
                {
                    var start = new Vector3(vecsCos[i - 1].time, vecsCos[i - 1].value);
                    end = new Vector3(vecsCos[i].time, vecsCos[i].value);
                    Gizmos.DrawLine(start, end);
                }
            }
        }
    }

    /// <summary>
    /// Example: i 5 of max 11 reads the curve at about 0.45.
    /// </summary>
    public float Attenuation(float i, float max)
    {
        return attenuationCurve.Evaluate((i/max));
    }
}
