/*
 * Wires a skip button to the pop-it mini game. The listener is added in Awake and removed in
 * OnDestroy. OnStartMiniGame keeps the started game so a skip click can end it, and start, finish
 * and skip each call UIEnabler.
 */
using DG.Tweening;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

namespace _FidgetPopItMiniGame.Scripts.UI
{
    public class FidgetPopItUI : BaseMiniGameUI
    {
        [Header("UI / MainPanel")]
        public Button skipButton;

        private FidgetPopItMiniGame _miniGame;
        
        private void Awake()
        {
            skipButton.onClick.AddListener(SkipButtonClicked);
        }

        private void OnDestroy()
        {
            skipButton.onClick.RemoveListener(SkipButtonClicked);
        }

        protected override void OnStartMiniGame(BaseMiniGame miniGame)
        {
            // The explicit cast throws if a different mini game type is passed in.
            _miniGame = (FidgetPopItMiniGame) miniGame;
            UpdateMainPanel();
            UIEnabler();
            
        }

        protected override void OnFinishGame(BaseMiniGame miniGame)
        {
            UIEnabler();
        }

        private void SkipButtonClicked()
        {
            UIEnabler();
            _miniGame.SkipMiniGame();
        }
    }
}
