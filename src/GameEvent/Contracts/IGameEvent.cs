namespace GameEvent.Contracts
{
    /// <summary>
    /// Marks a class as an event that EventDispatcher can carry. The event's own type chooses its
    /// listeners.
    /// </summary>
    public interface IGameEvent
    {
    }
}
