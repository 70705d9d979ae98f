using System;
using DesignPatterns;
using DG.Tweening;
using Game.Audio;
using Game.Platform;
using TMPro;
using UnityEngine;

namespace Game.MiniGame
{
    public class TearTapeMiniGame : BaseMiniGame
    {
        public event Action<int, int> OnTape;
        public event Action<Vector2> OnFirstTapePos;
        private int BoxIndex { get; set; }
        public Box[] Boxes;

        private Tween _camAnim;

        protected override void OnMiniGameStart()
        {
            Boxes[BoxIndex].gameObject.SetActive(true);
            Boxes[BoxIndex].StartBox();

            var localPos = transform.localPosition;
            var targetPos = localPos + Vector3.up * 190;

            // SetSpeedBased makes 2f a speed in units per second, not a duration, so the 190-unit
            // rise takes about 95 s.
            _camAnim = transform.DOLocalMove(targetPos, 2f).SetDelay(.3f).SetSpeedBased(true);
        }

        private void Box_OnMistake()
        {
            CameraShake.Shake();
            // The two toggles around the reset leave the camera tween in the same play state it
            // had before.
            _camAnim.TogglePause();

            Boxes[BoxIndex].gameObject.SetActive(false);
            // A mistake sends the player back to the first box, not just the current one.
            BoxIndex = 0;
            Boxes[BoxIndex].gameObject.SetActive(true);
            Boxes[BoxIndex].StartBox();

            _camAnim.TogglePause();
        }

        private void Box_OnTape(int current, int total)
        {
            OnTape?.Invoke(current, total);

            if (current == 1)
                OnFirstTapePos?.Invoke(Boxes[BoxIndex].TapeStartPos);
        }

        private void Box_OnComplete()
        {
            BoxIndex += 1;
            if (BoxIndex < Boxes.Length)
            {
                Boxes[BoxIndex].gameObject.SetActive(true);

                Boxes[BoxIndex].StartBox();
                return;
            }

            // IsFinished is set before the final camera move, so it is already true while the
            // camera flies up.
            IsFinished = true;
            _camAnim.Kill();
            // Also speed-based: 500 units at 2 units/s is about 250 s before FinishGame runs.
            transform.DOLocalMove(transform.localPosition + Vector3.up * 500, 2f).SetSpeedBased(true)
                .OnComplete(FinishGame);
        }

        private void FinishGame()
        {
            AudioPlayer.Play(SoundConfigItem.ConveyourBoxComplete);
            Invoke(nameof(FireSuccess), 1.5f);
        }
    }
}
