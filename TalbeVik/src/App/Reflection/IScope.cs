/*
 * Contract for a disposable node in a tree of scopes, holding a service Type, a native-sized
 * offset and length, children and VoidCallback registrations; children are attached or detached
 * directly, or keyed by string or Type, and found by key, Type or predicate.
 */
using System;
using System.Collections.Generic;

namespace App.Reflection
{
    internal interface IScope : IDisposable
    {
        Type GetServiceType();

        nint GetOffset();

        nint GetLength();

        IEnumerable<IScope> GetChildren();

        void Attach(IScope child);

        bool TryAdd(string key, IScope scope);

        bool TryAdd(Type type, IScope scope);

        bool TryRemove(string key, IScope scope);

        bool TryRemove(Type type, IScope scope);

        void Detach(IScope child);

        void Register(VoidCallback callback);

        void Unregister(VoidCallback callback);

        IScope Find(Func<IScope, bool> predicate, bool recursive);

        IScope Find(string key);

        IScope Find(Type type);

        object GetState();
    }
}
