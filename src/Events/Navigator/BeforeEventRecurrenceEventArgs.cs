using DayPilot.Web.Ui.Recurrence;
using System;
namespace DayPilot.Web.Ui.Events.Navigator
{
    /// <summary>
    /// Event arguments for the <see cref="DayPilot.Web.Ui.DayPilotNavigator.BeforeEventRecurrence"/> event.
    /// </summary>
    public class BeforeEventRecurrenceEventArgs
    {
        /// <summary>
        /// Takes the values directly rather than an event object. Tag names and values become
        /// ServerTag. There is no text or resource here.
        /// </summary>
        internal BeforeEventRecurrenceEventArgs(DateTime start, DateTime end, string val, string[] tags, string[] tagFields)
        {
            Value = val;
            ServerTag = new TagCollection(tagFields, tags);
            Start = start;
            End = end;
        }

        /// <summary>
        /// Event ID.
        /// </summary>
        public string Value { get; private set; }

        /// <summary>
        /// Event start
        /// </summary>
        public DateTime Start { get; private set; }

        /// <summary>
        /// Event end
        /// </summary>
        public DateTime End { get; private set; }

        public TagCollection ServerTag { get; private set; }

        /// <summary>
        /// The only writable member. It stays null unless a handler sets it.
        /// </summary>
        public RecurrenceRule Rule { get; set; }
    }
}
