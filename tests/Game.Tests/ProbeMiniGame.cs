using MoreMountains.NiceVibrations;
using UnityEngine;

namespace Game.Tests
{
    /// <summary>A bare mini-game whose protected rounds the tests call, as a game's own code would.</summary>
    public class ProbeMiniGame : BaseMiniGame
    {
        public int StartCount;
        protected override void OnMiniGameStart() => StartCount++;
        public void Win(float delay) => FinishMiniGame(delay);
        public void Lose(float delay) => FailMiniGame(delay);
        public void Points(int points) => GainGamePoints(points);
        public void Penalty(int points) => LoseGamePoints(points);
        public void Buzz(HapticTypes type) => Vibrate(type);
        public void Hint(TutorialType type, Vector2? viewportPosition) => ShowTutorial(type, viewportPosition);
        public void Unhint() => HideTutorial();
    }
}
