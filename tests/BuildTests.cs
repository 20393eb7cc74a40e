/*
 * Plays a CTween from 0 to 10 on x over 1 s in frames of 1/60 s, and checks that it is partway at
 * 0.5 s and exactly 10 after 1.1 s.
 */
using CorouTween;
using UnityEngine;
using Xunit;

namespace Tests
{
    public class BuildTests : EngineTest
    {
        [Fact]
        public void TweenMovesTransformOverFrames()
        {
            var target = new GameObject("target").transform;
            CTween.Do(Vector3.zero, new Vector3(10, 0, 0), 1f, v => target.position = v).Play();
            Play(0.5f);
            Assert.InRange(target.position.x, 3f, 7f);
            Play(0.6f);
            Assert.Equal(10f, target.position.x, 3);
        }
    }
}
