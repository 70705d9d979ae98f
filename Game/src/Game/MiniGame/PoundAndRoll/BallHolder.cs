/*
 * Spins a holder around its Y axis and fills its first three path children with balls and
 * obstacles. GenerateBallsAndObstacles places one kinematic ball and three obstacles on each path.
 * RemoveBalls then throws each path's ball out with impulses, spawning one first if the path has
 * none. Both methods index ballPrefabs, obstaclePrefabs and the children of ballsParent from 0 to
 * 2, so each needs at least three entries.
 */
using DG.Tweening;
using UnityEngine;


namespace Game.MiniGame.PoundAndRoll
{
    public class BallHolder : MonoBehaviour
    {
        public Ball[] ballPrefabs;
        public Obstacle[] obstaclePrefabs;
        public Transform topPart;
        public Transform ballsParent;

        public int ballCount;
        public int obstacleCount;
        public float radius;
        public float rotateSpeed;


        private void Update()
        {
            // Only the Y angle is kept, and it grows by rotateSpeed degrees per second, so any X
            // or Z tilt is cleared every frame.
            transform.localRotation = Quaternion.Euler(0, transform.localRotation.eulerAngles.y + rotateSpeed * Time.deltaTime, 0);
        }


        public void GenerateBallsAndObstacles()
        {
            const float segmentAngle = 360f / 3;
            for (var i = 0; i < 3; i++)
            {
                var spline = ballsParent.GetChild(i).GetComponent<Dreamteck.Splines.SplineComputer>();
                var ball = Instantiate(ballPrefabs[i], spline.transform);
                ball.GetComponent<Rigidbody>().isKinematic = true;
                ball.name += i;
                for (var j = 0; j < 3; j++)
                {
                    var obs = Instantiate(obstaclePrefabs[i], spline.transform);
                    obs.transform.localPosition = Vector3.down * 0.5f;
                    // Turns the three copies to 0, 120 and 240 degrees around Y.
                    obs.transform.localRotation = Quaternion.Euler(Vector3.up * (120f * j));
                    obs.name += i;
                }

                // The angle works out to obstacleCount times 60 degrees, e.g. 3 obstacles give
                // 180, and it does not depend on i.
                topPart.transform.localRotation =
                    Quaternion.Euler(new Vector3(0f, obstacleCount * (segmentAngle * 0.5f) / 2f * 2, 0f));

            }
        }

        public void RemoveBalls()
        {
            // An existing Ball on a path or under it, where GenerateBallsAndObstacles puts it, is
            // launched; otherwise a new ball is spawned and launched the same way.
            for (var i = 0; i < 3; i++)
            {
                var spline = ballsParent.GetChild(i).GetComponent<Dreamteck.Splines.SplineComputer>();
                if (ballsParent.GetChild(i).GetComponentInChildren<Ball>() != null)
                {
                    ballsParent.GetChild(i).GetComponentInChildren<Ball>().GetComponent<Rigidbody>().isKinematic = false;
                    ballsParent.GetChild(i).GetComponentInChildren<Ball>().GetComponent<Rigidbody>().AddForce(new Vector3(0, 5, 0), ForceMode.Impulse);
                    ballsParent.GetChild(i).GetComponentInChildren<Ball>().GetComponent<Rigidbody>().AddForce(new Vector3(2, 0, 2), ForceMode.Impulse);
                    Debug.Log("Kocluc");
                }
                else
                {
                    var ball = Instantiate(ballPrefabs[i], spline.transform);
                    // A new ball gets the same impulses as an existing one: 5 upward, then (2, 0,
                    // 2) sideways.
                    ball.GetComponent<Rigidbody>().isKinematic = false;
                    ball.GetComponent<Rigidbody>().AddForce(new Vector3(0, 5, 0), ForceMode.Impulse);
                    ball.GetComponent<Rigidbody>().AddForce(new Vector3(2, 0, 2), ForceMode.Impulse);
                    ball.name += i;
                }
            }
        }
    }
}
