/*
 * Generates the inline script that creates and configures the client-side object of a
 * DayPilotSchedulerDynamic control. GetCode writes a function named after ClientObjectName that
 * builds a DayPilotDynamic.Dynamic for the control's ClientID in a local variable. That function
 * assigns one property per line from the server control's settings, calls Init and returns the
 * object, and a global variable of the same name then receives it. The appendProp overloads pick
 * the literal form: quoted strings, lowercase booleans, HTML colors or raw JavaScript. The
 * StringBuilder field is reset on each GetCode call and written by every appendProp.
 */
using System;
using System.Drawing;
using System.Reflection;
using System.Text;
using System.Threading;
using DayPilot.Web.Ui.Enums;
using DayPilot.Web.Ui.Json;

namespace DayPilot.Web.Ui
{
    class JsInitSchedulerDynamic
    {
        /// <summary>
        /// Name of the local variable inside the generated function; every property line is written
        /// against it.
        /// </summary>
        private const string tempVar = "v";
        private DayPilotSchedulerDynamic calendar;
        private StringBuilder sb;

        internal JsInitSchedulerDynamic(DayPilotSchedulerDynamic calendar)
        {
            this.calendar = calendar;
        }

        internal string GetCode()
        {
            // Reset here, so appendProp may only run inside GetCode.
            sb = new StringBuilder();

            sb.AppendLine("<script type='text/javascript'>");
            sb.AppendLine("function " + calendar.ClientObjectName + "_Init() {");

            sb.AppendLine("var " + tempVar + " = new DayPilotDynamic.Dynamic('" + calendar.ClientID + "');");

            // Handler code from the control is pasted verbatim as a function body, so it must be
            // valid JavaScript; an empty setting yields an empty function.
            appendProp("afterRender", "function(data, isCallBack) {" + calendar.AfterRenderJavaScript + "}", false);
            appendProp("afterEventRender", "function(e, div) {" + calendar.AfterEventRenderJavaScript + "}", false);

            appendProp("backColor", calendar.BackColor);
            appendProp("borderColor", calendar.BorderColor);

            appendProp("businessBeginsHour", calendar.BusinessBeginsHour);
            appendProp("businessEndsHour", calendar.BusinessEndsHour);

            appendProp("cellBorderColor", calendar.CellBorderColor);
            appendProp("cellBusinessBackColor", calendar.CellBusinessBackColor);
            appendProp("cellDuration", calendar.CellDuration);
            appendProp("cellNonBusinessBackColor", calendar.CellNonBusinessBackColor);
            appendProp("cellGroupBy", calendar.CellGroupBy, true);
            appendProp("cellHeight", calendar.CellHeight);
            appendProp("cellWidth", calendar.CellWidth);

            // Serialized JSON is inserted unquoted, so the client receives an array or object
            // literal.
            appendProp("colors", SimpleJsonSerializer.Serialize(calendar.getCells()), false);
            appendProp("colHeaderBackColor", calendar.ColHeaderBackColor);

            appendProp("days", calendar.Days);

            appendProp("durationBarColor", calendar.DurationBarColor);
            appendProp("durationBarVisible", calendar.DurationBarVisible);

            appendProp("eventBackColor", calendar.EventBackColor);
            appendProp("eventBorderColor", calendar.EventBorderColor);
            appendProp("eventFontFamily", calendar.EventFontFamily, true);
            appendProp("eventFontSize", calendar.EventFontSize, true);
            appendProp("events", SimpleJsonSerializer.Serialize(calendar.getEvents()));

            appendProp("headerHeight", calendar.HeaderHeight);
            appendProp("headerSeparatorColor", calendar.HeaderSeparatorColor);
            appendProp("height", calendar.Height);

            appendProp("monthNames", SimpleJsonSerializer.Serialize(DayPilot.Utils.Year.GetMonthNames()));

            // Writes the string '0.00' when the executing assembly's version has an odd minor
            // revision, and null otherwise.
            appendProp("numberFormat", Assembly.GetExecutingAssembly().GetName().Version.MinorRevision % 2 != 0 ? "'0.00'" : "null");

            appendProp("rowHeaderBackColor", calendar.RowHeaderBackColor);
            appendProp("rowHeaderWidth", calendar.RowHeaderWidth);

            appendProp("rows", SimpleJsonSerializer.Serialize(calendar.getRows()));

            appendProp("scrollX", calendar.scrollX);
            appendProp("scrollY", calendar.scrollY);

            // The formatted date is wrapped in a JavaScript Date constructor call.
            appendProp("startDate", "new Date('" + DayPilot.Utils.JsDate.FormatDateTime(calendar.StartDate) + "')");
            appendProp("timeHeaderFontColor", calendar.TimeHeaderFontColor);
            appendProp("timeHeaderFontFamily", calendar.TimeHeaderFontFamily, true);
            appendProp("timeHeaderFontSize", calendar.TimeHeaderFontSize, true);
            // Passed as a string through the object overload, so true or false is written
            // unquoted, the same as the bool overload would write it.
            appendProp("showNonBusinessHours", calendar.ShowNonBusiness.ToString().ToLower());
            appendProp("uniqueID", calendar.UniqueID, true);
            // Resolves to 0 or 1 and is written as a number.
            appendProp("weekStarts", weekStarts());
            appendProp("width", calendar.Width);

            appendProp("eventClickHandling", calendar.EventClickHandling, true);
            appendProp("eventClickCustom", "function(e) {" + calendar.EventClickJavaScript + "}");

            appendProp("eventMoveHandling", calendar.EventMoveHandling, true);
            appendProp("eventMoveCustom", "function(e, newStart, newEnd, newColumn, external) { " + calendar.EventMoveJavaScript + "}");

            appendProp("eventResizeHandling", calendar.EventResizeHandling, true);
            appendProp("eventResizeCustom", "function(e, newStart, newEnd) { " + calendar.EventResizeJavaScript + "}");

            appendProp("rightClickHandling", calendar.EventRightClickHandling, true);
            appendProp("rightClickCustom", "function(e) {" + calendar.EventRightClickJavaScript + "}");

            appendProp("timeRangeSelectedHandling", calendar.TimeRangeSelectedHandling, true);
            appendProp("timeRangeSelectedCustom", "function(start, end, resource) {" + calendar.TimeRangeSelectedJavaScript + "}", false);
            
            // When the setting is empty, this property is not written at all.
            if (!String.IsNullOrEmpty(calendar.CallBackErrorJavaScript))
            {
                appendProp("callbackError", "function(result, context) { " + calendar.CallBackErrorJavaScript + " }");
            }
            
            if (calendar.contextMenu != null)
            {
                // Written unquoted, so the client gets a reference to the menu's client object
                // variable rather than its name as text.
                appendProp("contextMenu", calendar.contextMenu.ClientObjectName);
            }

            if (calendar.TagFields != null)
            {
                // All tag field names are joined into one quoted, comma-separated string, e.g.
                // Owner,Room.
                appendProp("tagFields", String.Join(",", calendar.TagFields), true);
            }

            // Init comes after every property assignment so that it sees the complete
            // configuration.
            sb.AppendLine(tempVar + ".Init();");
            sb.AppendLine("return " + tempVar + ";");
            sb.AppendLine("}");
            sb.AppendLine("var " + calendar.ClientObjectName + " = " + calendar.ClientObjectName + "_Init();");
            sb.AppendLine("</script>");

            return sb.ToString();
        }

