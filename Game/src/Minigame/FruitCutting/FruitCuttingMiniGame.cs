/*
 * Drives the fruit-cutting round on top of BaseMiniGame: OnMiniGameStart resets GameLogic, sets
 * the game started and raises onLevelStarted before GameLogic sets up its round. Once started,
 * Update waits 0.15 s, lowers the main camera 4 units over 1.7 s, and only then lets taps through,
 * each one calling GameLogic.Cut. Slashes add to GameLogic.Progress, a crash sets it to 1, and
 * onFinished ends the game as a success or a failure. OnDisable unhooks the events, drops
 * listeners, resets state and destroys the Fruit objects it finds in the scene.
 */
using System;
using Lanbenex.InputHandler;
using UnityEngine;
using DG.Tweening;

namespace Minigame.FruitCutting
{
    public class FruitCuttingMiniGame : BaseMiniGame
    {
        public GameLogic GameLogic;

        private bool isGameStarted;
        private bool isPlayerPlaying;

        /// <summary>
        /// Tween id shared by the camera sequence and its tweener so OnDisable can kill both at
        /// once; taken from GetInstanceID on each start.
        /// </summary>
        private int _stateID;
        private Sequence camSequence;
        private Tweener camTweener;

        internal event Action onLevelStarted;

        internal event Action onFirstTapHandled;

        private void OnEnable()
        {
            if (GameLogic != null)
            {
                GameLogic.onFinished += GameLogic_onFinished;
                GameLogic.onCrashed += GameLogic_onCrashed;
                GameLogic.onFruitSlashed += GameLogic_onFruitSlashed;

                if (InputManager.Instance != null)
                    InputManager.Instance.onTakeInput += Input_Handled;
            }
        }

        private void OnDisable()
        {
            DOTween.Kill(_stateID);

            GameLogic.onFinished -= GameLogic_onFinished;
            GameLogic.onCrashed -= GameLogic_onCrashed;
            GameLogic.onFruitSlashed -= GameLogic_onFruitSlashed;

            if (InputManager.Instance != null)
                InputManager.Instance.onTakeInput -= Input_Handled;

            // Clearing the events drops outside subscribers so a later run doesn't call them.
            onLevelStarted = null;

            onFirstTapHandled = null;

            GameLogic.Progress = 0f;
            isGameStarted = false;

            GameLogic.OnDisable();

            // FindObjectsOfType skips inactive objects, so the pool's deactivated spares are not
            // destroyed here.
            Fruit[] fruits = FindObjectsOfType<Fruit>();

            if (fruits.Length == 0)
                return;

            for (int i = 0; i < fruits.Length; i++)
            {
                Fruit fruit = fruits[i];
                Destroy(fruit.gameObject);
            }
        }

        private void GameLogic_onCrashed()
        {
            GameLogic.Progress = 1;
        }

        private void GameLogic_onFruitSlashed()
        {
            // Each slash adds 0.1, so the 100 threshold below is reached after 1000 slashes.
            GameLogic.Progress += 0.1f;

            if (GameLogic.Progress >= 100f)
            {
                // Deactivating runs OnDisable, which also puts Progress back to 0.
                gameObject.SetActive(false);
            }
        }

        private void Update()
        {
            if (GameLogic.Progress >= 100f)
                return;

            // The sequence is built only once per start: IsActive is false for the still-null
            // sequence on the first frame, stays true while it plays, and by its end
            // isPlayerPlaying is true.
            if (isGameStarted && !isPlayerPlaying && !camSequence.IsActive())
            {
                // SetLink ties the tweens to this GameObject's lifetime; SetId lets OnDisable kill
                // them by _stateID.
                camSequence = DOTween.Sequence().SetLink(gameObject).SetId(_stateID);
                camSequence.AppendInterval(0.15f);
                // The target is fixed when the sequence is built: 4 units below the camera's Y in
                // that frame.
                camTweener = Camera.main.transform.DOMoveY(Camera.main.transform.position.y - 4f, 1.7f)
                    .SetLink(gameObject).SetId(_stateID).SetEase(Ease.Linear);
                camSequence.Append(camTweener);
                camSequence.AppendCallback(() => DOTween.Kill(gameObject));
                // Only once the camera has settled do taps reach GameLogic.Cut.
                camSequence.AppendCallback(() => isPlayerPlaying = true);
            }
        }

        internal void Initialize()
        {
            isGameStarted = true;
            onLevelStarted?.Invoke();

        }

        private void Input_Handled()
        {

            if (!isPlayerPlaying)
                return;

            onFirstTapHandled?.Invoke();

            GameLogic.Cut();
        }

        private void GameLogic_onFinished(bool success)
        {
            // Taps stop cutting as soon as the round reports its end.
            isPlayerPlaying = false;

            if (success)
                FinishMiniGame(1f);
            else
                FailMiniGame(1f);
        }

        protected override void OnMiniGameStart()
        {
            // The object is reused when the level comes round again, so the camera goes back up
            // and the knife is free again; the stack is put back when the level's pool is picked.
            GameLogic.ResetAll();
            isPlayerPlaying = false;

            // Set before Initialize so Update's tweens get this id.
            _stateID = GetInstanceID();
            // Initialize sets isGameStarted, which lets Update start the camera drop.
            Initialize();
            GameLogic.InitializeGame();
        }

        public override void SkipMiniGame()
        {
            isPlayerPlaying = false;

            base.SkipMiniGame();
        }
    }
}
