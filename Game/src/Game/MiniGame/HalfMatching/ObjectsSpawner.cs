using System;
using System.Collections.Generic;
using UnityEngine;

namespace Game.MiniGame.HalfMatching
{
    public class ObjectsSpawner : MonoBehaviour
    {
        [Header("* Spawn Point")]
        public MovableArea movableArea;
        public Material objectsMaterial;

        [Header("* Pair List")]
        public PairObjectsDictionary pairObjectsDictionary;
        public List<PairObjects> PairObjectsList { get; private set; }

        public HalfObject[] HalfObjects { get; private set; }
        public Action OnDisabled;
        /// <summary>
        /// Set once the player has picked a half.
        /// </summary>
        public bool firstMovement;
        
        private List<int> _availableObjectIds;

        /// <summary>
        /// Oda boyunca rastgele spawn edilen objeler
        /// </summary>
        public void SpawnObjects(int count)
        {
            // The list is refilled when it is missing or used up, so pairs repeat only after every
            // one has been spawned once.
            if (_availableObjectIds is not { Count: > 0 })
                ResetAvailableObjectList();

            // Eğer spawn edilecek obje sayısı, eldeki liste sayısından fazlaysa
            if (count > _availableObjectIds.Count)
                count = _availableObjectIds.Count;

            // Elimizdeki objelere rastgele bir konum değeri verip üzerinde gezdiriyoruz
            for (var i = 0; i < count; i++)
            {
                // The int overload excludes the upper bound, so the index always falls inside the
                // list.
                int randomIndex = UnityEngine.Random.Range(0, _availableObjectIds.Count);
                PairObjects pairObject = PairObjectsList[_availableObjectIds[randomIndex]];
                
                // Rastgele bir konum alıyoruz
                Vector3 position;
                position.x = UnityEngine.Random.Range(movableArea.MoveAreaBounds().min.x, movableArea.MoveAreaBounds().max.x);
                position.z = UnityEngine.Random.Range(movableArea.MoveAreaBounds().min.z, movableArea.MoveAreaBounds().max.z);
                position.y = 0.1f;
                
                pairObject.transform.position = position;
                
                // Ids come from the loop index, so they restart at 0 on each call and are unique
                // only within one call.
                pairObject.Init(i, objectsMaterial, movableArea.MoveAreaBounds());
                pairObject.OnDisabled -= PairObjects_OnDisabled;
                pairObject.OnDisabled += PairObjects_OnDisabled;
                
                // Removing the index stops a pair from being spawned twice before the next refill.
                _availableObjectIds.RemoveAt(randomIndex);
            }
        }

        /// <summary>
        /// SpawnObjects fonksiyonunu çağırdığımız zaman
        /// eldeki listemiz boş ise bu fonksiyon tekrar doldurur yukarıca için de kontrol yapılır
        /// </summary>
        private void ResetAvailableObjectList()
        {
            PairObjectsList = pairObjectsDictionary.GetAllFrom();

            _availableObjectIds = new List<int>();
            for (var i = 0; i < pairObjectsDictionary.Count; i++)
                _availableObjectIds.Add(i);
        }
        
        /// <summary>
        /// Spawn edilen 2li objelerden biri disable olunca
        /// </summary>
        private void PairObjects_OnDisabled()
        {
            // Raised once per pair, after both of its halves are inactive.
            OnDisabled?.Invoke();
        }
    }
}
