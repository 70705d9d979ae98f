using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using DG.Tweening;

namespace Minigame.FruitCutting
{
    /// <summary>
    /// Pooled fruit or obstacle. Colour and obstacle flag come from FruitData once, when the pool
    /// is built.
    /// </summary>
    [SelectionBase]
    public class Fruit : MonoBehaviour
    {
        public bool IsObstacle { get; private set; }

        private FruitPool _fruitPool;

        [SerializeField] private MeshFilter MeshPart1;
        [SerializeField] private MeshFilter MeshPart2;

        [SerializeField] private ParticleSystem[] Particles;
        [SerializeField] private MeshRenderer MeshPartRenderer1;
        [SerializeField] private MeshRenderer MeshPartRenderer2;

        private Sequence cutSequence, obstacleSequence;

        private bool canPass = false;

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

            // Reading .material gives each renderer its own material instance, so recolouring one
            // pooled fruit leaves the others unchanged.
            meshR1.material.color = fruitData.FruitColor;
            meshR2.material.color = fruitData.FruitColor;

            foreach (var part in Particles)
            {
                SetParticleColor(fruitData.FruitColor);
            }
        }

        private void SetParticleColor(Color particleColor)
        {

            if (Particles.Length != 0)
            {
                foreach (var part in Particles)
                {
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

        internal bool Cut()
        {
            // Set for obstacles and fruits alike.
            canPass = true;

            // Returns false for an obstacle so the caller can tell a hit obstacle from a slice.
            // Obstacles fall away instead of playing particles.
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

            // Falls 4 units over 1 second at constant speed. From y = 2 it ends at y = -2.
            obstacleSequence.Append(transform.DOMoveY(transform.position.y - 4f, 1f).SetEase(Ease.Linear));
            // Once the fall ends, any other tweens still targeting this transform are killed.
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
            // Snaps transform tweens to their end state before the sequence is completed and
            // killed.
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
