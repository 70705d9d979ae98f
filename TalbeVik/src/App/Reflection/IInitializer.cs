/*
 * Contract for setup from an IServiceLocator, paired with disposal through IDisposable.
 */
using System;

namespace App.Reflection
{
    internal interface IInitializer : IDisposable
    {
        void Initialize(IServiceLocator locator);
    }
}
