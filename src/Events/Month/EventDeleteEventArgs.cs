/*
 * Carries the id, time range, text, tag and recurrence data of an event deleted in the month view.
 * All values are read from the client's JSON parameters.
 */
using System;
using DayPilot.Json;

namespace DayPilot.Web.Ui.Events.Month
{
    public class EventDeleteEventArgs : DayPilotEventArgs
    {
        /// <summary>
        /// Each key is read and cast one by one. Data receives the separate data payload unchanged.
        /// </summary>
        internal EventDeleteEventArgs(JsonData parameters, JsonData data)
        {
            Id = (string) parameters["id"];
            Start = (DateTime) parameters["start"];
            End = (DateTime) parameters["end"];
            Text = (string) parameters["text"];
            Tag = new TagCollection(parameters["tag"]);
            RecurrentMasterId = (string) parameters["recurrentMasterId"];
            Data = data;
        }

        public string Text { get; private set; }
        public DateTime Start { get; private set; }
        public DateTime End { get; private set; }
        public string Id { get; private set; }
        public TagCollection Tag { get; private set; }
        public string RecurrentMasterId { get; private set; }

        /// <summary>
        /// True only when the event has both a recurrent master id and its own id.
        /// </summary>
        public bool RecurrentException
        {
            get { return Recurrent && Id != null; }
        }

        /// <summary>
        /// An event counts as recurrent whenever a master id was sent, whether or not it has its
        /// own id.
        /// </summary>
        public bool Recurrent
        {
            get { return RecurrentMasterId != null; }
        }
    }
}
