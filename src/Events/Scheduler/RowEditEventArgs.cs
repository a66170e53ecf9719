/*
 * Reports a row rename: the row index from parameters.resource.index and the new text. Resource is
 * left unset by the constructor and must be assigned internally.
 */
using DayPilot.Json;

namespace DayPilot.Web.Ui.Events.Scheduler
{
    public class RowEditEventArgs : DayPilotEventArgs
    {
        internal RowEditEventArgs(JsonData parameters, JsonData data)
        {
            Index = (int) parameters["resource"]["index"];
            NewText = (string)parameters["newText"];
            Data = data;
        }

        public int Index { get; private set; }

        public string NewText { get; private set; }

        public Resource Resource { get; internal set; }
    }
}
