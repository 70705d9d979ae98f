using System;
using System.IO;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Game.Tests
{
    /// <summary>Each test starts on a fresh scene, clock and prefs file.</summary>
    public abstract class EngineTestBase : IDisposable
    {
        private readonly string _prefsFile = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N") + ".json");

        protected EngineTestBase()
        {
            EngineHost.Reset();
            EngineHost.SetPrefsFile(_prefsFile);
            Application.isMobilePlatform = false;
        }

        public virtual void Dispose()
        {
            EngineHost.Reset();
            if (File.Exists(_prefsFile)) File.Delete(_prefsFile);
        }
    }
}
