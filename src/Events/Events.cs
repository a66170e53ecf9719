using System;
using System.Web.UI;
using System.Collections.Generic;
using System.Web.UI.WebControls;
using System.Web.UI.Design;
using System.ComponentModel.Design;

using System.Web;

using System.Drawing.Design;
using DayPilot.Web.Ui;
using DayPilot.Web.Ui.Design;
using DayPilot.Web.Ui.Events;
using DayPilot.Web.Ui.Events.Bubble;
using DayPilot.Web.Ui.Serialization;
using DayPilot.Web.Ui.Enums;
using DayPilot.Json;
using DayPilot.Utils;


namespace DayPilot.Web.Ui.Events {
    /// <summary>
    /// Carries a resized event's old values and its new start and end, as sent from the client.
    /// </summary>
    public class EventResizeEventArgs : DayPilotEventArgs {

        /// <summary>
        /// Event fields are read from parameters["e"], the new times from "newStart" and "newEnd";
        /// data is stored in Data as it came.
        /// </summary>
        internal EventResizeEventArgs(JsonData parameters, JsonData data) {
            this.Id = (string)parameters["e"]["value"];
            this.OldStart = (DateTime)parameters["e"]["start"];
            this.oldEnd = (DateTime)parameters["e"]["end"];
            this.Text = (string)parameters["e"]["text"];
            this.Resource = (string)parameters["e"]["resource"];
            this.IsAllDay = (bool)parameters["e"]["isAllDay"];
            this.Tag = new TagCollection(parameters["e"]["tag"]);
            // A non-null master id marks the event as part of a recurrence and drives Recurrent
            // and RecurrentException.
            this.recurrentMasterId = (string)parameters["e"]["recurrentMasterId"];

            this.Data = data;

            this.NewStart = (DateTime)parameters["newStart"];
            this.newEnd = (DateTime)parameters["newEnd"];

            
        }

        /// <summary>
        /// PostBack form: value, start, end, text, resource, newStart, newEnd, then the tag values.
        /// </summary>
        internal EventResizeEventArgs(string[] vars, string[] fields) {
            this.Id = Encoder.UrlDecode(vars[0]);
            this.OldStart = Encoder.UrlDecodeDateTime(vars[1]);
            this.oldEnd = Encoder.UrlDecodeDateTime(vars[2]);
            this.Text = Encoder.UrlDecode(vars[3]);
            this.Resource = Encoder.UrlDecode(vars[4]);
            this.NewStart = Encoder.UrlDecodeDateTime(vars[5]);
            this.newEnd = Encoder.UrlDecodeDateTime(vars[6]);
            this.Tag = tagFromVars(vars, 7, fields);
        }

        ///<summary>
        ///Event primary key
        ///</summary>
        ///<seealso cref="Id"/>
        [Obsolete("Use .Id instead.")]
        public string Value {
            get {
                return this.Id;
            }
        }

        ///<summary>
        ///Event primary key
        ///</summary>
        ///<seealso cref="Id"/>
        public string Id { get; private set; }

        ///<summary>
        /// Old event start.
        ///</summary>
        ///<seealso cref="DayPilotEventArgs.Data"/>
        ///<seealso cref="OldEnd"/>
        ///<seealso cref="NewStart"/>
        ///<seealso cref="NewEnd"/>
        public DateTime OldStart { get; private set; }


        DateTime oldEnd;
        
        ///<summary>
        /// Old event end.
        ///</summary>
        ///<seealso cref="DayPilotEventArgs.Data"/>
        ///<seealso cref="OldStart"/>
        ///<seealso cref="NewStart"/>
        ///<seealso cref="NewEnd"/>
        public DateTime OldEnd {
            get {
                return this.oldEnd;

            }
        }



        ///<summary>
        /// New event start.
        ///</summary>
        ///<seealso cref="DayPilotEventArgs.Data"/>
        ///<seealso cref="OldStart"/>
        ///<seealso cref="OldEnd"/>
        ///<seealso cref="NewEnd"/>
        public DateTime NewStart { get; private set; }

