/*
 * Runs a chain of Box objects while the whole rig climbs. OnMiniGameStart resets the position,
 * shows the first box and starts a slow rise. A mistake in any box restarts the chain from the
 * first one, and tape progress is passed on through OnTape. Completing the last box ends with a
 * fast rise and FinishGame. BoxIndex is the shared cursor into Boxes.
 */
using System;
using DG.Tweening;
using GameAudio;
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
        private Vector3 _startPosition;

        private void Awake()
        {
            _startPosition = transform.localPosition;
            // Handlers are subscribed once in Awake, so a reused round adds no duplicates.
            foreach (Box box in Boxes)
            {
                box.OnMistake += Box_OnMistake;
                box.OnTape += Box_OnTape;
                box.OnComplete += Box_OnComplete;
            }
        }

        protected override void OnMiniGameStart()
        {
            // The object is reused when the level comes round again, so it goes back down to where
            // it started and the last round's boxes are put away.
            transform.localPosition = _startPosition;
            foreach (Box box in Boxes)
                box.gameObject.SetActive(false);
            BoxIndex = 0;
            Boxes[BoxIndex].gameObject.SetActive(true);
            Boxes[BoxIndex].StartBox();

            var localPos = transform.localPosition;
            var targetPos = localPos + Vector3.up * 190;

            // SetSpeedBased turns 2 into a speed, so the 190-unit climb takes 95 s after a 0.3 s
            // delay.
            _camAnim = transform.DOLocalMove(targetPos, 2f).SetDelay(.3f).SetSpeedBased(true);
        }

        private void Box_OnMistake()
        {
            CameraShake.Shake();
            // The two TogglePause calls cancel out, leaving the climb running while the chain
            // starts over at index 0.
            _camAnim.TogglePause();

            Boxes[BoxIndex].gameObject.SetActive(false);
            BoxIndex = 0;
            Boxes[BoxIndex].gameObject.SetActive(true);
            Boxes[BoxIndex].StartBox();

            _camAnim.TogglePause();
        }

        private void Box_OnTape(int current, int total)
        {
            OnTape?.Invoke(current, total);

            // The start position is sent only when current is 0.
            if (current == 0)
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

            _camAnim.Kill();
            // The last rise of 500 units takes 2 s, then FinishGame runs.
            transform.DOLocalMove(transform.localPosition + Vector3.up * 500, 2f)
                .OnComplete(FinishGame);
        }

        private void FinishGame()
        {
            soundManager.PlaySound(SoundType.ConveyourBoxComplete);
            FinishMiniGame(1.5f);
        }
    }
}
