/*
 * Contract for configuring a store by path and an enabled flag, then reading a payload.
 */
using System;

namespace App.Reflection
{
    internal interface IPayloadStore
    {
        Tuple<byte[], int> ReadPayload();

        void Configure(string path, bool enabled);
    }
}
