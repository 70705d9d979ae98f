/*
 * Keeps one shared pool of List<T> for each element type T; callers borrow a list with Get and
 * should hand it back with Release once finished.
 */
using System.Collections.Generic;

namespace Lanbenex.UI.Widgets;

internal static class ListPool<T>
{
    public static List<T> Get()
    {
        return s_ListPool.Get();
    }

    public static void Release(List<T> toRelease)
    {
        s_ListPool.Release(toRelease);
    }

    static ListPool()
    {
        // Released lists come back empty.
        s_ListPool = new ObjectPool<List<T>>(null, l => l.Clear());
    }

    private static readonly ObjectPool<List<T>> s_ListPool;
}
