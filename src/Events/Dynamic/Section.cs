/*
 * Read-only value holding a time range and a list of resource names. Fields are set only through
 * the internal constructors, and the parameterless one leaves start and end at DateTime.MinValue
 * and resources null. Resources returns the stored list itself, so changes made through it reach
 * the section.
 */
using System;
using System.Collections.Generic;
using System.Drawing.Design;
using DayPilot.Web.Ui.Design;

namespace DayPilot.Web.Ui.Events.Dynamic
{
    public class Section
    {
        internal DateTime start;
        internal DateTime end;
        internal List<string> resources;

        internal Section()
        {
        }
        
        internal Section(DateTime start, DateTime end, List<string> resources)
        {
            this.start = start;
            this.end = end;
            this.resources = resources;
        }

        public DateTime Start
        {
            get { return start; }
        }

        public DateTime End
        {
            get { return end; }
        }

        public List<string> Resources
        {
            get { return resources; }
        }
    }
}
