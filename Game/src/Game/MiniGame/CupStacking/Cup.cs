/*
 * Moves a cup into a stack and tracks how high the stack has grown. MoveToStack lowers the cup
 * with LowerCup, then tweens it and finishes with RaiseCup. RaiseCup picks the height from the
 * cup's own interior stack or from the shared FirstPosition on CupStackingMiniGame.Instance, and
 * may advance that value. AddToInteriorStack runs that sequence on another cup and slides it onto
 * this one, and only then records and reparents it, so later height math sees it. The material,
 * table-render and sway helpers change only how the cup looks.
 */
using System.Collections.Generic;
using DG.Tweening;
using TMPro;
using UnityEngine;

namespace Game.MiniGame.CupStacking
{
    /// <summary>
    /// Stackable cup holding the cups nested inside it in interiorStack. The stacking height is
    /// tracked in CupStackingMiniGame.Instance.FirstPosition.
    /// </summary>
    public class Cup : MonoBehaviour
    {
        public int Id { get; set; }
        public bool IsStacked { get; set; }

        public Vector3 InitialPosition { get; set; }

        /// <summary>
        /// One fifth of the x scale, so a cup scaled 1 gives 0.2; RaiseCup adds this to
        /// FirstPosition so the next cup sits that much higher.
        /// </summary>
        public float Radius { get { return transform.localScale.x / 5; } }

        public Material OriginalMaterial { get; set; }
        public Material OutlinedMaterial { get; set; }

        public MeshRenderer meshRenderer;

        public Collider cupCollider;

        /// <summary>
        /// Cups nested in this one, in the order they were added; the last entry is the one
        /// LowerCup and RaiseCup measure from. AddToInteriorStack adds entries after their slide
        /// completes.
        /// </summary>
        public List<Cup> interiorStack;

        public TextMeshPro text;

        public GameObject tableRender;
        public GameObject babyBedEffect;

        /// <summary>
        /// The cup this one was sent into; null while it stands free.
        /// </summary>
        public Cup targetedParent;

        /// <summary>
        /// Set while the cup jumps into another.
        /// </summary>
        public bool blockInteractions;

        /// <summary>
        /// One more than the cup it sits in.
        /// </summary>
        public int stackOrder;

        public bool IsCupBusy
        {
            get { return blockInteractions; }
        }

        /// <summary>
        /// Set to this cup when any RaiseCup branch finishes its tween, so it stays null until the
        /// first raise completes.
        /// </summary>
        public Cup LastAddedCup
        {
            get;
            private set;
        }

        /// <summary>
        /// Kept so KillMoveTween can stop the delayed move; the lower and raise tweens are not
        /// stored.
        /// </summary>
        private Tween _moveTween;
        private Sequence _animateSequence;

        /// <summary>
        /// Shared by MoveToStack, LowerCup and RaiseCup, and each overwrites it, so RaiseCup reads
        /// whatever the last lower or raise wrote.
        /// </summary>
        private Vector3 _finalLocalPosition;

        public void Initialize()
        {
        }

        public void SetText(string text)
        {
            this.text.text = text;
        }

        /// <summary>
        /// Takes the round's pair of materials and shows the plain one.
        /// </summary>
        public void ChangeMaterial(CupMaterial cupMaterial)
        {
            OriginalMaterial = cupMaterial.original;
            OutlinedMaterial = cupMaterial.outline;
            meshRenderer.material = OriginalMaterial;
        }

        public void SetTableRender()
        {
            tableRender.SetActive(true);
        }

        public void TurnOffBabyBedEffect()
        {
            babyBedEffect.SetActive(false);
        }

        /// <summary>
        /// Shows the cup plain: it is not the picked one.
        /// </summary>
        public void Open()
        {
            ToggleMaterial(false);
        }

        /// <summary>
        /// Outlines the picked cup, then runs onClosed.
        /// </summary>
        public void Close(TweenCallback onClosed = null)
        {
            ToggleMaterial(true);
            onClosed?.Invoke();
        }

        /// <summary>
        /// Drags the cup over the table to the point, at its own height.
        /// </summary>
        public void Move(Vector3 point)
        {
            transform.position = new Vector3(point.x, transform.position.y, point.z);
        }

        /// <summary>
        /// Moves cup to cup stack. Invoke completeAction (MoveToStack finished) callback function after moving calculates.
        /// </summary>
        public void MoveToStack(Vector3 finalLocalPosition, TweenCallback completeAction = null)
        {
            // LowerCup replaces _finalLocalPosition with the lowered point, so the 0.4 s move that
            // starts after a 0.2 s delay heads there rather than to the argument; RaiseCup runs
            // when that move completes.
            _finalLocalPosition = finalLocalPosition;
            LowerCup();
            _moveTween = transform.DOLocalMove(_finalLocalPosition, 0.4f).SetEase(Ease.OutSine).SetDelay(0.2f).OnComplete(() =>
            {
                RaiseCup(completeAction);
            });
        }

