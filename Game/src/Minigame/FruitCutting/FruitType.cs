/*
 * Sorts each Fruit Cutting object into one of two kinds: a fruit or an obstacle.
 */
namespace Minigame.FruitCutting
{
    public enum FruitType
    {
        FRUIT,
        OBSTACLE
    }
}
