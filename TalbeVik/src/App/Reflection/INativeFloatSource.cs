/*
 * Contract for a disposable source that hands out floats as a Unity NativeArray.
 */
using System;
using Unity.Collections;

namespace App.Reflection
{
    internal interface INativeFloatSource : IDisposable
    {
        NativeArray<float> GetValues();
    }
}
