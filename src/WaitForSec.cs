using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Hands out one WaitForSeconds per duration and reuses it, so coroutines that wait the same time
/// allocate nothing new.
/// </summary>
public static class WaitForSec
{
    private static readonly Dictionary<float, WaitForSeconds> waits = new Dictionary<float, WaitForSeconds>();

    public static WaitForSeconds Wait(float seconds)
    {
        WaitForSeconds wait;
        if (!waits.TryGetValue(seconds, out wait))
        {
            wait = new WaitForSeconds(seconds);
            waits.Add(seconds, wait);
        }

        return wait;
    }
}
