using System;
using System.Linq;
using TalbeVik.Settings;

namespace TalbeVik.Playground
{
    /// <summary>
    /// A named value shown in a recorded video; fields sharing a name are alternatives, one per video.
    /// </summary>
    [Serializable]
    internal class BelvinixPlaygroundField
    {
        public string name;
        public string value;

        public string FieldDisplayName() => name;
    }

    internal static class BelvinixPlaygroundManager
    {
        /// <summary>
        /// The fields of every video set defined in ReplaySettings.
        /// </summary>
        public static BelvinixPlaygroundField[] GetFieldsState() =>
            ReplaySettings.Instance.videoSets.SelectMany(set => set.fieldSets).ToArray();
    }
}
