/*
 * Moves a slider up while the minigame's button is held and down otherwise, clamped between -1.5
 * and 1.5, and sorts its height into four stacked zones. Zone sizes are percentages that both
 * scale the four area bars and set the zone thresholds. OnChangedZone fires only when the zone
 * differs from the last one. Initialize subscribes to the minigame's button events, so each call
 * needs a matching Deactivate with the same minigame.
 */
using System;
using DG.Tweening;
using UnityEngine;
using UnityEngine.UI;
using Random = System.Random;

namespace Game.MiniGame.CradleRocking
{
    public class RockingZones: MonoBehaviour
    {
        /// <summary>
        /// Listed in threshold order, starting from the top of the slider.
        /// </summary>
        public enum State
        {
            WhiteZone,
            YellowZone,
            GreenZone,
            RedZone
        }

        [Header("Component")]
        public Transform sliderTransform;
        public Transform whiteArea;
        public Transform yellowArea;
        public Transform greenArea;
        public Transform redArea;
        
        [Header("Config")]
        public float changeSpeed;
        public float whiteZonePercent;
        public float yellowZonePercent;
        public float greenZonePercent;
        public float redZonePercent;

        [Header("Realtime")]
        public State sliderState;
        
        /// <summary>
        /// Starts as the serialized state, so no event fires until the slider reaches a different
        /// zone.
        /// </summary>
        private State _lastState;
        private bool _isHolding;
        /// <summary>
        /// Half of the slider's travel, so the full range is 3 units.
        /// </summary>
        private const float MinSliderPosition = 1.5f;

        public event Action<State> OnChangedZone;

        private void Awake()
        {
            _lastState = sliderState;
        }

        public void Initialize(CradleRockingMiniGame miniGame)
        {
            // Config values replace the inspector ones only when random is off; otherwise the
            // serialized percentages stay.
            if (!miniGame.MiniGameConfig.RockingGetRandom)
            {
                whiteZonePercent = miniGame.MiniGameConfig.RockingWhiteZone;
                yellowZonePercent = miniGame.MiniGameConfig.RockingYellowZone;
                greenZonePercent = miniGame.MiniGameConfig.RockingGreenZone;
                redZonePercent = miniGame.MiniGameConfig.RockingRedZone;
            }

            // Each bar's height is its share of the whole, e.g. 25 percent scales to 0.25.
            whiteArea.localScale = new Vector3(1, whiteZonePercent / 100f, 1);
            yellowArea.localScale = new Vector3(1, yellowZonePercent / 100f, 1);
            greenArea.localScale = new Vector3(1, greenZonePercent / 100f, 1);
            redArea.localScale = new Vector3(1, redZonePercent / 100f, 1);
            
            miniGame.OnHoldingButton += MiniGame_OnHoldingButton;
            miniGame.OnReleasedButton += MiniGame_OnReleasedButton;
            // The slider starts let go at the bottom, also when the last round ended with it held.
            _isHolding = false;
            SetSliderValue(-MinSliderPosition);
        }

        public void Deactivate(CradleRockingMiniGame miniGame)
        {
            miniGame.OnHoldingButton -= MiniGame_OnHoldingButton;
            miniGame.OnReleasedButton -= MiniGame_OnReleasedButton;
        }

        private void MiniGame_OnHoldingButton()
        {
            _isHolding = true;
        }

        private void MiniGame_OnReleasedButton()
        {
            _isHolding = false;
        }
        
        private void Update()
        {
            if (_isHolding)
            {
                IncreaseSlider();
            }
            else
            {
                DecreaseSlider();
            }
        }

        private void IncreaseSlider()
        {
            // Moves changeSpeed units per second; at speed 3 the full 3-unit range takes one
            // second.
            SetSliderValue(Mathf.Clamp(sliderTransform.localPosition.y + (changeSpeed * Time.deltaTime),
                -MinSliderPosition, MinSliderPosition));
        }

        private void DecreaseSlider()
        {
            SetSliderValue(Mathf.Clamp(sliderTransform.localPosition.y - (changeSpeed * Time.deltaTime),
                -MinSliderPosition, MinSliderPosition));
        }

        private void SetSliderValue(float value)
        {
            // Moved each frame by changeSpeed per second (a tween started each frame was killed by the
            // next frame's before it ever moved), then the zone under it is checked.
            var position = sliderTransform.localPosition;
            sliderTransform.localPosition = new Vector3(position.x, value, position.z);
            CheckSliderState(CalculateSliderPercentage());
        }

        private void CheckSliderState(float percentage)
        {
            State newState;
            // Thresholds are cumulative; with white 20, yellow 30, green 30, a 50 percent slider
            // is yellow and 85 is red.
            if (percentage <= whiteZonePercent)
            {
                newState = State.WhiteZone;
            }
            else if (percentage <= whiteZonePercent + yellowZonePercent)
            {
                newState = State.YellowZone;
            }
            else if (percentage <= whiteZonePercent + yellowZonePercent + greenZonePercent)
            {
                newState = State.GreenZone;
            }
            else
            {
                newState = State.RedZone;
            }
            
            if (_lastState != newState)
            {
                sliderState = newState;
                _lastState = sliderState;
                OnChangedZone?.Invoke(sliderState);
            }
        }

        public float CalculateSliderPercentage()
        {
            // Counts from the top: y 1.5 gives 0, y 0 gives 50, and the bottom start of -1.5 gives
            // 100, so holding moves toward white.
            return Math.Abs((sliderTransform.localPosition.y - MinSliderPosition) / (2 * MinSliderPosition)) * 100f;
        }
    }
} 
