/*
 * Runs an action on each list element in order; adding or removing elements during the loop makes
 * the list enumerator throw.
 */
using System;
using System.Collections.Generic;

public static class ListExtension
{
    public static void ForEach<T>(this List<T> list, Action<T> a)
    {
        foreach (T t in list)
        {
            a(t);
        }
    }
}
