/*
 * Unity property attribute storing a base Type, which a PropertyDrawer can read.
 */
using System;
using UnityEngine;

public class TypeSelectorAttribute : PropertyAttribute
{
    public Type baseType;

    public TypeSelectorAttribute(Type baseType)
    {
        this.baseType = baseType;
    }
}
