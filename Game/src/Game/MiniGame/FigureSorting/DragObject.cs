/*
 * Lets the player drag a figure up and down along one of a row of sticks, within limits sent by
 * FigureSortingMiniGame. A press records the stick and the start point, and a release tweens the
 * figure back and scores it in CheckStick. On the game's second-tap event, DropIt may send a held
 * figure through a bounce sequence in CheckStickFromOther, which ends in the same scoring and
 * locks the figure. The _isTapped, _isAnyTapped, _isMoving and canMove flags decide which input is
 * accepted.
 */
using DG.Tweening;
using MoreMountains.NiceVibrations;
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.MiniGame.FigureSorting
{
    public class DragObject : MonoBehaviour
    {
        private Vector3 _mouseOffset;

        private float _zCoord;

        private int _stickCount = 6;

        /// <summary>
        /// Stick i sits at local x -2.7 + 1.1 * i, so stick 0 is at -2.7 and stick 5 at 2.8.
        /// </summary>
        private float _stickFirstX = -2.7f;

        private float _stickDistance = 1.1f;

        private int _movingStick;

        private Vector3 _oldPosition;

        private bool _isMoving = false;

        private float _yUpLimit;

        private float _yDownLimit;

        /// <summary>
        /// Per-stick y bounds from the game. A figure on stick i stays between entries i+1 and i,
        /// so the list needs an entry at index i+1.
        /// </summary>
        private List<float> _yMoveLimits;

        private bool _isTapped = false;

        /// <summary>
        /// Set by the game's OnCubeTapped event and cleared by OnSecondTapFinished; presses are
        /// ignored in between.
        /// </summary>
        private bool _isAnyTapped = false;

        private Vector3 _lastMousePosition;

        [HideInInspector]
        public int correctHeight = 0;

        [HideInInspector]
        public int currentHeight = 0;

        [HideInInspector]
        public int type = 0;

        [HideInInspector]
        public bool canMove = true;

        [HideInInspector]
        public int currentStick = 0;


        private void Start()
        {
            // Handlers are added in Start and removed in OnDestroy, so events raised before Start
            // are not received.
            FigureSortingMiniGame.Instance.OnSendYLimits += SetYLimits;
            FigureSortingMiniGame.Instance.OnCubeTapped += AnyTapped;
            FigureSortingMiniGame.Instance.OnSecondTapFinished += NoneTapped;
            FigureSortingMiniGame.Instance.OnSecondTap += DropIt;
        }

        private void OnDestroy()
        {
            FigureSortingMiniGame.Instance.OnSendYLimits -= SetYLimits;
            FigureSortingMiniGame.Instance.OnCubeTapped -= AnyTapped;
            FigureSortingMiniGame.Instance.OnSecondTapFinished -= NoneTapped;
            FigureSortingMiniGame.Instance.OnSecondTap -= DropIt;
        }
        private Vector3 GetMouseWorldPos()
        {
            // Pixel coordinates (x, y)
            Vector3 mousePoint = Input.mousePosition;

            // z coordinate of game object on screen
            mousePoint.z = _zCoord;

            // Convert it to world points
            return Camera.main.ScreenToWorldPoint(mousePoint);
        }

        private void OnMouseDown()
        {
            if (_isTapped || _isAnyTapped || !canMove)
                return;

            AudioManager.Instance.PlayAudio(Audios.MINIGAME_SELECT_3D);

            _lastMousePosition = Input.mousePosition;

            // currentStick becomes -1 while the figure is held, which lets DropIt treat it as in
            // hand; the stick is restored on release or on a drop.
            _movingStick = currentStick;
            _oldPosition = transform.localPosition;
            currentStick = -1;

            // The figure's screen depth, so GetMouseWorldPos maps the pointer onto the figure's
            // plane.
            _zCoord = Camera.main.WorldToScreenPoint(transform.position).z;

            // Store offset = gameobject world pos - mouse world pos
            _mouseOffset = transform.position - GetMouseWorldPos();

            _yUpLimit = -1;

            _yDownLimit = 10;

            _isTapped = true;

            EventManager.instance.TriggerEvent(Events.MINIGAME_SELECT_3D, gameObject);
        }

        private void OnMouseDrag()
        {
            if (_isMoving || !canMove)
                return;

            // A drag that arrives without a press starts the press here and moves nothing this
            // frame.
            if(!_isTapped)
            {
                OnMouseDown();
                return;
            }

            // Both axes feed the vertical move: each pixel of x or y travel adds 0.13 units, so a
            // 10-pixel upward drag raises the figure by 1.3.
            Vector3 mouseVector = (Input.mousePosition - _lastMousePosition) * 1.3f;

            Vector3 localPos = transform.localPosition;
            float localX = (_stickFirstX + _stickDistance * _movingStick);

            // For stick i, entry i+1 is the floor and entry i is the ceiling.
            _yUpLimit = _yMoveLimits[_movingStick + 1];
            _yDownLimit = _yMoveLimits[_movingStick];

            DoLocalY(localPos.y + (mouseVector.y + mouseVector.x) * 0.1f); 

            // These checks read the position before the 0.1 s tween above has moved it, and each
            // correction starts another short tween.
            if (transform.localPosition.y < _yUpLimit)
                DoLocalY(_yUpLimit);

            if (transform.localPosition.y > _yDownLimit)
                DoLocalY(_yDownLimit);
            // x snaps to the stick the figure was picked from and z snaps to 0, whatever the
            // pointer did sideways.
            transform.localPosition = new Vector3(localX, transform.localPosition.y, 0);


            _lastMousePosition = Input.mousePosition;


        }

        private void OnMouseUp()
        {
            if (_isMoving || !_isTapped || !canMove)
                return;

            
            _isTapped = false;
            currentStick = _movingStick;

            EventManager.instance.TriggerEvent(Events.MINIGAME_DESELECT_3D, gameObject);

            // A release always sends the figure back to where it was pressed, on the stick it was
            // pressed on. CheckStick runs when that tween finishes.
            NewPosition(_oldPosition);
        }

        private void CheckStick()
        {

            EventManager.instance.TriggerEvent(Events.MINIGAME_COMPLETED_STICK_3D, gameObject);

            // Scoring compares type with correctHeight; currentHeight records the type whatever
            // the outcome.
            currentHeight = type;


            if (type == correctHeight)
            {
                Debug.Log("Good!");
                AudioManager.Instance.PlayAudio(Audios.MINIGAME_SUCCESS_3D);
                MMVibrationManager.Haptic(HapticTypes.HeavyImpact);


            }
            else
            {
                AudioManager.Instance.PlayAudio(Audios.MINIGAME_ADD_3D);
                MMVibrationManager.Haptic(HapticTypes.Selection);
                Debug.Log("Bad, correct height is: " + correctHeight + " but you put: " + type);
            }
        }


        private void NewPosition(Vector3 newPos)
        {
            // _isMoving blocks dragging and releasing until GoPosition's tween completes and
            // CheckStick has run.
            _isMoving = true;
            GoPosition(newPos);
        }

        private void GoPosition(Vector3 newPos)
        {
            gameObject.transform.DOLocalMove(newPos, 0.3f).SetEase(Ease.OutBack).OnComplete(() =>
            {

                CheckStick();

                _isMoving = false;

            });
        }

        private void DoLocalY(float newY)
        {
            // Tweens only y, from its current value to newY over 0.1 s, and leaves x and z to
            // other code.
            LeanTween.value(transform.gameObject, transform.localPosition.y, newY, 0.1f).setOnUpdate((float val) =>
            {
                Vector3 pos = transform.localPosition;
                pos.y = val;
                transform.localPosition = pos;
            });
        }

        private int newStickFinder()
        {
            // Inverse of the stick x formula, truncated toward zero: x 1.0 gives (1.0 + 2.7) / 1.1
            // ≈ 3.36, which is stick 3.
            return (int)((transform.localPosition.x) / _stickDistance - (_stickFirstX / _stickDistance));
        }

        private void Offset()
        {
            // Mirrors the index across the row: with 6 sticks, 0 becomes 5, 1 becomes 4 and 2
            // becomes 3.
            _movingStick = _stickCount - _movingStick - 1;
        }

        private void SetYLimits(List<float> yLimits)
        {
            _yMoveLimits = yLimits;
        }

        private void AnyTapped(int dummy)
        {
            _isAnyTapped = true;
        }
        private void NoneTapped()
        {
            _isAnyTapped = false;
        }

        private void DropIt(int otherStick)
        {
            // Each subscribed figure raises this event on every second tap, whether it is held or
            // not.
            EventManager.instance.TriggerEvent(Events.MINIGAME_STICK_DONE, gameObject);
            // A figure in hand has currentStick -1, which differs from _movingStick. It is dropped
            // unless it is on otherStick, and is then locked.
            if (_movingStick != currentStick)
            {
                if (_movingStick != otherStick)
                {
                    CheckStickFromOther(_movingStick);
                    canMove = false;
                }
            }
        }


        private void CheckStickFromOther(int otherStick)
        {
            _oldPosition = transform.localPosition;
            _isTapped = false;
            // Setting currentStick equal to _movingStick makes the DropIt call below only raise
            // its event, without dropping again.
            currentStick = otherStick;

            int newStick = currentStick;

            // The type picks the height the figure first falls to; types other than 1, 2 and 3
            // keep 10.
            float localY = 10;

            switch (type)
            {
                case 1:
                    localY = 1.8f;
                    break;
                case 2:
                    {
                        // Type 2 example on stick 1 with entries -3 and -2: the gap -2 - (-3) = 1
                        // is under 2, so the value is -3 + (1 - 3 + 2) - 0.7 = -3.7, which is kept
                        // because it is not below -8.3.
                        if (_yMoveLimits[newStick + 1] < -8.3f)
                        {
                            localY = 5;

                        }
                        else if (_yMoveLimits[newStick + 1] - _yMoveLimits[newStick] < 2f)
                        {
                            switch (currentStick)
                            {
                                case 0:
                                    localY = _yMoveLimits[newStick + 1] - 0.7f;
                                    break;
                                case 1:
                                    {
                                        float localValue = _yMoveLimits[newStick] + (1f + _yMoveLimits[newStick] - _yMoveLimits[newStick + 1]) - 0.7f;
                                        if (localValue < -8.3f)
                                        {
                                            localValue = _yMoveLimits[newStick + 1] - 0.7f;
                                        }
                                        localY = localValue;
                                        break;
                                    }

                                default:
                                    localY = _yMoveLimits[newStick + 1] - 0.7f;
                                    break;
                            }
                        }
                        else if (_yMoveLimits[newStick + 1] < -6)
                        {
                            localY = (_yMoveLimits[newStick + 1] - _yMoveLimits[newStick]) - 0.1f;
                        }
                        else
                        {
                            localY = _yMoveLimits[newStick + 1] - 0.7f;
                        }
                        break;
                    }
                case 3:
                    {
                        // Type 3 example with entry 3 at i and entry 2 at i+1: 2 is under 4.5, so
                        // y = 2 - 1.3 + (1.8 - (2 - 3)) = 3.5. An entry of 5 at i+1 would give
                        // 3.7.
                        if (_yMoveLimits[newStick + 1] < 4.5f)
                        {
                            localY = _yMoveLimits[newStick + 1] - 1.3f +
                                (1.8f - (_yMoveLimits[newStick + 1] - _yMoveLimits[newStick]));

                        }
                        else
                        {
                            localY = _yMoveLimits[newStick + 1] - 1.3f;
                        }
                        break;
                    }
            }

            DropIt(newStick);

            EventManager.instance.TriggerEvent(Events.MINIGAME_DROP_3D_OTHER, gameObject);

            // True when the stick's floor entry is above 8.
            EventManager.instance.TriggerEvent<bool>(Events.SHIFT_3D_LIGHT_TEST, _yMoveLimits[newStick + 1] > 8);

            // The drop runs in 0.2 s steps: fall to localY, settle 0.7 under the floor entry,
            // bounce 0.35 up and back down. It then locks the figure and tweens 0.35 up again
            // through NewPosition, whose completion scores it in CheckStick.
            transform.DOLocalMove(new Vector3(transform.localPosition.x, localY, 0), 0.2f).SetEase(Ease.InCubic).OnComplete(() =>
            {
                AudioManager.Instance.PlayAudio(Audios.MINIGAME_DESELECT_3D);
                MMVibrationManager.Haptic(HapticTypes.LightImpact);

                transform.DOLocalMove(new Vector3(transform.localPosition.x, _yMoveLimits[newStick + 1] - 0.7f, 0), 0.2f).SetEase(Ease.OutCubic).OnComplete(() =>
                {
                    AudioManager.Instance.PlayAudio(Audios.MINIGAME_DROP_3D);
                    MMVibrationManager.Haptic(HapticTypes.Failure);
                    transform.DOLocalMove(new Vector3(transform.localPosition.x, _yMoveLimits[newStick + 1] - 0.7f + 0.35f, 0), 0.2f).SetEase(Ease.OutCubic).OnComplete(() =>
                    {
                        transform.DOLocalMove(new Vector3(transform.localPosition.x, _yMoveLimits[newStick + 1] - 0.7f, 0), 0.2f).SetEase(Ease.OutCubic).OnComplete(() =>
                        {
                            canMove = false;
                            EventManager.instance.TriggerEvent(Events.MINIGAME_DERESERVE_3D, false);
                            NewPosition(
                                new Vector3(
                                    transform.localPosition.x,
                                    _yMoveLimits[newStick + 1] - 0.7f + 0.35f, transform.localPosition.z));

                        });

                    });
                });
            });
        }
    }
}
