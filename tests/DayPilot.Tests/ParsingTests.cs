/*
 * Tests the request-parsing side. Encoder percent-encodes text, lists and dates. LosFormatter
 * round-trips a nested ResourceCollection. ArgumentsParser turns prefixed, ampersand-separated
 * postback strings into typed event arguments. Also covered are EventSourceParser, the ordering
 * given by EventComparer, and the NotifyEventArgs and TimeRangeSelectedEventArgs constructors that
 * read JSON. The postback tests share the fields array, and the move helper builds one EventMove
 * action for the notify test.
 */
using System;
using System.Collections;
using System.IO;
using System.Web.UI;
using DayPilot.Json;
using DayPilot.Utils;
using DayPilot.Web.Ui;
using DayPilot.Web.Ui.Data;
using DayPilot.Web.Ui.Events;
using DayPilot.Web.Ui.Events.Scheduler;
using DayPilot.Web.Ui.Json;
using Xunit;

namespace DayPilot.Tests
{
    public class ParsingTests
    {
        /// <summary>
        /// One tag field name, so the last segment of each postback string fills Tag["owner"].
        /// </summary>
        private static readonly string[] fields = { "owner" };

        [Fact]
        public void EncoderMatchesEncodeUriComponent()
        {
            string text = "a b&c=d/é+?%";
            // A space becomes %20 rather than +, and & = / + ? % are all escaped. The é becomes
            // its two UTF-8 bytes.
            Assert.Equal("a%20b%26c%3Dd%2F%C3%A9%2B%3F%25", Encoder.UrlEncode(text));
            Assert.Equal(text, Encoder.UrlDecode(Encoder.UrlEncode(text)));
            // Null encodes to an empty string, not to null.
            Assert.Equal("", Encoder.UrlEncode((string)null));
            // Each list item is encoded on its own and the results are joined with &. The null
            // item leaves an empty slot, giving two ampersands in a row.
            Assert.Equal("x%26y&&z", Encoder.UrlEncode(new ArrayList { "x&y", null, "z" }));
            // The escaped colons are decoded before the date is parsed.
            Assert.Equal(new DateTime(2026, 12, 14, 9, 30, 0), Encoder.UrlDecodeDateTime("2026-12-14T09%3A30%3A00"));
        }

        [Fact]
        public void ResourcesSurviveViewState()
        {
            ResourceCollection resources = new ResourceCollection();
            Resource room = new Resource { Name = "Room & Co", Value = "R1", ToolTip = "first" };
            room.Children.Add(new Resource { Name = "Desk", Value = "D1" });
            room.Children[0].Children.Add(new Resource { Name = "Chair", Value = "C1" });
            resources.Add(room);
            resources.Add(new Resource { Name = "Hall", Value = "H" });

            // Round-tripping through view state text checks that Name, Value, ToolTip and nested
            // Children all survive.
            LosFormatter formatter = new LosFormatter();
            StringWriter writer = new StringWriter();
            Hashtable state = new Hashtable();
            state["Resources"] = resources;
            formatter.Serialize(writer, state);
            ResourceCollection back = (ResourceCollection)((Hashtable)formatter.Deserialize(writer.ToString()))["Resources"];

            Assert.Equal(2, back.Count);
            Assert.Equal("Room & Co", back[0].Name);
            Assert.Equal("R1", back[0].Value);
            Assert.Equal("first", back[0].ToolTip);
            // Id reads back what was set as Value, so the child given D1 reports Id D1.
            Assert.Equal("D1", back[0].Children[0].Id);
            Assert.Equal("Chair", back[0].Children[0].Children[0].Name);
            Assert.Equal("H", back[1].Value);
            // A resource without children comes back with an empty Children collection rather than
            // null.
            Assert.Empty(back[1].Children);
        }

