/*
 * Event arguments for a scheduler recurrence hook. They are built from an internal Event, copying
 * its id, times, text and resource id and creating a TagCollection from the given tag field names
 * and the event's Tags. Everything except Rule is fixed at construction, and Rule is the value a
 * handler sets.
 */
using DayPilot.Web.Ui.Recurrence;
using DayPilot.Web.Ui.Data;
using System;
using System.Web;

using System.Web.UI;
using System.Web.UI.WebControls;
using System.Web.UI.HtmlControls;
using System.Web.UI.Design;

namespace DayPilot.Web.Ui.Events.Scheduler
{
    /// <summary>
    /// Event arguments for the <see cref="DayPilot.Web.Ui.DayPilotScheduler.BeforeEventRecurrence"/> event.
    /// </summary>
    public class BeforeEventRecurrenceEventArgs
    {
        private readonly string val;
        private readonly TagCollection tag;
        private readonly DateTime start;
        private readonly DateTime end;
        private readonly string text;
        private readonly string resourceId;
        private RecurrenceRule rule;

        /// <summary>
        /// Values are copied here, so later changes to the source Event do not show up in these
        /// arguments.
        /// </summary>
        internal BeforeEventRecurrenceEventArgs(DayPilot.Web.Ui.Data.Event e, string[] tagFields)
        {
            val = e.Id;
            tag = new TagCollection(tagFields, e.Tags);
            start = e.Start;
            end = e.End;
            text = e.Text;
            resourceId = e.ResourceId;
        }

        /// <summary>
        /// Event ID.
        /// </summary>
        public string Value
        {
            get { return val; }
        }

        /// <summary>
        /// Event start
        /// </summary>
        public DateTime Start
        {
            get { return start; }
        }

        /// <summary>
        /// Event end
        /// </summary>
        public DateTime End
        {
            get { return end; }
        }

        /// <summary>
        /// Resource ID.
        /// </summary>
        public string ResourceId
        {
            get { return resourceId; }
        }

        /// <summary>
        /// Event text
        /// </summary>
        public string Text
        {
            get { return text; }
        }

        public TagCollection Tag
        {
            get { return tag; }
        }
        
        /// <summary>
        /// The only settable member; it stays null until a handler assigns a rule.
        /// </summary>
        public RecurrenceRule Rule
        {
            get { return rule; }
            set { rule = value; }
        }
    }
}
