// Stand-in for the Il2CppDummyDll attributes a decompiled il2cpp build carries: markers that record tokens, addresses and offsets.
using System;

namespace Il2CppDummyDll
{
    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public class TokenAttribute : Attribute
    {
        public string Token;
    }

    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public class AddressAttribute : Attribute
    {
        public string RVA;
        public string Offset;
        public string VA;
        public string Slot;
    }

    [AttributeUsage(AttributeTargets.All, Inherited = false)]
    public class FieldOffsetAttribute : Attribute
    {
        public string Offset;
    }

    /// <summary>Names an attribute the build carried whose type the dump left out.</summary>
    [AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = true)]
    public class AttributeAttribute : Attribute
    {
        public string Name;
        public string RVA;
        public string Offset;
    }
}
