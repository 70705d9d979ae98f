/*
 * Animates one half of a pair with DOTween and switches its collider and physics on and off around
 * those moves. The field _moveSequence holds the current animation, and Pick, PutToMerger, Disable
 * and StartFloatingAnimation stop it before building their own. Init must run before any move,
 * because the move callbacks use the collider, rigidbody and renderer it stores. Picking lifts the
 * half and releasing drops it back through MoveToPoint, which turns collision and physics back on
 * when it lands. PutToMerger shrinks the half onto the merge place and raises OnPlaced, while
 * Disable shrinks it to nothing, deactivates it and raises OnDisabled.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Game.MiniGame.HalfMatching
{
    public class HalfObject : MonoBehaviour
    {
        public enum ObjectType
        {
            Mover,
            Picker
        }

        public ObjectType objectType;
        public bool isMovable;
        public float maxJumpRadius;
        public float maxDuration;
        /// <summary>
        /// The spawn point of the movable area this half goes back to.
        /// </summary>
        public int nodePath;

        /// <summary>
        /// Both halves of a pair get the same Id from PairObjects.Init, and the merge place takes a
        /// second half only when its Id matches the first.
        /// </summary>
        public int Id { get; private set; }
        /// <summary>
        /// PutToMerger sets this to true and MoveToPoint (so also Release) sets it to false; the
        /// pair reads it to tell when both halves are down.
        /// </summary>
        public bool IsPlaced { get; private set; }

        private Collider _collider;
        private Rigidbody _rigidbody;
        private Sequence _moveSequence;
        private MeshRenderer _meshRenderer;
        public event Action OnPlaced;
        public event Action OnDisabled;
        
        /// <summary>
        /// The collider and rigidbody come from the caller, but the renderer is looked up on this
        /// same object.
        /// </summary>
        public void Init(
            int id, 
            Collider objectCollider, 
            Rigidbody objectRigidbody
            )
        {
            Id = id;

            _collider = objectCollider;
            _rigidbody = objectRigidbody;
            _meshRenderer = GetComponent<MeshRenderer>();
        }

        /// <summary>
        /// Belirtilen konuma hareket ettirir (DOTween ile)
        /// </summary>
        public void MoveToPoint(Vector3 position)
        {
            // A half moved off the merge place no longer counts as put there.
            IsPlaced = false;
            _moveSequence = DOTween.Sequence();

            // Join starts the rotation at the same moment as the move, so both finish together
            // after 0.2 s.
            _moveSequence.Append(transform.DOMove(position, 0.2f));
            _moveSequence.Join(transform.DORotateQuaternion(Quaternion.identity, 0.2f));
            _moveSequence.OnComplete(() =>
            {
                _collider.enabled = true;
                // The mask holds only the "Lock" layer's bit, so the collider ignores contacts
                // with that layer; if "Lock" were layer 8, the mask would be 1 << 8 = 256.
                _collider.excludeLayers = 1 << LayerMask.NameToLayer("Lock");
                    
                // Physics takes over only after the tween has finished moving the half.
                _rigidbody.isKinematic = false;
            });
                
            _moveSequence.Play();
        }
        
        /// <summary>
        /// Elimize alınan objenin havaya kalkması için
        /// </summary>
        public void Pick()
        {
            _moveSequence?.Kill();

            _moveSequence = DOTween.Sequence();
            // The half rises 1.5 units in 0.1 s, and Release later lowers it by the same 1.5
            // units; a half at y 0.1 goes to 1.6 and back to 0.1 if it was not moved vertically
            // while held.
            _moveSequence.Append(transform.DOMove(transform.position + (Vector3.up * 1.5f), 0.1f));
            _moveSequence.SetEase(Ease.OutFlash);

            _moveSequence?.Play();
        }

        /// <summary>
        /// Elimize aldıktan sonra geri bıraktığımızda yere inmesi için
        /// </summary>
        public void Release()
        {
            MoveToPoint(transform.position - (Vector3.up * 1.5f));
        }

        /// <summary>
        /// Merger'a yerleştir
        /// </summary>
        public void PutToMerger(Vector3 mergerPosition, bool isFirst)
        {
            // This is set before OnPlaced is raised, so the pair's check already counts this half
            // as placed.
            IsPlaced = true;
            
            _moveSequence?.Kill();
            _moveSequence = DOTween.Sequence();

            _moveSequence?.Append(transform.DOMove(mergerPosition, 0.2f));
            _moveSequence?.Join(transform.DORotateQuaternion(Quaternion.Euler(new Vector3(-10f, 0f, 0f)), 0.2f));
            // The layer changes to "Default" only when the 0.2 s shrink to 0.3 scale ends.
            _moveSequence?.Join(transform.DOScale(Vector3.one * 0.3f, 0.2f).OnComplete(() =>
            {
                gameObject.layer = LayerMask.NameToLayer("Default");
            }));

            // These Joins share the same start as the first move, so the drop to y 0.1 and the
            // 180° turn run for 0.5 s, longer than the 0.2 s steps.
            _moveSequence?.Join(transform.DOMoveY(0.1f, 0.5f));
            _moveSequence?.Join(transform.DORotateQuaternion(Quaternion.Euler(new Vector3(0f, 180f, 0f)), 0.5f));

            // Only the first half on the place waits 1 s after the 0.5 s moves and then sets the
            // shader's _SliceRate to 1.1.
            if (isFirst)
            {
                _moveSequence?.AppendInterval(1f);
                _moveSequence?.AppendCallback(() => _meshRenderer.material.SetFloat("_SliceRate", 1.1f));
            }
            
            _moveSequence?.Play();

            // Raised last, so a listener that disables the pair replaces this move.
            OnPlaced?.Invoke();
        }

        /// <summary>
        /// Disable olunca objeyi tamamen devre dışı bırak
        /// </summary>
        public void Disable()
        {
            // The collider goes off at once, so the half stops colliding during the 1.5 s shrink.
            _collider.enabled = false;

            _moveSequence?.Kill();
            _moveSequence = DOTween.Sequence();

            _moveSequence?.Append(transform.DOScale(Vector3.zero, 1.5f));
            _moveSequence?.OnComplete(() =>
            {
                // The object is deactivated before the event is raised, so the pair's handler
                // already sees this half as inactive.
                gameObject.SetActive(false);
                
                OnDisabled?.Invoke();
            });

            _moveSequence?.Play();
        }

        private void OnDestroy()
        {
            // Stopping the tween here keeps it from driving a destroyed transform.
            _moveSequence?.Kill();
        }

        /// <summary>
        /// Bobs up and down where it lies until it is moved again.
        /// </summary>
        public void StartFloatingAnimation()
        {
            _moveSequence?.Kill();
            _moveSequence = DOTween.Sequence();

            // The tween runs from the current height; a half at y 0.1 bobs between 0.1 and 0.2
            // every 0.5 s. Loops set to -1 repeat until another method stops the sequence.
            _moveSequence.Append(transform.DOMoveY(transform.position.y + 0.1f, 0.5f).SetEase(Ease.InOutSine));
            _moveSequence.SetLoops(-1, LoopType.Yoyo);

            _moveSequence.Play();
        }

        public void ChangeMaterial(Material material)
        {
            _meshRenderer.sharedMaterial = material;
        }
    }
}
