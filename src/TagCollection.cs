using System.Collections.Generic;
using DayPilot.Json;

namespace DayPilot.Web.Ui
{
    /// <summary>
    /// Custom event data: tag field names with their values.
    /// </summary>
    public class TagCollection
    {
        private readonly Dictionary<string, string> values = new Dictionary<string, string>();
        private readonly List<string> names = new List<string>();

        /// <summary>
        /// From a JSON object of field to value. Null or JSON null gives an empty collection.
        /// </summary>
        public TagCollection(JsonData json)
        {
            if (json == null || json.IsNull)
            {
                return;
            }
            foreach (string key in json.Keys)
            {
                set(key, (string)json[key]);
            }
        }

        /// <summary>
        /// Pairs names and values by index. Null arrays give an empty collection.
        /// </summary>
        public TagCollection(string[] names, string[] values)
        {
            if (names == null || values == null)
            {
                return;
            }
            for (int i = 0; i < names.Length; i++)
            {
                set(names[i], i < values.Length ? values[i] : null);
            }
        }

        private void set(string name, string value)
        {
            if (!values.ContainsKey(name))
            {
                names.Add(name);
            }
            values[name] = value;
        }

        /// <summary>
        /// Null when the field is absent.
        /// </summary>
        public string this[string name]
        {
            get
            {
                string value;
                return values.TryGetValue(name, out value) ? value : null;
            }
        }

        public JsonData ToJson()
        {
            JsonData data = new JsonData();
            data.SetJsonType(JsonType.Object);
            foreach (string name in names)
            {
                data[name] = values[name];
            }
            return data;
        }
    }
}
