using System;
using DayPilot.Web.Ui.Data;

namespace DayPilot.Web.Ui.Events.Calendar
{
    /// <summary>
    /// Event arguments for the <see cref="DayPilot.Web.Ui.DayPilotCalendar.BeforeCellRender"/> event.
    /// </summary>
    public class BeforeTimeHeaderRenderEventArgs
    {
        /// <summary>
        /// Created empty by the constructor, so handlers can add areas without a null check.
        /// </summary>
        public AreaCollection Areas { get; private set; }

        /// <summary>
        /// Cell HTML code that can be overriden by the application. Use this property together with <see cref="DayPilot.Web.Ui.DayPilotCalendar.TimeHeaderCellGroupBy"/>=Hour to change the HTML code of hour headers.
        /// </summary>
        [System.Obsolete("Use .Html instead.")]
        public string InnerHTML
        {
            // InnerHTML and Html share one backing value; writing either changes both.
            get { return Html; }
            set { Html = value; }
        }

        public string Html { get; set; }

        public int Hour
        {
            // This is the hour component of Start (0–23), not TotalHours. Example: Start of 14:30
            // gives 14.
            get { return Start.Hours; }
        }

        public TimeSpan Start { get; internal set; }

        public TimeSpan End { get; internal set; }

        internal BeforeTimeHeaderRenderEventArgs()
        {
            Areas = new AreaCollection();
        }
    }
}
