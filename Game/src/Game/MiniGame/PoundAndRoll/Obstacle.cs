using UnityEngine;

namespace Game.MiniGame.PoundAndRoll
{
    /// <summary>
    /// A peg on the ball holder's paths, between the balls.
    /// </summary>
    public class Obstacle : MonoBehaviour
    {
    }
}
