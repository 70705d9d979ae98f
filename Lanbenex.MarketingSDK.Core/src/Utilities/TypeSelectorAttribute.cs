/*
 * Inspector attribute carrying a base type in its public baseType field.
 */
using UnityEngine;

using System;

namespace Lanbenex.MarketingSDK.Core.Utilities
{
    public class TypeSelectorAttribute : PropertyAttribute
    {
        public Type baseType;
    }
}
