/*
 * Runs the pound round. Each round, the ball holder spawns fresh balls and obstacles. Hammer hits
 * from the baby are projected onto the tube spline, and a hit that lands near a ball makes it fall
 * into the box. Each frame, progress along the tube is reported. The round finishes once enough
 * pounds are done and the last ball has fallen.
 */
using System;
using Dreamteck.Splines;
using DG.Tweening;
using Game.MiniGame.PoundAndRoll;
using GameAudio;
using UnityEngine;

public class PoundAndRollMiniGame : BaseMiniGame
{
    public SplineComputer tubeSpline;
    public Baby baby;
    public BallHolder ballHolder;
    public Transform ballBox;
    public float poundDistance;

    private Ball[] _balls;
    private Obstacle[] _obstacles;

    private int _fallenBallCount;

    public event Action<float> OnProgressChanged;

    protected override void OnMiniGameStart()
    {
        soundManager.PlaySound(SoundType.OnPoundStart);

        // The object is reused when the level comes round again, so the last round's balls and
        // pegs make way for new ones.
        foreach (Ball ball in _balls ?? new Ball[0])
            DestroyImmediate(ball.gameObject);
        foreach (Obstacle obstacle in _obstacles ?? new Obstacle[0])
            DestroyImmediate(obstacle.gameObject);
        _fallenBallCount = 0;
        ballHolder.GenerateBallsAndObstacles();

        _balls = ballBox.GetComponentsInChildren<Ball>(true);
        _obstacles = GetComponentsInChildren<Obstacle>(true);

        baby.gameObject.SetActive(true);
        // Removing the handler first keeps it attached once, however many rounds this object
        // plays.
        baby.OnCheckBallRequested -= Baby_OnCheckBallRequested;
        baby.OnCheckBallRequested += Baby_OnCheckBallRequested;

        foreach (Ball ball in _balls)
        {
            ball.OnPoundFinished += CheckFinish;
        }
    }

    private void Update()
    {
        // The holder's height as a percentage of the tube length. For example, a height of 5 on a
        // 20-long spline reports 25.
        OnProgressChanged?.Invoke(ballHolder.transform.position.y / tubeSpline.CalculateLength() * 100f);
    }

    private void Baby_OnCheckBallRequested(Vector3 hammerPosition)
    {
        SplineSample sample = tubeSpline.Project(hammerPosition);
        Vector3 projectHammerPos = sample.position;

        sample.Evaluate(out var position, out var tangent, out var normal, out var binormal);

        float height = Vector3.Distance(hammerPosition, projectHammerPos);

        // The hit is ignored if the hammer is farther than poundDistance from the tube.
        if (height > poundDistance)
            return;

        soundManager.PlaySound(SoundType.OnPoundSuccess, UnityEngine.Random.Range(.75f, 1.25f));

        Ball tempBall = null;

        foreach (Ball ball in _balls)
        {
            // A ball matches when both its y is within thresholdDistance of the hammer's distance
            // to the tube and its z is within it of the projected z. Only the first match in
            // _balls falls.
            float y = Vector3.Dot(ball.transform.position, Vector3.up);
            float z = Vector3.Dot(ball.transform.position, Vector3.forward);

            float yDistance = Vector3.Distance(Vector3.up * y, Vector3.up * height);
            float zDistance = Vector3.Distance(Vector3.forward * z, Vector3.forward * position.z);

            if (yDistance > ball.thresholdDistance || zDistance > ball.thresholdDistance)
                continue;

            tempBall = ball;
            break;
        }

        if (tempBall != null)
        {
            tempBall.Fall(ballBox);
        }
    }

    private void CheckFinish()
    {
        _fallenBallCount++;

        // The count goes up on each finished pound from any ball. The round ends only when the
        // count reaches 3 and the last ball in _balls has fallen.
        if (_fallenBallCount < 3 || !_balls[^1].IsFallen)
            return;

        soundManager.PlaySound(SoundType.OnPoundFinish);
        FinishMiniGame(0f);
    }
}
