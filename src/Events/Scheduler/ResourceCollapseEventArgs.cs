using DayPilot.Json;

namespace DayPilot.Web.Ui.Events.Scheduler
{
    /// <summary>
    /// Event arguments for the <see cref="DayPilot.Web.Ui.DayPilotCalendar.ResourceCollapse"/> event.
    /// </summary>
    public class ResourceCollapseEventArgs : DayPilotEventArgs
    {
        private readonly int index;
        /// <summary>
        /// Not set from JSON; Resource returns null unless this field is assigned within the
        /// assembly.
        /// </summary>
        internal Resource resource;

        internal ResourceCollapseEventArgs(JsonData parameters, JsonData data)
        {
            // Requires parameters.resource.index. Only the index is read from the client JSON.
            index = (int)parameters["resource"]["index"];
            Data = data;
        }

        /// <summary>
        /// Index of the collapsed resource (0-based).
        /// </summary>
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