        [Fact]
        public void ParsesPostBackCodes()
        {
            // The shared event part is id, start, end, text and resource, in that order. The %26
            // in the id decodes to &, giving Id v&1.
            string ev = "v%261&2026-12-14T09:00:00&2026-12-14T10:00:00&Text&R1";

            // Each code is three capital letters and a colon. Next comes the event part, then any
            // action-specific segments, then one segment per tag field.
            EventClickEventArgs click = (EventClickEventArgs)ArgumentsParser.ExtractArguments("CLK:" + ev + "&Ann", fields);
            Assert.Equal("v&1", click.Id);
            Assert.Equal(new DateTime(2026, 12, 14, 10, 0, 0), click.End);
            Assert.Equal("R1", click.Resource);
            Assert.Equal("Ann", click.Tag["owner"]);

            // For MOV, the new start, new end and new resource follow the event part, and the
            // event's own resource becomes OldResource.
            EventMoveEventArgs move = (EventMoveEventArgs)ArgumentsParser.ExtractArguments(
                "MOV:" + ev + "&2026-12-15T11:00:00&2026-12-15T12:00:00&R2&Ann", fields);
            Assert.Equal("R1", move.OldResource);
            Assert.Equal(new DateTime(2026, 12, 15, 11, 0, 0), move.NewStart);
            Assert.Equal("R2", move.NewResource);
            Assert.Equal("Ann", move.Tag["owner"]);

            EventResizeEventArgs resize = (EventResizeEventArgs)ArgumentsParser.ExtractArguments(
                "RES:" + ev + "&2026-12-14T09:00:00&2026-12-14T13:00:00&Ann", fields);
            Assert.Equal(new DateTime(2026, 12, 14, 13, 0, 0), resize.NewEnd);

            EventMenuClickEventArgs menu = (EventMenuClickEventArgs)ArgumentsParser.ExtractArguments("MNU:" + ev + "&delete&Ann", fields);
            Assert.Equal("delete", menu.Command);
            Assert.Equal("Ann", menu.Tag["owner"]);

            // FRE has no event part, only start, end and an encoded resource, so R%203 becomes R
            // 3.
            TimeRangeSelectedEventArgs range = (TimeRangeSelectedEventArgs)ArgumentsParser.ExtractArguments(
                "FRE:2026-12-14T09:00:00&2026-12-14T11:00:00&R%203", fields);
            Assert.Equal("R 3", range.Resource);
            Assert.Equal(new DateTime(2026, 12, 14, 11, 0, 0), range.End);

            // With null fields and no tag segment, parsing still succeeds.
            Assert.IsType<EventRightClickEventArgs>(ArgumentsParser.ExtractArguments("RCK:" + ev, null));
            // DEL resolves to the delete arguments type in the Calendar namespace.
            Assert.IsType<DayPilot.Web.Ui.Events.Calendar.EventDeleteEventArgs>(ArgumentsParser.ExtractArguments("DEL:" + ev, fields));
            Assert.Equal(new DateTime(2026, 1, 5), ((RefreshEventArgs)ArgumentsParser.ExtractArguments("REF:2026-01-05T00:00:00", null)).StartDate);
            // SCR needs nothing after the colon.
            Assert.IsType<ScrollEventArgs>(ArgumentsParser.ExtractArguments("SCR:", null));

            // Unknown codes throw ArgumentException, and matching is case-sensitive, so lowercase
            // clk is rejected.
            Assert.Throws<ArgumentException>(() => ArgumentsParser.ExtractArguments("XYZ:1", null));
            Assert.Throws<ArgumentException>(() => ArgumentsParser.ExtractArguments("clk:" + ev, null));
        }

        [Fact]
        public void ParsesEventSource()
        {
            // Source names match in any letter case, while an empty string throws exactly
            // Exception.
            Assert.Equal(EventSource.CallBack, EventSourceParser.Parse("callback"));
            Assert.Equal(EventSource.PostBack, EventSourceParser.Parse("PostBack"));
            Assert.Equal(EventSource.Notify, EventSourceParser.Parse("NOTIFY"));
            Assert.Throws<Exception>(() => EventSourceParser.Parse(""));
        }

