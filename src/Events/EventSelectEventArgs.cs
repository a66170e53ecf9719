/*
 * Builds the selection-change data from the client's JSON request: the clicked event comes from
 * parameters["e"] through EventInfo.FromJson, and the text in parameters["change"] is mapped onto
 * EventSelectChange.
 */
using System;
using DayPilot.Json;
using DayPilot.Web.Ui.Enums.Calendar;
using DayPilot.Web.Ui.Events.Common;

namespace DayPilot.Web.Ui.Events
{
    /// <summary>
    /// Event data for events selection change (<see cref="DayPilotCalendar.OnEventSelect"/>, <see cref="DayPilotScheduler.OnEventSelect"/>).
    /// </summary>
    public class EventSelectEventArgs : DayPilotEventArgs
    {
        /// <summary>
        /// Event that has been clicked.
        /// </summary>
        public EventInfo Event { get; private set; }
        
        /// <summary>
        /// Type of event selection change.
        /// </summary>
        public EventSelectChange Change { get; private set; }

        /// <summary>
        /// Leaves Event null and Change at the enum's default value, so whoever uses it must set
        /// both.
        /// </summary>
        internal EventSelectEventArgs()
        {

        }


        internal EventSelectEventArgs(JsonData parameters, JsonData data)
        {
            Event = EventInfo.FromJson(parameters["e"]);
            Change = parseChange(parameters["change"]);
            
            Data = data;
        }

        private EventSelectChange parseChange(JsonData src)
        {
            var val = (string)src;
            // Upper-casing makes the match case-insensitive; for example "selected" and "Selected"
            // both give EventSelectChange.Selected.
            switch (val.ToUpper())
            {
                case "SELECTED":
                    return EventSelectChange.Selected;
                case "DESELECTED":
                    return EventSelectChange.Deselected;

            }

            // Any other text, such as "toggled", reaches this line and throws, so the args are
            // never built with an unknown change.
            throw new Exception("Unable to parse EventSelectChange value.");

        }
    }

}
