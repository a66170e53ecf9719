/*
 * Converts CLR values into Newtonsoft tokens recursively and prints them as compact JSON. The
 * order of the type checks decides the output for types that match more than one branch. Strings,
 * enums and dictionaries must be tested before the general IEnumerable and IConvertible cases.
 * DateTime values use the JsDate format that the deserializer side reads back.
 */
using System;
using System.Collections;
using DayPilot.Json;
using DayPilot.Utils;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DayPilot.Web.Ui.Json
{
    /// <summary>
    /// Writes the values the controls send to the client as JSON text.
    /// </summary>
    public class SimpleJsonSerializer
    {
        public static string Serialize(object value)
        {
            return toToken(value).ToString(Formatting.None);
        }

        private static JToken toToken(object value)
        {
            if (value == null)
            {
                return JValue.CreateNull();
            }
            if (value is JsonData)
            {
                JToken token = ((JsonData)value).Token;
                // An empty JsonData is written as null.
                return token ?? JValue.CreateNull();
            }
            // Strings must come before IEnumerable; otherwise "ab" would be written as ["a","b"].
            if (value is string || value is bool || value is char)
            {
                return new JValue(value);
            }
            if (value is DateTime)
            {
                // No zone is written, so "2026-12-14T10:00:00" round-trips through the JsonData
                // DateTime cast.
                return new JValue(JsDate.FormatDateTime((DateTime)value));
            }
            // Enums are IConvertible, so this check must come first; MenuItemAction.PostBack
            // becomes "PostBack" and not 1.
            if (value is Enum)
            {
                return new JValue(value.ToString());
            }
            // Dictionaries must come before IEnumerable, which would otherwise write their entries
            // as an array. Keys become strings through Convert.ToString, and values are converted
            // recursively.
            if (value is IDictionary)
            {
                JObject o = new JObject();
                foreach (DictionaryEntry entry in (IDictionary)value)
                {
                    o[Convert.ToString(entry.Key)] = toToken(entry.Value);
                }
                return o;
            }
            if (value is IEnumerable)
            {
                JArray array = new JArray();
                foreach (object item in (IEnumerable)value)
                {
                    array.Add(toToken(item));
                }
                return array;
            }
            // Numeric types are written as JSON numbers, for example 42 or 1.5.
            if (value is IConvertible)
            {
                return new JValue(value);
            }
            // Any other type is written as its ToString text in quotes.
            return new JValue(value.ToString());
        }
    }
}