        [Fact]
        public void SortsEventsByStartThenLongerFirst()
        {
            DateTime nine = new DateTime(2026, 12, 14, 9, 0, 0);
            Event shortOne = new Event(nine, nine.AddHours(1), "short", "", null, null, false);
            Event longOne = new Event(nine, nine.AddHours(3), "long", "", null, null, false);
            Event early = new Event(nine.AddHours(-1), nine.AddHours(5), "early", "", null, null, false);
            ArrayList list = new ArrayList { shortOne, longOne, early };
            // Events sort by start, and for equal starts the longer one comes first. That gives
            // early (an hour before), then the three-hour event, then the one-hour event.
            list.Sort(new EventComparer());
            Assert.Equal(new object[] { early, longOne, shortOne }, list.ToArray());
            // Comparing against null returns 0 instead of throwing.
            Assert.Equal(0, new EventComparer().Compare(shortOne, null));
        }

        /// <summary>
        /// Builds one EventMove action as JSON: the event under e with its tag, plus newStart,
        /// newEnd and newResource. The id is placed inside the quotes as given.
        /// </summary>
        private static JsonData move(string id)
        {
            return SimpleJsonDeserializer.Deserialize("{\"name\":\"EventMove\",\"params\":{\"e\":{\"value\":\"" + id +
                "\",\"start\":\"2026-12-14T09:00:00\",\"end\":\"2026-12-14T10:00:00\",\"text\":\"t\",\"resource\":\"A\",\"isAllDay\":false,\"tag\":{\"owner\":\"Ann\"}}," +
                "\"newStart\":\"2026-12-14T12:00:00\",\"newEnd\":\"2026-12-14T13:00:00\",\"newResource\":\"B\"},\"data\":null}");
        }

        [Fact]
        public void NotifyQueuesActionsInOrder()
        {
            // The EventMove and Command actions are read in array order into Queue. Each is typed
            // by its name and keeps its own data object.
            JsonData parameters = SimpleJsonDeserializer.Deserialize(
                "{\"actions\":[" + move("1") + ",{\"name\":\"Command\",\"params\":{\"command\":\"next\"},\"data\":{\"x\":1}}]}");
            NotifyEventArgs notify = new NotifyEventArgs(parameters, null);
            Assert.Equal(2, notify.Queue.Count);
            EventMoveEventArgs moved = (EventMoveEventArgs)notify.Queue[0];
            Assert.Equal("1", moved.Id);
            Assert.Equal("B", moved.NewResource);
            Assert.Equal("Ann", moved.Tag["owner"]);
            Assert.Equal("next", ((CommandEventArgs)notify.Queue[1]).Command);
            Assert.Equal(1, (int)notify.Queue[1].Data["x"]);

            // A missing or null actions key gives an empty queue. An object in its place, or an
            // unknown action name, throws Exception.
            Assert.Empty(new NotifyEventArgs(SimpleJsonDeserializer.Deserialize("{}"), null).Queue);
            Assert.Empty(new NotifyEventArgs(SimpleJsonDeserializer.Deserialize("{\"actions\":null}"), null).Queue);
            Assert.Throws<Exception>(() => new NotifyEventArgs(SimpleJsonDeserializer.Deserialize("{\"actions\":{}}"), null));
            Assert.Throws<Exception>(() => new NotifyEventArgs(SimpleJsonDeserializer.Deserialize("{\"actions\":[{\"name\":\"Nope\"}]}"), null));
        }

        [Fact]
        public void TimeRangeSelectedReadsMultirange()
        {
            JsonData parameters = SimpleJsonDeserializer.Deserialize(
                "{\"start\":\"2026-12-14T09:00:00\",\"end\":\"2026-12-14T10:00:00\",\"resource\":\"A\"," +
                "\"multirange\":[{\"start\":\"2026-12-15T09:00:00\",\"end\":\"2026-12-15T10:00:00\",\"resource\":\"B\"}]}");
            // The top-level start, end and resource fill the arguments themselves. Each multirange
            // entry becomes its own arguments object, and those entries have a null Multirange.
            TimeRangeSelectedEventArgs args = new TimeRangeSelectedEventArgs(parameters, null);
            Assert.Equal("A", args.Resource);
            Assert.Single(args.Multirange);
            Assert.Equal("B", args.Multirange[0].Resource);
            Assert.Equal(new DateTime(2026, 12, 15, 9, 0, 0), args.Multirange[0].Start);
            Assert.Null(args.Multirange[0].Multirange);
        }
    }
}
