/*
 * Drives the original Fidget Trading with key presses that send the player's hand to a button. It
 * checks the tradables hanging from the hands, the opponent's answers and the finish log. The
 * constructor seeds Unity's random, builds and starts the level, and steps one frame so the
 * tradables are in place before a test reads them. TradableOf picks a side's tradable by child
 * order under allObjectsParent, with index 0 the one hanging first.
 */
using System.Collections.Generic;
using _FidgetTradingMiniGame.Scripts;
using UnityEngine;
using Xunit;

namespace Game.Tests
{
    /// <summary>
    /// Fidget Trading's rules: the player's keys send the hand to a button; a trade or a reject closes the deal and wins,
    /// wanting more does not; a throw sends out the next tradable; the opponent answers the player's presses.
    /// </summary>
    public class FidgetTradingTests : EngineTestBase
    {
        private readonly FidgetTradingMiniGame _game;
        private readonly List<string> _log = new List<string>();

        public FidgetTradingTests()
        {
            // A fixed seed keeps the opponent's answers the same on every run.
            Random.InitState(3);
            var controller = ControllerFor(Boot.Scenes.FidgetTrading.Build, out _game);
            controller.OnMiniGameFinished += g => _log.Add("finished");
            controller.CreateLevel(_game.ID);
            controller.StartLevel();
            EngineHost.Step();
        }

        private static void Press(KeyCode key)
        {
            // The key is held for one frame and released for another, so the game sees a single
            // press.
            EngineHost.Key(key, true);
            EngineHost.Step();
            EngineHost.Key(key, false);
            EngineHost.Step();
        }

        private static Tradable TradableOf(PlayerTradingController side, int index) => side.allObjectsParent.GetChild(index).GetComponent<Tradable>();

        [Fact]
        public void ATradeThrowsTheHangingTradableAndWinsOnce()
        {
            Tradable hanging = TradableOf(_game.playerTrading, 0);
            Press(KeyCode.A);
            // The finish is logged only once across both presses.
            Press(KeyCode.A);
            EngineHost.Run(1.5f);

            Assert.Equal(new[] { "finished" }, _log);
            Assert.False(hanging.solidBody.isKinematic);
            // A thrown tradable is no longer kinematic, and its rope node is hidden.
            Assert.False(hanging.GetComponent<RopeConnect>().node.gameObject.activeSelf);
        }

        [Fact]
        public void TheNextRoundHangsANewTradableFromTheHandAndATradeWinsAgain()
        {
            var controller = Object.FindObjectOfType<MiniGameController>();
            Vector3 hand = _game.playerTrading.hand.position;
            Press(KeyCode.A);
            EngineHost.Run(1.5f);
            controller.ClearLevel();
            controller.CreateLevel(_game.ID);
            controller.StartLevel();
            // After the restart, one frame lets the new tradable hang before it is read.
            EngineHost.Step();

            Tradable hanging = TradableOf(_game.playerTrading, 0);
            // The hand returns to the same position, and the new tradable hangs kinematic.
            Assert.Equal(hand, _game.playerTrading.hand.position);
            Assert.True(hanging.solidBody.isKinematic);
            Press(KeyCode.A);
            EngineHost.Run(1.5f);
            Assert.Equal(new[] { "finished", "finished" }, _log);
            Assert.False(hanging.solidBody.isKinematic);
        }

        [Fact]
        public void WantingMoreGoesOnAndARejectClosesTheDeal()
        {
            Press(KeyCode.M);
            EngineHost.Run(2f);
            Assert.Empty(_log);
            // After wanting more, the hand rests one unit above its parent's origin, measured in
            // the parent's space.
            Assert.Equal(_game.playerTrading.hand.position, _game.playerTrading.hand.parent.TransformPoint(0f, 1f, 0f));

            Press(KeyCode.R);
            EngineHost.Run(2f);
            Assert.Equal(new[] { "finished" }, _log);
        }

        [Fact]
        public void EachThrowShowsAndLaunchesTheNextTradableWithAWoosh()
        {
            Tradable second = TradableOf(_game.playerTrading, 1);
            // The second tradable starts hidden.
            Assert.False(second.gameObject.activeSelf);

            Press(KeyCode.T);
            EngineHost.Run(1f);
            Press(KeyCode.T);
            EngineHost.Run(1f);

            Assert.True(second.gameObject.activeSelf);
            Assert.False(second.solidBody.isKinematic);
            // After two throws the second tradable is shown, falls free and is jointed to the
            // hand's rope node.
            Assert.Equal(_game.playerTrading.hand.GetComponentInChildren<RopeConnect>().node, second.GetComponent<ConfigurableJoint>().connectedBody);
            // The woosh clip comes from wooshClips after its first entry.
            Assert.Contains(_game.wooshSoundSource.clip, _game.wooshClips[1..]);
            Assert.Empty(_log);
        }

        [Fact]
        public void TheFirstPlayerPressAsksTheOpponentForMoreAndTheNextThrowsThePlayersTradable()
        {
            Tradable opponents = TradableOf(_game.aiController, 0);
            Tradable players = TradableOf(_game.playerTrading, 0);

            // Called directly, without keys. The first press makes the opponent throw its tradable
            // while the player's still hangs.
            _game.ButtonPressed(true);
            EngineHost.Run(1f);
            Assert.False(opponents.solidBody.isKinematic);
            Assert.True(players.solidBody.isKinematic);

            // The second press throws the player's tradable.
            _game.ButtonPressed(true);
            EngineHost.Run(1f);
            Assert.False(players.solidBody.isKinematic);
        }
    }
}
