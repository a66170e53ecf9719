/*
 * Reports a click on a scheduler row, which is identified by the index read from
 * parameters.resource.index.
 */
using DayPilot.Json;

namespace DayPilot.Web.Ui.Events.Scheduler
{
    public class RowClickEventArgs : DayPilotEventArgs
    {
        int index;
        /// <summary>
        /// Not set by the constructor, so it stays null until internal code assigns it.
        /// </summary>
        internal Resource resource;

        internal RowClickEventArgs(JsonData parameters, JsonData data)
        {
            index = (int) parameters["resource"]["index"];
            Data = data;
        }

        public int Index
        {
            get { return index; }
        }

        public Resource Resource
        {
            get { return resource; }
        }
    }
}
