/*
 * Renders DayPilotMobile without a page and checks its output text. One shared fixture binds four
 * out-of-order events over two days, one of which crosses midnight. The first test checks the
 * order of day headers, event lines, free-time links and business start and end marks, then
 * changes BusinessEndsHour. The other tests cover output with links and marks turned off, and the
 * error raised when a field name is missing.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Threading;
using System.Web.UI;
using DayPilot.Web.Ui;
using Xunit;

namespace DayPilot.Tests
{
    public class ControlTests
    {
        public class Item
        {
            public DateTime Start { get; set; }
            public DateTime End { get; set; }
            public string Name { get; set; }
            public string Id { get; set; }
        }

        private static string render(Control control)
        {
            StringWriter text = new StringWriter();
            // RenderControl is called directly on an HtmlTextWriter, so the control is rendered
            // without being placed on a Page.
            control.RenderControl(new HtmlTextWriter(text));
            return text.ToString();
        }

        private static DayPilotMobile mobile()
        {
            DateTime day = new DateTime(2026, 12, 14);
            DayPilotMobile m = new DayPilotMobile();
            m.StartDate = day;
            m.Days = 2;
            m.HeaderDateFormat = "yyyy-MM-dd";
            m.DataStartField = "Start";
            m.DataEndField = "End";
            m.DataTextField = "Name";
            m.DataValueField = "Id";
            // The expected output shows {0} and {1} filled with the free slot's start and end in
            // yyyy-MM-ddTHH:mm:ss form.
            m.FreeNavigateUrl = "free?from={0}&to={1}";
            m.EventNavigateUrl = "event?id={0}";
            // The items are listed out of order: Lunch comes before Workshop, and day two's events
            // come first. The expected output shows them sorted by start within each day.
            m.DataSource = new List<Item> {
                new Item { Start = day.AddDays(1).AddHours(13), End = day.AddDays(1).AddHours(14), Name = "Lunch", Id = "3" },
                new Item { Start = day.AddDays(1).AddHours(12), End = day.AddDays(1).AddHours(16), Name = "Workshop", Id = "4" },
                new Item { Start = day.AddHours(22), End = day.AddDays(1).AddHours(2), Name = "Night <shift>", Id = "2" },
                new Item { Start = day.AddHours(10), End = day.AddHours(11), Name = "Standup", Id = "1" },
            };
            return m;
        }

        [Fact]
        public void MobileListsEachDayInOrder()
        {
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            // Invariant culture fixes the time and number text, and the finally block restores the
            // thread's culture for later tests.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            try
            {
                DayPilotMobile m = mobile();
                m.DataBind();
                string html = render(m);

                // The fixture sets no business hours, so the 09:00 and 18:00 marks come from the
                // control's defaults. Free times are minutes: 00:00 to 09:00 is 540, 18:00 to
                // 22:00 is 240, and 18:00 to midnight is 360. The night shift is clipped to
                // 22:00-00:00 on the first day and 00:00-02:00 on the second. Text and hrefs are
                // HTML-encoded, as &lt; and &amp; show.
                string[] expected = {
                    "<b>2026-12-14</b>",
                    "href=\"free?from=2026-12-14T00:00:00&amp;to=2026-12-14T09:00:00\">540</a> min",
                    "---- 09:00 ----",
                    "10:00-11:00 <a href=\"event?id=1\">Standup</a>",
                    "---- 18:00 ----",
                    ">240</a> min",
                    "22:00-00:00 <a href=\"event?id=2\">Night &lt;shift&gt;</a>",
                    "<b>2026-12-15</b>",
                    "00:00-02:00 <a href=\"event?id=2\">Night &lt;shift&gt;</a>",
                    "---- 09:00 ----",
                    "12:00-16:00 <a href=\"event?id=4\">Workshop</a>",
                    "13:00-14:00 <a href=\"event?id=3\">Lunch</a>",
                    "href=\"free?from=2026-12-15T16:00:00&amp;to=2026-12-15T18:00:00\">120</a> min",
                    "---- 18:00 ----",
                    "href=\"free?from=2026-12-15T18:00:00&amp;to=2026-12-16T00:00:00\">360</a> min",
                };
                int at = 0;
                foreach (string part in expected)
                {
                    // Each search starts after the previous match, so this checks order only;
                    // other output may appear between the parts.
                    int found = html.IndexOf(part, at, StringComparison.Ordinal);
                    Assert.True(found >= 0, "Missing in order: " + part + "\n" + html);
                    at = found + part.Length;
                }

                // A business day ending at midnight marks it at the day's end.
                m.BusinessEndsHour = 24;
                // The control renders again from its already bound data, without a new DataBind
                // call.
                html = render(m);
                // (?s) lets '.' match newlines. The end mark now reads 00:00 and comes after the
                // last event of each day.
                Assert.Matches("(?s)Night &lt;shift&gt;</a>.*---- 00:00 ----.*<b>2026-12-15</b>.*Lunch.*---- 00:00 ----", html);
            }
            finally
            {
                Thread.CurrentThread.CurrentCulture = culture;
            }
        }

        [Fact]
        public void MobileWithoutLinksOrMarks()
        {
            DayPilotMobile m = mobile();
            m.FreeNavigateUrl = null;
            m.EventNavigateUrl = null;
            m.ShowBusinessStartEnd = false;
            m.DataBind();
            string html = render(m);
            // With both URLs null no anchors are written, and with ShowBusinessStartEnd false no
            // marks are written, but the event text still appears.
            Assert.DoesNotContain("<a", html);
            Assert.DoesNotContain("----", html);
            Assert.Contains("Standup", html);
        }

        [Fact]
        public void MobileNeedsFieldNames()
        {
            DayPilotMobile m = mobile();
            m.DataStartField = null;
            // The missing field name is reported from DataBind as a NullReferenceException with
            // this exact message.
            NullReferenceException e = Assert.Throws<NullReferenceException>(() => m.DataBind());
            Assert.Equal("DataStartField property must be specified.", e.Message);
        }
    }
}
