/*
 * Drives one swaddling piece. A tap hands the piece to the parent GameLogic, OpenRoll lifts the
 * shape renderer and then grows its first blend shape, and CloseRoll snaps the renderer back and
 * shrinks that shape. Both end by flipping isOpened and calling the optional callback.
 */
using System;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Minigame.BabySwaddling
{
    // Classes for Roll objects
    public class RollObject : MonoBehaviour
    {
        // Roll id
        public int RollId = 0;

        // The baby's side the piece folds from, 0 to 3
        public int Hand = 0;
        
        // Shape to be controlled
        public SkinnedMeshRenderer ShapeRenderer;

        // If roll has been already opened
        private bool isOpened = false;
        private float heightValue = 0f;

        private Vector3 initialPos;
        private Tween rollTween;

        private void Awake()
        {
            initialPos = ShapeRenderer.transform.localPosition;
        }

        // A tap on the piece goes to the level's logic
        private void OnMouseDown()
        {
            GetComponentInParent<GameLogic>().ChangeRollStatus(this);
        }

        // The piece rolls over the baby
        internal void OpenSewingPath()
        {
            // RollId is passed as the height factor, so id 2 opens to 200, id 3 to 220 and any
            // other id to 175.
            OpenRoll(RollId);
        }

        // The piece closes once OpenRoll's two seconds are over
        internal void OpenClosingPath()
        {
            // The false flag means the two-second delay runs on scaled time.
            DOVirtual.DelayedCall(2f, () => CloseRoll(), false);
        }

        internal void OpenRoll(int heightFactor, Action onComplete = null)
        {
            float value = 0;
            
            // For factor 3, halfway through the tween value is 50, so _v is 0.5 and the weight is
            // Lerp(0, 220, 0.5) = 110.
            float height = 175;
            
            if (heightFactor == 2)
                height = 200;
            
            if (heightFactor == 3)
                height = 220;

            DOTween.Sequence()
                .Append(ShapeRenderer.transform.DOLocalMoveY(.12f, 1f).SetEase(Ease.OutBack))
                .Append(DOTween.To(() => 0f, x => value = x, 100, 1f)
                .OnUpdate(() =>
                {
                    float _v = value / 100;
                    ShapeRenderer.SetBlendShapeWeight(0, Mathf.Lerp(0f, height, _v));
                    heightValue = _v;
                }).OnComplete(() =>
                {
                    // isOpened is flipped, not set, so it tracks the piece's state only while
                    // opens and closes alternate.
                    isOpened = !isOpened;
                    onComplete?.Invoke();
                })).Play();
        }

        internal void CloseRoll(Action onComplete = null)
        {
            float value = 0;

            // The renderer jumps back at once, and the shape then shrinks from 200 whatever height
            // OpenRoll reached.
            ShapeRenderer.transform.localPosition = initialPos;

            DOTween.Sequence().Append(DOTween.To(() => 100f, x => value = x, 0, 2f).OnUpdate(() =>
            {
                float _v = value / 100;
                ShapeRenderer.SetBlendShapeWeight(0, Mathf.Lerp(0f, 200f, _v));
                heightValue = _v;
            }).OnComplete(() =>
                {
                    isOpened = !isOpened;
                    onComplete?.Invoke();
                })).SetEase(Ease.Linear).Play();
        }
    }
}