        public void RaiseCup(TweenCallback completeAction = null)
        {
            meshRenderer.material = OriginalMaterial;

            // Empty cup: it rises to 0.05 above the shared FirstPosition, then pushes
            // FirstPosition up by its Radius. With FirstPosition 1.0 and Radius 0.2, the cup ends
            // at y 1.05 and FirstPosition becomes 1.25.
            if (interiorStack.Count == 0)
            {
                _finalLocalPosition = new Vector3(_finalLocalPosition.x, CupStackingMiniGame.Instance.FirstPosition+0.05f, _finalLocalPosition.z);
                transform.DOLocalMove(_finalLocalPosition, 0.6f).SetEase(Ease.OutBack).OnComplete(() =>
               {
                   CupStackingMiniGame.Instance.FirstPosition = _finalLocalPosition.y + Radius;

                   LastAddedCup = this;

                   completeAction?.Invoke();
               });
            }
            else
            {
                var lastCup = interiorStack[interiorStack.Count - 1];
                float topPosition = lastCup.transform.localPosition.y + CupStackingMiniGame.Instance.VerticalOffset;
                // Filled cup at or below 6: it moves to the top interior cup's y plus
                // VerticalOffset, and FirstPosition is left as it is.
                if (topPosition <= 6)
                {
                    _finalLocalPosition = new Vector3(_finalLocalPosition.x, topPosition, _finalLocalPosition.z);
                    transform.DOLocalMove(_finalLocalPosition, 0.6f).SetEase(Ease.OutBack).OnComplete(() =>
                    {
                        LastAddedCup = this;

                        completeAction?.Invoke();

                    });
                }
                else
                {
                    // Above 6, the cup keeps the y LowerCup already wrote into
                    // _finalLocalPosition, and FirstPosition moves to that y plus Radius.
                    _finalLocalPosition = new Vector3(_finalLocalPosition.x, _finalLocalPosition.y, _finalLocalPosition.z);
                    transform.DOLocalMove(_finalLocalPosition, 0.6f).SetEase(Ease.OutBack).OnComplete(() =>
                    {
                        CupStackingMiniGame.Instance.FirstPosition = _finalLocalPosition.y + Radius;

                        LastAddedCup = this;

                        completeAction?.Invoke();
                    });
                }
            }
        }

        public void KillMoveTween()
        {
            // Killing the move tween does not fire its OnComplete, so RaiseCup and the caller's
            // completeAction never run; a tween that has finished or been killed is skipped.
            if (_moveTween != null && _moveTween.active)
                _moveTween.Kill();
        }

        public void LowerCup()
        {
            // An empty cup drops to the shared LowerFirstPosition over 0.3 s; a filled cup goes to
            // the top interior cup's y plus VerticalOffset in 0.1 s. In both cases x and z stay
            // where the cup is.
            if (interiorStack.Count == 0)
            {
                _finalLocalPosition = new Vector3(transform.localPosition.x, CupStackingMiniGame.Instance.LowerFirstPosition, transform.localPosition.z);
                transform.DOLocalMove(_finalLocalPosition, 0.30f).SetEase(Ease.OutCubic);
            }
            else
            {
                var lastCup = interiorStack[interiorStack.Count - 1];
                float topPosition = lastCup.transform.localPosition.y + CupStackingMiniGame.Instance.VerticalOffset;
                _finalLocalPosition = new Vector3(transform.localPosition.x, topPosition, transform.localPosition.z);
                transform.DOLocalMove(_finalLocalPosition, 0.10f).SetEase(Ease.OutCubic);
            }
        }

        public void AddToInteriorStack(Cup cup, TweenCallback completeAction = null)
        {
            // Passing the cup's own position makes it lower and rise in place before it slides.
            // The slide target is this cup's local position read in the moving cup's parent space,
            // so the two are expected to share a parent.
            cup.MoveToStack(cup.transform.localPosition, () =>
            {
                cup.transform.DOLocalMove(transform.localPosition, 0.30f).SetEase(Ease.OutCubic).OnComplete(() =>
                {
                    // Recording and reparenting wait for the slide, so heights computed before
                    // then ignore this cup; assigning parent keeps the cup's world position.
                    interiorStack.Add(cup);
                    cup.transform.parent = transform;

                    completeAction?.Invoke();

                });
            });
        }

        public void Animate(float startDelay)
        {
            // The sway is built around the position at call time: 0.07 left, then 0.07 right, 0.6
            // s each, looping back and forth forever after startDelay.
            var localPosition = transform.localPosition;
            _animateSequence = DOTween.Sequence();
            _animateSequence.SetDelay(startDelay);
            _animateSequence.Append(transform.DOLocalMove(localPosition + new Vector3(-0.07f, 0, 0), 0.6f).SetEase(Ease.OutBack));
            _animateSequence.Append(transform.DOLocalMove(localPosition + new Vector3(0.07f, 0, 0), 0.6f).SetEase(Ease.OutBack));

            _animateSequence.SetLoops(-1, LoopType.Yoyo);
            _animateSequence.SetEase(Ease.Linear);
        }

        public void ToggleMaterial(bool isOutlined)
        {
            if (isOutlined)
                meshRenderer.material = OutlinedMaterial;
            else
                meshRenderer.material = OriginalMaterial;

            // Nested cups take this cup's materials, not their own, so the whole stack is outlined
            // or plain together.
            var list = interiorStack;
            if (list.Count > 0)
            {
                foreach (var cup in list)
                {
                    cup.meshRenderer.material = isOutlined ? OutlinedMaterial : OriginalMaterial;
                }
            }
        }
    }
}
