using System;
using System.Collections;
using System.Collections.Generic;

namespace DayPilot.Web.Ui.Data
{
    /// <summary>
    /// A day (or a resource column of a day) with the parts of the events that fall in it.
    /// </summary>
    internal class Day
    {
        internal List<EventPart> eventParts = new List<EventPart>();

        private readonly string[] sortDirections;

        internal Day(DateTime start, DateTime end, string name, string id, int cellDuration, string[] sortDirections)
        {
            Start = start;
            End = end;
            Name = name;
            Id = id;
            this.sortDirections = sortDirections;
        }

        internal DateTime Start { get; private set; }

        internal DateTime End { get; private set; }

        internal string Name { get; private set; }

        internal string Id { get; private set; }

        /// <summary>
        /// Adds a part for each event overlapping [Start, End), in the list's order. With Id set,
        /// only the events of that resource are taken.
        /// </summary>
        internal void Load(ArrayList events)
        {
            foreach (Event e in events)
            {
                if (Id != null && e.ResourceId != Id)
                {
                    continue;
                }
                if (e.End <= Start || e.Start >= End)
                {
                    continue;
                }
                DateTime start = e.Start < Start ? Start : e.Start;
                DateTime end = e.End > End ? End : e.End;
                eventParts.Add(new EventPart(e, start, end));
            }
            if (sortDirections != null)
            {
                eventParts.Sort(new EventPartComparerCustom(sortDirections));
            }
        }
    }
}
