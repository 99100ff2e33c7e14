/*
 * Empty game event; its type alone is the message, carrying no data.
 */
namespace SYTENEX.Combat.Events
{
    public class PlayerReachBossPointEvent : GameEvent.Contracts.IGameEvent
    {

    }
}
