using UnityEngine;

namespace Minigame.BabySwaddling
{
    /// <summary>
    /// A column of cloth in a level, numbered by index; triggered, its pieces roll over the baby.
    /// </summary>
    public class InsertionColumn : MonoBehaviour
    {
        public int index;

        public void Trigger()
        {
            foreach (RollObject rollObject in GetComponentsInChildren<RollObject>())
                rollObject.OpenSewingPath();
        }
    }
}
