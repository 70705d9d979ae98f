/*
 * Runs the baby swaddling round as a BaseMiniGame. OnMiniGameStart hides every swaddle and
 * announces the level sprite. The first handled input then resets GameLogic and reports that the
 * player is playing, and GameLogic's static onFinished ends the mini-game. While this component is
 * enabled, vibration requests from GameLogic go to Vibrate.
 */
using System;
using UnityEngine;

namespace Minigame.BabySwaddling
{
    public class BabySwaddlingMiniGame : BaseMiniGame
    {
        /// <summary>
        /// Must be assigned before OnEnable, which subscribes to it at once; Input_Handled later
        /// replaces it with the first GameLogic found in the scene.
        /// </summary>
        public GameLogic GameLogic;

        private bool isGameStarted = false;
        private bool isPlayerPlaying = false;

        private int _stateID;

        private DG.Tweening.Sequence camSequence;
        private DG.Tweening.Tweener camTweener;

        private bool _firstRoll;
        public event System.Action OnFirstRoll;

        internal System.Action<bool> onPlayerPlaying;
        internal System.Action<Sprite> onLevelStarted;

        private void OnEnable()
        {
            // Each subscription is undone in OnDisable; onFinished is static, so a handler left
            // attached would keep running on later finishes.
            EventHolder.IsInputHandled.Register(Input_Handled);
            GameLogic.onFinished += GameLogic_onFinished;
            GameLogic.OnVibrationRequested += Vibrate;
        }

        private void OnDisable()
        {
            EventHolder.IsInputHandled.UnRegister(Input_Handled);
            GameLogic.onFinished -= GameLogic_onFinished;
            GameLogic.OnVibrationRequested -= Vibrate;
        }

        private void Update()
        {
            hitTimer -= Time.deltaTime;
        }
        private float hitTimer;

        internal void Initialize()
        {
            // Reads the static LevelIndex as the last ResetAll left it, because OnMiniGameStart
            // calls this before any input has reset the level.
            onLevelStarted?.Invoke(GameLogic.GetLevelSprite());
        }

        private void Input_Handled()
        {
            // Only the first handled input of a round starts play. Later inputs do nothing here.
            if (!_firstRoll)
            {
                _firstRoll = true;
                ES3.DeleteFile();
                GameLogic = FindObjectOfType<GameLogic>();
                GameLogic.ResetAll();
                isPlayerPlaying = true;
                onPlayerPlaying?.Invoke(isPlayerPlaying);

                OnFirstRoll?.Invoke();

                FindObjectOfType<RollBall.ShootEngine>().enabled = false;
            }
        }

        void GameLogic_onFinished()
        {
            // onFinished carries no result, so every finish passes the same 1f.
            FinishMiniGame(1f);
        }

        protected override void OnMiniGameStart()
        {
            // The object is reused when the level comes round again, so the swaddles are hidden
            // until the first tap starts play afresh.
            _firstRoll = false;
            foreach (GameObject swaddle in GameLogic.swaddles)
                swaddle.SetActive(false);
            Initialize();
        }
    }
}
