/*
 * Checks three particle helpers by running a simulated engine frame by frame. SinCosParticles and
 * SinCosParticles0 sit next to a ParticleSystem, and their velocity-over-lifetime curves are read
 * back after each frame. The ParticlesExtensions clone methods are checked for position, scale,
 * parenting, play state and timed removal. Each test builds its own objects and asserts on what
 * the helpers wrote into the particle system.
 */
using System.Linq;
using GlobalExtentions;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class ParticleTests : EngineTest
    {
        /// <summary>
        /// Two keys at times 0 and 1 with the same value give a curve that returns that value
        /// everywhere, so attenuation or speed acts as a plain constant factor in the expected
        /// numbers.
        /// </summary>
        static AnimationCurve Flat(float value) => new AnimationCurve(new Keyframe(0f, value), new Keyframe(1f, value));

        /// <summary>
        /// The ParticleSystem is added before the component under test, so the component finds one
        /// on its GameObject when it runs.
        /// </summary>
        static T Swirl<T>() where T : MonoBehaviour
        {
            var go = new GameObject("swirl");
            go.AddComponent<ParticleSystem>();
            return go.AddComponent<T>();
        }

        [Fact]
        public void SinCosParticlesWriteTheirWavesEveryFrameAndTheWaveDrifts()
        {
            var swirl = Swirl<SinCosParticles>();
            swirl.attenuationCurve = Flat(0.5f);
            swirl.waveAmplitude = 2f * Mathf.PI;
            Engine.Frame(1f / 60f);

            var velocity = swirl.GetComponent<ParticleSystem>().velocityOverLifetime;
            Assert.True(velocity.enabled);
            Assert.Equal(2f * Mathf.PI, velocity.x.curveMultiplier);
            var sin = velocity.x.curve.keys;
            var cos = velocity.z.curve.keys;
            // Eleven keys: ten equal steps from key 0 to the closing key at index 10.
            Assert.Equal(11, sin.Length);
            // Key 3: phase 0.3*PI past the bias PI, time 0.3*PI scaled by waveLenght/PI = 1,
            // value scaled by waveAmplitude/PI = 2 and the attenuation 0.5.
            Assert.Equal(0.3f * Mathf.PI, sin[3].time, 4);
            Assert.Equal(Mathf.Sin(1.3f * Mathf.PI), sin[3].value, 4);
            Assert.Equal(Mathf.Cos(1.3f * Mathf.PI), cos[3].value, 4);
            // The curve written to the particle system matches the component's own sinCurve field,
            // key for key.
            Assert.Equal(sin[3].value, swirl.sinCurve.keys[3].value);
            // The last key closes the wave: time PI, phase 2*PI.
            Assert.Equal(Mathf.PI, sin[10].time, 4);
            Assert.Equal(Mathf.Cos(2f * Mathf.PI), cos[10].value, 4);

            // The test expects key 0 to hold sin(PI + 0.01) while bias already reads PI + 0.02, so
            // each frame builds the keys from the current bias and then advances it by 0.01.
            Engine.Frame(1f / 60f);
            Assert.Equal(Mathf.Sin(Mathf.PI + 0.01f), velocity.x.curve.keys[0].value, 4);
            Assert.Equal(Mathf.PI + 0.02f, swirl.bias, 4);

            // A bias of 2*PI is reset to exactly 0 by the next frame, so the phase does not grow
            // without bound.
            swirl.bias = 2f * Mathf.PI;
            Engine.Frame(1f / 60f);
            Assert.Equal(0f, swirl.bias);
        }

        [Fact]
        public void SinCosParticles0DrivesTheAxesItsDirectionNames()
        {
            var swirl = Swirl<SinCosParticles0>();
            swirl.attenuationCurve = Flat(1f);
            swirl.speedCurve = Flat(3f);
            swirl.speedMultiplyer = 2f;
            swirl.simulationSpace = ParticleSystemSimulationSpace.World;
            var velocity = swirl.GetComponent<ParticleSystem>().velocityOverLifetime;

            // Each tuple gives the velocity axis index (0 x, 1 y, 2 z) that should carry the speed
            // curve, the sine curve and the cosine curve for that direction.
            foreach (var (axis, speed, sin, cos) in new[]
            {
                (SinCosParticles0.Dircetion.Upward, 1, 0, 2),
                (SinCosParticles0.Dircetion.Forward, 2, 0, 1),
                (SinCosParticles0.Dircetion.Rightward, 0, 1, 2),
            })
            {
                swirl.axis = axis;
                Engine.Frame(1f / 60f);
                var curves = new[] { velocity.x, velocity.y, velocity.z };
                // Assert.Same checks the reference: the speedCurve object itself ends up on that
                // axis, with speedMultiplyer as its multiplier.
                Assert.Same(swirl.speedCurve, curves[speed].curve);
                Assert.Equal(2f, curves[speed].curveMultiplier);
                // _waveAmplitude PI times two half-waves over the start lifetime of 5.
                Assert.Equal(2f * Mathf.PI / 5f, curves[sin].curveMultiplier, 4);
                // Only key values are compared here; key times are checked on sinAnimCurve after
                // the loop.
                Assert.Equal(swirl.sinAnimCurve.keys.Select(k => k.value), curves[sin].curve.keys.Select(k => k.value));
                Assert.Equal(swirl.cosAnimCurve.keys.Select(k => k.value), curves[cos].curve.keys.Select(k => k.value));
            }
            Assert.Equal(ParticleSystemSimulationSpace.World, velocity.space);
            var keys = swirl.sinAnimCurve.keys;
            // With 21 keys ending at time 1, key 5 at phase 0.5*PI and key 20 at 2*PI show each
            // step adds 0.1*PI. Values are divided by PI and use bias less 0.01, the bias before
            // the last frame's advance.
            Assert.Equal(21, keys.Length);
            Assert.Equal(1f, keys[20].time, 4);
            Assert.Equal(Mathf.Sin(0.5f * Mathf.PI + swirl.bias - 0.01f) / Mathf.PI, keys[5].value, 4);
            Assert.Equal(Mathf.Sin(2f * Mathf.PI + swirl.bias - 0.01f) / Mathf.PI, keys[20].value, 4);
        }

        [Fact]
        public void ParticlesExtensionsCloneSystems()
        {
            var source = new GameObject("sparks").AddComponent<ParticleSystem>();
            source.transform.localScale = new Vector3(3f, 3f, 3f);
            new GameObject("child").transform.SetParent(source.transform);
            var parent = new GameObject("parent").transform;
            parent.position = new Vector3(10f, 0f, 0f);

            // The copy sits at the given world position and has scale one although the source has
            // scale 3. It brings the child along and is playing; the 0.5 is checked as its
            // lifetime at the end.
            var burst = ParticlesExtensions.ParticleTemporalClone(source, new Vector3(1f, 2f, 3f), 0.5f);
            Assert.Equal(new Vector3(1f, 2f, 3f), burst.transform.position);
            Assert.Equal(Vector3.one, burst.transform.localScale);
            Assert.True(burst.isPlaying);
            Assert.Equal(1, burst.transform.childCount);

            // With a parent the offset is local: parent x 10 plus (0, 1, 0) gives world (10, 1,
            // 0). Passing false leaves it stopped; leaving the flag out plays it.
            var attached = ParticlesExtensions.ParticleClone(source, parent, new Vector3(0f, 1f, 0f), false);
            Assert.Same(parent, attached.transform.parent);
            Assert.Equal(new Vector3(10f, 1f, 0f), attached.transform.position);
            Assert.False(attached.isPlaying);
            Assert.True(ParticlesExtensions.ParticleClone(source, parent, Vector3.zero).isPlaying);

            var plain = ParticlesExtensions.ParticleClone(source);
            Assert.Equal(Vector3.one, plain.transform.localScale);
            Assert.False(plain.isPlaying);
            // Cloning does not start the source itself.
            Assert.False(source.isPlaying);

            // After 0.6 s the 0.5 s clone is destroyed; Unity's overloaded == reports destroyed
            // objects as null, so == is used rather than Assert.Null.
            Play(0.6f);
            Assert.True(burst == null);
            Assert.False(attached == null);
        }
    }
}