        DateTime newEnd;

        ///<summary>
        /// New event end.
        ///</summary>
        ///<seealso cref="DayPilotEventArgs.Data"/>
        ///<seealso cref="OldStart"/>
        ///<seealso cref="OldEnd"/>
        ///<seealso cref="NewStart"/>
        public DateTime NewEnd {
            get {
                return this.newEnd;

            }
        }


        ///<summary>
        /// DayPilot.Web.Ui.TagCollection object (client-side data). It contains key-value pairs. See also <see cref="DayPilot.Web.Ui.Events.EventResizeEventArgs.Data"/> property.
        ///</summary>
        ///<seealso cref="Text"/>
        ///<seealso cref="DayPilot.Web.Ui.Events.EventResizeEventArgs.Data"/>
        public TagCollection Tag { get; private set; }
        
        ///<summary>
        /// Event (client-side) text.
        ///</summary>
        ///<seealso cref="Tag"/>
        ///<seealso cref="DayPilot.Web.Ui.Events.EventResizeEventArgs.Data"/>
        public string Text { get; private set; }

        ///<summary>
        /// Event resource (row).
        ///</summary>
        ///<seealso cref="DayPilot.Web.Ui.Events.EventResizeEventArgs.Data"/>
        ///<seealso cref="OldStart"/>
        ///<seealso cref="OldEnd"/>
        ///<seealso cref="NewStart"/>
        ///<seealso cref="NewEnd"/>
        public string Resource { get; private set; }

        ///<summary>
        /// Whether the event is an all-day event.
        ///</summary>
        ///<seealso cref="Tag"/>
        ///<seealso cref="DayPilot.Web.Ui.Events.EventResizeEventArgs.Data"/>
        public bool IsAllDay { get; private set; }

        private string recurrentMasterId;

        public string RecurrentMasterId {
            get { return recurrentMasterId; }
        }

        /// <summary>
        /// True only when both the master id and Id are set; a recurring occurrence without its own
        /// Id is not an exception.
        /// </summary>
        public bool RecurrentException {
            get { return this.Recurrent && this.Id != null; }
        }

        public bool Recurrent {
            get { return this.recurrentMasterId != null; }
        }
    }
}

namespace DayPilot.Web.Ui.Events {
    /// <summary>
    /// Maps the request source name to EventSource.
    /// </summary>
    public class EventSourceParser {

        public static EventSource Parse(String input) {
            // Matching ignores case, so "callback" and "CallBack" both give CallBack; a null input
            // throws NullReferenceException here.
            switch (input.ToUpper()) {
                case "POSTBACK":
                    return EventSource.PostBack;

                case "CALLBACK":
                    return EventSource.CallBack;

                case "NOTIFY":
                    return EventSource.Notify;
            }

            // Any other value, including an empty string, throws a plain Exception.
            throw new Exception("Unrecognized EventSource value.");
        }
    }
}
namespace DayPilot.Web.Ui.Events {
    public class TimeRangeSelectedEventArgs : DayPilotEventArgs {
        ///<summary>
        ///Selection start.
        ///</summary>
        ///<seealso cref="End"/>
        public DateTime Start { get; private set; }

        ///<summary>
        ///Selection end.
        ///</summary>
        ///<seealso cref="Start"/>
        public DateTime End { get; private set; }

        /// <summary>
        /// Null unless the request held a "multirange" array.
        /// </summary>
        public List<TimeRangeSelectedEventArgs> Multirange { get; private set; }

        /// <summary>
        /// Selected resource (row).
        /// </summary>
        public string Resource { get; private set; }

