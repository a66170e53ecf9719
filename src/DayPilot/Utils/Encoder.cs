using System;
using System.Collections;
using System.Globalization;

namespace DayPilot.Utils
{
    /// <summary>
    /// URL encoding that matches JavaScript's encodeURIComponent and decodeURIComponent.
    /// </summary>
    public class Encoder
    {
        /// <summary>
        /// Null gives an empty string.
        /// </summary>
        public static string UrlEncode(string value)
        {
            if (value == null)
            {
                return String.Empty;
            }
            return Uri.EscapeDataString(value);
        }

        /// <summary>
        /// Each item is encoded and the results are joined with '&amp;'.
        /// </summary>
        public static string UrlEncode(ArrayList items)
        {
            string[] encoded = new string[items.Count];
            for (int i = 0; i < items.Count; i++)
            {
                encoded[i] = UrlEncode(items[i] == null ? null : items[i].ToString());
            }
            return String.Join("&", encoded);
        }

        public static string UrlDecode(string value)
        {
            if (value == null)
            {
                return null;
            }
            return Uri.UnescapeDataString(value);
        }

        /// <summary>
        /// Decodes a yyyy-MM-ddTHH:mm:ss value.
        /// </summary>
        public static DateTime UrlDecodeDateTime(string value)
        {
            return DateTime.ParseExact(UrlDecode(value), "yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}
