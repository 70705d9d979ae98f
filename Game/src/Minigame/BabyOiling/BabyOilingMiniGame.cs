using System;
using DG.Tweening;
using UnityEngine;

namespace Minigame.BabyOiling
{

    // Main Minigame class which manage the whole mini-game flow
    public class BabyOilingMiniGame : BaseMiniGame
    {
        // This minigame logic
        public GameLogic GameLogic;

        // Start state
        private bool isGameStarted = false;

        // Baby player animation state
        private bool isPlayerPlaying = false;
        internal System.Action<bool> onPlayerPlaying;

        // State of the phase
        private bool lotioningCompleted = false;
        internal MinigameState MinigameState { get; private set; }

        private int _stateID;
        internal int StateID
        {
            get => _stateID;
            private set
            {
                switch (value)
                {
                    case 0:
                        break;
                }
            }
        }

        // Camera manage
        private Sequence camSequence;
        private Tweener camTweener;

        // Lotioning complete check
        public event Action OnSprayingComplete;

        private bool _firstSplat;
        public event Action OnFirstSplat;
        private bool _firstApply;
        public event Action OnApplyingComplete;
        public event Action<float> OnProgressChanged;

        private void Start() { Input_Handled(); }

        public event Action OnFirstApply;

        private float _vibrationTimer;
        /// <summary>
        /// The applying branch runs only once the lotion value has reached 80.
        /// </summary>
        void Update()
        {
            // Check for game is completed or not
            if (GameLogic.GameLotionApplying())
            {
                _vibrationTimer += Time.deltaTime;

                // The timer restarts at 0 rather than carrying the overshoot, so a pulse comes at
                // most once per 0.25 s.
                if(_vibrationTimer > 0.25f) {
                    _vibrationTimer = 0;

                    // Play vibration
                    GameManager.Instance.PlayVibration(MoreMountains.NiceVibrations.HapticTypes.HeavyImpact);
                }

                // Fires on the first applying frame of a round only.
                if(!_firstApply) {
                    _firstApply = true;
                    OnFirstApply?.Invoke();

                    Debug.Log("Vibration Triggered");
                }

                // 0.9 of 220 is a lotion value of 198. Raised once, and the round is won.
                if (!lotioningCompleted && GameLogic.LotionApplyingPercentage() >= 0.9f)
                {
                    lotioningCompleted = true;
                    OnApplyingComplete?.Invoke();
                    isGameStarted = false;
                    FinishMiniGame(1f);
                }
            }

            // Progress is the splat count over 220, so 110 splats report 0.5. More than 220 splats
            // report above 1.
            if(isGameStarted)
                OnProgressChanged?.Invoke((float) GameLogic.SplatObjectsList.Count / 220);
        }

        private float hitTimer = 0f;
        private Vector3 initialPos;
        /// <summary>
        /// Puts the game in the Start state and sets Baby_ID to 1 on the baby animator.
        /// </summary>
        internal void Initialize()
        {
            initialPos = GameLogic.LotionRenderer.transform.localPosition;

            MinigameState = MinigameState.Start;
            GameLogic.BabyAnimator.SetInteger("Baby_ID", 1);
            isPlayerPlaying = true;
        }

        private bool centerTaken;
        private void ToolController()
        {
            // Check for obtaining axis
            Vector2 inputAxis = GameManager.Instance.GetAxisData;
            if (inputAxis != Vector2.zero)
            {
                isPlayerPlaying = false;

                // Set Hand tool position
                if (GameLogic.LotionTool.LotionParticle.activeSelf == false)
                    GameLogic.LotionTool.SetActivePosition();

                // Calculate direction
                Vector3 dir = new Vector3(inputAxis.x, 0, inputAxis.y);
                GameLogic.HandTool.LotionApplying(dir, GameLogic.GetActiveSplatObjects());

                // Each splat left under the hand adds 1 to the lotion value, which tops out at 220
                // as the splat count of the progress does.
                if (GameLogic.SetSplatObject(GameLogic.HandTool.transform.position))
                    GameLogic.ChangeLotionValue(1);

                // Moves to LotionApply only from Start, and only while the ratio is below 150/220
                // (about 0.68). Every other call clears AverageTimer.
                if (MinigameState == MinigameState.Start && GameLogic.LotionApplyingPercentage() < 150f / 220f)
                {
                    GameManager.Instance.AverageTimer = true;
                    GameManager.Instance.ChildSwaddlingCompleted = true;
                    MinigameState = MinigameState.LotionApply;
                }
                else
                {
                    GameManager.Instance.AverageTimer = false;
                }

                // Taken once, the first time the tool's local x and z are both at most 0.075. The
                // +150 alone passes the 80 applying threshold. Clamping keeps the total at or
                // below 220.
                if(!centerTaken) {
                    if(GameLogic.LotionTool.gameObject.transform.localPosition.x <= 0.075f &&  GameLogic.LotionTool.gameObject.transform.localPosition.z <= 0.075f) {

                        Debug.Log("ENTERED");
                        centerTaken = true;
                        GameLogic.ChangeLotionValue(150);
                    }
                }

            }
            else
            {
                GameManager.Instance.SetTimer = false;
                GameManager.Instance.AverageTimer = false;

                // After 5 seconds of zero input, the idle animation state is restored.
                hitTimer += Time.deltaTime;
                if (hitTimer >= 5f)
                {
                    hitTimer = 0;
                    isPlayerPlaying = true;
                }
            }
        }

        /// <summary>
        /// Each call adds new handlers, and none are removed here.
        /// </summary>
        private void Input_Handled()
        {
            GameManager.Instance.InputHandler.Vertical(false, true);
            GameManager.Instance.InputHandler.onAxisChanged += hv =>
            {
                // Only non-zero axes reach ToolController, and only while this object is active.
                if ((hv.x != 0 || hv.y != 0) && gameObject.activeInHierarchy)
                    ToolController();
            };
            GameManager.Instance.InputHandler.onPointerDown += b => { isPlayerPlaying = false; };
            GameManager.Instance.InputHandler.onPointerUp += b =>
            {
                // The handlers stay subscribed, so they act only while this object is active.
                if (gameObject.activeInHierarchy)
                {
                    hitTimer = 0;
                    isPlayerPlaying = true;

                    GameLogic.LotionTool.gameObject.transform.localPosition = initialPos;
                }
            };
        }
        protected override void OnMiniGameStart() {
            base.OnMiniGameStart();
            // The object is reused when the level comes round again, so the last round's lotion,
            // splats and hand go and its flags start over.
            GameLogic.ResetAll();
            GameLogic.LotionTool.Initialize();
            lotioningCompleted = centerTaken = _firstApply = false;
            isGameStarted = true;
            Initialize();
            Debug.Log("ENTER STARTED: " + name);
        }
    }
}