        internal TimeRangeSelectedEventArgs(JsonData parameters, JsonData data) {
            this.Start = (DateTime)parameters["start"];
            this.End = (DateTime)parameters["end"];
            this.Resource = (string)parameters["resource"];

            this.Data = data;

            // multiple selection
            JsonData multirange = parameters["multirange"];
            // Each array item is parsed by this same constructor with null data, so nested
            // selections have no Data. An item gets its own Multirange only if it holds a nested
            // array.
            if (multirange != null && multirange.IsArray) {
                this.Multirange = new List<TimeRangeSelectedEventArgs>();
                for (int i = 0; i < multirange.Count; i++) {
                    this.Multirange.Add(new TimeRangeSelectedEventArgs(multirange[i], null));
                }
            }
        }

        /// <summary>
        /// PostBack form: start, end, resource.
        /// </summary>
        internal TimeRangeSelectedEventArgs(string[] vars)
            : this(Encoder.UrlDecodeDateTime(vars[0]), Encoder.UrlDecodeDateTime(vars[1]), Encoder.UrlDecode(vars[2])) {
        }

        /// <summary>
        /// Data and Multirange are left unset.
        /// </summary>
        internal TimeRangeSelectedEventArgs(DateTime start, DateTime end, string columnId) {
            this.Start = start;
            this.End = end;
            this.Resource = columnId;
        }

        [Obsolete("Use TimeRangeSelectedEventArgs.Resource property instead.")]
        public string ColumnId {
            get { return this.Resource; }
        }
    }
}
namespace DayPilot.Web.Ui.Events {
    /// <summary>
    /// How the client raised an event.
    /// </summary>
    public enum EventSource {
        PostBack,
        CallBack,
        Notify
    }

    /// <summary>
    /// Base of the event arguments that the client raises.
    /// </summary>
    public class DayPilotEventArgs : EventArgs {
        internal EventSource source;

        /// <summary>
        /// Whether the event came by PostBack, CallBack or Notify.
        /// </summary>
        public EventSource Source {
            get { return source; }
            set { source = value; }
        }

        /// <summary>
        /// Custom data sent by the client script (JSON); null when none was sent.
        /// </summary>
        public JsonData Data { get; protected set; }

        /// <summary>
        /// Pairs the tag field names with the decoded values that follow position "from" in a
        /// PostBack argument.
        /// </summary>
        internal static TagCollection tagFromVars(string[] vars, int from, string[] fields) {
            int count = Math.Max(0, vars.Length - from);
            string[] values = new string[count];
            for (int i = 0; i < count; i++) {
                values[i] = Encoder.UrlDecode(vars[from + i]);
            }
            return new TagCollection(fields, values);
        }
    }

    public delegate void ScrollEventHandler(object sender, ScrollEventArgs e);
    public delegate void RefreshEventHandler(object sender, RefreshEventArgs e);
    public delegate void CommandEventHandler(object sender, CommandEventArgs e);
    public delegate void EventClickEventHandler(object sender, EventClickEventArgs e);
    public delegate void EventRightClickEventHandler(object sender, EventRightClickEventArgs e);
    public delegate void EventMenuClickEventHandler(object sender, EventMenuClickEventArgs e);
    public delegate void EventMoveEventHandler(object sender, EventMoveEventArgs e);
    public delegate void EventResizeEventHandler(object sender, EventResizeEventArgs e);
    public delegate void TimeRangeSelectedEventHandler(object sender, TimeRangeSelectedEventArgs e);
    public delegate void BeforeCellRenderEventHandler(object sender, BeforeCellRenderEventArgs e);
    public delegate void BeforeHeaderRenderEventHandler(object sender, BeforeHeaderRenderEventArgs e);

    /// <summary>
    /// Raised when the user scrolls; the scheduler's ViewPort tells what is visible.
    /// </summary>
    public class ScrollEventArgs : DayPilotEventArgs {
        internal ScrollEventArgs() {
        }
    }

