/*
 * Unity component that only holds an int slot number, set in the Inspector or by code.
 */
using UnityEngine;

namespace Game.MiniGame.BabyDiaper
{
    public class DiaperSlot : MonoBehaviour
    {
        public int diaperSlotNumber;
    }
}
