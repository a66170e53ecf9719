using System;
using System.Globalization;

namespace DayPilot.Utils
{
    /// <summary>
    /// The date format shared with the client scripts.
    /// </summary>
    public class JsDate
    {
        public static string FormatDateTime(DateTime date)
        {
            return date.ToString("yyyy-MM-ddTHH:mm:ss", CultureInfo.InvariantCulture);
        }
    }
}