    /// <summary>
    /// Carries the command sent by the client-side commandCallBack().
    /// </summary>
    public class CommandEventArgs : DayPilotEventArgs {
        internal CommandEventArgs(JsonData parameters, JsonData data) {
            this.Command = (string)parameters["command"];
            this.Data = data;
        }

        ///<summary>
        /// The command name.
        ///</summary>
        public string Command { get; private set; }
    }

    /// <summary>
    /// Carries the start date sent by the client-side refreshCallBack().
    /// </summary>
    public class RefreshEventArgs : DayPilotEventArgs {
        internal RefreshEventArgs(JsonData parameters, JsonData data) {
            this.StartDate = (DateTime)parameters["start"];
            this.Data = data;
        }

        internal RefreshEventArgs(string[] vars) {
            this.StartDate = Encoder.UrlDecodeDateTime(vars[0]);
        }

        ///<summary>
        /// The requested start date.
        ///</summary>
        public DateTime StartDate { get; private set; }
    }

    /// <summary>
    /// Carries a clicked event's values, as sent from the client.
    /// </summary>
    public class EventClickEventArgs : DayPilotEventArgs {
        internal EventClickEventArgs(JsonData parameters, JsonData data) {
            JsonData e = parameters["e"];
            this.Id = (string)e["value"];
            this.Start = (DateTime)e["start"];
            this.End = (DateTime)e["end"];
            this.Text = (string)e["text"];
            this.Resource = (string)e["resource"];
            this.Tag = new TagCollection(e["tag"]);
            this.Data = data;
        }

        /// <summary>
        /// PostBack form: value, start, end, text, resource, then one value per tag field.
        /// </summary>
        internal EventClickEventArgs(string[] vars, string[] fields) {
            this.Id = Encoder.UrlDecode(vars[0]);
            this.Start = Encoder.UrlDecodeDateTime(vars[1]);
            this.End = Encoder.UrlDecodeDateTime(vars[2]);
            this.Text = Encoder.UrlDecode(vars[3]);
            this.Resource = Encoder.UrlDecode(vars[4]);
            this.Tag = tagFromVars(vars, 5, fields);
        }

        [Obsolete("Use .Id instead.")]
        public string Value {
            get { return this.Id; }
        }

        ///<summary>
        ///Event primary key
        ///</summary>
        public string Id { get; private set; }

        public DateTime Start { get; private set; }

        public DateTime End { get; private set; }

        public string Text { get; private set; }

        ///<summary>
        /// Event resource (row).
        ///</summary>
        public string Resource { get; private set; }

        public TagCollection Tag { get; private set; }
    }

    /// <summary>
    /// Carries a right-clicked event's values, as sent from the client.
    /// </summary>
    public class EventRightClickEventArgs : DayPilotEventArgs {
        internal EventRightClickEventArgs(JsonData parameters, JsonData data) {
            JsonData e = parameters["e"];
            this.Id = (string)e["value"];
            this.Start = (DateTime)e["start"];
            this.End = (DateTime)e["end"];
            this.Text = (string)e["text"];
            this.Resource = (string)e["resource"];
            this.Tag = new TagCollection(e["tag"]);
            this.Data = data;
        }

        internal EventRightClickEventArgs(string[] vars, string[] fields) {
            this.Id = Encoder.UrlDecode(vars[0]);
            this.Start = Encoder.UrlDecodeDateTime(vars[1]);
            this.End = Encoder.UrlDecodeDateTime(vars[2]);
            this.Text = Encoder.UrlDecode(vars[3]);
            this.Resource = Encoder.UrlDecode(vars[4]);
            this.Tag = tagFromVars(vars, 5, fields);
        }

        [Obsolete("Use .Id instead.")]
        public string Value {
            get { return this.Id; }
        }

        public string Id { get; private set; }

        public DateTime Start { get; private set; }

        public DateTime End { get; private set; }

        public string Text { get; private set; }

        public string Resource { get; private set; }

        public TagCollection Tag { get; private set; }
    }

