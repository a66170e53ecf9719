/*
 * Parses client JSON text into a JsonData, keeping date-like strings as plain strings so the
 * JsonData DateTime cast can read them.
 */
using DayPilot.Json;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DayPilot.Web.Ui.Json
{
    /// <summary>
    /// Reads JSON text sent by the client. Date-like strings stay strings.
    /// </summary>
    public class SimpleJsonDeserializer
    {
        public static JsonData Deserialize(string json)
        {
            JsonSerializerSettings settings = new JsonSerializerSettings();
            // Without this setting Newtonsoft would turn "2026-12-14T10:00:00" into a date token,
            // and the string cast would no longer return that exact text.
            settings.DateParseHandling = DateParseHandling.None;
            JToken token = JsonConvert.DeserializeObject<JToken>(json, settings);
            // Input with no value, such as an empty string, yields a null token; it is rejected
            // here instead of returning an empty JsonData.
            if (token == null)
            {
                throw new JsonReaderException("No JSON value found.");
            }
            return new JsonData(token);
        }
    }
}
