using System;
using UnityEngine.Events;

/// <summary>
/// An event fired once when the animation has played longer than timeTrigger seconds;
/// isTriggered is cleared each time the animation starts again.
/// </summary>
[Serializable]
public struct SpineAnimEventStruct
{
    public float timeTrigger;
    public UnityEvent unityEvent;
    public bool isTriggered;
}
