using System;

namespace TalbeVik.Settings
{
    /// <summary>
    /// A key and value written into the build on a type, read back by BuildMetadata.TryGet.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    internal sealed class CompilationMetadataAttribute : Attribute
    {
        public CompilationMetadataAttribute(string key, string value)
        {
            Key = key;
            Value = value;
        }

        public string Key { get; }

        public string Value { get; }
    }
}
