/*
 * Plays the whole game from the boot scene with Pillow Throwing as the mini-game, driven by button
 * clicks and taps. It checks game state, UI panels, the saved data, analytics log lines,
 * interstitials, haptics and tutorial widgets. The constructor boots the game and clears the
 * recorded vibrations, so each test sees only its own haptics. StartPlaying waits out the menu,
 * clicks Start and steps once into gameplay. The timing rules come from the mini-game itself: a
 * tap 2.7 s into a level wins, one at 0.5 s loses, and no tap at all loses as well.
 */
using System.Collections.Generic;
using System.Linq;
using Boot;
using Lanbenex.UI.Widgets;
using MoreMountains.NiceVibrations;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>The game from its start: the boot scene as examples/Boot builds it, played through its buttons and taps.</summary>
    public class GameFlowTests : EngineTestBase
    {
        private readonly GameManager _gameManager;
        /// <summary>
        /// Looked up afresh on every access, so it always reflects the live scene.
        /// </summary>
        private UIController UI => Object.FindObjectOfType<UIController>();
        /// <summary>
        /// Single throws unless exactly one Pillow Throwing mini-game is registered.
        /// </summary>
        private PillowThrowingMiniGame Pillow => _gameManager.MiniGameController.miniGames.OfType<PillowThrowingMiniGame>().Single();

        public GameFlowTests()
        {
            _gameManager = BootGame(Boot.Scenes.PillowThrowing.Id);
            // Played is a static list that would otherwise carry vibrations over from earlier
            // tests.
            MMVibrationManager.Played.Clear();
        }

        private void StartPlaying()
        {
            EngineHost.Run(0.2f);
            Assert.True(EngineHost.Click("Start"));
            EngineHost.Step();
        }

        [Fact]
        public void BootShowsTheMenuWithAFirstRunSave()
        {
            // A first run writes the save at boot: the level index is 0 and the SaveData key
            // already exists.
            EngineHost.Run(0.2f);

            Assert.Equal(GameState.Menu, _gameManager.GameState);
            Assert.True(UI.menuPanel.gameObject.activeSelf);
            Assert.False(UI.gameplayPanel.gameObject.activeSelf);
            Assert.False(UI.losePanel.gameObject.activeSelf);
            Assert.Equal(0, _gameManager.GameData.PlayerLinearLevelIndex);
            Assert.True(PlayerPrefs.HasKey("SaveData"));
        }

        [Fact]
        public void ATimedTapWinsAndTheNextLevelFollowsWithTheProgressSaved()
        {
            StartPlaying();
            Assert.Equal(GameState.Gameplay, _gameManager.GameState);
            Assert.Equal("Level 1", UI.gameplayPanel.levelText.text);

            // A tap 2.7 s into the level wins; the 3.5 s that follow cover the result and the
            // start of level 2.
            EngineHost.Run(2.7f);
            Tap();
            EngineHost.Run(3.5f);

            Assert.Equal(1, _gameManager.GameData.PlayerLinearLevelIndex);
            // The raw save JSON must already hold the new index, not only the in-memory GameData.
            Assert.Contains("\"playerLinearLevelIndex\":1", PlayerPrefs.GetString("SaveData"));
            Assert.Equal(GameState.Gameplay, _gameManager.GameState);
            Assert.Equal("Level 2", UI.gameplayPanel.levelText.text);
            // Here level 2 starts straight after the win with no interstitial; the next test shows
            // one only once the cooldown is set to zero.
            Assert.True(Pillow.IsActive);
        }

        [Fact]
        public void ALevelGoesToAnalyticsAndAnInterstitialComesBeforeTheNextOne()
        {
            var log = new List<string>();
            Application.logMessageReceived += (condition, stackTrace, type) => log.Add(condition);
            StartPlaying();
            // A zero cooldown makes the first win show an interstitial.
            Lanbenex.MarketingSDK.Core.MarketingSDK.Ads.SetInterstitialCooldown(0f);
            EngineHost.Run(2.7f);
            Tap();
            EngineHost.Run(3.5f);

            // The analytics line carries the progress index, level id, status, time and
            // parameters; the success time must begin with 5.6.
            Assert.Contains("[DummyAnalytics] LogLevelEvent 1, 1, Start, , ", log);
            Assert.Contains(log, l => l.StartsWith("[DummyAnalytics] LogLevelEvent 1, 1, Success, 5.6"));
            // The state stays Finish while the interstitial is open, and only closing it starts
            // level 2.
            Assert.Equal(GameState.Finish, _gameManager.GameState);
            Assert.True(EngineHost.Click("InterstitialClose"));
            EngineHost.Step();
            Assert.Equal(GameState.Gameplay, _gameManager.GameState);
            Assert.Equal("Level 2", UI.gameplayPanel.levelText.text);
        }

        [Fact]
        public void TwoWinsWithinTheRemoteCooldownShowOneInterstitial()
        {
            // 31 s pass in the menu before play, so the first win shows an interstitial; the
            // second win falls inside the remote cooldown, so no close button is found.
            EngineHost.Run(31f, 0.5f);
            StartPlaying();
            EngineHost.Run(2.7f);
            Tap();
            EngineHost.Run(3.5f);
            Assert.True(EngineHost.Click("InterstitialClose"));
            EngineHost.Step();
            EngineHost.Run(2.7f);
            Tap();
            EngineHost.Run(3.5f);

            Assert.Equal("Level 3", UI.gameplayPanel.levelText.text);
            Assert.False(EngineHost.Click("InterstitialClose"));
        }

        [Fact]
        public void AMissLosesThenRetryPlaysTheSameLevelKeepingItsTime()
        {
            StartPlaying();
            EngineHost.Run(0.5f);
            Tap();
            EngineHost.Run(1f);

            Assert.Equal(GameState.Lose, _gameManager.GameState);
            Assert.True(UI.losePanel.gameObject.activeSelf);
            // PreviousLevelTime is keyed by mini-game id and holds the time spent on the failed
            // attempt, about one second.
            float failedTime = _gameManager.GameData.PreviousLevelTime[Boot.Scenes.PillowThrowing.Id];
            Assert.InRange(failedTime, 0.9f, 1.2f);

            float finishedTime = 0f;
            // Subscribed only after the loss, so finishedTime is the time of the retried win
            // alone.
            _gameManager.MiniGameController.OnMiniGameFinished += g => finishedTime = g.LevelTime;
            var log = new List<string>();
            Application.logMessageReceived += (condition, stackTrace, type) => log.Add(condition);
            Assert.True(EngineHost.Click("Retry"));
            EngineHost.Step();
            // The Fail event is logged when Retry is clicked, carrying the failed time and the
            // loss type.
            Assert.Contains(log, l => l.StartsWith("[DummyAnalytics] LogLevelEvent 1, 1, Fail, 1.0") && l.EndsWith("LoseType=Use_Move_Limit"));
            Assert.Equal(GameState.Gameplay, _gameManager.GameState);
            Assert.Equal(0, _gameManager.GameData.PlayerLinearLevelIndex);
            EngineHost.Run(2.7f);
            Tap();
            EngineHost.Run(3.5f);

            Assert.Equal(1, _gameManager.GameData.PlayerLinearLevelIndex);
            // The retried finish time includes the failed attempt's second: about 1 s plus the
            // winning run makes a gap of 5.5 to 5.7, showing that Retry continues the level clock
            // rather than restarting it.
            Assert.InRange(finishedTime - failedTime, 5.5f, 5.7f);
        }

        [Fact]
        public void APointChangeReachesTheTotalAndTheSave()
        {
            StartPlaying();
            // With no tap, the round ends as a loss, and the total drops to -1 both on screen and
            // in the save.
            EngineHost.Run(3.5f);

            Assert.Equal(-1, _gameManager.GameData.GamePoints);
            Assert.Equal("-1", UI.gameplayPanel.gamePointsText.text);
            Assert.Contains("\"gamePoints\":-1", PlayerPrefs.GetString("SaveData"));
        }

        [Fact]
        public void VibrationTurnedOffInSettingsStopsHaptics()
        {
            EngineHost.Run(0.2f);
            Assert.True(EngineHost.Click("Settings"));
            // Click returns false when no button of that name is found, so each step is asserted.
            Assert.True(EngineHost.Click("Vibration"));
            Assert.True(EngineHost.Click("Close"));
            // The default of 1 means a stored 0 proves the toggle was saved.
            Assert.Equal(0, PlayerPrefs.GetInt(PlayerPrefKeys.IsVibrationEnabled, 1));

            Assert.True(EngineHost.Click("Start"));
            EngineHost.Run(3.5f);
            // A lost round with vibration off records no haptics at all.
            Assert.Empty(MMVibrationManager.Played);

            // Turning vibration back on through the prefs makes the next loss play exactly one
            // Failure haptic, so the setting is read at play time.
            PlayerPrefs.SetInt(PlayerPrefKeys.IsVibrationEnabled, 1);
            Assert.True(EngineHost.Click("Retry"));
            EngineHost.Run(3.5f);
            Assert.Equal(new[] { HapticTypes.Failure }, MMVibrationManager.Played);
        }

        [Fact]
        public void TutorialHandsLoopAndStartAfreshWhenShownAgain()
        {
            EngineHost.Run(0.2f);
            // The gameplay panel is shown directly, without starting a level, so that only the
            // tutorial is exercised.
            UI.ShowPanel(UI.gameplayPanel);
            TutorialHandler tutorial = UI.gameplayPanel.tutorialHandler;
            TutorialTapWidget tap = tutorial.tapWidget;
            tutorial.ShowPopup(TutorialType.Tap, TutorialHandler.ShowHandType.SingleHandFromAbove, null);

            // At 1.1 s the hand is mid-press: tap image off and hand at scale 2. By 1.6 s the hand
            // is back at scale 1 with the tap image showing.
            EngineHost.Run(1.1f);
            Assert.False(tap.tapImage.gameObject.activeSelf);
            Assert.Equal(Vector3.one * 2f, tap.handImage.transform.localScale);
            EngineHost.Run(0.5f);
            Assert.True(tap.tapImage.gameObject.activeSelf);
            Assert.Equal(Vector3.one, tap.handImage.transform.localScale);

            EngineHost.Run(1f);
            tutorial.HidePopup();
            // Hiding and showing again restarts the loop, so at first and still at 0.9 s the hand
            // rests with the tap image on.
            tutorial.ShowPopup(TutorialType.Tap, TutorialHandler.ShowHandType.SingleHandFromAbove, null);
            Assert.True(tap.tapImage.gameObject.activeSelf);
            EngineHost.Run(0.9f);
            Assert.True(tap.tapImage.gameObject.activeSelf);
            Assert.Equal(Vector3.one, tap.handImage.transform.localScale);

            TutorialDragDropWidget drag = tutorial.dragDropWidget;
            tutorial.ShowPopup(TutorialType.Drag, TutorialHandler.ShowHandType.SingleHandFromAbove, new Vector2(0.5f, 0.5f));
            Vector3 start = drag.handImage.transform.position;
            EngineHost.Run(1.6f);
            // After 1.6 s the drag hand sits exactly on the drop target with its tap image off.
            Assert.Equal(drag.dropTarget.position, drag.handImage.transform.position);
            Assert.False(drag.tapImage.gameObject.activeSelf);
            tutorial.HidePopup();
            tutorial.ShowPopup(TutorialType.Drag, TutorialHandler.ShowHandType.SingleHandFromAbove, new Vector2(0.5f, 0.5f));
            // Showing the popup again puts the hand back at its start with the tap image on.
            Assert.Equal(start, drag.handImage.transform.position);
            Assert.True(drag.tapImage.gameObject.activeSelf);
        }

        [Fact]
        public void LevelTestingPicksTheTestIdAndATutorialRequestShowsItsWidget()
        {
            var probe = new GameObject("Probe").AddComponent<ProbeMiniGame>();
            probe.ID = 7;
            // A new mini-game with ID 7 is appended to the controller's list so that level testing
            // can choose it.
            _gameManager.MiniGameController.miniGames = _gameManager.MiniGameController.miniGames.Append(probe).ToArray();
            // SROptions.Current is shared by every test, so level testing is switched off again in
            // finally, even if starting fails.
            SROptions.Current.EnableLevelTesting = true;
            SROptions.Current.TestLevelId = 7;
            try
            {
                StartPlaying();
            }
            finally
            {
                SROptions.Current.EnableLevelTesting = false;
            }
            // With level testing on, Start activates the mini-game matching TestLevelId and starts
            // it exactly once.
            Assert.Same(probe, _gameManager.MiniGameController.ActiveMiniGame);
            Assert.Equal(1, probe.StartCount);

            TutorialHandler tutorial = UI.gameplayPanel.tutorialHandler;
            // A TapNHold request shows only the hold widget; for (0.5, 0.25) it is placed at (540,
            // 480, 0).
            probe.Hint(TutorialType.TapNHold, new Vector2(0.5f, 0.25f));
            Assert.True(tutorial.holdWidget.gameObject.activeSelf);
            Assert.False(tutorial.tapWidget.gameObject.activeSelf);
            Assert.Equal(new Vector3(540f, 480f, 0f), tutorial.holdWidget.transform.position);

            // Any new request hides the previous widget; MoveLeft shows the swipe widget at an
            // angle of 180.
            probe.Hint(TutorialType.MoveLeft, null);
            Assert.False(tutorial.holdWidget.gameObject.activeSelf);
            Assert.True(tutorial.swipeWidget.gameObject.activeSelf);
            Assert.Equal(180f, tutorial.swipeWidget.swipeAngle);

            probe.Unhint();
            // Unhint hides whichever widget is showing.
            Assert.False(tutorial.swipeWidget.gameObject.activeSelf);
        }
    }
}
