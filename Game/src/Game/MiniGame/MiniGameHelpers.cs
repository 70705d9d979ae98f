using UnityEngine;

namespace Game.MiniGame
{
    public static class MiniGameHelpers
    {
        /// <summary>
        /// The signed angle, in degrees on the XY plane, by which the rotation turns the direction:
        /// a quarter turn about Z turns (1, 0) by 90.
        /// </summary>
        public static float DirectionToRotation(Quaternion rotation, Vector2 direction)
        {
            var rotated = rotation * new Vector3(direction.x, direction.y, 0f);
            return Vector2.SignedAngle(direction, new Vector2(rotated.x, rotated.y));
        }
    }
}
