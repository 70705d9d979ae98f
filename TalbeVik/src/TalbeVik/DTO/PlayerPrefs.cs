/*
 * Serializable preference entries holding an int, float or string value, which PlayerPrefs gathers
 * into one array per type as a snapshot.
 */
using System;
using UnityEngine;

namespace TalbeVik.DTO {
    [Serializable]
    class IntPreference : Preference {
        public int value;
    }

    [Serializable]
    class FloatPreference : Preference {
        public float value;
    }

    [Serializable]
    class StringPreference : Preference {
        public string value;
    }

    [Serializable]
    class PlayerPrefs {
        public FloatPreference[] floatPreferences;
        public IntPreference[] intPreferences;
        public StringPreference[] stringPreferences;

        /// <summary>
        /// True only when all three arrays have length 0, and a null array throws instead.
        /// </summary>
        public bool IsEmpty => floatPreferences.Length == 0
                            && intPreferences.Length == 0
                            && stringPreferences.Length == 0;
    }
}
