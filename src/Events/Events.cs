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
using DayPilot.Web.Ui.Helpers;
using DayPilot.Web.Ui.Serialization;
using DayPilot.Web.Ui.Serialization.JSON;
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
                    JsonData item = multirange[i];
                    var arg = new TimeRangeSelectedEventArgs(item, null);
                    this.Multirange.Add(arg);
                }
            }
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
