using System;
using UnityEngine;

namespace TalbeVik.Configuration
{
    /// <summary>
    /// Shows an array field as a group of options, at most MaxElementsInSet of them.
    /// </summary>
    [AttributeUsage(AttributeTargets.Field)]
    internal sealed class QuabezaOptionsGroupAttribute : PropertyAttribute
    {
        public int MaxElementsInSet { get; set; }
    }
}
