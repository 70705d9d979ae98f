/*
 * IProgress<T> extended with a Report overload taking a SendOrPostCallback.
 */
using System;
using System.Threading;

namespace App.Reflection
{
    internal interface IProgressSink<T> : IProgress<T>
    {
        void Report(SendOrPostCallback callback);
    }
}
