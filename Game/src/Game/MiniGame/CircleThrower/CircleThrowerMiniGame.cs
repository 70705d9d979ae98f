/*
 * Runs one round of ring throwing: while active and allowed, any key press stops the path and
 * throws the current ring along the path's spline. Circle's shared event reports the result, which
 * shifts the ring stack, raises OnHit, advances the path, then recolours the stack and allows
 * throwing again only while hits are still needed. OnMiniGameStart resets the counters and builds
 * the paths and rings in that order, because the rings are placed at the paths' middle. Listeners
 * get throws used and the starting throw count.
 */
using System;
using DG.Tweening;
using Game.Managers;
using UnityEngine;

namespace Game.MiniGame.CircleThrower
{
    public class CircleThrowerMiniGame : BaseMiniGame
    {
        /// <summary>
        /// Rebuilt at each start from the camera; stays public so it can be read from outside.
        /// </summary>
        public Rect IndicatorConstraints;

        public CircleController circleController;
        public PathController PathController;

        private float screenRatio;
        private Vector2 screenDim;
        
        private GameState _gameState;

        [SerializeField] private int initialThrowCount;
        [SerializeField] private int mustHitCount;

        /// <summary>
        /// Counts down from initialThrowCount, so throws used are initialThrowCount minus this.
        /// </summary>
        private int throwCount;
        private int hitCount;
        /// <summary>
        /// Set on the first active frame, so OnFirstThrow fires once per round before any throw.
        /// </summary>
        private bool firstThrow;

        public event Action OnFirstThrow;
        public event Action<int, int> OnThrow;
        public event Action<int, int> OnStart;
        public event Action<int, int> OnHit;

        private float wait;
        private bool canThrow;

        private void Awake()
        {
            // Counters are set here and set again at each round start.
            throwCount = initialThrowCount;
            hitCount = mustHitCount;
        }

        private void OnEnable()
        {
            // Subscribed only while enabled; since the event is static, a result from any ring
            // lands here.
            Circle.OnThrowingEnd += CircleOnThrowingEnd;
        }

        private void OnDisable()
        {
            Circle.OnThrowingEnd -= CircleOnThrowingEnd;
        }

        private void Update()
        {
            if (!IsActive)
            {
                return;
            }

            if (!firstThrow)
            {
                firstThrow = true;
                OnFirstThrow?.Invoke();
            }

            // Stays false from a throw until its result has been handled, so a ring in flight
            // can't be thrown again.
            if (!canThrow)
            {
                return;
            }

            if (!Input.anyKeyDown)
            {
                return;
            }
            
            // The path is stopped first so the spline and segment used for the throw are fixed.
            PathController.StopMoving();
            canThrow = false;
            
            CircleThrowerMiniGameManager.Instance.IsThrowing = true;

            throwCount--;
            OnThrow?.Invoke(initialThrowCount - throwCount, initialThrowCount);
            
            // The rotate angle of the path's current segment controller becomes the ring's spin
            // direction.
            circleController.CurrentCircle.Throw(
                PathController.CurrentPath.Path.Controllers[PathController.CurrentPath.SegmentIndexNumber].RotateAngle,
                PathController.CurrentPath.Path.computer);
        }

        /// <summary>
        /// Order: shift the stack, raise OnHit, move to the next path, then recolour and unlock.
        /// OnHit is raised for misses too; success goes to NextPath and to the hits still needed.
        /// </summary>
        private void CircleOnThrowingEnd(bool success)
        {
            CircleThrowerMiniGameManager.Instance.IsThrowing = false;
            // hitCount counts down the hits still needed; the last one wins the round.
            if (success && --hitCount == 0)
            {
                // The callback chain below still runs after finishing, and with hitCount at zero
                // it leaves throwing locked.
                FinishMiniGame(1f);
            }

            circleController.SetNextCircle(Vector3.zero, () =>
            {
                OnHit?.Invoke(initialThrowCount - throwCount, initialThrowCount);
                PathController.NextPath(success, () =>
                {
                    // The stack takes the colour of the path controller now moving, once the path
                    // change is done.
                    circleController.GetComponent<SpriteRenderer>().color = PathController.GetMovingController().ColorValue.Value;
                    canThrow = hitCount > 0;
                });
            });
        }

        protected override void OnMiniGameStart()
        {
            screenRatio = (float)Screen.width / (float)Screen.height;

            screenDim.x = Camera.main.orthographicSize * screenRatio;
            screenDim.y = Camera.main.orthographicSize;

            // Width works out to twice screenDim.x and height to twice screenDim.y minus one;
            // orthographic size 5 at ratio 0.5 gives x -1.5, y -3, width 5, height 9.
            IndicatorConstraints = new Rect(-screenDim.x + 1f, -screenDim.y + 2f,
                (screenDim.x + 1 - (-screenDim.x + 1)), (screenDim.y + 1 - (-screenDim.y + 2f)));
            
            PathController.Initialize(MiniGameConfig.ThrowableMaxCount);
            var middlePos = PathController.GetMiddlePos();
            circleController.Initialize(MiniGameConfig.ThrowableMaxCount, middlePos);
            circleController.transform.position = middlePos;
            firstThrow = false;
            throwCount = initialThrowCount;
            hitCount = mustHitCount;
            canThrow = true;
            OnStart?.Invoke(initialThrowCount - throwCount, initialThrowCount);
        }

        private void OnDrawGizmos()
        {
            if (!circleController || !circleController.CurrentCircle)
            {
                return;
            }
        
            Gizmos.color = Color.red;
            // Draws from the current ring away from this object, 100 times their distance.
            Gizmos.DrawLine(circleController.CurrentCircle.transform.position, transform.position +
                (circleController.CurrentCircle.transform.position - transform.position) * 100f);
        }
    }
} 
