/*
 * One piece of the stack being cut, holding its height, its pool, whether it is an obstacle and
 * whether it has been cut. SetFruitMeshes takes the colour and the obstacle flag from a FruitData.
 * Cut marks it as passed, then sends an obstacle sliding 4 units down over a second, or plays a
 * fruit's particles. IsClosest asks the pool's current stack whether this one is on top. When it
 * is destroyed, its transform tweens and its sequence are completed and killed.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Minigame.FruitCutting
{
    [SelectionBase]
    public class Fruit : MonoBehaviour
    {
        /// <summary>
        /// Only SetFruitMeshes sets this, so a fruit never given data stays a non-obstacle.
        /// </summary>
        public bool IsObstacle { get; private set; }

        private FruitPool _fruitPool;

        [SerializeField] private MeshFilter MeshPart1;
        [SerializeField] private MeshFilter MeshPart2;

        [SerializeField] private ParticleSystem[] Particles;
        [SerializeField] private MeshRenderer MeshPartRenderer1;
        [SerializeField] private MeshRenderer MeshPartRenderer2;

        private Sequence cutSequence, obstacleSequence;

        private bool canPass = false;

        // Raised with its height when the pool puts it in the stack
        internal System.Action<int> OnCreated;

        internal FruitType Type => IsObstacle ? FruitType.OBSTACLE : FruitType.FRUIT;

        // Its height in the stack, 0 at the bottom
        internal int Index { get; set; }

        internal Vector3 Rotation => transform.localEulerAngles;

        // Cut or hit, and so leaving the stack
        internal bool IsCut => canPass;

        // The top of the stack is the one nearest the knife
        internal bool IsClosest()
        {
            // The count is checked first so an empty stack gives false instead of indexing at -1.
            return _fruitPool.CurrentFruits.Count > 0 && _fruitPool.CurrentFruits[_fruitPool.CurrentFruits.Count - 1] == this;
        }

        // The knife goes through it: sliced, or hit when hitMe; either way it leaves the stack
        internal void CutThrough(bool hitMe)
        {
            Cut();
        }

        internal void SetPool(FruitPool fruitPool)
        {
            _fruitPool = fruitPool;
        }

        internal void SetParent(Transform transform)
        {
            this.transform.SetParent(transform);
        }

        internal void SetFruitMeshes(FruitData fruitData)
        {
            IsObstacle = fruitData.IsObstacle;

            var meshR1 = MeshPart1.GetComponent<MeshRenderer>();
            var meshR2 = MeshPart2.GetComponent<MeshRenderer>();

            // Reading .material gives each renderer its own material instance, so the colour stays
            // on this fruit and not on others sharing the asset.
            meshR1.material.color = fruitData.Color;
            meshR2.material.color = fruitData.Color;

            foreach (var part in Particles)
            {
                SetParticleColor(fruitData.Color);
            }
        }

        private void SetParticleColor(Color particleColor)
        {

            if (Particles.Length != 0)
            {
                foreach (var part in Particles)
                {
                    // ParticleSystem.main is a struct wrapper, but setting startColor through the
                    // local copy still writes to the particle system.
                    var mainPartr = part.main;
                    mainPartr.startColor = particleColor;
                }
            }
        }

        private void PlayCutParticle()
        {
            if (Particles.Length > 0)
            {
                foreach (var part in Particles)
                {
                    part.Play();
                }
            }
        }

        // Whole again for another round
        internal void ResetAll() => canPass = false;

        /// <summary>
        /// Returns true for a fruit and false for an obstacle. Either way canPass turns on, so
        /// IsCut reports true and the pool's CheckFruits takes it off the stack.
        /// </summary>
        internal bool Cut()
        {
            canPass = true;

            if (IsObstacle)
            {
                ObstacleMovement();
                return false;
            }
            else
            {
                PlayCutParticle();

                return true;
            }
        }

        private void ObstacleMovement()
        {
            obstacleSequence = DOTween.Sequence();

            // Drops 4 units in world Y over one second at constant speed, then kills every tween
            // targeting the transform.
            obstacleSequence.Append(transform.DOMoveY(transform.position.y - 4f, 1f).SetEase(Ease.Linear));
            obstacleSequence.AppendCallback(()=> DOTween.Kill(transform));
        }

        private IEnumerator PartRotate()
        {
            yield return new WaitForSeconds(3f);

            DOTween.Kill(MeshPart1.transform);
            DOTween.Kill(MeshPart2.transform);
        }

        private void OnDestroy()
        {
            // Running the transform's tweens to their end first; which sequence is then finished
            // depends on IsObstacle.
            DOTween.Complete(transform);

            if (IsObstacle)
            {
                DOTween.Complete(obstacleSequence);
                DOTween.Kill(obstacleSequence);
            }
            else
            {
                DOTween.Complete(cutSequence);
                DOTween.Kill(cutSequence);
            }
        }
    }
}
