/*
 * Serializable value of one named input axis with its primary and alternative negative and
 * positive button names.
 */
using System;

namespace TalbeVik.DTO.Legacy
{
    [Serializable]
    internal class Axis
    {
        public string name;
        public float value;
        public string negativeButton;
        public string positiveButton;
        public string altNegativeButton;
        public string altPositiveButton;
    }
}
