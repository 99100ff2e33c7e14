/*
 * Event payload naming which ButtonControl a listener should reveal; the constructor sets
 * BtnControl.
 */
using GameEvent.Contracts;
using SYTENEX.Tutorial;
using UnityEngine;

public class ShowControlButtonEvent : IGameEvent
{
    public ShowControlButtonEvent(ButtonControl btnControl)
    {
        BtnControl = btnControl;
    }

    public ButtonControl BtnControl { get; set; }
}
