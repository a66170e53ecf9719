/*
 * Wraps an EventUpdate callback: the event before and after the change are parsed from "oldEvent"
 * and "newEvent", and the raw data argument is kept in Data.
 */
using DayPilot.Json;
using DayPilot.Web.Ui.Events.Common;

namespace DayPilot.Web.Ui.Events.Scheduler
{
    public class EventUpdateEventArgs : DayPilotEventArgs
    {
        public EventData Event { get; private set; }
        public EventData New { get; private set; }

        public EventUpdateEventArgs(JsonData parameters, JsonData data)
        {
            Data = data;
            Event = EventData.FromJson(parameters["oldEvent"]);
            New = EventData.FromJson(parameters["newEvent"]);
        }
    }
}
