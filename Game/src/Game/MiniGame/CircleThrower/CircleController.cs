/*
 * Builds a vertical stack of rings, one per throw, hands out the current one, and after each throw
 * slides the whole stack down by Gap. Initialize must run before SetNextCircle, and the index only
 * moves forward.
 */
using System;
using UnityEngine;

namespace Game.MiniGame.CircleThrower
{
    public class CircleController : MonoBehaviour
    {
        public Circle[] CirclePrefabs;
        public float Gap;
        public Circle CurrentCircle { get; private set; }

        /// <summary>
        /// Starts empty so the destroy loop in the first Initialize has nothing to remove.
        /// </summary>
        private Circle[] _circles = new Circle[0];
        private int _currentIndex;
        /// <summary>
        /// Captured in Awake, so every Initialize returns the stack to this same local place.
        /// </summary>
        private Vector3 _startPosition;

        private void Awake()
        {
            _startPosition = transform.localPosition;
        }

        public void Initialize(int count, Vector3 middlePos)
        {
            // A round played again stacks fresh circles from the first round's place: the last round's circles go.
            foreach (Circle circle in _circles)
                Destroy(circle.gameObject);
            _currentIndex = 0;
            transform.localPosition = _startPosition;
            _circles = new Circle[count];
            for (int i = 0; i < count; i++)
            {
                // Each slot gets a random prefab, placed Gap above the previous one in world
                // space; with Gap 0.5, ring 3 sits 1.5 above middlePos.
                Circle circle = Instantiate(CirclePrefabs[UnityEngine.Random.Range(0, CirclePrefabs.Length)],
                    middlePos + Vector3.up * Gap * i, Quaternion.identity, transform);
                circle.Initialize(i);
                _circles[i] = circle;

                if (i == 0)
                {
                    CurrentCircle = circle;
                }
            }
        }

        public void SetNextCircle(Vector3 position, Action OnComplete)
        {
            _currentIndex++;
            
            // Past the last ring CurrentCircle keeps the last one, but the stack still moves and
            // the callback still runs.
            if (_currentIndex < _circles.Length)
            {
                Circle circle = _circles[_currentIndex];
                circle.transform.localPosition = position;
                CurrentCircle = circle;
            }

            // The 0.3 s tween starts from the current height, so each call lowers the stack by
            // exactly one more Gap before OnComplete.
            LeanTween.moveLocalY(gameObject, gameObject.transform.localPosition.y - Gap, 0.3f).setOnComplete(() =>
            {
                OnComplete?.Invoke();
            });
        }
    }
} 
