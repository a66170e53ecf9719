/*
 * Models one cell of a scheduler time header and its conversion to a hashtable for JSON;
 * TimeHeaderRow converts a whole row of cells in order. Start and end are always written, while
 * the other values are written only when they carry information. The default back color is read
 * from the scheduler once, in the constructor. Left and Width are emitted only when the scheduler
 * reports FixedCellWidth at the moment ToJson runs.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;

namespace DayPilot.Web.Ui.Data
{
    class TimeHeaderCell
    {
        internal DateTime Start;
        internal DateTime End;
        internal string InnerHtml;
        internal string ToolTip;
        internal string BackColor;
        internal int Level;
        internal bool IsColGroup;
        internal string CssClass;
        internal AreaCollection Areas = new AreaCollection();
        internal int Left;
        internal int Width;
        internal string DefaultBackColor;

        private readonly ITimeHeaderParent _scheduler;
          
        public TimeHeaderCell(ITimeHeaderParent scheduler, DateTime start, DateTime end)
        {
            Start = start;
            End = end;
            _scheduler = scheduler;
            // Captured once, so later changes to the scheduler's HourNameBackColor are not seen by
            // this cell's ToJson comparison.
            DefaultBackColor = ColorTranslator.ToHtml(scheduler.HourNameBackColor);
        }
        
        public Hashtable ToJson()
        {
            var hashtable = new Hashtable();

            // The "s" format gives yyyy-MM-ddTHH:mm:ss with no time zone offset.
            hashtable["start"] = Start.ToString("s");
            hashtable["end"] = End.ToString("s");

            if (!String.IsNullOrEmpty(InnerHtml))
            {
                hashtable["innerHTML"] = InnerHtml;
            }
            // A null tooltip is omitted, and so is one equal to InnerHtml. For example, InnerHtml
            // "9" with ToolTip "9" writes only innerHTML.
            if (ToolTip != null && ToolTip != InnerHtml)
            {
                hashtable["toolTip"] = ToolTip;
            }
            // This is a plain string comparison against the HTML form of the default color, so the
            // same color written in another notation is still emitted.
            if (BackColor != null && BackColor != DefaultBackColor)
            {
                hashtable["backColor"] = BackColor;
            }
            if (!String.IsNullOrEmpty(CssClass))
            {
                hashtable["cssClass"] = CssClass;
            }
            if (Areas.Count > 0)
            {
                hashtable["areas"] = Areas.GetList();
            }
            if (_scheduler.FixedCellWidth)
            {
                hashtable["left"] = Left;
                hashtable["width"] = Width;
            }
            return hashtable;
        }

        internal void SetInnerHtml(string value)
        {
            InnerHtml = value;
        }

        public void SetToolTip(string value)
        {
            ToolTip = value;
        }

        /// <summary>
        /// For example, Left 40 and Width 25 give Right 65.
        /// </summary>
        public int Right
        {
            get { return Left + Width; }
        }

    }

    class TimeHeaderRow : List<TimeHeaderCell>
    {
        public List<Hashtable> ToJson()
        {
            var result = new List<Hashtable>();
            foreach (var cell in this)
            {
                result.Add(cell.ToJson());
            }
            return result;
        }
    }
}
