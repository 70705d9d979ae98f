/*
 * Answers where a position sits against the edge area. IsInside compares it with half the given
 * offset, and TargetPos gives its distance to the area's right and top limits.
 */
using UnityEngine;

namespace Minigame.SortedOnRods
{
	public class EdgeController : MonoBehaviour
	{
        public Transform TopEdge;
        public Transform BottomEdge;
        public Transform RightEdge;
        public Transform LeftEdge;

        internal bool IsInside(Vector3 position, Vector4 offset)
        {
            // Only z and w matter: the test is x < z/2 and y > w/2, so a zero offset means x below
            // 0 and y above 0.
            offset *= 0.5f;
            bool xIsOnLeft = position.x < offset.z;
            bool yIsOnTop = position.y > offset.w;

            return (xIsOnLeft && yIsOnTop);
        }

        internal Vector3 TargetPos(Vector3 position)
        {
            float posX = transform.position.x + TopEdge.localScale.x * 0.5f - position.x;
            float posY = LeftEdge.position.y + LeftEdge.localScale.y * 0.5f - position.y;
            return new Vector3(posX, posY, 0);
        }
    }
}
