/*
 * Reports a context menu command on a scheduler row. It holds the row index and the command string
 * read from the parameters. The resource field is left unset by the constructor and is assigned
 * internally.
 */
using DayPilot.Json;

namespace DayPilot.Web.Ui.Events.Scheduler
{
    public class RowMenuClickEventArgs : DayPilotEventArgs
    {
        int index;
        internal Resource resource;
        readonly string command;

        internal RowMenuClickEventArgs(JsonData parameters, JsonData data)
        {
            index = (int) parameters["resource"]["index"];
            // The command is stored unchanged, and it is null if the key carries no value.
            command = (string) parameters["command"];
            Data = data;
        }

        public string Command
        {
            get { return command; }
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