    /// <summary>
    /// Carries the event and the command of the clicked menu item.
    /// </summary>
    public class EventMenuClickEventArgs : DayPilotEventArgs {
        internal EventMenuClickEventArgs(JsonData parameters, JsonData data) {
            JsonData e = parameters["e"];
            this.Id = (string)e["value"];
            this.Start = (DateTime)e["start"];
            this.End = (DateTime)e["end"];
            this.Text = (string)e["text"];
            this.Resource = (string)e["resource"];
            this.Tag = new TagCollection(e["tag"]);
            this.Command = (string)parameters["command"];
            this.Data = data;
        }

        /// <summary>
        /// PostBack form: value, start, end, text, resource, command, then the tag values.
        /// </summary>
        internal EventMenuClickEventArgs(string[] vars, string[] fields) {
            this.Id = Encoder.UrlDecode(vars[0]);
            this.Start = Encoder.UrlDecodeDateTime(vars[1]);
            this.End = Encoder.UrlDecodeDateTime(vars[2]);
            this.Text = Encoder.UrlDecode(vars[3]);
            this.Resource = Encoder.UrlDecode(vars[4]);
            this.Command = Encoder.UrlDecode(vars[5]);
            this.Tag = tagFromVars(vars, 6, fields);
        }

        [Obsolete("Use .Id instead.")]
        public string Value {
            get { return this.Id; }
        }

        public string Id { get; private set; }

        public DateTime Start { get; private set; }

        public DateTime End { get; private set; }

        public string Text { get; private set; }

        public string Resource { get; private set; }

        public TagCollection Tag { get; private set; }

        ///<summary>
        /// Command of the clicked menu item.
        ///</summary>
        public string Command { get; private set; }
    }

    /// <summary>
    /// Carries a moved event's old values and its new start, end and resource.
    /// </summary>
    public class EventMoveEventArgs : DayPilotEventArgs {
        internal EventMoveEventArgs(JsonData parameters, JsonData data) {
            JsonData e = parameters["e"];
            this.Id = (string)e["value"];
            this.OldStart = (DateTime)e["start"];
            this.OldEnd = (DateTime)e["end"];
            this.Text = (string)e["text"];
            this.OldResource = (string)e["resource"];
            this.Tag = new TagCollection(e["tag"]);
            this.NewStart = (DateTime)parameters["newStart"];
            this.NewEnd = (DateTime)parameters["newEnd"];
            this.NewResource = (string)parameters["newResource"];
            this.Data = data;
        }

        /// <summary>
        /// PostBack form: value, start, end, text, resource, newStart, newEnd, newResource, then
        /// the tag values.
        /// </summary>
        internal EventMoveEventArgs(string[] vars, string[] fields) {
            this.Id = Encoder.UrlDecode(vars[0]);
            this.OldStart = Encoder.UrlDecodeDateTime(vars[1]);
            this.OldEnd = Encoder.UrlDecodeDateTime(vars[2]);
            this.Text = Encoder.UrlDecode(vars[3]);
            this.OldResource = Encoder.UrlDecode(vars[4]);
            this.NewStart = Encoder.UrlDecodeDateTime(vars[5]);
            this.NewEnd = Encoder.UrlDecodeDateTime(vars[6]);
            this.NewResource = Encoder.UrlDecode(vars[7]);
            this.Tag = tagFromVars(vars, 8, fields);
        }

        [Obsolete("Use .Id instead.")]
        public string Value {
            get { return this.Id; }
        }

        public string Id { get; private set; }

        public string Text { get; private set; }

        public TagCollection Tag { get; private set; }

        public DateTime OldStart { get; private set; }

        public DateTime OldEnd { get; private set; }

        public string OldResource { get; private set; }

        public DateTime NewStart { get; private set; }

        public DateTime NewEnd { get; private set; }

        public string NewResource { get; private set; }
    }

