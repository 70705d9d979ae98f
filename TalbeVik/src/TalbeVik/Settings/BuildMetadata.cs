/*
 * Gathers build settings into a lazily created singleton: the API compatibility level, read from
 * attributes on the entry assembly's types, and the replay capture mode. ToString joins these with
 * the current vSync count and target frame rate, separated by colons.
 */
namespace TalbeVik.Settings
{
    using System;
    using System.Reflection;
    using UnityEngine;

    [Serializable]
    internal sealed class BuildMetadata
    {
        const string MetadataPrefix = "TalbeVikBuildMetadata";
        const char Separator = ':';

        static BuildMetadata instance;

        public int apiCompatibilityLevel;
        public ReplaySettings.CaptureMode captureMode;

        public static BuildMetadata Instance
        {
            get
            {
                // The instance is built on first access and then cached, so later changes to
                // ReplaySettings do not show up in it.
                return instance == null
                           ? instance = GetBuildMetadata()
                           : instance;
            }
        }

        public static int GetApiCompatibilityLevel()
        {
            // Stays 0 when there is no entry assembly or no matching attribute. If several types
            // carry the key, the last one enumerated wins, and int.Parse throws on a value that is
            // not a number.
            var i = 0;
            var types = Assembly.GetEntryAssembly()?.GetTypes();
            if (types != null)
            {
                foreach (var type in types)
                {
                    foreach (var customAttribute in type.GetCustomAttributes<CompilationMetadataAttribute>())
                    {
                        // The key compared is the literal text "apiCompatibilityLevel" produced by
                        // nameof.
                        if (customAttribute.Key is nameof(apiCompatibilityLevel))
                        {
                            i = int.Parse(customAttribute.Value);
                        }
                    }
                }
            }

            return i;
        }

        static BuildMetadata GetBuildMetadata()
        {
            return new BuildMetadata
            {
                apiCompatibilityLevel = GetApiCompatibilityLevel(),
                captureMode = ReplaySettings.Instance.captureMode
            };
        }

        public override string ToString()
        {
            // The verbatim string starts with a line break, so level 6, vSync 1 and frame rate 60
            // give a newline followed by "6:", the capture mode, then ":1:60".
            return $@"
{apiCompatibilityLevel}{Separator}{captureMode}{Separator}{QualitySettings.vSyncCount}{Separator}{Application.targetFrameRate}";
        }
    }
}
