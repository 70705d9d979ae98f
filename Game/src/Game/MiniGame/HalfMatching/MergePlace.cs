using System;
using MoreMountains.NiceVibrations;
using UnityEngine;

namespace Game.MiniGame.HalfMatching
{
    public class MergePlace : MonoBehaviour
    {
        /// <summary>
        /// Marks the place while a half is carried over the movable area.
        /// </summary>
        public GameObject firstTarget;
        /// <summary>
        /// Where a half held over the place waits to be put on it.
        /// </summary>
        public GameObject closeTarget;
        /// <summary>
        /// Set while the held half is over the place.
        /// </summary>
        public bool targetClosed;
        public bool lastPiece;

        private HalfObject _firstHalfObject;
        
        public event Action<HapticTypes> OnVibrationRequested;
        public event Action<int, bool> OnGainGamePointsRequested;

        /// <summary>
        /// Merge'e yerleştirdiğimiz objeleri kontrol et
        /// </summary>
        public void CheckAndPutHalfObject(HalfObject halfObject)
        {
            // The half held over the place is let go on it, so none is held there any more.
            targetClosed = false;

            // When the spot is empty, any half is accepted and scores 10. The false flag marks it
            // as the first of the pair.
            if (_firstHalfObject == null)
            {
                _firstHalfObject = halfObject;
                halfObject.PutToMerger(transform.position, true);
                
                OnGainGamePointsRequested?.Invoke(10, false);
            }
            else
            {
                // A half with another Id is ignored: nothing moves and no points are given.
                if (halfObject.Id != _firstHalfObject.Id) return;
                
                halfObject.PutToMerger(transform.position, false);
                _firstHalfObject = null;
                
                OnGainGamePointsRequested?.Invoke(10, true);
            }
        }

        public bool IsPairObjects()
        {
            return targetClosed;
        }

        public void VisibleTargets()
        {
            firstTarget.SetActive(true);
            targetClosed = false;
        }

        public void HideTargets()
        {
            firstTarget.SetActive(false);
            targetClosed = false;
        }

        /// <summary>
        /// Merge'den objeyi al
        /// </summary>
        public void CheckAndRemoveHalfObject(HalfObject halfObject)
        {
            if (_firstHalfObject == null) return;
            
            // Moving to its own position replays the waiting half's landing callback, which turns
            // its collider and physics back on. The place is empty again.
            if (halfObject.Id == _firstHalfObject.Id)
            {
                _firstHalfObject.MoveToPoint(_firstHalfObject.transform.position);
                _firstHalfObject = null;
            }
        }
    }
}
