/*
 * Renders a plain-HTML agenda for small screens. Each day gets a bold heading, then its events,
 * optional business-start and business-end marks, and links for the free gaps between them. Data
 * binding reads each source item's start, end, text, value and optional tag fields into Event
 * objects, sorts them and stores the list in ViewState["Items"]. At render time loadEventsToDays
 * builds one Day per displayed date and hands it that stored list. Render then turns each day's
 * event parts and marks into TimeBlocks, sorts them with DayBlocks and walks them in order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Globalization;
using System.Security.Permissions;
using System.Web;
using System.Web.UI;
using System.Web.UI.Design;
using System.Web.UI.WebControls;
using DayPilot.Utils;
using DayPilot.Web.Ui.Data;
using DayPilot.Web.Ui.Design;
using DayPilot.Web.Ui.Enums;
using DayPilot.Web.Ui.Mobile;


namespace DayPilot.Web.Ui
{
    /// <summary>
    /// Data-bound ASP.NET control: the base DataBoundControl drives PerformSelect, which ends in
    /// PerformDataBinding here, while Render reads only what binding stored.
    /// </summary>
    [PersistChildren(false)]
    [DefaultProperty(null)]
    [ToolboxBitmap(typeof (System.Web.UI.WebControls.Calendar))]
    [ParseChildren(true)]
    [AspNetHostingPermission(SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    [AspNetHostingPermission(SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    public class DayPilotMobile : DataBoundControl
    {
        /// <summary>
        /// Column names used by binding; they are held in plain fields rather than ViewState, and
        /// each setter asks the base control to rebind once it is initialized.
        /// </summary>
        private string dataStartField;
        private string dataEndField;
        private string dataTextField;
        private string dataValueField;
        private string dataTagField;

        /// <summary>
        /// Rebuilt by loadEventsToDays on every Render, with one entry per displayed date in date
        /// order.
        /// </summary>
        internal List<Day> days;

        [Category("Behavior")]
        [Description("Start of the business day (hour from 0 to 23).")]
        [DefaultValue(9)]
        public int BusinessBeginsHour
        {
            get
            {
                if (ViewState["BusinessBeginsHour"] == null) return 9;
                return (int) ViewState["BusinessBeginsHour"];
            }
            set
            {
                // Out-of-range values are clamped, not rejected: -3 stores 0 and 30 stores 23.
                if (value < 0)
                {
                    ViewState["BusinessBeginsHour"] = 0;
                    return;
                }
                if (value > 23)
                {
                    ViewState["BusinessBeginsHour"] = 23;
                    return;
                }
                ViewState["BusinessBeginsHour"] = value;
            }
        }

        [Category("Behavior")]
        [Description("End of the business day (hour from 1 to 24).")]
        [DefaultValue(18)]
        public int BusinessEndsHour
        {
            get
            {
                if (ViewState["BusinessEndsHour"] == null) return 18;
                return (int) ViewState["BusinessEndsHour"];

            }
            set
            {
                // Checked against the current BusinessBeginsHour, so the order in which the two
                // properties are set matters. With begins at 9, setting 5 stores 10; with begins
                // at 23, setting 20 stores 24. Any value over 24 stores 24.
                if (value < BusinessBeginsHour)
                {
                    ViewState["BusinessEndsHour"] = BusinessBeginsHour + 1;
                    return;
                }
                if (value > 24)
                {
                    ViewState["BusinessEndsHour"] = 24;
                    return;
                }
                ViewState["BusinessEndsHour"] = value;
            }
        }

        [Category("Behavior")]
        [Description("The first day to be shown. Default is DateTime.Today.")]

        public DateTime StartDate
        {
            get
            {
                if (ViewState["StartDate"] == null) return DateTime.Today;
                return (DateTime) ViewState["StartDate"];
            }
            set
            {
                // Only the date part is kept, so a value with a time of day is stored as that
                // day's midnight.
                ViewState["StartDate"] = new DateTime(value.Year, value.Month, value.Day);
            }
        }

        [Category("Behavior")]
        [DefaultValue(1)]
        [Description("The number of days to be displayed on the calendar (1-21). Default is 1.")]
        public int Days
        {
            get
            {
                if (ViewState["Days"] == null) return 1;
                return (int) ViewState["Days"];
            }
            set
            {
                // Clamped to 1..21: 0 stores 1 and 30 stores 21.
                int val = value;
                if (val < 1) val = 1;
                if (val > 21) val = 21;
                ViewState["Days"] = val;
            }
        }

        [Category("Data")]
        [Description("The name of the column that contains the event starting date and time (must be convertible to DateTime).")]
        public string DataStartField
        {
            get { return dataStartField; }
            set
            {
                dataStartField = value;
                // Before the base control reports Initialized the value is only stored; afterwards
                // OnDataPropertyChanged makes the base control mark itself for rebinding.
                if (Initialized) OnDataPropertyChanged();
            }
        }

        [Category("Data")]
        [Description("The name of the column that contains the event ending date and time (must be convertible to DateTime).")]
        public string DataEndField
        {
            get { return dataEndField; }
            set
            {
                dataEndField = value;
                if (Initialized) OnDataPropertyChanged();
            }
        }

        [Category("Data")]
        [Description("The name of the column that contains the name of an event.")]
        public string DataTextField
        {
            get { return dataTextField; }
            set
            {
                dataTextField = value;
                if (Initialized) OnDataPropertyChanged();
            }
        }


        [Category("Data")]
        [Description("The name of the column that contains the primary key. The primary key will be used for rendering the custom JavaScript actions.")]
        public string DataValueField
        {
            get { return dataValueField; }
            set
            {
                dataValueField = value;
                if (Initialized) OnDataPropertyChanged();
            }
        }

        [Category("Data")]
        [Description("The name of the column that contains custom event data.")]
        public string DataTagField
        {
            get { return dataTagField; }
            set
            {
                dataTagField = value;
                if (Initialized) OnDataPropertyChanged();
            }
        }

        [Category("Appearance")]
        [Description("The time-format that will be used for the hour numbers.")]
        [DefaultValue(TimeFormat.Clock12Hours)]
        public TimeFormat TimeFormat
        {
            get
            {
                if (ViewState["TimeFormat"] == null) return TimeFormat.Clock12Hours;
                return (TimeFormat) ViewState["TimeFormat"];
            }
            set { ViewState["TimeFormat"] = value; }
        }

        [Category("Appearance")]
        [Description("Show marks for business start and end hours.")]
        [DefaultValue(true)]
        public bool ShowBusinessStartEnd
        {
            get
            {
                if (ViewState["ShowBusinessStartEnd"] == null) return true;
                return (bool) ViewState["ShowBusinessStartEnd"];
            }
            set { ViewState["ShowBusinessStartEnd"] = value; }
        }

        [Category("Appearance")]
        [Description("Format of the date display in the header columns (e.g. \"d\", \"yyyy-MM-dd\").")]
        [DefaultValue("d")]
        public string HeaderDateFormat
        {
            get
            {
                if (ViewState["HeaderDateFormat"] == null) return "d";
                return (string) ViewState["HeaderDateFormat"];
            }
            set { ViewState["HeaderDateFormat"] = value; }
        }
        
        [Category("Behavior")]
        [Description("Url of event hyperlink. {0} will be replaced by DataValueField content and {1} will be replaced by DataTagField content.")]
        public string EventNavigateUrl
        {
            // No default. When null or empty, Render writes the event text without a link. The
            // value is a String.Format pattern, so literal braces in the URL must be doubled.
            get { return (string) ViewState["EventNavigateUrl"]; }
            set { ViewState["EventNavigateUrl"] = value; }
        }

        [Category("Behavior")]
        [Description("Url of free time block hyperlink. {0} will be replaced by free block starting date and time and {1} will be replaced by free block end date and time.")]
        public string FreeNavigateUrl
        {
            // When null or empty, free-time links are turned off entirely, because writeFreeBlock
            // returns before writing anything.
            get { return (string) ViewState["FreeNavigateUrl"]; }
            set { ViewState["FreeNavigateUrl"] = value; }
        }

        /// <summary>
        /// Builds the days first. For each day it writes the heading, gathers the event parts and
        /// optional marks into one sorted list, and writes a free link before each block. Example
        /// with business hours 9-18 and one event 10:00-11:00: links of 540, 60, 420 and 360
        /// minutes come out around the 9:00 mark, the event and the 18:00 mark, the last one
        /// running to the next midnight.
        /// </summary>
        protected override void Render(HtmlTextWriter writer)
        {
            loadEventsToDays();
            foreach (Day d in days)
            {
                writer.RenderBeginTag("div");
                {
                    writer.RenderBeginTag("b");
                    writer.Write(d.Name);
                    writer.RenderEndTag();
                }
                writer.RenderEndTag();

                DayBlocks blocks = new DayBlocks();
                foreach (EventPart ep in d.eventParts)
                {
                    blocks.Add(ep);
                }
                if (ShowBusinessStartEnd)
                {
                    // Zero-length block at the business start; with Start equal to End it splits
                    // the free gap without using up time.
                    DateTime start = new DateTime(d.Start.Year, d.Start.Month, d.Start.Day, BusinessBeginsHour, 0, 0);
                    blocks.Add(new TimeBlock(TimeBlockType.Break, start, start, null));

                    // AddHours is used so that an end hour of 24 rolls over to the next midnight
                    // instead of failing as an hour argument.
                    DateTime end = new DateTime(d.Start.Year, d.Start.Month, d.Start.Day).AddHours(BusinessEndsHour);
                    blocks.Add(new TimeBlock(TimeBlockType.Break, end, end, null));
                }
                // Blocks end up in start order and, on equal starts, the longer block first, so an
                // event beginning exactly at a business mark is written before the mark.
                blocks.Sort();

                // The timer tracks the latest end of the blocks written. The gap from it to the next
                // block's start becomes a free-time link.
                DateTime timer = d.Start;
                foreach (TimeBlock tb in blocks.queue)
                {
                    writeFreeBlock(writer, timer, tb.Start);
                    switch (tb.Type)
                    {
                        case TimeBlockType.Event:
                            {
                                EventPart e = (EventPart) tb.Tag;
                                writer.RenderBeginTag("div");
                                // Times come from ToShortTimeString, which follows the current
                                // culture.
                                writer.Write(e.Start.ToShortTimeString());
                                writer.Write("-");
                                writer.Write(e.End.ToShortTimeString());
                                writer.Write(" ");

                                // The event text is HTML-encoded in both branches.
                                if (String.IsNullOrEmpty(EventNavigateUrl))
                                {
                                    writer.WriteEncodedText(e.Event.Text);
                                }
                                else
                                {
                                    // AddAttribute applies to the next RenderBeginTag, so the href
                                    // lands on the a element. Without DataTagField the tag is null
                                    // and {1} formats as empty.
                                    writer.AddAttribute("href", String.Format(EventNavigateUrl, e.Event.Value, e.Event.Tag));
                                    writer.RenderBeginTag("a");
                                    writer.WriteEncodedText(e.Event.Text);
                                    writer.RenderEndTag();
                                }

                                writer.RenderEndTag();
                                break;
                            }
                        case TimeBlockType.Break:
                            writeBreak(writer, tb.Start);
                            break;
                        default:
                            // Only Event and Break blocks are created above; any other type value
                            // throws.
                            throw new ArgumentOutOfRangeException();
                    }
                    // A following block that starts before this end gets no free link in front of
                    // it, because that gap is negative. A block that ends earlier, e.g. one nested
                    // in a longer event, leaves the timer where it is.
                    if (tb.End > timer) timer = tb.End;
                }
                // Closes the day with the gap from the latest block end to the next midnight; if
                // the timer is already past that midnight the gap is negative and nothing is
                // written.
                writeFreeBlock(writer, timer, d.Start.AddDays(1));
                
                // Empty br element as spacing between days.
                writer.RenderBeginTag("br"); writer.RenderEndTag();
            }
        }

        /// <summary>
        /// Writes a mark such as "---- 9:00 AM ----", with the time text depending on the current
        /// culture.
        /// </summary>
        private static void writeBreak(HtmlTextWriter writer, DateTime start)
        {
            writer.RenderBeginTag("div");
            writer.Write("---- ");
            writer.Write(start.ToShortTimeString());
            writer.Write(" ----");
            writer.RenderEndTag();
        }

        /// <summary>
        /// Writes an indented bullet whose link text is the gap length in minutes, e.g. 90 for
        /// 10:30 to 12:00. Both ends are passed to FreeNavigateUrl in the sortable "s" pattern
        /// (yyyy-MM-ddTHH:mm:ss). Negative gaps are skipped, but a zero gap, as between two
        /// touching blocks, still writes a 0-minute link.
        /// </summary>
        private void writeFreeBlock(HtmlTextWriter writer, DateTime start, DateTime end)
        {
            if (String.IsNullOrEmpty(FreeNavigateUrl)) return;
            if (end - start < TimeSpan.Zero) return;

            writer.RenderBeginTag("div");
            // Written raw, not encoded, so the entities reach the browser as two non-breaking
            // spaces.
            writer.Write("&nbsp;&nbsp;");
            writer.Write("* ");
            writer.AddAttribute("href", String.Format(FreeNavigateUrl, start.ToString("s"), end.ToString("s")));
            writer.RenderBeginTag("a");
            // TotalMinutes is a double, so a gap with seconds shows decimals, e.g. 30 seconds
            // writes 0.5.
            writer.Write((end - start).TotalMinutes);
            writer.RenderEndTag();
            writer.Write(" min");
            writer.RenderEndTag();
        }

        /// <summary>
        /// Builds one Day per date from StartDate for Days days and names each with
        /// HeaderDateFormat. The whole stored event list is handed to every Day; when nothing has
        /// been bound, Load is not called.
        /// </summary>
        private void loadEventsToDays()
        {
            days = new List<Day>();
            for (int i = 0; i < Days; i++)
            {
                DateTime date = StartDate.AddDays(i);
                Day d = new Day(date, date.AddDays(1), date.ToString(HeaderDateFormat), null, 1, null);
                if (ViewState["Items"] != null) d.Load((ArrayList)ViewState["Items"]);
                days.Add(d);
            }
        }
        

        #region DataBinding

        /// <summary>
        /// Replaces the stored list on every binding, so a null source clears earlier events.
        /// Values go through Convert, so a field value that cannot convert to DateTime throws here.
        /// </summary>
        protected override void PerformDataBinding(IEnumerable retrievedData)
        {
            // At design time no data is read and the stored list is left untouched.
            if (DesignMode)
            {
                return;
            }
            
            base.PerformDataBinding(retrievedData);

            ViewState["Items"] = new ArrayList();
            if (retrievedData == null) return;

            // Missing names throw before any item is read, which leaves the stored list empty.
            if (DataStartField == null || DataStartField == String.Empty) throw new NullReferenceException("DataStartField property must be specified.");
            if (DataEndField == null || DataEndField == String.Empty) throw new NullReferenceException("DataEndField property must be specified.");
            if (DataTextField == null || DataTextField == String.Empty) throw new NullReferenceException("DataTextField property must be specified.");
            if (DataValueField == null || DataValueField == String.Empty) throw new NullReferenceException("DataValueField property must be specified.");

            foreach (object item in retrievedData)
            {
                DateTime start = Convert.ToDateTime(DataBinder.GetPropertyValue(item, DataStartField, null));
                DateTime end = Convert.ToDateTime(DataBinder.GetPropertyValue(item, DataEndField, null));

                string name = Convert.ToString(DataBinder.GetPropertyValue(item, DataTextField, null));
                string value = Convert.ToString(DataBinder.GetPropertyValue(item, DataValueField, null));
                string tag = null;
                // DataTagField is optional; without it every event's tag stays null.
                if (DataTagField != null && DataTagField != String.Empty)
                {
                    tag = Convert.ToString(DataBinder.GetPropertyValue(item, DataTagField, null));
                }

                ((ArrayList)ViewState["Items"]).Add(new Event(start, end, value, name, null, tag, false));
            }

            ((ArrayList)ViewState["Items"]).Sort(new EventComparer());
        }

        /// <summary>
        /// OnDataBinding runs once per select, either here for the DataSource property or in the
        /// callback for DataSourceID; the flags are cleared and DataBound is raised after Select
        /// returns.
        /// </summary>
        protected override void PerformSelect()
        {
            // Call OnDataBinding here if bound to a data source using the
            // DataSource property (instead of a DataSourceID), because the
            // databinding statement is evaluated before the call to GetData.
            if (!IsBoundUsingDataSourceID)
            {
                OnDataBinding(EventArgs.Empty);
            }

            // The GetData method retrieves the DataSourceView object from 
            // the IDataSource associated with the data-bound control.
            // GetData gets the DataSourceView object
            GetData().Select(
                CreateDataSourceSelectArguments(),
                OnDataSourceViewSelectCallback);

            // The PerformDataBinding method has completed.
            RequiresDataBinding = false;
            // Raise the DataBound event.
            MarkAsDataBound();
            OnDataBound(EventArgs.Empty);
        }

        private void OnDataSourceViewSelectCallback(IEnumerable retrievedData)
        {
            // Call OnDataBinding only if it has not already been called in the PerformSelect method.
            if (IsBoundUsingDataSourceID)
            {
                OnDataBinding(EventArgs.Empty);
            }
            // The PerformDataBinding method binds the data in the retrievedData collection to elements of the data-bound control.
            PerformDataBinding(retrievedData);
        }

        #endregion
    }
}
