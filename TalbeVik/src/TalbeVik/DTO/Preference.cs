/*
 * Serializable entry holding only the name of a preference.
 */
using System;

namespace TalbeVik.DTO
{
    [Serializable]
    internal class Preference
    {
        public string name;
    }
}
