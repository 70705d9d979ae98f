/*
 * Moves a draggable physics collector and holds collectibles for the rods mini-game. Each Update
 * lets every rod test itself against the edge area and this collector's id. It then sweeps a
 * sphere of radius releaseRange, vacuums collectibles that pass the edge test toward VacuumObject,
 * and drops held ones no longer found. Mouse drag pushes the body toward the pointer, and mouse up
 * releases held collectibles near the first active rod. GameLogic listens to the events and resets
 * releaseRange and firstCollectibleCollected.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Minigame.SortedOnRods
{
    [SelectionBase]
    public class Collector : MonoBehaviour
    {
        [SerializeField] EdgeController EdgeController;
        /// <summary>
        /// Awake replaces the inspector value with the child named VacuumObject, so that child must
        /// exist.
        /// </summary>
        public Transform VacuumObject;
        public SpriteRenderer Indicator;
        internal Rigidbody Body;
        /// <summary>
        /// Half the x scale, recomputed each Update, so scale 1.5 gives 0.75. It is both the scan
        /// radius and the distance a rod accepts on release.
        /// </summary>
        internal float releaseRange;

        public int CollectorId { get; private set; }
        internal event Action<int> onCollectorChanged;
        /// <summary>
        /// The count is how many were held when release began, including any left held because they
        /// were not near the rod.
        /// </summary>
        internal event Action<int, bool> onReleased;
        internal event Action onFirstCollecectibleCollected;

        List<Collectible> collecteds;
        internal bool firstCollectibleCollected;
        RodScript _targetRod;
        RodScript[] _rods;
        RodScript tempRod;
        MeshRenderer MeshRenderer;

        Vector3 yOffset;
        float indicatorPosY;
        bool canMove;

        private void Awake()
        {
            collecteds = new List<Collectible>();
            Body = GetComponent<Rigidbody>();
            VacuumObject = transform.Find("VacuumObject");
            MeshRenderer = VacuumObject.GetComponent<MeshRenderer>();
            yOffset = new Vector3(0, Body.transform.localScale.x / 2, 0);
            indicatorPosY = Indicator.transform.localPosition.y;
        }
        /// <summary>
        /// Needs Awake first. Reading material gives this renderer its own instance. The indicator
        /// keeps the RGB with alpha fixed at 0.25, so red becomes (1, 0, 0, 0.25).
        /// </summary>
        internal void SetCollector(int id, Color color)
        {
            CollectorId = id;
            MeshRenderer.material.color = color;
            Indicator.color = color;
            Indicator.color = new Color(Indicator.color.r, Indicator.color.g, Indicator.color.b, 0.25f);
            onCollectorChanged?.Invoke(CollectorId);
        }
        internal void SetTargetRod(RodScript targetRod)
        {
            _targetRod = targetRod;
        }
        internal void SetRods(RodScript[] rods)
        {
            _rods = rods;
        }
        private void Update()
        {
            // _rods is null until DelayedStart hands the rods over, and ResetAll leaves null
            // slots, hence both checks.
            if(_rods != null)
            {
                foreach (var rod in _rods)
                {
                    if (rod != null)
                        rod.IsActiveInside(EdgeController, CollectorId);
                }
            }

            releaseRange = transform.localScale.x / 2f;
            ScanCollectibles();
        }

        private void AddCollectible(Collectible collectible)
        {
            // Duplicates are ignored. GameLogic.ResetAll clears the first-collected flag, so that
            // event fires once a round.
            if(collecteds.Contains(collectible) == false) 
            {
                collecteds.Add(collectible);

                // After the list empties and refills to one, the already set flag blocks a repeat.
                if(collecteds.Count == 1 && firstCollectibleCollected == false)
                {
                    onFirstCollecectibleCollected?.Invoke();
                    firstCollectibleCollected = true;
                }
            }
        }

        /// <summary>
        /// Needs _targetRod set first. Walking backward lets RemoveAt(i) leave unvisited entries in
        /// place. Collectibles beyond releaseRange of the rod stay held.
        /// </summary>
        internal void ReleaseCollectibles(Transform collectibleArea)
        {
            int count = collecteds.Count;
            for (int i = count - 1; i >= 0; i--)
            {
                var collectible = collecteds[i];
                if (_targetRod.IsInside(collectible.Body.position, releaseRange) == true)
                {
                    collectible.ReleaseCollectible(collectibleArea);
                    collecteds.RemoveAt(i);
                }
            }

            // The argument is count - 1 clamped to 1..3, so 2 held gives 1 and 4 or more give 3.
            // With one or none held, nothing plays.
            if(count > 1)
            {
                _targetRod.PlayCorrectionSFX(Mathf.Clamp(count - 1, 1, 3));
            }

            onReleased?.Invoke(count, _targetRod.SuccessCondition());
        }

        /// <summary>
        /// Returns the first rod in array order whose IsActive is set. The loop stops at the first
        /// null slot, so later rods go unchecked. SetRods must have run first.
        /// </summary>
        internal bool CheckRods(out RodScript activeRod)
        {
            foreach(var rod in _rods)
            {
                if (rod == null) { break; }

                if(rod.IsActive == true)
                {
                    activeRod = rod;
                    return true;
                }
            }

            activeRod = null;
            return false;
        }

        private void ScanCollectibles()
        {
            Collider[] hitColliders = Physics.OverlapSphere(Body.transform.position, releaseRange);
            List<Collectible> inRanges = new List<Collectible>();
            int i = 0;
            while (i < hitColliders.Length)
            {
                var collectible = hitColliders[i].GetComponent<Collectible>();
                if (collectible != null)
                {
                    // Every collectible found gets its line visual. With a zero offset, the edge
                    // test passes only where x is below 0 and y is above 0.
                    collectible.ActiveLineVisual(releaseRange, CollectorId);
                    // Any collectible outside the edge area empties both lists and drops
                    // everything gathered earlier in this frame, dehovered like any held one dropped below.
                    if (EdgeController.IsInside(collectible.Body.position, Vector4.zero) == true)//collider bounds offset
                    {
                        // The target is local to VacuumObject at 0.65 of the z scale, so z scale 2
                        // gives (0, 0, 1.3).
                        Vector3 targetLocalPos = transform.localScale;
                        targetLocalPos = new Vector3(0, 0, targetLocalPos.z * 0.65f);
                        collectible.Vacuum(VacuumObject, targetLocalPos, true);
                        collectible.Collector = this;

                        AddCollectible(collectible);
                        inRanges.Add(collectible);
                    }
                    else
                    {
                        // The loop goes on after this, so later collectibles that pass the test
                        // are added again in this same frame.
                        collecteds.ForEach(held => held.Dehover());
                        collecteds.Clear();
                        inRanges.Clear();
                    }

                    
                }
                i++;
            }

            // Held ones not accepted this frame are dehovered and dropped; j-- revisits the slot
            // RemoveAt just refilled.
            for (int j = 0; j < collecteds.Count; j++)
            {
                if(inRanges.Contains(collecteds[j]) == false)
                {
                    collecteds[j].Dehover();
                    collecteds.RemoveAt(j);
                    j--;
                }
            }
        }

        // Dragged by the pointer: pulled toward it while held; on release what it holds goes to the rod under it
        private void OnMouseDrag()
        {
            // Setting z to the collector's depth from the camera makes ScreenToWorldPoint land on
            // the collector's plane for a camera facing along z.
            Vector3 pointer = Input.mousePosition;
            pointer.z = transform.position.z - Camera.main.transform.position.z;
            Move(Camera.main.ScreenToWorldPoint(pointer), 1f, false);
        }

        private void OnMouseUp()
        {
            // With no rod active, nothing is released. GameLogic must sit on this object or a
            // parent.
            if (CheckRods(out RodScript rod))
            {
                SetTargetRod(rod);
                ReleaseCollectibles(GetComponentInParent<GameLogic>().CollectibleArea);
            }
        }

        #region Movement
        /// <summary>
        /// Force is the flat xy gap times speed times a gain. With no target rod the gain is 100.
        /// With one, a squared distance to the rod's body of at most 0.0625 (0.25 units) plus a
        /// pointer gap over 0.5 takes the snap branch. Otherwise gaps up to 2 get 85 and longer
        /// ones 150. Speed 1 and a gap of (3, 0, 0) away from the rod give (450, 0, 0). Velocity is
        /// then capped at 12.
        /// </summary>
        internal void Move(Vector3 inputPos, float speed, bool immediate)
        {
            inputPos.z = 0;
            MoveIndicatorPos(inputPos, false);
            Vector3 currentPos = Body.position;
            currentPos.z = 0;
            Vector3 newPosDelta = inputPos - currentPos;
            Vector3 finalDeltaForce;
            if (_targetRod != null)
            {
                float rodDistance = Vector3.SqrMagnitude(currentPos - _targetRod.Body.position);
                float threshold = 0.0625f;
                if (immediate == true)
                {
                    // Doubles the speed and widens the squared threshold to 6.1875, about 2.49
                    // units.
                    speed *= 2;
                    threshold = 99 * threshold;
                }

                if (rodDistance <= threshold && Vector3.Magnitude(newPosDelta) > 0.5f)
                {
                    // The body is stopped where it is, over the rod. The delta is divided by
                    // 100 and then scaled by 10000, so the net force is delta * speed * 100.
                    Body.position = new Vector3(currentPos.x, currentPos.y, Body.position.z);
                    Body.velocity = Vector3.zero;
                    newPosDelta /= 100;
                    finalDeltaForce = newPosDelta * speed * 10000f;
                }
                else if (Vector3.Magnitude(newPosDelta) <= 2f)
                {
                    finalDeltaForce = newPosDelta * speed * 85f;
                }
                else
                {
                    finalDeltaForce = newPosDelta * speed * 150f;
                }
            }
            else
            {
                finalDeltaForce = newPosDelta * speed * 100f;
            }

            Body.AddForce(finalDeltaForce);

            if (canMove == false)
            {
                canMove = true;
            }

            Body.velocity = Vector3.ClampMagnitude(Body.velocity, 12);
        }

        /// <summary>
        /// Only x and y follow the point. Lerp clamps t to 0..1, so at 60 fps each call closes
        /// about a sixth of the gap.
        /// </summary>
        internal void MoveIndicatorPos(Vector3 point, bool setYPos = false)
        {
            Vector3 indicatorTargetPos = Indicator.transform.position;
            indicatorTargetPos.x = point.x;
            indicatorTargetPos.y = point.y;
            Indicator.transform.position = Vector3.Lerp(Indicator.transform.position, indicatorTargetPos, 10 * Time.deltaTime);
        }
        #endregion
    }
}
