/*
 * Two dispatcher event payloads: NotifyEvent carries a NotifyType, and UpdateDotNotifyEvent
 * carries nothing beyond its type.
 */
using GameEvent.Contracts;
using SYTENEX.Data;

namespace SYTENEX.Notification
{
    public class NotifyEvent : IGameEvent
    {
        public NotifyType notifyType { get; set; }

        public NotifyEvent(NotifyType type)
        {
            notifyType = type;
        }
    }

    public class UpdateDotNotifyEvent : IGameEvent
    {

    }
}
