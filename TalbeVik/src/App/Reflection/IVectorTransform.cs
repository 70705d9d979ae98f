/*
 * Contract mapping a Unity Vector2 point to another and exposing X and Y offsets.
 */
using UnityEngine;

namespace App.Reflection
{
    internal interface IVectorTransform
    {
        Vector2 Transform(Vector2 point);

        float XOffset { get; }

        float YOffset { get; }
    }
}
