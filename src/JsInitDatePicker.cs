/*
 * Writes a script block that creates the client date picker under ClientObjectName and assigns its
 * settings one per line. Strings go through SimpleJsonSerializer so they arrive as quoted JSON
 * literals. Culture-dependent values, such as the fallback pattern, month and day names and the
 * first day of the week, come from the current culture at the moment GetCode runs.
 */
using System;
using System.Globalization;
using System.Text;
using System.Web.UI.WebControls;
using DayPilot.Web.Ui.Json;

namespace DayPilot.Web.Ui
{
    /// <summary>
    /// Builds the inline script that creates the client-side date picker object.
    /// </summary>
    class JsInitDatePicker
    {
        private DayPilotDatePicker picker;

        internal JsInitDatePicker(DayPilotDatePicker picker)
        {
            this.picker = picker;
        }

        internal string GetCode()
        {
            DateTimeFormatInfo format = CultureInfo.CurrentCulture.DateTimeFormat;
            string v = picker.ClientObjectName;

            string targetType = null;
            // targetType stays null, and is serialized as null, when the target is missing or is
            // neither a TextBox nor a Label.
            if (picker.Target is TextBox)
            {
                targetType = "TextBox";
            }
            else if (picker.Target is Label)
            {
                targetType = "Label";
            }

            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<script type='text/javascript'>");
            sb.AppendLine("var " + v + " = new DayPilot.DatePicker();");
            sb.AppendLine(v + ".element = " + SimpleJsonSerializer.Serialize(picker.ClientID) + ";");
            sb.AppendLine(v + ".target = " + SimpleJsonSerializer.Serialize(picker.Target == null ? null : picker.Target.ClientID) + ";");
            sb.AppendLine(v + ".targetType = " + SimpleJsonSerializer.Serialize(targetType) + ";");
            // A null or empty Pattern falls back to the current culture's short date pattern, for
            // example "M/d/yyyy" under en-US.
            sb.AppendLine(v + ".pattern = " + SimpleJsonSerializer.Serialize(String.IsNullOrEmpty(picker.Pattern) ? format.ShortDatePattern : picker.Pattern) + ";");
            // Boolean.ToString gives "True" or "False", so lowercasing turns it into a JavaScript
            // literal.
            sb.AppendLine(v + ".resetTarget = " + picker.ResetTarget.ToString().ToLower() + ";");
            sb.AppendLine(v + ".theme = " + SimpleJsonSerializer.Serialize(picker.Theme) + ";");
            sb.AppendLine(v + ".monthNames = " + SimpleJsonSerializer.Serialize(DayPilot.Utils.Year.GetMonthNames()) + ";");
            sb.AppendLine(v + ".dayNames = " + SimpleJsonSerializer.Serialize(format.ShortestDayNames) + ";");
            // The DayOfWeek value is sent as its number, with Sunday 0 and Monday 1.
            sb.AppendLine(v + ".weekStarts = " + (int)format.FirstDayOfWeek + ";");
            // TimeRangeSelectedJavaScript is inserted as code, not as a quoted string, and becomes
            // the body of a function that receives start and end.
            sb.AppendLine(v + ".timeRangeSelected = function(start, end) {" + picker.TimeRangeSelectedJavaScript + "};");
            sb.AppendLine("</script>");
            return sb.ToString();
        }
    }
}
