using System;
using MoreMountains.NiceVibrations;
using UnityEngine;

namespace Game.MiniGame.HalfMatching
{
    public class MergePlace : MonoBehaviour
    {
        private HalfObject _firstHalfObject;
        
        public event Action<HapticTypes> OnVibrationRequested;
        public event Action<int, bool> OnGainGamePointsRequested;

        /// <summary>
        /// Merge'e yerleştirdiğimiz objeleri kontrol et
        /// </summary>
        public void CheckAndPutHalfObject(HalfObject halfObject)
        {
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

        /// <summary>
        /// Merge'den objeyi al
        /// </summary>
        public void CheckAndRemoveHalfObject(HalfObject halfObject)
        {
            if (_firstHalfObject == null) return;
            
            // Moving to its own position replays the waiting half's landing callback, which turns
            // its collider and physics back on.
            if (halfObject.Id == _firstHalfObject.Id)
                _firstHalfObject.MoveToPoint(_firstHalfObject.transform.position);
        }
    }
}
