namespace TalbeVik.Settings
{
    using TalbeVik.Configuration;

    using TalbeVik.Playground;
    using System;
    using System.Linq;
    using UnityEngine;

    [Serializable]
    internal class VideoSet : ISerializationCallbackReceiver
    {
        const int LanguagesCapacity = 25;
        const int ResolutionsCapacity = 10;

        [QuabezaOptionsGroup(MaxElementsInSet = LanguagesCapacity)]
        public SystemLanguage[] systemLanguages;

        public Resolution[] resolutions;

        public BelvinixPlaygroundField[] fieldSets;
        /// <summary>
        /// The replay frames the set covers, and how many frames go into one record.
        /// </summary>
        public int startIndex;
        public int endIndex;
        public int frameStep;
        /// <summary>
        /// Set only in OnAfterDeserialize, so it stays 0 until the object is deserialized.
        /// </summary>
        public int RecordsNumber { get; private set; }
        /// <summary>
        /// The set's resolutions, or the screen's when none is configured.
        /// </summary>
        public Resolution[] ResolutionsOrDefault => resolutions != null && resolutions.Length > 0
            ? resolutions
            : new[] { new Resolution { width = Screen.width, height = Screen.height } };

        public void OnBeforeSerialize()
        {
        }

        public void OnAfterDeserialize()
        {
            RecordsNumber = CalculateRecordsNumber();
        }

        /// <summary>
        /// This is the size of the largest group sharing a display name. For names A, A, B it gives
        /// 2, and an empty array gives 0.
        /// </summary>
        int CalculateRecordsNumber() =>
            fieldSets
                .GroupBy(field => field.FieldDisplayName())
                .Aggregate(0, (number, fields) => Math.Max(number, fields.Count()));
    }
}
