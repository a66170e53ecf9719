using System;

namespace DayPilot.Web.Ui.Data
{
    /// <summary>
    /// The part of an event that falls within one day.
    /// </summary>
    public class EventPart
    {
        internal EventPart(Event e, DateTime start, DateTime end)
        {
            Event = e;
            Start = start;
            End = end;
        }

        public DateTime Start { get; private set; }

        public DateTime End { get; private set; }

        public Event Event { get; private set; }
    }
}
