/*
 * Orders events for layout. EventComparer puts earlier starts first and, on equal starts, longer
 * events first. EventComparerCustom instead compares each event's Sort keys in turn, and falls
 * back to EventComparer when either event has none. EventPartComparerCustom applies that to the
 * Event behind each EventPart.
 */
using System;
using System.Collections.Generic;

namespace DayPilot.Web.Ui.Data
{
    internal class EventPartComparerCustom : IComparer<EventPart>
    {
        private readonly string[] _sortDirections;

        public EventPartComparerCustom(string[] sortDirections)
        {
            _sortDirections = sortDirections;
        }

        #region IComparer Members

        public int Compare(EventPart a, EventPart b)
        {
            // A new comparer is built on each call; it holds nothing but the directions array.
            return new EventComparerCustom(_sortDirections).Compare(a.Event, b.Event);
        }

        #endregion
    }

    internal class EventComparerCustom : IComparer<Event>
    {
        private readonly string[] _sortDirections;

        public EventComparerCustom(string[] sortDirections)
        {
            _sortDirections = sortDirections;
        }

        #region IComparer Members

        public int Compare(Event a, Event b)
        {
            // A null on either side counts as equal to anything.
            if (a == null || b == null) return 0;

            if (a.Sort == null || b.Sort == null || a.Sort.Length == 0 || b.Sort.Length == 0)
            {
                return new EventComparer().Compare(a, b);
            }

            int result = 0;
            // Keys are compared pairwise until one pair differs or the shorter array runs out, so
            // equal common prefixes give 0.
            for (int i = 0; result == 0 && i < a.Sort.Length && i < b.Sort.Length; i++)
            {
                if (a.Sort[i] == b.Sort[i])
                {
                    result = 0;
                    continue;
                }

                // Case is ignored under the current culture, so "a" against "A" yields 0 and the
                // loop moves on. Example: "B" against "a" is positive, so a sorts after b; only
                // the exact direction "desc" negates it.
                result = StringComparer.CurrentCultureIgnoreCase.Compare(a.Sort[i], b.Sort[i]);
                if (_sortDirections[i] == "desc")
                {
                    result = -result;
                }
            }
            return result;
        }

        #endregion


    }
    internal class EventComparer : IComparer<Event>, System.Collections.IComparer
    {

        /// <summary>
        /// Compares two items. Event with earlier start is first, then longer event if the same start.
        /// </summary>
        /// <param name="a">The first event.</param>
        /// <param name="b">The second event.</param>
        /// <returns>(-1) if a is lower, 1 if b is lower, 0 if equal</returns>
        public int Compare(Event a, Event b)
        {
            if (a == null || b == null) return 0;

            long startDiff = a.Start.Ticks - b.Start.Ticks;
            if (startDiff != 0)
            {
                if (startDiff > 0)
                {
                    return 1;
                }
                return -1;
            }

            // Example: both start at 9:00, a ends at 10:00 and b at 11:00; diff is positive, so 1
            // is returned and the longer b sorts first.
            long diff = b.End.Ticks - a.End.Ticks;

            if (diff == 0) return 0;
            if (diff > 0) return 1;
            return -1;
        }

        #region IComparer Members

        public int Compare(object x, object y)
        {
            return Compare((Event)x, (Event)y);
        }

        #endregion
    }
}
