/*
 * Identifies a scheduler row by id, index and start. It is built either from client JSON or by id
 * alone. ListFromJson turns a JSON array into rows and attaches each matching Resource by index.
 * ToJson writes back only id and start.
 */
using System;
using System.Collections.Generic;
using DayPilot.Json;

namespace DayPilot.Web.Ui.Events.Scheduler
{
    public class RowInfo
    {
        private RowInfo(JsonData parameters)
        {
            Id = (string)parameters["id"];
            Start = (DateTime)parameters["start"];
            Index = (int)parameters["index"];
        }

        private RowInfo()
        {     
        }

        /// <summary>
        /// Sets only Id; Index stays 0 and Start keeps the default DateTime value, which ToJson
        /// then writes.
        /// </summary>
        public static RowInfo Create(string id)
        {
            RowInfo row = new RowInfo();
            row.Id = id;
            return row;
        }

        internal static RowInfo FromJson(JsonData parameters)
        {
            return new RowInfo(parameters);
        }

        public string Id { get; private set; }
        public int Index { get; private set; }
        public DateTime Start { get; private set; }
        public Resource Resource { get; internal set; }

        /// <summary>
        /// Index and Resource are not written, so JSON from FromJson followed by ToJson loses them.
        /// </summary>
        internal JsonData ToJson()
        {
            JsonData result = new JsonData();
            result.SetJsonType(JsonType.Object);
            result["id"] = Id;
            result["start"] = Start.ToString("s");
            return result;
        }

        internal static List<RowInfo> ListFromJson(DayPilotScheduler scheduler, JsonData array)
        {
            // A null or non-array input yields an empty list rather than an exception.
            if (array == null || !array.IsArray)
            {
                return new List<RowInfo>();
            }
            var result = new List<RowInfo>();
            for (int i = 0; i < array.Count; i++)
            {
                RowInfo row = RowInfo.FromJson(array[i]);
                // The row's own Index from the JSON is used to look up the resource in the
                // scheduler's Resources.
                row.Resource = scheduler.Resources.FindByIndex(row.Index);
                result.Add(row);
            }
            return result;
        }
    }
}
