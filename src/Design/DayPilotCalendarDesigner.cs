/*
 * Produces the design-time HTML preview of a DayPilotCalendar control. GetDesignTimeHtml binds the
 * component to the calendar field and fills the days list with one column per date or per
 * resource. It then writes nested divs and tables through a single HtmlTextWriter: a header with a
 * corner cell, one row of column headers per header level and an optional all-day row, then a body
 * with an hour column beside a grid of time cells. The many private properties only forward to the
 * calendar, so every renderer depends on calendar being assigned first. The header, all-day and
 * cell renderers all read the shared days list for their column count and percentage widths. The
 * calendar's header and cell render hooks are called along the way, so colors, HTML and tooltips
 * they set on the event args appear in the preview.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using System.Web.UI.Design.WebControls;
using System.Security.Permissions;
using System.Collections;
using System.Globalization;
using DayPilot.Web.Ui.Events.Calendar;
using DayPilot.Utils;
using DayPilot.Web.Ui.Enums.Calendar;
using DayPilot.Web.Ui.Enums;
using DayPilot.Web.Ui.Data;
using DayPilot.Web.Ui.Events;

namespace DayPilot.Web.Ui.Design {
    public class DayPilotCalendarDesigner : DataBoundControlDesigner {

        /// <summary>
        /// The control being previewed. GetDesignTimeHtml sets it on every call, and every
        /// forwarding property below reads it, so none of them may be used before that assignment.
        /// </summary>
        DayPilotCalendar calendar;

        /// <summary>
        /// One entry per rendered column, rebuilt by loadDays on each GetDesignTimeHtml call. Its
        /// Count is the divisor for the percentage widths of the day headers, the all-day cells and
        /// the time cells.
        /// </summary>
        List<Day> days;

        /// <summary>
        /// Calls the base filter first, then drops these entries from the property dictionary so
        /// they are not offered at design time; the rendering below sets borders, fonts and colors
        /// from the calendar's own properties.
        /// </summary>
        protected override void PreFilterProperties(System.Collections.IDictionary properties) {
            base.PreFilterProperties(properties);
            properties.Remove("BorderStyle");
            properties.Remove("BorderWidth");
            properties.Remove("CssClass");
            properties.Remove("Font");
            properties.Remove("ForeColor");
            properties.Remove("ToolTip");
        }

        /// <summary>
        /// This and the read-only properties that follow only forward to the same-named members of
        /// calendar, so the rendering code can use short names. Each of them throws if read before
        /// GetDesignTimeHtml has assigned calendar.
        /// </summary>
        private string ClientID {
            get { return calendar.ClientID; }
        }

        private HeightSpecEnum HeightSpec {
            get { return calendar.HeightSpec; }
        }

        private Color HourNameBackColor {
            get { return calendar.HourNameBackColor; }
        }

        private int HeaderLevels {
            get { return calendar.HeaderLevels; }
        }

        private int HourWidth {
            get { return calendar.HourWidth; }
        }

        private Color BorderColor {
            get { return calendar.BorderColor; }
        }

        /// <summary>
        /// Always true, so the design-only branches in renderDayHeaderTable and
        /// renderEventsAndCells always run in this class.
        /// </summary>
        private bool DesignMode {
            get {
                return true;
            }
        }

        private bool ShowAllDayEvents {
            get { return calendar.ShowAllDayEvents; }
        }

        private int HeaderHeight {
            get { return calendar.HeaderHeight; }
        }

        private int Height {
            get { return calendar.Height;  }
        }

        private int CellHeight {
            get { return calendar.CellHeight; }
        }

        private int CellDuration {
            get { return calendar.CellDuration; }
        }

        private int BusinessEndsHour {
            get { return calendar.BusinessEndsHour; }
        }

        private int BusinessBeginsHour {
            get { return calendar.BusinessBeginsHour;  }
        }

        private ViewTypeEnum ViewType {
            get { return calendar.ViewType; }
        }

        private ColumnCollection Columns {
            get { return calendar.Columns; }
        }

        private int AllDayEventHeight {
            get { return calendar.AllDayEventHeight;  }
        }

        private Color HourNameBorderColor {
            get { return calendar.HourNameBorderColor; }
        }

        private string HourFontFamily {
            get { return calendar.HourFontFamily; }
        }

        private string HourFontSize {
            get { return calendar.HourFontSize; }
        }

        private Color HourFontColor {
            get { return calendar.HourFontColor; }
        }

        private TimeFormat TimeFormat {
            get { return calendar.TimeFormat; }
        }

        private string ClientObjectName {
            get { return calendar.ClientObjectName; }
        }

        private string HeaderFontFamily {
            get { return calendar.HeaderFontFamily; }
        }

        private string HeaderFontSize {
            get { return calendar.HeaderFontSize; }
        }

        private Color HeaderFontColor {
            get { return calendar.HeaderFontColor; }
        }        
        
        private Color BackColor {
            get { return calendar.BackColor; }
        }

        private Color NonBusinessBackColor {
            get { return calendar.NonBusinessBackColor;  }
        }

        private Color HourHalfBorderColor {
            get { return calendar.HourHalfBorderColor;  }
        }

        private Color HourBorderColor {
            get { return calendar.HourBorderColor; }
        }

        private Color CellBorderColor {
            get { return calendar.CellBorderColor; }
        }

        private DateTime StartDate {
            get { return calendar.StartDate; }
        }

        private DateTime EndDate {
            get { return calendar.EndDate; }
        }

        private string HeaderDateFormat {
            get { return calendar.HeaderDateFormat; }
        }

        /// <summary>
        /// Order matters: calendar must be taken from Component before loadDays, because loadDays
        /// and every renderer read the control through it. A ViewType that loadDays does not handle
        /// throws ArgumentException out of this method.
        /// </summary>
        public override string GetDesignTimeHtml() {
            
            calendar = (DayPilotCalendar)Component;

            loadDays();

            // The HtmlTextWriter is disposed before the text is read, so anything it still buffers
            // has been flushed into the StringWriter by then.
            using (var sw = new System.IO.StringWriter()) {
                using (HtmlTextWriter writer = new HtmlTextWriter(sw)) {
                    renderFixed(writer);
                }
                return sw.GetStringBuilder().ToString();
            }
        }

        private void renderFixed(HtmlTextWriter output) {

            // An unset Width falls back to the full container width; otherwise the Unit's own
            // string form (for example "600px") is used as it stands.
            string styleWidth = (calendar.Width == Unit.Empty) ? "100%" : calendar.Width.ToString();
            output.AddAttribute("id", calendar.ClientID);
            output.AddStyleAttribute("width", styleWidth);
            output.AddStyleAttribute("position", "relative");
            output.AddStyleAttribute("line-height", "1");

            if (calendar.IsRtl()) {
                output.AddStyleAttribute(HtmlTextWriterStyle.Direction, "rtl");
            }

            output.RenderBeginTag(HtmlTextWriterTag.Div);


            // This inner div draws only the left and right borders around the header. The
            // scrollable body below draws its own full border.
            output.AddStyleAttribute("border-left", "1px solid " + ColorTranslator.ToHtml(calendar.BorderColor));
            output.AddStyleAttribute("border-right", "1px solid " + ColorTranslator.ToHtml(calendar.BorderColor));
            output.RenderBeginTag(HtmlTextWriterTag.Div);

            if (calendar.ShowHeader) {
                renderHeader(output);
            }

            output.RenderEndTag();

            // The body is rendered outside the header wrapper but still inside the outer div,
            // which is closed last.
            renderScrollable(output, calendar.ShowHours);

            output.RenderEndTag();
        }

        /// <summary>
        /// Writes a one-row table: a corner cell above the hour column, a cell holding the column
        /// headers, and, in the scrolling height modes only, a narrow filler cell on the right.
        /// </summary>
        private void renderHeader(HtmlTextWriter output) {
            output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            output.AddAttribute(HtmlTextWriterAttribute.Border, "0");

            output.AddAttribute(HtmlTextWriterAttribute.Width, "100%");

            output.RenderBeginTag(HtmlTextWriterTag.Table);

            output.RenderBeginTag(HtmlTextWriterTag.Tr);

            // corner cell
            output.RenderBeginTag(HtmlTextWriterTag.Td);

            // With hours shown, the corner is HourWidth wide and holds CornerHtml, written as raw
            // HTML. Otherwise a 1px empty div keeps the cell at the header height.
            if (calendar.ShowHours) {
                output.AddStyleAttribute("background-color", ColorTranslator.ToHtml(calendar.HourNameBackColor));
                output.AddStyleAttribute("width", HourWidth + "px");
                // TotalHeaderHeight is used so the corner stays as tall as all header levels plus
                // the all-day row together.
                output.AddStyleAttribute("height", this.TotalHeaderHeight + "px");
                output.AddStyleAttribute("border-top", "1px solid " + ColorTranslator.ToHtml(calendar.BorderColor));
                output.AddStyleAttribute("-moz-user-select", "none");
                output.AddAttribute("unselectable", "on");
                output.AddAttribute("id", calendar.ClientID + "_corner");
                
                output.RenderBeginTag(HtmlTextWriterTag.Div); 
                output.Write(calendar.CornerHtml);
                output.RenderEndTag();
            }
            else {
                output.AddStyleAttribute("background-color", ColorTranslator.ToHtml(calendar.HourNameBackColor));
                output.AddStyleAttribute("width", "1px");
                output.AddStyleAttribute("height", this.TotalHeaderHeight + "px");
                output.AddStyleAttribute("border-top", "1px solid " + ColorTranslator.ToHtml(calendar.BorderColor));
                output.AddAttribute("unselectable", "on");
                output.AddStyleAttribute("-moz-user-select", "none");

                output.RenderBeginTag(HtmlTextWriterTag.Div);                
                output.RenderEndTag();
            }
            output.RenderEndTag();

            output.AddAttribute(HtmlTextWriterAttribute.Width, "100%");
            output.AddStyleAttribute("background-color", ColorTranslator.ToHtml(calendar.HourNameBackColor));
            output.AddAttribute(HtmlTextWriterAttribute.Valign, "top");
            output.RenderBeginTag(HtmlTextWriterTag.Td); // content of whole row

            // A 1px strip in the border color along the top of the column headers. The HTML
            // comment is its only content.
            output.AddStyleAttribute(HtmlTextWriterStyle.Position, "relative");
            output.AddStyleAttribute(HtmlTextWriterStyle.Height, "1px");
            output.AddStyleAttribute("line-height", "1px");
            output.AddStyleAttribute(HtmlTextWriterStyle.Display, "block");
            output.AddStyleAttribute(HtmlTextWriterStyle.FontSize, "1px");
            output.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(calendar.BorderColor));

            output.RenderBeginTag(HtmlTextWriterTag.Div);
            output.Write("<!-- -->");
            output.RenderEndTag();

            // loadDays always assigns a list before rendering, so from GetDesignTimeHtml this
            // check always passes, even when the list is empty.
            if (days != null) {
                renderDayHeaderTable(output);
            }

            output.RenderEndTag(); // content of whole row

            // The same test as in renderScrollable: only when the body gets overflow auto does the
            // header get this extra 16px cell on the right.
            if (this.HeightSpec != HeightSpecEnum.Full && this.HeightSpec != HeightSpecEnum.BusinessHoursNoScroll) {
                output.RenderBeginTag(HtmlTextWriterTag.Td);
                output.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_right");

                output.AddStyleAttribute("background-color", ColorTranslator.ToHtml(HourNameBackColor));
                output.AddStyleAttribute("width", "16px");
                output.AddStyleAttribute("height", this.TotalHeaderHeight + "px");
                output.AddStyleAttribute("border-top", "1px solid " + ColorTranslator.ToHtml(BorderColor));
                output.AddStyleAttribute("-moz-user-select", "none");
                output.AddAttribute("unselectable", "on");

                output.RenderBeginTag(HtmlTextWriterTag.Div);                
                output.RenderEndTag();

                output.RenderEndTag();
            }

            output.RenderEndTag();

            output.RenderEndTag();
        }

        /// <summary>
        /// Writes the body div with a height from getScrollableHeight. It holds a one-row table
        /// with the optional hour table on the left and the cell grid filling the remaining width.
        /// </summary>
        private void renderScrollable(HtmlTextWriter output, bool showHours) {
            output.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_scroll");

            output.AddStyleAttribute(HtmlTextWriterStyle.Height, getScrollableHeight() + "px");
            // Full and BusinessHoursNoScroll size the body to its whole content, so the overflow
            // is hidden. Every other mode scrolls inside a fixed height.
            if ((this.HeightSpec != HeightSpecEnum.Full) && (this.HeightSpec != HeightSpecEnum.BusinessHoursNoScroll)) {
                output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "auto");
            }
            else {
                output.AddStyleAttribute(HtmlTextWriterStyle.Overflow, "hidden");
            }
            output.AddStyleAttribute(HtmlTextWriterStyle.Position, "relative");
            output.AddStyleAttribute("border", "1px solid " + ColorTranslator.ToHtml(this.BorderColor));
            output.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(HourNameBackColor));

            output.RenderBeginTag(HtmlTextWriterTag.Div);

            output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            output.AddAttribute(HtmlTextWriterAttribute.Border, "0");

            output.RenderBeginTag(HtmlTextWriterTag.Table);
            output.RenderBeginTag(HtmlTextWriterTag.Tr);

            if (showHours) {
                output.AddAttribute(HtmlTextWriterAttribute.Valign, "top");
                output.RenderBeginTag(HtmlTextWriterTag.Td); // hour table
                renderHourTable(output);
                output.RenderEndTag(); // hour table
            }

            output.AddAttribute(HtmlTextWriterAttribute.Width, "100%");
            output.AddAttribute(HtmlTextWriterAttribute.Valign, "top");

            output.RenderBeginTag(HtmlTextWriterTag.Td);
            renderEventsAndCells(output);
            output.RenderEndTag(); // events

            output.RenderEndTag();
            output.RenderEndTag();
            
            output.RenderEndTag(); // scrollable
        }

        /// <summary>
        /// Writes one row per header level, then the optional all-day row. In the non-scrolling
        /// modes only the left border is drawn.
        /// </summary>
        private void renderDayHeaderTable(HtmlTextWriter output) {
            output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            output.AddAttribute(HtmlTextWriterAttribute.Border, "0");
            output.AddAttribute(HtmlTextWriterAttribute.Width, "100%");
            output.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_header");

            if (this.HeightSpec != HeightSpecEnum.Full && this.HeightSpec != HeightSpecEnum.BusinessHoursNoScroll) {
                output.AddStyleAttribute("border-left", "1px solid " + ColorTranslator.ToHtml(BorderColor));
                output.AddStyleAttribute("border-right", "1px solid " + ColorTranslator.ToHtml(BorderColor));
            }
            else {
                output.AddStyleAttribute("border-left", "1px solid " + ColorTranslator.ToHtml(BorderColor));
            }

            output.RenderBeginTag(HtmlTextWriterTag.Table);

            if (DesignMode) {
                for (int level = 0; level < HeaderLevels; level++) {
                    designRenderDayHeaderTr(output, level);
                }

                if (ShowAllDayEvents) {
                    designRenderAllDayEventsHeaderTr(output);
                }
            }

            output.RenderEndTag();
        }

        /// <summary>
        /// Each header level is HeaderHeight tall, with a 1px gap between levels. For example, 2
        /// levels of 20px give 2*20 + 2 - 1 = 41px. If all-day events are shown, allDayHeaderHeight
        /// plus 1px for its border is added, so with an all-day height of 29 the result is 71px.
        /// </summary>
        internal int TotalHeaderHeight {
            get {
                int height = (HeaderLevels) * HeaderHeight + HeaderLevels - 1;
                if (ShowAllDayEvents) {
                    return height + allDayHeaderHeight + 1;
                }
                else {
                    return height;
                }
            }
        }

        /// <summary>
        /// One hour is CellHeight * 60 / CellDuration pixels, in integer math. For example,
        /// CellHeight 20 and CellDuration 30 give 40px per hour: Full gives 24*40 = 960px, and
        /// business hours 9 to 18 give 9*40 = 360px. Fixed uses Height directly. A CellDuration of
        /// zero would throw DivideByZeroException.
        /// </summary>
        internal int getScrollableHeight() {
            int scrollableHeight;
            switch (HeightSpec) {
                case (HeightSpecEnum.Fixed):
                    scrollableHeight = Height;
                    break;
                case (HeightSpecEnum.Full):
                    // Full covers all 24 hours of the day.
                    scrollableHeight = 24 * (CellHeight * 60 / CellDuration);
                    break;
                default:
                    // Any mode other than Fixed and Full, including BusinessHoursNoScroll, is
                    // sized to the business-hour range.
                    scrollableHeight = (BusinessEndsHour - BusinessBeginsHour) * (CellHeight * 60 / CellDuration);
                    break;
            }

            return scrollableHeight;
        }

        /// <summary>
        /// The 1px first row matches the 1px first row of the cell table, so the hour labels and
        /// the grid rows start at the same vertical offset.
        /// </summary>
        private void renderHourTable(HtmlTextWriter output) {
            output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            output.AddAttribute(HtmlTextWriterAttribute.Border, "0");

            output.AddAttribute(HtmlTextWriterAttribute.Width, HourWidth.ToString());
            output.RenderBeginTag(HtmlTextWriterTag.Table);

            output.AddStyleAttribute("height", "1px");
            output.AddStyleAttribute("background-color", "white"); // needed for IE < 9
            output.RenderBeginTag(HtmlTextWriterTag.Tr);
            output.RenderBeginTag(HtmlTextWriterTag.Td);
            output.RenderEndTag();
            output.RenderEndTag();

            // Walks whole hours from VisibleStartHour up to, but not including, VisibleEndHour.
            // designRenderCells uses the same loop, so the hour rows and cell rows stay equal in
            // number.
            for (DateTime i = calendar.VisibleStartHour; i < calendar.VisibleEndHour; i = i.AddHours(1)) {
                renderHourTr(output, i);
            }

            output.RenderEndTag();
        }

        /// <summary>
        /// Writes the grid table: an empty 1px row with the _events id, then the time cells.
        /// </summary>
        private void renderEventsAndCells(HtmlTextWriter output) {
            if (days == null)
                throw new NullReferenceException("Variable 'days' is null. This should never happen.");

            output.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_main");

            output.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            output.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            output.AddAttribute(HtmlTextWriterAttribute.Border, "0");

            output.AddAttribute(HtmlTextWriterAttribute.Width, "100%");
            output.AddStyleAttribute("border-left", "1px solid " + ColorTranslator.ToHtml(BorderColor));
            output.RenderBeginTag(HtmlTextWriterTag.Table);


            output.AddStyleAttribute("height", "1px");
            output.AddStyleAttribute("background-color", "white"); // needed for IE < 9

            output.AddAttribute(HtmlTextWriterAttribute.Id, ClientID + "_events");
            output.RenderBeginTag(HtmlTextWriterTag.Tr);
            output.RenderEndTag();
            if (DesignMode) {
                designRenderCells(output);
            }
            output.RenderEndTag();
        }

        private void designRenderDayHeaderTr(HtmlTextWriter output, int level) {

            output.RenderBeginTag(HtmlTextWriterTag.Tr);

            List<Column> columns;
            // In the resource view the headers at each level come from the column tree. In date
            // views every level repeats the same one-column-per-day list built from days.
            if (ViewType == ViewTypeEnum.Resources) {
                columns = Columns.GetColumns(level, false);
            }
            else {
                columns = new List<Column>();
                foreach (Day d in days) {
                    Column c = new Column(d.Name, d.Id);
                    columns.Add(c);
                }
            }

            foreach (Column c in columns) {
                // Found through IndexOf, so the last column is the one whose first match is at the
                // end of the list.
                bool lastOne = columns.IndexOf(c) == columns.Count - 1;
                designRenderDayHeaderTd(c, output, level, lastOne);
            }

            output.RenderEndTag(); // tr
        }

        /// <summary>
        /// Writes one empty placeholder cell per day, in the same order as the day headers.
        /// </summary>
        private void designRenderAllDayEventsHeaderTr(HtmlTextWriter output) {
            output.RenderBeginTag(HtmlTextWriterTag.Tr);

            foreach (Day d in days) {
                designRenderAllDayEventsHeaderTd(d, output);
            }
            output.RenderEndTag();
        }

        /// <summary>
        /// One line of all-day events plus a 2px margin above and below it. For example, an
        /// AllDayEventHeight of 25 gives 1*25 + 2*2 = 29px.
        /// </summary>
        internal int allDayHeaderHeight {
            get {

                int lines = 1;
                
                const int vMargin = 2;

                int height = lines * AllDayEventHeight + (1 + lines) * vMargin;
                return height;
            }
        }

        /// <summary>
        /// One row per hour, as tall as all the cells of that hour together. The inner div is 1px
        /// shorter so its bottom border fits within that height.
        /// </summary>
        private void renderHourTr(HtmlTextWriter output, DateTime i) {
            // time header cell

            output.AddStyleAttribute(HtmlTextWriterStyle.Height, (CellHeight * 60 / CellDuration) + "px");

            output.RenderBeginTag(HtmlTextWriterTag.Tr);

            output.AddAttribute(HtmlTextWriterAttribute.Valign, "bottom");
            output.AddStyleAttribute("-moz-user-select", "none");
            output.AddAttribute("unselectable", "on");

            output.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(calendar.HourNameBackColor));
            output.AddStyleAttribute(HtmlTextWriterStyle.Cursor, "default");
            output.RenderBeginTag(HtmlTextWriterTag.Td);

            output.AddStyleAttribute(HtmlTextWriterStyle.Display, "block");
            output.AddStyleAttribute("border-bottom", "1px solid " + ColorTranslator.ToHtml(calendar.HourNameBorderColor));
            output.AddStyleAttribute(HtmlTextWriterStyle.Height, (CellHeight * 60 / CellDuration - 1) + "px");
            output.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, "right");
            output.AddAttribute("unselectable", "on");

            output.RenderBeginTag("div");
            output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "2px");
            output.AddStyleAttribute(HtmlTextWriterStyle.FontFamily, HourFontFamily);
            output.AddStyleAttribute(HtmlTextWriterStyle.FontSize, HourFontSize);
            output.AddStyleAttribute(HtmlTextWriterStyle.Color, ColorTranslator.ToHtml(HourFontColor));
            output.AddAttribute("unselectable", "on");
            output.RenderBeginTag("div");

            // In 12-hour format, 0 becomes 12 and 13 becomes 1. am is true for hours 0 to 11, so
            // midnight prints "12 AM" and 13:00 prints "1 PM".
            int hourToPrint = i.Hour;

            bool am = i.Hour / 12 == 0;
            // Hour.DetectTimeFormat resolves the TimeFormat setting to a concrete 12- or 24-hour
            // format; the same result is used below to pick the suffix.
            if (Hour.DetectTimeFormat(TimeFormat) == TimeFormat.Clock12Hours) {
                hourToPrint = i.Hour % 12;
                if (hourToPrint == 0) {
                    hourToPrint = 12;
                }
            }

            output.Write(hourToPrint);
            output.Write("<span style='font-size:10px; vertical-align: super; ' unselectable='on'>&nbsp;");
            // In 24-hour format the superscript shows "00" after the hour, for example "14 00";
            // otherwise it shows AM or PM.
            if (Hour.DetectTimeFormat(TimeFormat) == TimeFormat.Clock24Hours) {
                output.Write("00");
            }
            else {
                if (am) {
                    output.Write("AM");
                }
                else {
                    output.Write("PM");
                }
            }
            output.Write("</span>");


            output.RenderEndTag();
            output.RenderEndTag();

            output.RenderEndTag();

            // end time header cell
            output.RenderEndTag();
        }

        /// <summary>
        /// For each visible hour this writes 60 / CellDuration rows. All but the last use the
        /// hour-half border color, and the last uses the hour border color. With CellDuration 30
        /// that is one row at :00, then the closing row at :30. With 15 it is rows at :00, :15 and
        /// :30, then :45.
        /// </summary>
        private void designRenderCells(HtmlTextWriter output) {
            for (DateTime i = calendar.VisibleStartHour; i < calendar.VisibleEndHour; i = i.AddHours(1)) {
                // When CellDuration does not divide 60 evenly, integer division drops the
                // remainder. For example, 45 gives one closing row per hour and no earlier rows.
                for (int j = 0; j < 60 / CellDuration - 1; j++) {
                    TimeSpan ts = new TimeSpan(0, CellDuration * j, 0);

                    // prevent text selection while drag&drop
                    output.AddStyleAttribute("-moz-user-select", "none");
                    // The same user-select rule for WebKit-based browsers.
                    output.AddStyleAttribute("-khtml-user-select", "none");

                    output.RenderBeginTag(HtmlTextWriterTag.Tr);
                    
                    // The rows before the last one set no height of their own; each of their cells
                    // sets CellHeight instead.
                    designAddHalfHourCells(output, i + ts, true, false);

                    output.RenderEndTag();
                }

                output.AddStyleAttribute("height", CellHeight + "px");
                
                output.RenderBeginTag(HtmlTextWriterTag.Tr);
                // True only for the final visible hour. Its closing row is written without a
                // bottom border, so the grid does not draw an extra line against the body border.
                bool shortLine = (i == calendar.VisibleEndHour.AddHours(-1));
                designAddHalfHourCells(output,
                    i + new TimeSpan(0, CellDuration * (60 / CellDuration - 1), 0),
                    false, shortLine);


                output.RenderEndTag(); // tr
            }
        }

        /// <summary>
        /// Splits 100% evenly among the columns at this level; for example, 3 columns give
        /// "33.3333333333333%". The en-US culture keeps a dot as the decimal separator whatever the
        /// machine's culture is, so the value is always a valid HTML width.
        /// </summary>
        private void designRenderDayHeaderTd(Column c, HtmlTextWriter output, int level, bool lastOne) {
            int divisions;
            
            if (ViewType == ViewTypeEnum.Resources) {
                divisions = Columns.GetColumnCount(level);
            }
            else {
                divisions = days.Count;
            }
            
            double width = ((double)100) / divisions;

            double divisionWidth = width;
            string divisionWidthString = divisionWidth.ToString(CultureInfo.CreateSpecificCulture("en-US")) + "%";
            
            // The args start with the column's name as its HTML and the hour-name background
            // color. OnBeforeHeaderRender may change Html, BackgroundColor and ToolTip, and the
            // values read back below are the ones that get rendered.
            BeforeHeaderRenderEventArgs e = new BeforeHeaderRenderEventArgs();
            e.Id = c.Id;
            e.Name = c.Name;
            e.Date = c.Date;
            e.Html = c.Name;
            e.BackgroundColor = ColorTranslator.ToHtml(HourNameBackColor);
            e.ToolTip = c.ToolTip;

            calendar.OnBeforeHeaderRender(e);

            output.AddAttribute(HtmlTextWriterAttribute.Width, divisionWidthString);


            // The column id, name and date are kept as attributes on the cell, and the click
            // handler calls headerClick on the client object with the cell itself.
            output.AddAttribute("dpVal", c.Id);
            output.AddAttribute("dpName", c.Name);
            output.AddAttribute("dpDate", JsDate.FormatDateTime(c.Date));

            output.AddAttribute("onclick", ClientObjectName + ".headerClick(this);");

            if (!string.IsNullOrEmpty(e.ToolTip)) {
                output.AddAttribute(HtmlTextWriterAttribute.Title, e.ToolTip);
            }


            output.RenderBeginTag(HtmlTextWriterTag.Td);

            output.AddAttribute("unselectable", "on");
            output.AddStyleAttribute("-moz-user-select", "none");
            output.AddStyleAttribute(HtmlTextWriterStyle.Display, "block");
            output.AddStyleAttribute(HtmlTextWriterStyle.TextAlign, "center");

            output.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, e.BackgroundColor);
            output.AddStyleAttribute(HtmlTextWriterStyle.Cursor, "default");

            // The last header draws its right border in its own background color, so no divider
            // line appears at the table's right edge.
            if (lastOne) {
                output.AddStyleAttribute("border-right", "1px solid " + e.BackgroundColor);
            }
            else {
                output.AddStyleAttribute("border-right", "1px solid " + ColorTranslator.ToHtml(BorderColor));
            }            

            output.AddStyleAttribute("height", HeaderHeight + "px");
            output.AddStyleAttribute("overflow", "hidden");

            output.RenderBeginTag(HtmlTextWriterTag.Div);

            // padding
            output.AddStyleAttribute(HtmlTextWriterStyle.Padding, "2px");
            output.AddStyleAttribute(HtmlTextWriterStyle.FontFamily, HeaderFontFamily);
            output.AddStyleAttribute(HtmlTextWriterStyle.FontSize, HeaderFontSize);
            output.AddStyleAttribute(HtmlTextWriterStyle.Color, ColorTranslator.ToHtml(HeaderFontColor));
            output.AddAttribute("unselectable", "on");

            output.RenderBeginTag(HtmlTextWriterTag.Div);

            // e.Html is written unencoded, so any markup set in the header hook is rendered as
            // markup.
            output.Write(e.Html);
            output.RenderEndTag();

            output.RenderEndTag();

            output.RenderEndTag(); // header cell
        }

        private void designRenderAllDayEventsHeaderTd(Day d, HtmlTextWriter output) {
            // Width and last-column detection follow the days list, so this row lines up with the
            // date headers. In the resource view it follows the leaf columns used to build days.
            bool lastOne = days.IndexOf(d) == days.Count - 1;

            double width = ((double) 100)/days.Count;
            output.AddAttribute(HtmlTextWriterAttribute.Width, width.ToString(CultureInfo.CreateSpecificCulture("en-US")) + "%");
            output.AddStyleAttribute("overflow", "hidden");
            output.AddStyleAttribute("height", allDayHeaderHeight + "px");

            output.RenderBeginTag(HtmlTextWriterTag.Td);

            output.AddAttribute("unselectable", "on");
            output.AddStyleAttribute("-moz-user-select", "none");

            output.AddStyleAttribute("background-color", ColorTranslator.ToHtml(this.HourNameBackColor));
            output.AddStyleAttribute("cursor", "default");


            output.AddStyleAttribute("border-top", "1px solid " + ColorTranslator.ToHtml(this.BorderColor));
            // As with the headers, the last cell hides its right border by drawing it in the
            // background color.
            if (lastOne) {
                output.AddStyleAttribute("border-right", "1px solid " + ColorTranslator.ToHtml(this.HourNameBackColor));
            } else {
                output.AddStyleAttribute("border-right", "1px solid " + ColorTranslator.ToHtml(this.BorderColor));
            }

            output.AddStyleAttribute("height", allDayHeaderHeight + "px");
            output.AddStyleAttribute("overflow", "hidden");

            output.RenderBeginTag(HtmlTextWriterTag.Div);

            output.AddStyleAttribute("padding-left", "2px");
            output.AddStyleAttribute("padding-right", "2px");
            output.AddStyleAttribute("padding-top", "2px");
            output.AddAttribute("unselectable", "on");

            output.RenderBeginTag(HtmlTextWriterTag.Div);
            output.RenderEndTag();

            output.RenderEndTag();

            output.RenderEndTag();

        }

        /// <summary>
        /// Writes one cell per day for the same time slot. Each cell's start is that day's date
        /// combined with the slot's hour and minute.
        /// </summary>
        private void designAddHalfHourCells(HtmlTextWriter output, DateTime hour, bool hourStartsHere, bool isLast) {

            DateTime startOfHalf;

            foreach (Day d in days) {
                startOfHalf = new DateTime(d.Start.Year, d.Start.Month, d.Start.Day, hour.Hour, hour.Minute, 0);

                bool rightBorder;
                // Every column except the last gets a visible right border.
                rightBorder = !(days.IndexOf(d) == days.Count - 1);
                designAddHalfHourCell(output, startOfHalf, hourStartsHere, isLast, d, rightBorder);
            }
        }

        private void designAddHalfHourCell(HtmlTextWriter output, DateTime hour, bool hourStartsHere, bool isLast, Day d, bool rightBorder) {

            // The calendar's cell hook decides the background color for this slot and column; the
            // border colors below do not depend on it.
            BeforeCellRenderEventArgs ea = calendar.OnBeforeCellRender(hour, d.Id);
            
            string borderColor;
            // Rows that do not close an hour use the hour-half border color below them; the
            // closing row of each hour uses the hour border color.
            if (hourStartsHere) {
                borderColor = ColorTranslator.ToHtml(calendar.HourHalfBorderColor);
            }
            else {
                borderColor = ColorTranslator.ToHtml(calendar.HourBorderColor);
            }

            output.AddStyleAttribute("background-color", ea.BackgroundColor);
            output.AddStyleAttribute("font-size", "1px");

            if (rightBorder) {
                output.AddStyleAttribute("border-right", "1px solid " + ColorTranslator.ToHtml(CellBorderColor));
            }
            else {
                output.AddStyleAttribute("border-right", "1px solid " + ea.BackgroundColor);
            }

            output.AddAttribute(HtmlTextWriterAttribute.Valign, "bottom");

            // start and end mark the slot's time range, CellDuration minutes apart. The column
            // attribute is written only when the day has an id, which in the shown code means the
            // resource view.
            output.AddAttribute("start", JsDate.FormatDateTime(hour));
            output.AddAttribute("end", JsDate.FormatDateTime(hour.AddMinutes((double)CellDuration)));
            if (!string.IsNullOrEmpty(d.Id)) {
                output.AddAttribute("column", d.Id);
            }

            output.AddStyleAttribute("height", CellHeight + "px");
            // Each cell gets the same share of the width, 100 divided by the number of days,
            // written with the same en-US formatting as the headers.
            double divisionWidth = ((double)100) / days.Count;
            output.AddStyleAttribute(HtmlTextWriterStyle.Width, divisionWidth.ToString(CultureInfo.CreateSpecificCulture("en-US")) + "%");
            output.RenderBeginTag(HtmlTextWriterTag.Td);

            // The inner div is written by hand so that the bottom border can be left out of the
            // style text for the last row of the grid. It is closed as an empty element with "/>".
            output.WriteBeginTag("div");
            output.WriteAttribute("unselectable", "on");

            output.Write(" style");
            output.Write("=\"");

            output.WriteStyleAttribute("width", "100%");

            if (!isLast) {
                output.WriteStyleAttribute("border-bottom", "1px solid " + borderColor);
            }

            output.Write('"');

            output.Write("/");
            output.Write('>');

            output.RenderEndTag();
        }

        /// <summary>
        /// Replaces days on every call. Date views get one column per calendar date from StartDate
        /// to EndDate inclusive; the resource view gets one column per entry returned by the column
        /// collection.
        /// </summary>
        private void loadDays() {
            days = new List<Day>();

            if (ViewType == ViewTypeEnum.Days || ViewType == ViewTypeEnum.Day || ViewType == ViewTypeEnum.Week || ViewType == ViewTypeEnum.WorkWeek) {
                // TotalDays is truncated, and 1 is added so EndDate itself is included. For
                // example, a Monday start and a Sunday end give 6 + 1 = 7 days. If EndDate is
                // before StartDate the count is zero or less and no days are added.
                int daysCount = (int)((EndDate - StartDate).TotalDays) + 1;

                for (int i = 0; i < daysCount; i++) {
                    DateTime d = StartDate.AddDays(i);
                    // The HeaderDateFormat text is used both as the column name and as its
                    // tooltip. The id is left null, so the cells in date views get no column
                    // attribute.
                    Day day = new Day(d, d.AddDays(1), d.ToString(HeaderDateFormat), null, CellDuration, null, d.ToString(HeaderDateFormat), calendar.SortFields.Directions);
                    days.Add(day);
                }
            }
            else if (ViewType == ViewTypeEnum.Resources) {
                // With no column collection, days stays an empty list: the headers and cells
                // render no columns instead of failing.
                if (this.Columns == null) return;

                List<Column> columns = Columns.GetColumns(HeaderLevels, true);

                foreach (Column c in columns) {
                    DateTime d = StartDate;
                    // A column with a date shows that date; a column without one
                    // (DateTime.MinValue) falls back to StartDate.
                    if (c.Date != DateTime.MinValue) {
                        d = c.Date;
                    }
                    Day day = new Day(d, d.AddDays(1), c.Name, c.Id, CellDuration, null, c.ToolTip, calendar.SortFields.Directions);
                    days.Add(day);
                }
            }
            else {
                // Any other ViewType stops the preview; the exception propagates out of
                // GetDesignTimeHtml.
                throw new ArgumentException("Unexpected ViewType.");
            }
        }
    }
}
