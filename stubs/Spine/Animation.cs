// Stand-in for spine-csharp's Animation, Event and EventData (runtime not available here): an animation is a name, a duration and the events keyed on it.
using System.Collections.Generic;

namespace Spine
{
    public class Animation
    {
        private readonly string name;

        public Animation(string name, float duration)
        {
            this.name = name;
            Duration = duration;
        }

        public string Name
        {
            get { return name; }
        }

        // Seconds.
        public float Duration { get; set; }

        // The events keyed on the animation (its event timeline), each fired when a track playing
        // the animation passes its time.
        public List<Event> Events { get; } = new List<Event>();
    }

    public class Event
    {
        // Public here: the scripts read it, as they could in the real runtime compiled into their assembly.
        public EventData data;
        private readonly float time;

        public Event(float time, EventData data)
        {
            this.time = time;
            this.data = data;
        }

        public float Time
        {
            get { return time; }
        }
    }

    public class EventData
    {
        // Public here for the same reason as Event.data.
        public string name;

        public EventData(string name)
        {
            this.name = name;
        }
    }
}
