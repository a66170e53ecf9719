/*
 * Holds one event's time range, identifiers, display text and raw tag string, with Value and
 * ColumnId as read-only aliases of Id and ResourceId. Tags splits the raw tag on '&' and
 * URL-decodes each piece through Encoder. A tag built with Encoder.UrlEncode(ArrayList) therefore
 * comes back as the original items, because the encoding escapes any '&' inside a value.
 */
using System;
using DayPilot.Utils;

namespace DayPilot.Web.Ui.Data
{
    /// <summary>
    /// One bound event. Items are kept in ViewState, so the class is serializable.
    /// </summary>
    [Serializable]
    public class Event
    {
        private readonly bool allDay;

        /// <summary>
        /// The runtime serializer skips this field, so an event restored from serialized state
        /// returns null from Source.
        /// </summary>
        [NonSerialized]
        private object source;

        public Event(DateTime start, DateTime end, string id, string text, string resourceId, string tag, bool allDay)
        {
            Start = start;
            End = end;
            Id = id;
            Text = text;
            ResourceId = resourceId;
            Tag = tag;
            this.allDay = allDay;
        }

        public DateTime Start { get; private set; }

        public DateTime End { get; private set; }

        public string Id { get; private set; }

        public string Value
        {
            get { return Id; }
        }

        public string Text { get; private set; }

        public string ResourceId { get; private set; }

        public string ColumnId
        {
            get { return ResourceId; }
        }

        /// <summary>
        /// Tag values as given: each URL-encoded, joined with '&amp;'.
        /// </summary>
        public string Tag { get; private set; }

        /// <summary>
        /// The decoded tag values; null without Tag.
        /// </summary>
        public string[] Tags
        {
            get
            {
                if (Tag == null)
                {
                    return null;
                }
                // Splitting happens before decoding, so an escaped '&' stays inside its value:
                // "a%26b&c" gives "a&b" and "c". An empty Tag gives one empty value, not an empty
                // array.
                string[] values = Tag.Split('&');
                for (int i = 0; i < values.Length; i++)
                {
                    values[i] = Encoder.UrlDecode(values[i]);
                }
                return values;
            }
        }

        public string[] ServerTags { get; internal set; }

        public string[] Sort { get; internal set; }

        public string RecurrentMasterId { get; internal set; }

        public object Source
        {
            get { return source; }
        }
    }
}
