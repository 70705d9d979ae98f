using System.Collections.Generic;
using Il2CppDummyDll;

namespace Lanbenex.UI.Widgets;

[Token(Token = "0x2000026")]
internal static class ListPool<T>
{
    [Token(Token = "0x600015A")]
    public static List<T> Get()
    {
        return s_ListPool.Get();
    }

    [Token(Token = "0x600015B")]
    public static void Release(List<T> toRelease)
    {
        s_ListPool.Release(toRelease);
    }

    [Token(Token = "0x600015C")]
    static ListPool()
    {
        // Released lists come back empty.
        s_ListPool = new ObjectPool<List<T>>(null, l => l.Clear());
    }

    [Token(Token = "0x4000138")]
    [FieldOffset(Offset = "0x0")]
    private static readonly ObjectPool<List<T>> s_ListPool;
}