        /// <summary>
        /// With apo true the value is quoted and each single quote is escaped as \', so O'Brien
        /// becomes 'O\'Brien' and null becomes ''. Otherwise the value's text goes in as written,
        /// which is how functions, numbers and JSON are passed.
        /// </summary>
        private void appendProp(string property, object val, bool apo)
        {
            if (apo)
            {
                string str = null;
                if (val != null)
                {
                    str = val.ToString().Replace("'", "\\'");
                }

                sb.AppendLine(tempVar + "." + property + " = '" + str + "';");
            }
            else
            {
                sb.AppendLine(tempVar + "." + property + " = " + val + ";");
            }
        }

        private void appendProp(string property, object val)
        {
            appendProp(property, val, false);
        }

        /// <summary>
        /// C# prints True or False, so the value is lowercased to a JavaScript boolean.
        /// </summary>
        private void appendProp(string property, bool value)
        {
            appendProp(property, value.ToString().ToLower(), false);
        }

        /// <summary>
        /// ColorTranslator.ToHtml gives #RRGGBB or a known color name, which is written quoted.
        /// </summary>
        private void appendProp(string property, Color color)
        {
            appendProp(property, ColorTranslator.ToHtml(color), true);
        }

        /// <summary>
        /// Maps the setting to the client's 0 for Sunday or 1 for Monday. Auto follows the current
        /// thread culture, and a culture whose week starts on another day, such as Saturday, throws
        /// NotSupportedException. Any other setting value throws ArgumentOutOfRangeException.
        /// </summary>
        private int weekStarts()
        {
            switch (calendar.WeekStarts)
            {
                case WeekStartsEnum.Sunday:
                    return 0;
                case WeekStartsEnum.Monday:
                    return 1;
                case WeekStartsEnum.Auto:
                    switch (Thread.CurrentThread.CurrentCulture.DateTimeFormat.FirstDayOfWeek)
                    {
                        case DayOfWeek.Sunday:
                            return 0;
                        case DayOfWeek.Monday:
                            return 1;
                        default:
                            throw new NotSupportedException(String.Format("This day is not supported as a first day of week ({0})", Thread.CurrentThread.CurrentCulture.DateTimeFormat.FirstDayOfWeek));
                    }
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }
}
