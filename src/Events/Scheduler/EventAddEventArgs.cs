/*
 * Wraps an EventAdd callback: the added event is parsed from the "e" parameter and the raw data
 * argument is kept in Data.
 */
using DayPilot.Json;
using DayPilot.Web.Ui.Data;
using DayPilot.Web.Ui.Events.Common;

namespace DayPilot.Web.Ui.Events.Scheduler
{
    public class EventAddEventArgs : DayPilotEventArgs
    {
        public EventData Event { get; private set; }

        public EventAddEventArgs(JsonData parameters, JsonData data)
        {
            Data = data;
            Event = EventData.FromJson(parameters["e"]);
        }
    }
}
