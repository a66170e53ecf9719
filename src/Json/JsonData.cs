/*
 * Wraps a Newtonsoft.Json token so callers can read and build JSON with indexers, casts and
 * enumeration instead of token types. A null token means no value yet: it counts as null, has no
 * keys or items, and prints as an empty string. Reading never changes the token. The only writes
 * are SetJsonType, which replaces it, and the string-key setter, which turns an empty instance
 * into an object. The explicit casts turn JSON primitives into CLR values using invariant culture.
 * The DateTime cast expects the exact string form that the serializer side writes through JsDate.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace DayPilot.Json
{
    /// <summary>
    /// The kinds of value that JsonData tells apart.
    /// </summary>
    public enum JsonType
    {
        None,
        Object,
        Array
    }

    /// <summary>
    /// A JSON value (object, array, string, number, bool or null) over a Newtonsoft.Json token.
    /// </summary>
    public class JsonData : IEnumerable
    {
        private JToken token;

        /// <summary>
        /// An empty value; SetJsonType or a first string-key assignment gives it a kind.
        /// </summary>
        public JsonData()
        {
        }

        internal JsonData(JToken token)
        {
            this.token = token;
        }

        internal JToken Token
        {
            get { return token; }
        }

        /// <summary>
        /// This replaces the token and discards any existing content; None clears it back to an
        /// empty value.
        /// </summary>
        public void SetJsonType(JsonType type)
        {
            switch (type)
            {
                case JsonType.Object:
                    token = new JObject();
                    break;
                case JsonType.Array:
                    token = new JArray();
                    break;
                default:
                    token = null;
                    break;
            }
        }

        /// <summary>
        /// Null for an absent key or for a value that is not an object.
        /// </summary>
        public JsonData this[string key]
        {
            get
            {
                JObject o = token as JObject;
                JToken value;
                if (o == null || !o.TryGetValue(key, out value))
                {
                    return null;
                }
                return new JsonData(value);
            }
            set
            {
                // The first write to an empty value makes it an object. If the token is already an
                // array or a primitive, the cast below throws InvalidCastException. A null
                // argument or an empty JsonData is stored as JSON null.
                if (token == null)
                {
                    token = new JObject();
                }
                ((JObject)token)[key] = (value == null || value.token == null) ? JValue.CreateNull() : value.token;
            }
        }

        public JsonData this[int index]
        {
            // There is no bounds or kind check here; any failure comes from the underlying token's
            // indexer.
            get { return new JsonData(token[index]); }
        }

        public int Count
        {
            get
            {
                JContainer c = token as JContainer;
                // Objects count properties and arrays count items; primitives and empty values
                // give 0.
                return c == null ? 0 : c.Count;
            }
        }

        public bool IsArray
        {
            get { return token is JArray; }
        }

        public bool IsNull
        {
            // Both an empty instance and an explicit JSON null report true.
            get { return token == null || token.Type == JTokenType.Null; }
        }

        /// <summary>
        /// Property names come in document order; any value that is not an object gives no keys.
        /// </summary>
        internal IEnumerable<string> Keys
        {
            get
            {
                JObject o = token as JObject;
                if (o == null)
                {
                    yield break;
                }
                foreach (JProperty p in o.Properties())
                {
                    yield return p.Name;
                }
            }
        }

        /// <summary>
        /// Only arrays yield items, so a foreach over an object or a primitive runs zero times.
        /// </summary>
        public IEnumerator GetEnumerator()
        {
            JArray array = token as JArray;
            if (array == null)
            {
                yield break;
            }
            foreach (JToken item in array)
            {
                yield return new JsonData(item);
            }
        }

        public static implicit operator JsonData(string value)
        {
            // A null string becomes JSON null, not an empty value, so IsNull is true either way.
            return new JsonData(value == null ? JValue.CreateNull() : new JValue(value));
        }

        public static implicit operator JsonData(int value)
        {
            return new JsonData(new JValue(value));
        }

        public static implicit operator JsonData(bool value)
        {
            return new JsonData(new JValue(value));
        }

        public static explicit operator string(JsonData data)
        {
            // A null reference and JSON null both give null; anything else goes through ToString,
            // so the number 5 gives "5" and true gives "true".
            if (data == null || data.IsNull)
            {
                return null;
            }
            return data.ToString();
        }

        public static explicit operator int(JsonData data)
        {
            // This throws InvalidCastException for objects and arrays. Convert rounds rather than
            // truncates, so 3.7 gives 4, and a JSON null value gives 0.
            return Convert.ToInt32(((JValue)data.token).Value, CultureInfo.InvariantCulture);
        }

        public static explicit operator bool(JsonData data)
        {
            // A JSON null value gives false here, and the string "true" also converts.
            return Convert.ToBoolean(((JValue)data.token).Value, CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Reads a yyyy-MM-ddTHH:mm:ss string (local time, no zone).
        /// </summary>
        public static explicit operator DateTime(JsonData data)
        {
            // JSON null reaches ParseExact as null and throws ArgumentNullException. Milliseconds
            // or a zone suffix fail with FormatException, so "2026-12-14T10:00:00" parses but
            // "2026-12-14T10:00:00Z" does not.
            return DateTime.ParseExact((string)data, "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// A string value as it is; anything else as JSON text.
        /// </summary>
        public override string ToString()
        {
            if (token == null)
            {
                return String.Empty;
            }
            // Strings come back without JSON quotes or escaping.
            if (token.Type == JTokenType.String)
            {
                return (string)token;
            }
            JValue value = token as JValue;
            // Numbers are formatted with invariant culture, so 1.5 gives "1.5" in any culture.
            // Booleans are excluded so they fall through to JSON text "true" and not "True".
            if (value != null && value.Value != null && !(value.Value is bool))
            {
                return Convert.ToString(value.Value, CultureInfo.InvariantCulture);
            }
            // Objects, arrays, booleans and JSON null become compact JSON text, for example
            // {"a":1} or null.
            return token.ToString(Formatting.None);
        }
    }
}
