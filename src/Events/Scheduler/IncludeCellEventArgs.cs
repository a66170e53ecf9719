/*
 * Holds a cell's time range, which is set internally, and a Visible flag, the only property a
 * handler can set.
 */
using System;

namespace DayPilot.Web.Ui.Events.Scheduler
{
    public class IncludeCellEventArgs : DayPilotEventArgs
    {
        public DateTime Start { get; internal set; }

        public DateTime End { get; internal set; }

        public bool Visible { get; set; }
    }
}
