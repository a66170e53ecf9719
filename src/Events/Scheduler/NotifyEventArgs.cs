/*
 * Turns a batched client notification into a queue of typed event arguments. Each element of the
 * "actions" array becomes Command, EventMove, EventResize, EventAdd, EventUpdate or EventRemove
 * arguments, and they are kept in array order.
 */
using DayPilot.Json;
using DayPilot.Web.Ui.Events.Calendar;
using System.Collections.Generic;

namespace DayPilot.Web.Ui.Events.Scheduler
{
    public class NotifyEventArgs : DayPilotEventArgs
    {
        public List<DayPilotEventArgs> Queue { get; private set; }

        /// <summary>
        /// Chained by the JSON constructor, so Queue is never null even when no actions arrive.
        /// </summary>
        public NotifyEventArgs()
        {
            Queue = new List<DayPilotEventArgs>();
        }

        public NotifyEventArgs(JsonData parameters, JsonData jsonData) : this()
        {
            Data = jsonData;
            // A missing or JSON-null actions value leaves the queue empty; any other value that is
            // not an array throws.
            if (parameters["actions"] == null)
            {
                return;
            }

            if (parameters["actions"].IsNull)
            {
                return;
            }

            if (!parameters["actions"].IsArray)
            {
                throw new System.Exception("Array of actions expected.");
            }            
            foreach (JsonData data in parameters["actions"])
            {
                Queue.Add(fromJson(data));
            }

        }

        private DayPilotEventArgs fromJson(JsonData data)
        {
            // Dispatch is by exact, case-sensitive name, and each action supplies its own "params"
            // and "data". An unknown name throws out of the constructor, so no arguments are
            // produced for the whole batch.
            var name = (string)data["name"];
            switch (name)
            {
                case "Command":
                    return new CommandEventArgs(data["params"], data["data"]);
                case "EventMove":
                    return new EventMoveEventArgs(data["params"], data["data"]);
                case "EventResize":
                    return new EventResizeEventArgs(data["params"], data["data"]);
                case "EventAdd":
                    return new EventAddEventArgs(data["params"], data["data"]);
                case "EventUpdate":
                    return new EventUpdateEventArgs(data["params"], data["data"]);
                case "EventRemove":
                    return new EventRemoveEventArgs(data["params"], data["data"]);
                default:
                    throw new System.Exception("Unrecognized command");
            }
        }

    }
}
