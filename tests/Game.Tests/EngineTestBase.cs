using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test starts on a fresh scene, clock, random sequence and prefs file.</summary>
    public abstract class EngineTestBase : IDisposable
    {
        private readonly string _prefsFile = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".json");
        private readonly string _easySaveFolder = Path.Combine(Path.GetTempPath(), "game-tests-es3-" + Guid.NewGuid().ToString("N"));

        protected EngineTestBase()
        {
            EngineHost.Reset();
            EngineHost.SetPrefsFile(_prefsFile);
            EngineHost.SetEasySaveFolder(_easySaveFolder);
            Application.isMobilePlatform = false;
            UnityEngine.Random.InitState(0);
        }

        public virtual void Dispose()
        {
            EngineHost.Reset();
            if (File.Exists(_prefsFile)) File.Delete(_prefsFile);
            if (Directory.Exists(_easySaveFolder)) Directory.Delete(_easySaveFolder, true);
        }
    }
}
