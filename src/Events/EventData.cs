/*
 * Read-only snapshot of an event parsed from client JSON through FromJson, using the same keys as
 * EventInfo.FromJson. Recurrent is true whenever a recurrent master id is present, and
 * RecurrentException also requires the event's own Value.
 */
using System;
using DayPilot.Json;
using DayPilot.Web.Ui.Events.Common;

namespace DayPilot.Web.Ui.Events
{
    public class EventData
    {
        public string Value { get; private set; }
        public string Text { get; private set; }
        public string Resource { get; private set; }
        public DateTime Start { get; private set; }
        public DateTime End { get; private set; }
        public TagCollection Tag { get; private set; }
        public bool IsAllDay { get; private set; }
        public string RecurrentMasterId { get; private set; }

        private EventData(JsonData data)
        {
            // The id comes from the "value" key; the "tag" value is always wrapped in a new
            // TagCollection, so Tag is never null.
            Value = (string)data["value"];
            Start = (DateTime)data["start"];
            End = (DateTime)data["end"];
            Text = (string)data["text"];
            Resource = (string)data["resource"];
            IsAllDay = (bool)data["isAllDay"];
            Tag = new TagCollection(data["tag"]);
            RecurrentMasterId = (string)data["recurrentMasterId"];
        }

        public static EventData FromJson(JsonData data)
        {
            return new EventData(data);
        }

        // if the occurrence time was modified
        public bool RecurrentException { get { return Recurrent && Value != null;   }}

        // if the event is part of a recurring event
        public bool Recurrent { get { return RecurrentMasterId != null; } }
    }
}
