using DayPilot.Json;

namespace DayPilot.Web.Ui.Events.Scheduler
{
    /// <summary>
    /// Event arguments for the <see cref="DayPilot.Web.Ui.DayPilotCalendar.ResourceExpand"/> event.
    /// </summary>
    public class ResourceExpandEventArgs : DayPilotEventArgs
    {
        private readonly int index;
        /// <summary>
        /// Not set from JSON; Resource returns null unless this field is assigned within the
        /// assembly.
        /// </summary>
        internal Resource resource;

        internal ResourceExpandEventArgs(JsonData parameters, JsonData data)
        {
            // Requires parameters.resource.index. Only the index is read from the client JSON.
            index = (int)parameters["resource"]["index"];
            Data = data;
        }

        /// <summary>
        /// Index of the expanded resource (0-based).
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
