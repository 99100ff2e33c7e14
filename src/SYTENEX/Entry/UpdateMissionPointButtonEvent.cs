/*
 * Empty IGameEvent implementation that carries no data beyond its type.
 */
using SYTENEX.Data;
using UnityEngine;
using UnityEngine.Events;

namespace SYTENEX.Entry
{
    public class UpdateMissionPointButtonEvent : GameEvent.Contracts.IGameEvent
    {
    }
}
