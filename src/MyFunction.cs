/*
 * Two helpers: a coroutine that runs an action after a delay, and a distance shortcut.
 */
using System;
using System.Collections;
using UnityEngine;

public static class MyFunction
{
    public static IEnumerator DelayDo(Action action, float seconds)
    {
        yield return new WaitForSeconds(seconds);
        action();
    }

    public static float Distance(Vector3 a, Vector3 b)
    {
        return Vector3.Distance(a, b);
    }
}