    /// <summary>
    /// Carries a clicked header's value, name and date.
    /// </summary>
    public class HeaderClickEventArgs : DayPilotEventArgs {
        internal HeaderClickEventArgs(string[] vars) {
            this.Value = Encoder.UrlDecode(vars[0]);
            this.Name = Encoder.UrlDecode(vars[1]);
            this.Date = Encoder.UrlDecodeDateTime(vars[2]);
        }

        public string Value { get; private set; }

        public string Name { get; private set; }

        public DateTime Date { get; private set; }
    }

    /// <summary>
    /// Carries an edited event's values and its new text.
    /// </summary>
    public class EventEditEventArgs : DayPilotEventArgs {
        /// <summary>
        /// PostBack form: value, start, end, text, resource, newText, then the tag values.
        /// </summary>
        internal EventEditEventArgs(string[] vars, string[] fields) {
            this.Id = Encoder.UrlDecode(vars[0]);
            this.Start = Encoder.UrlDecodeDateTime(vars[1]);
            this.End = Encoder.UrlDecodeDateTime(vars[2]);
            this.Text = Encoder.UrlDecode(vars[3]);
            this.Resource = Encoder.UrlDecode(vars[4]);
            this.NewText = Encoder.UrlDecode(vars[5]);
            this.Tag = tagFromVars(vars, 6, fields);
        }

        [Obsolete("Use .Id instead.")]
        public string Value {
            get { return this.Id; }
        }

        public string Id { get; private set; }

        public DateTime Start { get; private set; }

        public DateTime End { get; private set; }

        public string Text { get; private set; }

        public string Resource { get; private set; }

        public TagCollection Tag { get; private set; }

        public string NewText { get; private set; }
    }

    /// <summary>
    /// Carries a time range and the command of the clicked menu item.
    /// </summary>
    public class TimeRangeMenuClickEventArgs : DayPilotEventArgs {
        internal TimeRangeMenuClickEventArgs(string[] vars) {
            this.Start = Encoder.UrlDecodeDateTime(vars[0]);
            this.End = Encoder.UrlDecodeDateTime(vars[1]);
            this.Resource = Encoder.UrlDecode(vars[2]);
            this.Command = Encoder.UrlDecode(vars[3]);
        }

        public DateTime Start { get; private set; }

        public DateTime End { get; private set; }

        public string Resource { get; private set; }

        public string Command { get; private set; }
    }

    /// <summary>
    /// Carries a double-clicked time range.
    /// </summary>
    public class TimeRangeDoubleClickEventArgs : DayPilotEventArgs {
        internal TimeRangeDoubleClickEventArgs(string[] vars) {
            this.Start = Encoder.UrlDecodeDateTime(vars[0]);
            this.End = Encoder.UrlDecodeDateTime(vars[1]);
            this.Resource = Encoder.UrlDecode(vars[2]);
        }

        public DateTime Start { get; private set; }

        public DateTime End { get; private set; }

        public string Resource { get; private set; }
    }

    /// <summary>
    /// Lets the page change a time cell before it is drawn.
    /// </summary>
    public class BeforeCellRenderEventArgs : EventArgs {
        internal DateTime start;
        internal DateTime end;
        internal string resourceId;

        public DateTime Start {
            get { return start; }
        }

        public DateTime End {
            get { return end; }
        }

        public string ResourceId {
            get { return resourceId; }
        }

        public bool IsBusiness { get; set; }

        public string BackgroundColor { get; set; }
    }

    /// <summary>
    /// Lets the page change a row header before it is drawn.
    /// </summary>
    public class BeforeHeaderRenderEventArgs : EventArgs {
        internal string value;
        internal string name;
        internal DateTime date;

        public string Value {
            get { return value; }
        }

        public string Name {
            get { return name; }
        }

        public DateTime Date {
            get { return date; }
        }

        public string InnerHTML { get; set; }

        public string ToolTip { get; set; }

        public string BackgroundColor { get; set; }
    }
}
