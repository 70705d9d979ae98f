using System;
using System.IO;
using Boot;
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

        /// <summary>
        /// A mini-game's part of the boot scene and a MiniGameController holding it, joined as the boot joins them, with
        /// the game's ID as the level order; the test then creates and starts the level. A game that reads Camera.main
        /// gets the boot scene's camera.
        /// </summary>
        protected static MiniGameController ControllerFor<T>(Func<Transform, T> buildScene, out T game, bool withMainCamera = false) where T : BaseMiniGame
        {
            var root = new GameObject("Scene");
            root.SetActive(false);
            if (withMainCamera) SceneBuilder.Child(root.transform, "Main Camera", typeof(Camera)).At(0f, 1f, -10f).tag = "MainCamera";
            game = buildScene(root.transform);
            var controller = new GameObject("MiniGameController").AddComponent<MiniGameController>();
            controller.miniGames = new BaseMiniGame[] { game };
            root.SetActive(true);

            var gameData = ScriptableObject.CreateInstance<GameData>();
            gameData.levelOrder = game.ID.ToString();
            controller.InitializeAfterLoading(gameData);
            return controller;
        }

        /// <summary>
        /// The boot scene as examples/Boot builds it, with one level as its whole order. The consent is stored first, so
        /// the marketing SDK starts without asking; a few frames later the menu shows.
        /// </summary>
        protected static GameManager BootGame(int levelId)
        {
            PlayerPrefs.SetInt("GDPRConsentStatus", (int)Lanbenex.MarketingSDK.Core.GDPR.ConsentStatus.Accepted);
            GameManager gameManager = BootScene.Build();
            gameManager.GameData.levelOrder = levelId.ToString();
            return gameManager;
        }

        /// <summary>A tap in the middle of the screen.</summary>
        protected static void Tap()
        {
            EngineHost.PointerDown(new Vector2(540f, 960f));
            EngineHost.Step();
            EngineHost.PointerUp(new Vector2(540f, 960f));
            EngineHost.Step();
        }

        public virtual void Dispose()
        {
            EngineHost.Reset();
            if (File.Exists(_prefsFile)) File.Delete(_prefsFile);
            if (Directory.Exists(_easySaveFolder)) Directory.Delete(_easySaveFolder, true);
        }
    }
}
