/*
 * Converts TimeScale names to TimeScale values without regard to case, and maps each TimeScale to
 * the GroupByEnum used for grouping. Both methods throw on values they do not recognize rather
 * than falling back to a default.
 */
using System;
using DayPilot.Web.Ui.Enums.Scheduler;

namespace DayPilot.Web.Ui.Enums
{
    class TimeScaleParser
    {
        internal static TimeScale Parse(string input)
        {
            // Comparing in upper case means "hour", "Hour" and "HOUR" all match. A null input
            // throws NullReferenceException before the switch, and any unlisted name throws
            // ArgumentException.
            switch (input.ToUpperInvariant())
            {
                case("MINUTE"):
                    return TimeScale.Minute;
                case ("HOUR"):
                    return TimeScale.Hour;
                case ("DAY"):
                    return TimeScale.Day;
                case ("WEEK"):
                    return TimeScale.Week;
                case ("MONTH"):
                    return TimeScale.Month;
                case ("QUARTER"):
                    return TimeScale.Quarter;
                case ("YEAR"):
                    return TimeScale.Year;
                case ("CELLDURATION"):
                    return TimeScale.CellDuration;
                case ("MANUAL"):
                    return TimeScale.Manual;
                default:
                    throw new ArgumentException("Unrecognized TimeScale value.");
            }
        }

        /// <summary>
        /// Each calendar unit maps to the GroupByEnum member of the same name. CellDuration and
        /// Manual both map to None.
        /// </summary>
        internal static GroupByEnum ToGroupBy(TimeScale scale)
        {
            switch (scale)
            {
                case TimeScale.Minute:
                    return GroupByEnum.Minute;
                case TimeScale.Hour:
                    return GroupByEnum.Hour;
                case TimeScale.Day:
                    return GroupByEnum.Day;
                case TimeScale.Week:
                    return GroupByEnum.Week;
                case TimeScale.Month:
                    return GroupByEnum.Month;
                case TimeScale.Quarter:
                    return GroupByEnum.Quarter;
                case TimeScale.Year:
                    return GroupByEnum.Year;
                case TimeScale.CellDuration:
                    return GroupByEnum.None;
                case TimeScale.Manual:
                    return GroupByEnum.None;
                default:
                    // Reached only by an integer cast to TimeScale that matches none of the named
                    // members.
                    throw new ArgumentOutOfRangeException("scale");
            }
        }
        
    }
}
