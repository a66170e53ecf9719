/*
 * Orders a day's time blocks for rendering. Events and break marks become TimeBlocks, and
 * DayBlocks collects them in an ArrayList that callers read directly. Sort then orders that list
 * with TimeBlockComparer.
 */
using System.Collections;
using DayPilot.Web.Ui.Data;

namespace DayPilot.Web.Ui.Mobile
{
    internal enum TimeBlockType
    {
        Event,
        Break
    }

    internal class TimeBlock
    {
        internal TimeBlockType Type;
        internal System.DateTime Start;
        internal System.DateTime End;
        /// <summary>
        /// Holds the EventPart for event blocks; breaks are created with null.
        /// </summary>
        internal object Tag;

        internal TimeBlock(TimeBlockType type, System.DateTime start, System.DateTime end, object tag)
        {
            Type = type;
            Start = start;
            End = end;
            Tag = tag;
        }
    }

    internal class TimeBlockComparer : IComparer
    {
        /// <summary>
        /// Earlier start comes first; on equal starts the later end comes first, so an enclosing
        /// block precedes one it contains. A 9:00-10:00 event thus sorts ahead of a zero-length
        /// 9:00 break.
        /// </summary>
        public int Compare(object x, object y)
        {
            TimeBlock t1 = (TimeBlock)x;
            TimeBlock t2 = (TimeBlock)y;
            if (t1.Start < t2.Start)
            {
                return -1;
            }
            if (t1.Start > t2.Start)
            {
                return 1;
            }
            if (t1.End > t2.End)
            {
                return -1;
            }
            if (t1.End < t2.End)
            {
                return 1;
            }
            return 0;
        }
    }

    internal class DayBlocks
    {
        internal void Add(TimeBlock block)
        {
            queue.Add(block);
        }

        internal void Add(EventPart ep)
        {
            // The block spans the part's own start and end and keeps the part as its Tag.
            Add(new TimeBlock(TimeBlockType.Event, ep.Start, ep.End, ep));
        }


        internal void Sort()
        {
            queue.Sort(new TimeBlockComparer());
        }

        internal ArrayList queue = new ArrayList();
    }
}
