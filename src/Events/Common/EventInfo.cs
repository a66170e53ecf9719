/*
 * Read-only description of one event passed between server code and the client as JSON. FromJson
 * and ListFromJson read it from client data, Create and CreateRecurring build partial instances
 * that identify an event by id or by recurrence master and occurrence start, and ToJson writes it
 * back out.
 */
using System;
using System.Collections.Generic;
using DayPilot.Json;

namespace DayPilot.Web.Ui.Events.Common
{
    public class EventInfo
    {

        /// <summary>
        /// The identifier is read from the "value" key; each field goes through JsonData's explicit
        /// conversions.
        /// </summary>
        private EventInfo(JsonData parameters)
        {
            Id = (string) parameters["value"];
            Start = (DateTime) parameters["start"];
            End = (DateTime) parameters["end"];
            Text = (string) parameters["text"];
            ResourceId = (string) parameters["resource"];
            IsAllDay = (bool) parameters["isAllDay"];
            Tag = new TagCollection(parameters["tag"]);
            RecurrentMasterId = (string) parameters["recurrentMasterId"];
        }

        private EventInfo() { }

        public static EventInfo FromJson(JsonData parameters)
        {
            return new EventInfo(parameters);
        }

        /// <summary>
        /// Only Id is set; Start and End stay DateTime.MinValue, the other references null and
        /// IsAllDay false.
        /// </summary>
        public static EventInfo Create(string id)
        {
            var e = new EventInfo();
            e.Id = id;
            return e;
        }

        /// <summary>
        /// Identifies one occurrence by its master id and start; Id, End and the rest stay unset.
        /// </summary>
        public static EventInfo CreateRecurring(string recurrentMasterId, DateTime start)
        {
            var e = new EventInfo();
            e.RecurrentMasterId = recurrentMasterId;
            e.Start = start;
            return e;
        }

        public JsonData ToJson()
        {
            var data = new JsonData();
            data.SetJsonType(JsonType.Object);

            // Written under "id", while FromJson reads the identifier from "value".
            data["id"] = Id;
            // The "s" format writes yyyy-MM-ddTHH:mm:ss with no time zone offset.
            data["start"] = Start.ToString("s");
            data["end"] = End.ToString("s");
            data["text"] = Text;
            data["resource"] = ResourceId;
            data["isAllDay"] = IsAllDay;
            // Instances from Create or CreateRecurring have no Tag, so the key is left out here
            // rather than written as null.
            if (Tag != null)
            {
                data["tag"] = Tag.ToJson();
            }
            data["recurrentMasterId"] = RecurrentMasterId;
            return data;
        }

        public string Id { get; private set; }

        [Obsolete("Use Id instead.")]
        public string Value { get { return Id; } }

        public TagCollection Tag { get; private set; }

        public string Text { get; private set; }

        public DateTime Start { get; private set; }

        public DateTime End { get; private set; }

        public string ResourceId { get; private set; }

        public bool IsAllDay { get; private set; }

        public string RecurrentMasterId { get; private set; }

        internal static List<EventInfo> ListFromJson(JsonData array)
        {
            // A missing or non-array value gives an empty list, never null.
            if (array == null || !array.IsArray)
            {
                return new List<EventInfo>();
            }
            var result = new List<EventInfo>();
            for (int i = 0; i < array.Count; i++)
            {
                result.Add(FromJson(array[i]));
            }
            return result;
        }
    }
}
