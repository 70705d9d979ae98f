/*
 * Contract that resolves IScope instances by name, by Type or by callback, and can be reset.
 */
using System;

namespace App.Reflection
{
    internal interface IServiceLocator
    {
        IScope Resolve(string name);

        IScope Resolve(Type type);

        IScope Resolve(Type type, VoidCallback callback = null);

        IScope Resolve(VoidCallback callback = null);

        void Reset();
    }
}
