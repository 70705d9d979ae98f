/*
 * Bead drives one bead cell of the beading board through its states: a flat table cell, a bead
 * placed and squashed toward the syringe, a bead melted by iron or heat gun, and a copy left in a
 * finished box. Initialize and ResetBead return it to the table state on the Table layer;
 * PutToTable switches it to the Bead layer. MeltBeadWithIron sets the melt at once, while
 * StartMelting and StopMelting run or halt a coroutine that grows _meltingFactor until
 * IsMeltedEnough. The rod's default color is static, so every Bead shares it, and Initialize must
 * run before anything that calls SetActiveDeformable.
 */
using Deform;
using DG.Tweening;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Game.MiniGame.Beading
{
    public class Bead : MonoBehaviour
    {
        //------------
        // Editor Vars
        //------------

        [Header("Artift References")]
        public MeshRenderer beadRodRenderer;
        public MeshRenderer beadRenderer, highlightRenderer;
        public CylindrifyDeformer cylindrifyDeformer;
        public Transform scaleDeformerTransform;

        public Collider beadCollider;

        //---------
        // Fields
        //---------

        public bool IsRequired { get; private set; }
        public bool IsPlaced { get; private set; }
        public bool IsMelted { get; private set; }

        public int ColorIndex { get; private set; }
        public Vector2 Coordinates { get; private set; }

        /// <summary>
        /// Reads through material, which Unity hands out per renderer, so the color set by SetColor
        /// on this bead is the one returned.
        /// </summary>
        public Color BeadColor => beadRenderer.material.GetColor(ColorId);

        /// <summary>
        /// The bead that Spawn left in a finished box.
        /// </summary>
        public Transform _spawnTarget { get; private set; }

        /// <summary>
        /// Reads the limit from config on each call, so the answer follows config changes.
        /// _meltingFactor starts at zero and only MeltingBeadWithHeatGun raises it.
        /// </summary>
        public bool IsMeltedEnough => _meltingFactor >= ConfigManager.Instance.BeadingConfig.MeltingLimit;

        private Deformable[] _deformables;
        private Coroutine _meltingCoroutine;

        private float _meltingFactor;
        /// <summary>
        /// Static, so the first bead to capture a rod color fixes it for all beads; default(Color)
        /// is treated as not yet captured.
        /// </summary>
        private static Color _beadRodDefaultColor;

        //-------
        // Const
        //-------

        private static readonly int ColorId = Shader.PropertyToID("_Color");

        /// <summary>
        /// Uses material rather than sharedMaterial, so only this renderer's own material instance
        /// is recolored; the default is captured first so the reset paths can restore it.
        /// </summary>
        public void SetBeadRodColor(Color rodColor)
        {
            if (_beadRodDefaultColor == default(Color))
            {
                _beadRodDefaultColor = beadRodRenderer.material.color;
            }

            beadRodRenderer.material.color = rodColor;
        }

        public void Initialize(Vector2 coordinate, bool isRequired)
        {
            IsRequired = isRequired;

            // Changing sharedMaterial affects every renderer that uses that material, not just
            // this bead. The rod's own color is captured first if no rod color has done so yet.
            if (_beadRodDefaultColor == default(Color))
            {
                _beadRodDefaultColor = beadRodRenderer.sharedMaterial.color;
            }

            beadRodRenderer.sharedMaterial.color = _beadRodDefaultColor;
            gameObject.layer = Layers.Table;
            IsPlaced = false;
            IsMelted = false;

            // Fills _deformables, which SetActiveDeformable iterates; calling ResetBead or
            // SetActiveDeformable before this would hit a null array.
            _deformables = GetComponentsInChildren<Deformable>();
            SetActiveDeformable(false);

            _meltingCoroutine = null;
            _meltingFactor = 0;

            cylindrifyDeformer.IsFactorCalculationDirty = true;
            cylindrifyDeformer.Factor = 0;

            beadCollider.enabled = false;

            Coordinates = coordinate;
            ColorIndex = 0;

            ResetBead();
        }

        /// <summary>
        /// Undoes placement and melting on the deformer child only; the bead's own transform
        /// rotation and scale, set by PutToTable, are left as they are.
        /// </summary>
        public void ResetBead()
        {
            scaleDeformerTransform.localEulerAngles = Vector3.zero;
            scaleDeformerTransform.localScale = Vector3.one;

            beadRodRenderer.sharedMaterial.color = _beadRodDefaultColor;

            highlightRenderer.enabled = false;
            IsPlaced = false;
            IsMelted = false;

            gameObject.layer = Layers.Table;

            SetActiveHighlight(false);

            cylindrifyDeformer.Factor = 0;
            cylindrifyDeformer.IsFactorCalculationDirty = true;

            SetActiveDeformable(false);
        }

        public void SetColor(Color color, int colorIndex)
        {
            // Same restore as ResetBead, plus resetting the bead's own transform, so a recolored
            // cell loses any placed squash before taking the new color.
            if (IsPlaced || IsMelted)
            {
                transform.localEulerAngles = Vector3.zero;
                transform.localScale = Vector3.one;
                scaleDeformerTransform.localEulerAngles = Vector3.zero;
                scaleDeformerTransform.localScale = Vector3.one;

                beadRodRenderer.sharedMaterial.color = _beadRodDefaultColor;

                highlightRenderer.enabled = false;
                IsPlaced = false;
                IsMelted = false;

                gameObject.layer = Layers.Table;

                SetActiveHighlight(false);

                cylindrifyDeformer.Factor = 0;
                cylindrifyDeformer.IsFactorCalculationDirty = true;

                SetActiveDeformable(false);
            }

            beadRenderer.material.SetColor(ColorId, color);

            ColorIndex = colorIndex;
        }

        //------------------------------------------------------------------------------------------------------------

        public void PutToTable(Vector3 syringePosition, bool playAnimation = true)
        {
            IsPlaced = true;

            gameObject.layer = Layers.Bead;

            if (playAnimation)
            {
                transform.DOScale(new Vector3(4.5f, 2.5f, 1f), ConfigManager.Instance.BeadingConfig.PuttingDuration).SetEase(Ease.OutSine);

                Sequence showerTwisterSequence = DOTween.Sequence();

                Vector3 syringeDirection = (syringePosition - transform.position).normalized;

                Vector3 lookDirection = Vector3.Cross(syringeDirection, Vector3.up) -
                                        0.2f * Vector3.Cross(syringeDirection, Vector3.right);

                Vector3 rotation1 = transform.localEulerAngles;

                // Tilts by half the signed angle between up and the syringe direction, capped at
                // ±45 degrees. For example, a 120 degree angle gives 60, which is clamped to 45.
                rotation1.y = Mathf.Clamp(0.5f * Vector3.SignedAngle(Vector3.up, syringeDirection, lookDirection),
                                          -45, 45);

                Tweener rotateTweener = transform.DOLocalRotate(rotation1, 0.5f).SetEase(Ease.OutSine);
                showerTwisterSequence.Join(rotateTweener);

                // Squashes the deformer child to a fifth of its height over the putting duration,
                // while the bead itself grows to (4.5, 2.5, 1).
                Tweener scaleTweener = scaleDeformerTransform.DOScaleY(0.2f, ConfigManager.Instance.BeadingConfig.PuttingDuration).SetEase(Ease.OutSine);
                showerTwisterSequence.Join(scaleTweener);
            }
            else
            {
                // Without animation the tilt is always a fixed 45 degrees, not derived from the
                // syringe direction.
                Vector3 rotation1 = transform.localEulerAngles;
                rotation1.y = 45;
                transform.localEulerAngles = rotation1;

                transform.localScale = new Vector3(4.5f, 2.5f, 1f);

                scaleDeformerTransform.localScale = new Vector3(1, .2f, 1);
            }
        }

        //------------------------------------------------------------------------------------------------------------

        public void SetActiveHighlight(bool isActive)
        {
            highlightRenderer.enabled = isActive;
        }

        //------------------------------------------------------------------------------------------------------------

        public void MeltBeadWithIron()
        {
            // Skips while the heat-gun coroutine runs, so the two melting paths do not fight over
            // the deformer factor.
            if (_meltingCoroutine != null)
            {
                return;
            }

            scaleDeformerTransform.transform.DOScale(Vector3.one, 0.5f).SetEase(Ease.OutSine);
            scaleDeformerTransform.transform.DOLocalRotate(Vector3.zero, 0.5f).SetEase(Ease.OutSine);

            // The full melt is applied at once, unlike the gradual growth in
            // MeltingBeadWithHeatGun.
            cylindrifyDeformer.Factor = -1;

            gameObject.layer = Layers.Table;

            _meltingFactor = 0;

            IsMelted = true;
        }

        public void StartMelting()
        {
            // Only one coroutine at a time. StopMelting keeps _meltingFactor, so a later
            // StartMelting resumes from where it stopped.
            if (_meltingCoroutine == null)
            {
                _meltingCoroutine = StartCoroutine(MeltingBeadWithHeatGun());
            }
        }

        public void StopMelting()
        {
            if (_meltingCoroutine != null)
            {
                StopCoroutine(_meltingCoroutine);
                _meltingCoroutine = null;
            }
        }

        private IEnumerator MeltingBeadWithHeatGun()
        {
            gameObject.layer = Layers.Table;

            while (!IsMeltedEnough)
            {
                // Uses unscaled time, so melting continues even when the time scale is zero. The
                // factor rises 0.5 per second and the deformer gets its negative square: after 1 s
                // the factor is 0.5 and Factor is -0.25, and after 2 s they are 1 and -1.
                _meltingFactor += 0.5f * Time.unscaledDeltaTime;
                cylindrifyDeformer.Factor = -Mathf.Pow(_meltingFactor, 2f);

                yield return null;
            }

            // Clears the handle so StartMelting can run again; once IsMeltedEnough holds, a new
            // run ends on its first check.
            _meltingCoroutine = null;
        }

        /// <summary>
        /// Leaves a copy of this bead in the finished box's holder, on the Bead layer, where the syringe can take it.
        /// </summary>
        public void Spawn(FinishedBeadBox finishedBeadBox)
        {
            // Clones the whole GameObject at this bead's world position and rotation, parented
            // under the box's holder.
            Bead spawnedBead = Instantiate(this, transform.position, transform.rotation, finishedBeadBox.holderTransform);
            spawnedBead.gameObject.layer = Layers.Bead;
            _spawnTarget = spawnedBead.transform;
        }

        public void DestroyBead()
        {
            Destroy(gameObject);
        }

        public void SetActiveDeformable(bool isActive)
        {
            foreach (Deformable deformable in _deformables) deformable.enabled = isActive;
        }
    }
}
