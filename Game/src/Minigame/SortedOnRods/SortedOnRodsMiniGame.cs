/*
 * Runs the rod-sorting round on top of BaseMiniGame. Awake records where the camera and the
 * collector start; OnMiniGameStart puts them back, resets GameLogic and waits for the collector's
 * first pick-up before play begins. While playing, Update moves the GameLogic object to CenterPos
 * at 25 units a second. On arrival it lowers the main camera 1.5 units, then moves GameLogic
 * toward the camera's lowered position by speed per second. A collect adds 0.2 to Progress and a
 * fail sets it to 100, which stops Update. GameLogic's onFinished ends the game as a success or a
 * failure.
 */
using System;
using Lanbenex.InputHandler;
using UnityEngine;
using DG.Tweening;

namespace Minigame.SortedOnRods
{
    public class SortedOnRodsMiniGame : BaseMiniGame
    {
        public GameLogic GameLogic;
        public Transform CenterPos;

        private bool isGameStarted;
        private bool isPlayerPlaying;

        /// <summary>
        /// Tween id for the camera drop so OnDisable can kill it; taken from GetInstanceID on each
        /// start.
        /// </summary>
        private int _stateID;
        private Sequence camSequence;
        private Tweener camTweener;

        internal event Action onLevelStarted;

        internal event Action onFirstCollectibleCollected;
        /// <summary>
        /// Turns true once GameLogic reaches CenterPos, switching Update from centring to following
        /// refPos; cleared on each start.
        /// </summary>
        private bool centerTaken;
        private bool isInitialMove;
        /// <summary>
        /// The camera's position after its drop, which GameLogic then moves toward.
        /// </summary>
        private Vector3 refPos;
        private float speed;
        /// <summary>
        /// Local positions recorded once in Awake, before any round moves them, and restored on
        /// each start.
        /// </summary>
        private Vector3 _cameraStartPosition;
        private Vector3 _collectorStartPosition;

        private void Awake()
        {
            _cameraStartPosition = miniGameCamera.transform.localPosition;
            _collectorStartPosition = GameLogic.Collector.transform.localPosition;
        }

        private void OnEnable()
        {
            if (GameLogic != null)
            {
                GameLogic.onFinished += GameLogic_onFinished;

                if (InputManager.Instance != null)
                    InputManager.Instance.onTakeInput += Input_Handled;

                // These Collectible events are static, so they are unhooked in OnDisable to stop a
                // disabled game from counting.
                Collectible.OnCollect += Collectible_OnCollect;
                Collectible.OnFail += Collectible_OnFail;
            }
        }

        private void OnDisable()
        {
            DOTween.Kill(_stateID);

            GameLogic.onFinished -= GameLogic_onFinished;

            if (InputManager.Instance != null)
                InputManager.Instance.onTakeInput -= Input_Handled;

            Collectible.OnCollect -= Collectible_OnCollect;
            Collectible.OnFail -= Collectible_OnFail;

            onLevelStarted = null;

            onFirstCollectibleCollected = null;

            // Back to 0 so a reused object isn't held still by the last round's 100.
            GameLogic.Progress = 0f;
            isGameStarted = false;
        }

        private void Collectible_OnCollect()
        {
            GameLogic.Progress += 0.2f;
        }

        private void Collectible_OnFail()
        {
            // A fail jumps Progress to 100, at which Update stops moving anything.
            GameLogic.Progress = 100f;
        }

        private void Update()
        {

            // Nothing moves until the collector's first pick-up sets isPlayerPlaying.
            if (GameLogic.Progress >= 100f || !isPlayerPlaying)
                return;

            if (isGameStarted && !centerTaken)
            {
                // At 25 units a second and 60 fps each frame steps about 0.42 units; arrival
                // counts once within 0.1.
                GameLogic.transform.position = Vector3.MoveTowards(GameLogic.transform.position, CenterPos.transform.position, 25f * Time.deltaTime);

                float dist = Vector3.Distance(CenterPos.transform.position, GameLogic.transform.position);
                if (dist < 0.1f)
                {
                    // Set before the sequence is built so later frames take the other branch and
                    // no second drop starts.
                    centerTaken = true;

                    camSequence = DOTween.Sequence().SetLink(gameObject).SetId(_stateID);
                    // Lowers the camera to 1.5 below its current Y over 0.4 s at constant speed.
                    camTweener = Camera.main.transform.DOMoveY(Camera.main.transform.position.y - 1.5f, 0.4f)
                        .SetLink(gameObject).SetId(_stateID).SetEase(Ease.Linear);
                    camSequence.Append(camTweener);
                    camSequence.AppendCallback(() =>
                    {
                        // Captured only after the 0.4s drop finishes, so the follow below targets
                        // the lowered camera; the sequence is killed only after this.
                        refPos = Camera.main.transform.position;
                        isInitialMove = true;
                    });
                    // Kills the finished sequence by reference; if the object is disabled before
                    // then, the _stateID kill in OnDisable covers it.
                    camSequence.AppendCallback(() => DOTween.Kill(camSequence));
                }

            }
            else if (isGameStarted && centerTaken)
            {
                // Moves GameLogic toward the camera's lowered position at speed units per second.
                GameLogic.transform.position = Vector3.MoveTowards(GameLogic.transform.position, refPos, speed * Time.deltaTime);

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
        }

        private void GameLogic_onFinished(bool success)
        {
            // Every collectible returning after the last release reports the end again.
            GameLogic.onFinished -= GameLogic_onFinished;

            if (success)
                FinishMiniGame(1f);
            else
                FailMiniGame(1f);
        }

        protected override void OnMiniGameStart()
        {
            // The object is reused when the level comes round again, so the last round's rods go,
            // the counts start over and the camera and the collector are back where they started.
            GameLogic.ResetAll();
            miniGameCamera.transform.localPosition = _cameraStartPosition;
            GameLogic.Collector.transform.localPosition = _collectorStartPosition;
            centerTaken = false;
            isPlayerPlaying = false;

            // Hooked on each start; the handler unhooks itself after the first pick-up.
            GameLogic.Collector.onFirstCollecectibleCollected += Collector_onFirstCollecectibleCollected;

            _stateID = GetInstanceID();
            Initialize();
            // GameLogic sets up its round only after isGameStarted is already true.
            GameLogic.InitializeGame();
        }

        private void Collector_onFirstCollecectibleCollected()
        {
            // Lets Update begin the centring move and the camera drop.
            isPlayerPlaying = true;

            GameLogic.Collector.onFirstCollecectibleCollected -= Collector_onFirstCollecectibleCollected;

            onFirstCollectibleCollected?.Invoke();
        }

        public override void SkipMiniGame()
        {
            // Stops Update from moving GameLogic before the base class skips.
            isPlayerPlaying = false;

            base.SkipMiniGame();
        }
    }
}
