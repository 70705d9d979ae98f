/*
 * Serializable generic holder of two values of the same type, in the public fields first and
 * second.
 */
using System;

namespace Game.MiniGame.BabyMatch
{
    [Serializable]
    public class Pair<T>
    {
        public T first;
        public T second;
    }
}
