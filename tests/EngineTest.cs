using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// A fresh engine for each test: no objects, no scenes, time at zero, and its own
    /// persistentDataPath, removed afterwards.
    /// </summary>
    public abstract class EngineTest : IDisposable
    {
        protected readonly string DataPath = Path.Combine(Path.GetTempPath(), "engine-test-" + Guid.NewGuid().ToString("N"));

        protected EngineTest()
        {
            Engine.Reset();
            Application.isEditor = false;
            Application.persistentDataPath = DataPath;
        }

        /// <summary>Runs frames of 1/60 s until that much time has passed.</summary>
        protected static void Play(float seconds, float frame = 1f / 60f)
        {
            for (float t = 0; t < seconds - 1e-4f; t += frame)
                Engine.Frame(frame);
        }

        public virtual void Dispose()
        {
            Engine.Reset();
            if (Directory.Exists(DataPath))
                Directory.Delete(DataPath, true);
        }
    }
}
