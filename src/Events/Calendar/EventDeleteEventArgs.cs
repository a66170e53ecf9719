using System;
using DayPilot.Json;

namespace DayPilot.Web.Ui.Events.Calendar
{
    /// <summary>
    /// Event data for the OnEventDelete event.
    /// </summary>
    public class EventDeleteEventArgs : DayPilotEventArgs
    {
        internal EventDeleteEventArgs(JsonData parameters, JsonData data)
        {
            // The identifier arrives under the "value" key and is exposed as Id.
            Id = (string)parameters["value"];
            Start = (DateTime)parameters["start"];
            End = (DateTime)parameters["end"];
            Text = (string)parameters["text"];
            ResourceId = (string)parameters["resource"];
            IsAllDay = (bool)parameters["isAllDay"];

            Tag = new TagCollection(parameters["tag"]);
            
            RecurrentMasterId = (string)parameters["recurrentMasterId"];
            
            Data = data;
        }

        /// <summary>
        /// PostBack form: value, start, end, text, resource, then one value per tag field.
        /// </summary>
        internal EventDeleteEventArgs(string[] vars, string[] fields)
        {
            Id = DayPilot.Utils.Encoder.UrlDecode(vars[0]);
            Start = DayPilot.Utils.Encoder.UrlDecodeDateTime(vars[1]);
            End = DayPilot.Utils.Encoder.UrlDecodeDateTime(vars[2]);
            Text = DayPilot.Utils.Encoder.UrlDecode(vars[3]);
            ResourceId = DayPilot.Utils.Encoder.UrlDecode(vars[4]);
            Tag = tagFromVars(vars, 5, fields);
        }
        
        /// <summary>
        /// Event text label (as displayed in the calendar).
        /// </summary>
        public string Text { get; private set; }

        /// <summary>
        /// Event start (inclusive).
        /// </summary>
        public DateTime Start { get; private set; }

        /// <summary>
        /// Event end (exclusive). 
        /// </summary>
        public DateTime End { get; private set; }

        /// <summary>
        /// Event identifier.
        /// </summary>
        [Obsolete("Use Id instead.")]
        public string Value
        {
            // Forwards to Id, so the two always return the same value.
            get { return Id; }
        }

        /// <summary>
        /// Event identifier.
        /// </summary>
        public string Id { get; private set; }

        /// <summary>
        /// Collection of additional data items attached to this event.
        /// </summary>
        public TagCollection Tag { get; private set; }

        /// <summary>
        /// Identifier of the resource used for this event.
        /// </summary>
        public string ResourceId { get; private set; }

        /// <summary>
        /// Returns true if this is a recurring event exception.
        /// </summary>
        public bool RecurrentException
        {
            get
            {
                // An exception needs both a master id and its own Id, so a series occurrence whose
                // Id is null does not count as one.
                return Recurrent && Id != null;
            }
        }

        /// <summary>
        /// Returns true if this event belongs to a recurring series.
        /// </summary>
        public bool Recurrent
        {
            get
            {
                // Derived on each read from RecurrentMasterId alone, so it is not stored
                // separately from the master id.
                return RecurrentMasterId != null;
            }
        }

        /// <summary>
        /// Returns true if this is an allday event.
        /// </summary>
        public bool IsAllDay { get; private set; }

        /// <summary>
        /// Id of the master event (only for recurrent event exceptions).
        /// </summary>
        public string RecurrentMasterId { get; private set; }
    }

}
