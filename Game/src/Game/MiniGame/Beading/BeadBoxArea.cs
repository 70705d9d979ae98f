/*
 * BeadBoxArea controls the BoxBead children of one box area: it colors them, shows how many are
 * available, and animates filling or emptying. Initialize caches the children once and must run
 * before any other member that touches _boxBeads. ActivateBeads turns a count into visible beads,
 * and both fill methods tween a fraction that is converted to such a count on every update. Open
 * only raises OnBoxOpened for listeners.
 */
using System;
using DG.Tweening;
using UnityEngine;

namespace Game.MiniGame.Beading
{
    public class BeadBoxArea : MonoBehaviour
    {
        //---------
        // Fields
        //---------

        public int ActiveBeadCount { get; private set; }

        public int TotalBeadCount => _boxBeads.Length;
        public int AvailableBeadCount { get; private set; }

        /// <summary>
        /// Fraction of cells holding beads; for example, 3 available of 12 gives 0.25.
        /// </summary>
        public float FillPercentage => AvailableBeadCount / (float) _boxBeads.Length;

        public int ColorIndex { get; private set; }
        public bool IsInitialized { get; private set; }

        private BoxBead[] _boxBeads;

        [Header("Opening")]
        public Transform moveTarget;
        public Bead[] beads;
        public Transform[] boxCovers;
        public Transform[] coverMoveTargets;
        public GameObject boxMask;

        public event Action OnBoxOpened;

        private void Awake()
        {
            IsInitialized = false;
        }

        /// <summary>
        /// Initialization with color and the color index (color orders) and shows given amount of beads with the given color
        /// </summary>
        public void Initialize(Color color, int colorIndex, int beadCount)
        {

            // Looked up only on the first call; later calls reuse the same array.
            _boxBeads ??= GetComponentsInChildren<BoxBead>();

            ColorIndex = colorIndex;
            AvailableBeadCount = beadCount;
            ActivateBeads(beadCount);

            foreach (BoxBead bead in _boxBeads) bead.SetColor(color, colorIndex);

            IsInitialized = true;
        }
        /// <summary>
        /// This enables the first beadCount beads in child order and disables the rest.
        /// </summary>
        public void ActivateBeads(int beadCount)
        {
            // Clamps the request to the number of children; for example, 15 requested with 12
            // children shows all 12, and zero or a negative count shows none.
            int availableBeadCount = Mathf.Min(beadCount, _boxBeads.Length);

            for (int i = 0; i < _boxBeads.Length; i++)
                _boxBeads[i].SetActiveBead(i < availableBeadCount);
        }

        /// <summary>
        /// Tells the listeners that the box this area sits in is open.
        /// </summary>
        public void Open()
        {
            OnBoxOpened?.Invoke();
        }

        /// <summary>
        /// Empties the area
        /// </summary>
        public void EmptyArea(float durationToEmpty = 0.5f)
        {
            // Beads are shrunk rather than disabled, so they stay active with zero height.
            AvailableBeadCount = 0;

            for (int i = 0; i < _boxBeads.Length; i++)
            {
                // Each bead's Y scale tweens to 0 over half the duration, starting i × duration /
                // 5 later. With 0.5 s, each takes 0.25 s and bead 3 starts at 0.3 s.
                _boxBeads[i].transform.DOScaleY(0, durationToEmpty / 2).SetDelay(i * durationToEmpty / 5)
                            .SetEase(Ease.OutSine);
            }
        }

        public void FillArea(float percentage, float durationToFill = 0.5f, Action endAction = null)
        {
            // Tweens a local copy. AvailableBeadCount is not changed here, so FillPercentage keeps
            // its previous value after filling.
            float currentPercentage = AvailableBeadCount / (float) _boxBeads.Length;

            DOTween.To(() => currentPercentage, x => currentPercentage = x, percentage, durationToFill)
                   .SetEase(Ease.OutSine)
                   .OnUpdate(() => { ActivateBeads(Mathf.FloorToInt(currentPercentage * _boxBeads.Length)); })
                   .OnComplete(() =>
                   {
                       endAction?.Invoke();
                   });
        }

        public void FillAreaUnscaled(float percentage, float durationToFill = 0.5f, Action endAction = null)
        {
            float currentPercentage = AvailableBeadCount / (float) _boxBeads.Length;

            // Same tween as FillArea, but SetUpdate(true) makes it ignore Time.timeScale.
            DOTween.To(() => currentPercentage, x => currentPercentage = x, percentage, durationToFill)
                   .SetEase(Ease.OutSine)
                   .OnUpdate(() =>
                   {
                       // Every bead is switched off and on before the count is applied on each
                       // update, and once more on completion.
                       foreach (BoxBead bead in _boxBeads)
                       {
                           bead.SetActiveBead(false);
                           bead.SetActiveBead(true);
                       }

                       ActivateBeads(Mathf.FloorToInt(currentPercentage * _boxBeads.Length));
                   })
                   .OnComplete(() =>
                   {
                       foreach (BoxBead bead in _boxBeads)
                       {
                           bead.SetActiveBead(false);
                           bead.SetActiveBead(true);
                       }

                       ActivateBeads(Mathf.FloorToInt(currentPercentage * _boxBeads.Length));
                       endAction?.Invoke();
                   })
                   .SetUpdate(true);
        }
    }
}
