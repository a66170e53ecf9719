/*
 * Serves a resource-by-time scheduler as an ASP.NET data-bound control whose server render is only
 * an empty div plus an init script. Binding reads start, end, text, value, resource and tag
 * columns into a sorted event list kept in ViewState. Browser actions come through
 * RaiseCallbackEvent (JSON or an "&"-separated legacy string) or RaisePostBackEvent, which decode
 * the client's scroll, start date and visible range into fields before raising the matching event.
 * Handlers call Update to choose what GetCallbackResult returns; that reply carries serialized
 * ViewState, which OnLoad restores from "_vsupdate" on a later request. The lazily built timeline
 * feeds ViewPort and the cell colors.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Web.UI;
using System.Collections;
using System.Security.Permissions;
using System.Web;
using System.Web.UI.WebControls;
using System.IO;
using System.Globalization;
using DayPilot.Web.Ui.Events;
using DayPilot.Web.Ui.Events.Bubble;
using DayPilot.Web.Ui.Enums;
using DayPilot.Web.Ui.Events.Scheduler;
using DayPilot.Utils;
using DayPilot.Web.Ui.Events.Calendar;
using DayPilot.Web.Ui.Events.Dynamic;
using DayPilot.Web.Ui.Ajax;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using DayPilot.Web.Ui.Design;
using System.Web.UI.Design;
using DayPilot.Json;
using DayPilot.Web.Ui.Json;
using CommandEventArgs = DayPilot.Web.Ui.Events.CommandEventArgs;
using CommandEventHandler = DayPilot.Web.Ui.Events.CommandEventHandler;
using RefreshEventArgs = DayPilot.Web.Ui.Events.RefreshEventArgs;
using RefreshEventHandler = DayPilot.Web.Ui.Events.RefreshEventHandler;

namespace DayPilot.Web.Ui {
    [ToolboxBitmap(typeof(System.Web.UI.WebControls.Calendar)), PersistChildren(false), ParseChildren(true)]
    [AspNetHostingPermission(SecurityAction.InheritanceDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    [AspNetHostingPermission(SecurityAction.LinkDemand, Level = AspNetHostingPermissionLevel.Minimal)]
    [DefaultProperty(null)]

    public class DayPilotSchedulerDynamic : DataBoundControl, IPostBackEventHandler, ICallbackEventHandler
    {

        /// <summary>
        /// One column of the time axis built by prepareTimeline, covering start up to end.
        /// breakBefore is true when at least one cell directly before it was dropped by
        /// includeCell, so a kept 09:00 cell that follows removed night cells is marked, while the
        /// first cell stays unmarked when nothing before it was removed.
        /// </summary>
        private class TimeCell
        {
            internal DateTime start;
            internal DateTime end;
            internal bool breakBefore;
        }

        /// <summary>
        /// Rectangle of visible grid cells computed by getArea. The x values index the timeline
        /// list and the y values index Resources; both ends are inclusive, which is why getCells
        /// counts end.x - start.x + 1 columns and getAreaResources loops with &lt;=.
        /// </summary>
        private class Area
        {
            internal Point start = new Point();
            internal Point end = new Point();

            internal class Point
            {
                internal int x;
                internal int y;
            }

        }

        /// <summary>
        /// Time span covered by the columns of an Area, filled by getAreaRange from the start of
        /// the first column and the end of the last one.
        /// </summary>
        private class Range {
            internal DateTime start;
            internal DateTime end;
        }

        #region Events

        /// <summary>
        /// This event is fired when user scrolls using either the horizontal or vertical scrollbar.
        /// </summary>
        [Category("User actions"), Description("This event is fired when user scrolls using either the horizontal or vertical scrollbar.")]
        public event ScrollEventHandler Scroll;

        /// <summary>
        /// This event is fired using client-side .refreshCallBack() function.
        /// </summary>
        [Category("User actions"), Description("This event is fired using client-side .refreshCallBack() function.")]
        [Obsolete("Obsolete. Use Command instead.")]
        public event RefreshEventHandler Refresh;

        /// <summary>
        /// This event is fired using client-side .commandCallBack() function.
        /// </summary>
        [Category("User actions"), Description("This event is fired using client-side .commandCallBack() function.")]
        public event CommandEventHandler Command;


        /// <summary>
        /// Fires when a user clicks an event.  EventClickHandling must be set to PostBack or CallBack.
        /// </summary>
        [Category("User actions"), Description("Fires when a user clicks an event.  EventClickHandling must be set to PostBack or CallBack.")]
        public event EventClickEventHandler EventClick;

        /// <summary>
        /// This event is fired when a user clicks an event with a right mouse button.
        /// </summary>
        [Category("User actions"), Description("This event is fired when a user clicks an event with a right mouse button.")]
        public event EventRightClickEventHandler EventRightClick;

        /// <summary>
        /// Fires when a user clicks a menu item. MenuItem.Action must be set to PostBack or CallBack.
        /// </summary>
        [Category("User actions"), Description("Fires when a user clicks a menu item. MenuItem.Action must be set to PostBack or CallBack.")]
        public event EventMenuClickEventHandler EventMenuClick;

        /// <summary>
        /// Fires when a user resizes an event.  EventResizeHandling must be set to PostBack or CallBack.
        /// </summary>
        [Category("User actions"), Description("Fires when a user resizes an event.  EventResizeHandling must be set to PostBack or CallBack.")]
        public event EventResizeEventHandler EventResize;

        /// <summary>
        /// Fires when a user moves an event. EventMoveHandling must be set to PostBack or CallBack.
        /// </summary>
        [Category("User actions"), Description("Fires when a user moves an event. EventMoveHandling must be set to PostBack or CallBack.")]
        public event EventMoveEventHandler EventMove;

        /// <summary>
        /// Use this event to modify time cell properties before rendering.
        /// </summary>
        [Category("Rendering"), Description("Use this event to modify time cell properties before rendering.")]
        public event BeforeEventRenderEventHandler BeforeEventRender;

        /// <summary>
        /// True when at least one BeforeEventRender handler is attached; getEvents raises the event
        /// only in that case.
        /// </summary>
        internal bool IsBeforeEventRenderHandler {
            get {
                return BeforeEventRender != null;
            }
        }

        /// <summary>
        /// Use this event to modify time cell properties before rendering.
        /// </summary>
        [Category("Rendering"), Description("Use this event to modify time cell properties before rendering.")]
        public event BeforeCellRenderEventHandler BeforeCellRender;


        /// <summary>
        /// Use this event to modify resource header (Y axis) properties before rendering.
        /// </summary>
        [Category("Rendering"), Description("Use this event to modify resource header (Y axis) properties before rendering.")]
        public event BeforeHeaderRenderEventHandler BeforeResHeaderRender;

        /// <summary>
        /// Fires when a user clicks a time cell or selects cells by mouse dragging. TimeRangeSelectedHandling must be set to PostBack or CallBack.
        /// </summary>
        [Category("User actions"), Description("Fires when a user clicks a time cell or selects cells by mouse dragging. TimeRangeSelectedHandling must be set to PostBack or CallBack.")]
        public event TimeRangeSelectedEventHandler TimeRangeSelected;



        #endregion



        /// <summary>
        /// Written only by the Update overloads, normally from inside an event handler.
        /// GetCallbackResult reads it to decide whether the reply also carries the layout data
        /// (start date, cell settings, rows, days); if no handler calls Update, it keeps the enum's
        /// default value.
        /// </summary>
        internal CallBackUpdateType callbackUpdateType;
        /// <summary>
        /// JSON object the client sends under header.clientState on the JSON callback path; only
        /// ExecuteEventJSON assigns it, and the ClientState property exposes it.
        /// </summary>
        internal JsonData clientState;

        #region DataBinding

        /// <summary>
        /// The data field names live in plain fields, not ViewState, so they hold only what was set
        /// during the current request; PerformDataBinding throws unless all but the tag fields are
        /// set. Only the parsed tag field list is copied into ViewState.
        /// </summary>
        private string dataStartField;
        private string dataEndField;
        private string dataTextField;
        private string dataValueField;
        private string dataTagFields;
        private string dataResourceField;

        #endregion


        /// <summary>
        /// Null until OnPreRender resolves ContextMenuID; getEvents treats null as no menu and then
        /// sends no menu name for any event.
        /// </summary>
        internal DayPilotMenu contextMenu;

        /// <summary>
        /// Visible section decoded from the client by extractClientState or ExecuteEventJSON; while
        /// it is null, the ViewPort property computes a section for scroll position zero instead.
        /// </summary>
        private Section viewPort;

        /// <summary>
        /// Pixel scroll offsets reported by the client. GetCallbackResult echoes them back, and
        /// getCells turns them into the visible column range through getArea.
        /// </summary>
        internal int scrollX;
        internal int scrollY;

        /// <summary>
        /// Built on first use by prepareTimeline and never rebuilt, so StartDate, Days,
        /// CellDuration and ShowNonBusiness must hold their final values before the first call to
        /// ViewPort or GetCallbackResult on this instance; a handler that reads ViewPort and then
        /// changes StartDate gets cells computed from the old date.
        /// </summary>
        private List<TimeCell> timeline;


    protected override void OnLoad(EventArgs e) {
            // This is required for DayPilot.Web.UI.Ajax namespace
            Page.ClientScript.GetCallbackEventReference(this, null, null, null, null, true);
            // Includes are registered by type and key, so each is emitted once per page even with
            // several controls; common.js is keyed by DayPilotBubble's type, so any control
            // registering that same type and key shares one include.
            Page.ClientScript.RegisterClientScriptInclude(typeof(DayPilotBubble), "common.js", GetResourceUrl("Common.js"));
            Page.ClientScript.RegisterClientScriptInclude(typeof(DayPilotSchedulerDynamic), "DayPilotSchedulerDynamic.js", GetResourceUrl("SchedulerDynamic.js"));

            // A callback reply does not replace the page's __VIEWSTATE field, so GetCallbackResult
            // returns the control's ViewState as a VsUpdate string using a LosFormatter built with
            // the same arguments as here. This block reads that format back from the
            // "<ClientID>_vsupdate" request field and copies each entry over the current
            // ViewState, restoring values such as Items or StartDate changed during earlier
            // callbacks.
            if (Context.Request.Params[ClientID + "_vsupdate"] != null) {
                LosFormatter serializer = new LosFormatter(true, ClientID);
                Hashtable state = (Hashtable)serializer.Deserialize(Context.Request.Params[ClientID + "_vsupdate"]);
                foreach (DictionaryEntry pair in state) {
                    ViewState[(string)pair.Key] = pair.Value;
                }
            }


            // base.OnLoad raises the Load event, so running it after the restore lets page Load
            // handlers see the restored values.
            base.OnLoad(e);
        }

        protected override void OnPreRender(EventArgs e) {
            // The menu is looked up this late so that a ContextMenuID set or changed during Load
            // or postback event handlers is the one taken into account.
            base.OnPreRender(e);

            // retrieve the menu object
            contextMenu = findMenu(ContextMenuID);
        }

        /// <summary>
        /// Returns null for a null or empty id, when no control with that id exists under this
        /// control's NamingContainer, or when the control found is not a DayPilotMenu.
        /// </summary>
        private DayPilotMenu findMenu(string id) {
            DayPilotMenu menu = null;

            if (!String.IsNullOrEmpty(id)) {
                menu = recursiveFind(NamingContainer, id) as DayPilotMenu;
            }
            
            return menu;
        }

        // you should find control in NamingContainer exclusively, not in Page!
        private static Control recursiveFind(Control parent, string id) {
            // FindControl checks this level first; only on a miss does the search descend
            // depth-first through every child, returning the first match in child order, or null
            // when the whole subtree has none.
            Control control = parent.FindControl(id);
            if (control != null)
                return control;

            foreach (Control child in parent.Controls) {
                control = recursiveFind(child, id);
                if (control != null)
                    return control;
            }
            return null;
        }


        /// <summary>
        /// Design-surface placeholder only: a table Width pixels wide with a header row of two
        /// blank cells, then a row whose left cell holds four "Resource" rows and whose right cell
        /// is an empty area in the business cell color. Sizes and colors come from the same
        /// properties the live control uses.
        /// </summary>
        private void renderDesignMode(HtmlTextWriter writer) {
            writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
            writer.AddStyleAttribute(HtmlTextWriterStyle.BorderCollapse, "collapse");
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, Width + "px");
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, RowHeaderWidth + "px");
            writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(RowHeaderBackColor));
            writer.AddStyleAttribute("border", "1px solid " + ColorTranslator.ToHtml(BorderColor));
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            writer.Write("&nbsp;");
            writer.RenderEndTag();
            writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(RowHeaderBackColor));
            writer.AddStyleAttribute("border", "1px solid " + ColorTranslator.ToHtml(BorderColor));
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            writer.Write("&nbsp;");
            writer.RenderEndTag();
            writer.RenderEndTag();
            writer.RenderBeginTag(HtmlTextWriterTag.Tr);
            writer.AddStyleAttribute(HtmlTextWriterStyle.Width, RowHeaderWidth + "px");
            writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(RowHeaderBackColor));
            writer.AddStyleAttribute("border", "1px solid " + ColorTranslator.ToHtml(BorderColor));
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            writer.AddAttribute(HtmlTextWriterAttribute.Cellpadding, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Cellspacing, "0");
            writer.AddAttribute(HtmlTextWriterAttribute.Border, "0");
            writer.RenderBeginTag(HtmlTextWriterTag.Table);
            for (int i = 0; i < 4; i++) {
                writer.RenderBeginTag(HtmlTextWriterTag.Tr);
                writer.AddStyleAttribute(HtmlTextWriterStyle.Height, CellHeight + "px");
                writer.RenderBeginTag(HtmlTextWriterTag.Td);
                // The div is one pixel shorter than CellHeight because its 1px bottom border adds
                // that pixel back, so each resource row is exactly CellHeight tall; with the
                // default 20 the div is 19px plus the border.
                writer.AddStyleAttribute(HtmlTextWriterStyle.Height, (CellHeight - 1) + "px");
                writer.AddStyleAttribute(HtmlTextWriterStyle.Width, RowHeaderWidth + "px");
                writer.AddStyleAttribute("border-bottom", "1px solid " + ColorTranslator.ToHtml(HeaderSeparatorColor));
                writer.RenderBeginTag(HtmlTextWriterTag.Div);
                writer.Write("Resource");
                writer.RenderEndTag();
                writer.RenderEndTag();
                writer.RenderEndTag();
            }
            writer.RenderEndTag();
            writer.RenderEndTag();
            writer.AddStyleAttribute(HtmlTextWriterStyle.BackgroundColor, ColorTranslator.ToHtml(CellBusinessBackColor));
            writer.AddStyleAttribute("border", "1px solid " + ColorTranslator.ToHtml(BorderColor));
            writer.RenderBeginTag(HtmlTextWriterTag.Td);
            writer.RenderEndTag();
            writer.RenderEndTag();
            writer.RenderEndTag();
        }
        

        /// <summary>
        /// Outside design mode the div is only an empty container carrying ClientID as its id, and
        /// the startup script from getInitScript is registered next to it under a key that includes
        /// ClientID, so every scheduler on the page registers its own script.
        /// </summary>
        protected override void Render(HtmlTextWriter writer) {
            writer.AddAttribute(HtmlTextWriterAttribute.Id, ClientID);
            writer.RenderBeginTag(HtmlTextWriterTag.Div);
            if (DesignMode) {
                renderDesignMode(writer);
            }
            writer.RenderEndTag();

            ScriptManagerHelper.RegisterStartupScript(this, typeof(DayPilotSchedulerDynamic), this.ClientID + "callback", getInitScript(), false);
        }

        // render JavaScript initialization code
        private string getInitScript() {
            JsInitSchedulerDynamic init = new JsInitSchedulerDynamic(this);
            return init.GetCode();
        }

        /// <summary>
        /// Builds one hashtable per Resources entry, in collection order. Each resource gets fresh
        /// BeforeHeaderRenderEventArgs preset with its name as InnerHTML, its tooltip, StartDate
        /// and the row header color, so a BeforeResHeaderRender handler can change InnerHTML,
        /// ToolTip or BackgroundColor per row; the resulting values are copied under InnerHTML,
        /// ToolTip, Value and BgColor. GetCallbackResult includes this list only for full updates.
        /// </summary>
        internal List<Hashtable> getRows() {
            List<Hashtable> rows = new List<Hashtable>();

            foreach (Resource r in Resources) {
                Hashtable row = new Hashtable();

                BeforeHeaderRenderEventArgs a = new BeforeHeaderRenderEventArgs();
                a.value = r.Value;
                a.name = r.Name;
                a.date = StartDate;
                a.InnerHTML = r.Name;
                a.ToolTip = r.ToolTip;
                a.BackgroundColor = ColorTranslator.ToHtml(RowHeaderBackColor);
                if (BeforeResHeaderRender != null)
                    BeforeResHeaderRender(this, a);

                row["InnerHTML"] = a.InnerHTML;
                row["ToolTip"] = a.ToolTip;
                row["Value"] = a.Value;
                row["BgColor"] = a.BackgroundColor;
                rows.Add(row);

            }
            return rows;
        }


        /// <summary>
        /// Bound events, filled and sorted by PerformDataBinding and kept in ViewState so they are
        /// still there during callbacks; null until the control has been bound, which getEvents
        /// treats as no events.
        /// </summary>
        internal ArrayList Items {
            get {
                return (ArrayList)ViewState["Items"];
            }
        }

        /// <summary>
        /// Turns each bound event into a hashtable for the client, in the sorted order of Items.
        /// Core fields (value, tag, start, end, text, resource, tooltip and the four action flags)
        /// are always sent; the optional entries appear only when a BeforeEventRender handler
        /// changed them from the defaults captured before it ran.
        /// </summary>
        internal List<Hashtable> getEvents() {
            List<Hashtable> result = new List<Hashtable>();
            if (Items == null) {
                return result;
            }
            foreach (Data.Event item in Items) {
                BeforeEventRenderEventArgs args = new BeforeEventRenderEventArgs(item, TagFields, null);
                args.DurationBarColor = ColorTranslator.ToHtml(this.DurationBarColor);
                args.BackgroundColor = ColorTranslator.ToHtml(EventBackColor);
                args.InnerHTML = item.Text;
                args.ToolTip = item.Text;
                // Each action flag defaults to enabled unless its handling property is Disabled; a
                // BeforeEventRender handler can still switch any of them for a single event.
                args.EventClickEnabled = (EventClickHandling != EventClickHandlingEnum.Disabled);
                args.EventMoveEnabled = (EventMoveHandling != UserActionHandling.Disabled);
                args.EventResizeEnabled = (EventResizeHandling != UserActionHandling.Disabled);
                args.EventRightClickEnabled = (EventRightClickHandling != EventRightClickHandlingEnum.Disabled);
                if (contextMenu != null)
                    args.ContextMenuClientName = contextMenu.ClientObjectName;

                // The defaults are captured before the handler runs so the comparisons below can
                // tell what it changed: a handler that sets a different BackgroundColor adds a
                // BackColor entry, while one that leaves it untouched adds nothing.
                string backColor = args.BackgroundColor;
                string durationBarColor = args.DurationBarColor;

                if (IsBeforeEventRenderHandler)
                    BeforeEventRender(this, args);


                Hashtable ev = new Hashtable();
                ev["Value"] = item.Value;
                ev["Tag"] = item.Tag;
                ev["Start"] = JsDate.FormatDateTime(item.Start);
                ev["End"] = JsDate.FormatDateTime(item.End);
                ev["Text"] = item.Text;
                ev["Resource"] = item.ColumnId;
                ev["ToolTip"] = args.ToolTip;
                ev["ClickEnabled"] = args.EventClickEnabled;
                ev["RightClickEnabled"] = args.EventRightClickEnabled;
                ev["MoveEnabled"] = args.EventMoveEnabled;
                ev["ResizeEnabled"] = args.EventResizeEnabled;

                // ContextMenu is sent only when a menu is configured and the handler named a
                // different menu object; with no menu configured the entry is skipped even if the
                // handler set a name.
                if (contextMenu != null && args.ContextMenuClientName != contextMenu.ClientObjectName)
                    ev["ContextMenu"] = args.ContextMenuClientName;

                // InnerHTML goes out only when it differs from args.Text, so a handler that leaves
                // it equal to the text keeps it out of the reply.
                if (args.Text != args.InnerHTML)
                    ev["InnerHTML"] = args.InnerHTML;

                if (args.BackgroundColor != backColor)
                    ev["BackColor"] = args.BackgroundColor;

                // A changed duration bar color is sent only while DurationBarVisible is true.
                if (args.DurationBarColor != durationBarColor && DurationBarVisible)
                    ev["DurationBarColor"] = args.DurationBarColor;

                result.Add(ev);
            }
            return result;
        }
        
        


        #region Page_CallBack

        /// <summary>
        /// Holds the exception thrown inside RaiseCallbackEvent so GetCallbackResult can report it;
        /// it is cleared at the start of every callback so an earlier failure never leaks into a
        /// later reply.
        /// </summary>
        private Exception CallbackException;
        /// <summary>
        /// Object a handler passed to Update(data, ...); returned to the client unchanged as
        /// CallBackData, and null when no handler supplied one.
        /// </summary>
        private Object callBackData;

        /// <summary>
        /// The first four characters choose the protocol: "JSON" means the rest is a JSON message
        /// for ExecuteEventJSON; anything else is the legacy format, whose trailing client-state
        /// values extractClientState strips before executeEvent parses the command. An argument
        /// shorter than four characters makes Substring throw, and like any other exception it is
        /// stored for GetCallbackResult and rethrown.
        /// </summary>
        public void RaiseCallbackEvent(String ea) {
            CallbackException = null;
            try {
                string prefix = ea.Substring(0, 4);
                if (prefix == "JSON") {
                    ExecuteEventJSON(ea.Substring(4));
                }
                else {
                    string ev = extractClientState(ea);
                    executeEvent(ev, EventSource.CallBack);
                }
            }
            catch (Exception e) {
                CallbackException = e;
                throw;
            }
        }

        /// <summary>
        /// Expects an object with header, data, parameters and action members. The header values
        /// (scrollX, scrollY, startDate, rangeStart, rangeEnd, resources, clientState) are applied
        /// before any handler runs, so handlers already see the client's StartDate, scroll
        /// position, ViewPort and ClientState.
        /// </summary>
        private void ExecuteEventJSON(string parameters) {
            JsonData json = SimpleJsonDeserializer.Deserialize(parameters);

            JsonData settings = json["header"];
            JsonData data = json["data"];
            JsonData controlParameters = json["parameters"];

            scrollX = (int)settings["scrollX"];
            scrollY = (int)settings["scrollY"];
            // The StartDate setter drops any time of day from the client's value.
            StartDate = (DateTime)settings["startDate"];

            viewPort = new Section();
            viewPort.start = (DateTime)settings["rangeStart"];
            viewPort.end = (DateTime)settings["rangeEnd"];
            viewPort.resources = decodeResourcesFromJson(settings["resources"]);

            clientState = settings["clientState"];

            // Each action is raised only when a handler is attached, so an action without a
            // handler is silently ignored and the reply still goes out. The source is taken from
            // Page.IsCallback, which is true when this runs from RaiseCallbackEvent. An unknown
            // action string throws NotSupportedException, which RaiseCallbackEvent records.
            switch ((string)json["action"]) {
                case "Scroll":
                    if (Scroll != null) {
                        ScrollEventArgs args = new ScrollEventArgs();
                        args.source = this.Page.IsCallback ? EventSource.CallBack : EventSource.PostBack;
                        Scroll(this, args);
                    }
                    break;
                case "Command":
                    if (Command != null) {
                        CommandEventArgs args = new CommandEventArgs(controlParameters, data);
                        args.source = this.Page.IsCallback ? EventSource.CallBack : EventSource.PostBack;
                        Command(this, args);
                    }
                    break;
                case "EventClick":
                    if (EventClick != null) {
                        EventClickEventArgs args = new EventClickEventArgs(controlParameters, data);
                        args.source = this.Page.IsCallback ? EventSource.CallBack : EventSource.PostBack;
                        EventClick(this, args);
                    }
                    break;
                case "EventMove":
                    if (EventMove != null) {
                        EventMoveEventArgs args = new EventMoveEventArgs(controlParameters, data);
                        args.source = this.Page.IsCallback ? EventSource.CallBack : EventSource.PostBack;
                        EventMove(this, args);
                    }
                    break;
                case "EventResize":
                    if (EventResize != null) {
                        EventResizeEventArgs args = new EventResizeEventArgs(controlParameters, data);
                        args.source = this.Page.IsCallback ? EventSource.CallBack : EventSource.PostBack;
                        EventResize(this, args);
                    }
                    break;
                case "EventRightClick":
                    if (EventRightClick != null) {
                        EventRightClickEventArgs args = new EventRightClickEventArgs(controlParameters, data);
                        args.source = this.Page.IsCallback ? EventSource.CallBack : EventSource.PostBack;
                        EventRightClick(this, args);
                    }
                    break;
                case "EventMenuClick":
                    if (EventMenuClick != null) {
                        EventMenuClickEventArgs args = new EventMenuClickEventArgs(controlParameters, data);
                        args.source = this.Page.IsCallback ? EventSource.CallBack : EventSource.PostBack;
                        EventMenuClick(this, args);
                    }
                    break;
                case "TimeRangeSelected":
                    if (TimeRangeSelected != null) {
                        TimeRangeSelectedEventArgs args = new TimeRangeSelectedEventArgs(controlParameters, data);
                        args.source = this.Page.IsCallback ? EventSource.CallBack : EventSource.PostBack;
                        TimeRangeSelected(this, args);
                    }
                    break;
                case "Refresh":
                    if (Refresh != null) {
                        RefreshEventArgs args = new RefreshEventArgs(controlParameters, data);
                        args.source = this.Page.IsCallback ? EventSource.CallBack : EventSource.PostBack;
                        Refresh(this, args);                    
                    }
                    break;
                default:
                    throw new NotSupportedException("This action type is not supported: " + json["action"]);

            }
        }

        /// <summary>
        /// Legacy format: a four-character command prefix, then "&amp;"-separated parameters whose
        /// last six are client state (scroll x, scroll y, start date, view start, view end,
        /// resources). For "XXXXp1&amp;p2&amp;30&amp;0&amp;d&amp;s&amp;e&amp;r" the split yields
        /// eight items, count is 2, the six items from index 2 set the fields, and the return value
        /// is "XXXX" + "p1&amp;p2". Fewer than six parameters make count negative and the indexing
        /// throws.
        /// </summary>
        private string extractClientState(string evArguments) {

            // decode client state
            string[] parameters = evArguments.Substring(4).Split('&');
            int count = parameters.Length - 6; // 6 - scrollX, scrollY, startDate, viewStart, viewEnd, resources at the end

            scrollX = Convert.ToInt32(DayPilot.Utils.Encoder.UrlDecode(parameters[count]));
            scrollY = Convert.ToInt32(DayPilot.Utils.Encoder.UrlDecode(parameters[count + 1]));
            StartDate = DayPilot.Utils.Encoder.UrlDecodeDateTime(parameters[count + 2]);

            viewPort = new Section();
            viewPort.start = DayPilot.Utils.Encoder.UrlDecodeDateTime(parameters[count + 3]);
            viewPort.end = DayPilot.Utils.Encoder.UrlDecodeDateTime(parameters[count + 4]);
            // The resources item is URL-decoded once here, and decodeResources then splits the
            // result on "&" and decodes each name again, so a resource value containing "&" has to
            // arrive encoded twice.
            viewPort.resources = decodeResources(DayPilot.Utils.Encoder.UrlDecode(parameters[count + 5]));

            string[] cleanParameters = new string[count];
            for (int i = 0; i < cleanParameters.Length; i++) {
                cleanParameters[i] = parameters[i];
            }

            return evArguments.Substring(0, 4) + String.Join("&", cleanParameters);
        }

        /// <summary>
        /// Splits an already decoded list on "&amp;" and URL-decodes every entry once more, keeping
        /// the order of entries.
        /// </summary>
        private List<string> decodeResources(string field) {
            List<string> result = new List<string>();
            string[] items = field.Split('&');
            foreach (string item in items) {
                result.Add(DayPilot.Utils.Encoder.UrlDecode(item));
            }
            return result;
        }

        /// <summary>
        /// Copies each element of the JSON array as a string, in order; an empty array gives an
        /// empty list.
        /// </summary>
        private List<string> decodeResourcesFromJson(JsonData array) {
            List<string> result = new List<string>();
            int len = array.Count;
            for (int i = 0; i < len; i++) {
                result.Add((string)array[i]);
            }
            return result;
        }


        /// <summary>
        /// Parsed DataTagFields list, stored in ViewState by the DataTagFields setter so it is
        /// still available on callbacks; null when no tag fields are set. Binding, getEvents and
        /// the legacy argument parser all read it.
        /// </summary>
        internal String[] TagFields {
            get {
                return (String[]) ViewState["TagFields"];
            }
        }


        /// <summary>
        /// Returns the current time range displayed.
        /// </summary>
        public Section ViewPort {
            // Returns the section the client reported on this request when one was decoded;
            // otherwise computes it for scroll position zero. prepareTimeline runs first because
            // getArea reads the timeline length. With defaults (Width 800, RowHeaderWidth 80,
            // CellWidth 30, Height 300, HeaderHeight 20, CellHeight 20) the area is columns 0 to
            // 24 and rows 0 to 14, each clamped to the last timeline cell and last resource.
            get {
                prepareTimeline();

                if (viewPort == null) {
                    Area area = getArea(0, 0);
                    Range r = getAreaRange(area);
                    List<string> resources = getAreaResources(area);
                    return new Section(r.start, r.end, resources);
                }
                return viewPort;
            }
        }

        /// <summary>
        /// Parses the legacy command string into a typed arguments object and raises the event that
        /// matches its runtime type, only when a handler is attached; any other type throws
        /// ArgumentException, which on the callback path RaiseCallbackEvent stores and rethrows.
        /// </summary>
        private void executeEvent(string evArguments, EventSource src) {

            DayPilotEventArgs a = ArgumentsParser.ExtractArguments(evArguments, TagFields);
            a.source = src;

            // extract event parameters (evArguments)
            // call either postback or callback event

            if (a is ScrollEventArgs) {
                if (Scroll != null)
                    Scroll(this, (ScrollEventArgs)a);
            }
            else if (a is EventMoveEventArgs) {
                if (EventMove != null)
                    EventMove(this, (EventMoveEventArgs)a);
            }
            else if (a is EventResizeEventArgs) {
                if (EventResize != null)
                    EventResize(this, (EventResizeEventArgs)a);
            }
            else if (a is EventClickEventArgs) {
                if (EventClick != null)
                    EventClick(this, (EventClickEventArgs)a);
            }
            else if (a is EventMenuClickEventArgs) {
                if (EventMenuClick != null)
                    EventMenuClick(this, (EventMenuClickEventArgs)a);
            }
            else if (a is EventRightClickEventArgs) {
                if (EventRightClick != null)
                    EventRightClick(this, (EventRightClickEventArgs)a);
            }
            else if (a is RefreshEventArgs) {
                if (Refresh != null)
                    Refresh(this, (RefreshEventArgs)a);
            }
            else if (a is TimeRangeSelectedEventArgs) {
                if (TimeRangeSelected != null)
                    TimeRangeSelected(this, (TimeRangeSelectedEventArgs)a);
            }
            else {
                throw new ArgumentException("Unrecognized PostBack/CallBack command.");
            }
        }

        #endregion

        #region client-side properties

        /// <summary>
        /// Runs after RaiseCallbackEvent to build the reply. Errors come back as "$$$" followed by
        /// the full exception text when debugging is enabled, or only its message otherwise; the
        /// default CallBackErrorJavaScript reads the text after that marker. A normal reply carries
        /// events, callback data, scroll offsets, the visible cell colors and serialized ViewState,
        /// and adds layout data only for a Full update.
        /// </summary>
        public string GetCallbackResult() {
            if (CallbackException != null) {
                if (HttpContext.Current.IsDebuggingEnabled) {
                    return "$$$" + CallbackException.ToString();
                }
                else {
                    return "$$$" + CallbackException.Message;
                }
            }

            try {
                // prepare response
                Hashtable result = new Hashtable();

                // The timeline must exist before getCells indexes into it.
                prepareTimeline();

                result["UpdateType"] = callbackUpdateType;

                result["Events"] = getEvents();
                result["CallBackData"] = callBackData;

                result["ScrollX"] = this.scrollX;
                result["ScrollY"] = this.scrollY;

                result["Colors"] = getCells();

                if (callbackUpdateType == CallBackUpdateType.Full) {
                    result["StartDate"] = JsDate.FormatDateTime(StartDate);
                    result["CellDuration"] = CellDuration;
                    result["CellGroupBy"] = CellGroupBy;
                    result["CellWidth"] = CellWidth;
                    result["Rows"] = getRows();
                    result["Days"] = this.Days;
                }

                // serializer
                using (StringWriter writer = new StringWriter()) {
                    // Uses the same LosFormatter arguments as OnLoad so the VsUpdate string can
                    // later be read back from the "_vsupdate" field; because this runs after the
                    // handlers, ViewState changes they made during this callback are included.
                    LosFormatter serializer = new LosFormatter(true, ClientID);
                    serializer.Serialize(writer, DayPilot.Utils.ViewStateHelper.ToHashtable(ViewState));
                    result["VsUpdate"] = writer.ToString();
                }

                return SimpleJsonSerializer.Serialize(result);


            }
            catch (Exception e) {
                if (HttpContext.Current.IsDebuggingEnabled) {
                    return "$$$" + e.ToString();
                }
                else {
                    return "$$$" + e.Message;
                }

            }
        }

        /// <summary>
        /// Decides whether prepareTimeline keeps a cell. With ShowNonBusiness true every cell is
        /// kept. Otherwise Saturday and Sunday cells are dropped by their start day, and for cells
        /// shorter than a day (under 1440 minutes) those ending at or before BusinessBeginsHour or
        /// starting at or after BusinessEndsHour are dropped. With hours 9 to 18 and hourly cells,
        /// 08:00-09:00 ends at 9 and is dropped, 17:00-18:00 starts at 17 and is kept, 18:00-19:00
        /// is dropped.
        /// </summary>
        private bool includeCell(DateTime start, DateTime end) {
            if (ShowNonBusiness)
                return true;
            if (start.DayOfWeek == DayOfWeek.Sunday)
                return false;
            if (start.DayOfWeek == DayOfWeek.Saturday)
                return false;
            if (CellDuration < 1440) {
                TimeSpan endTime = end.TimeOfDay;
                if (endTime.TotalHours <= BusinessBeginsHour)
                    return false;
                if (start.TimeOfDay.TotalHours >= BusinessEndsHour)
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Computes one cell's background for the color grid. A cell counts as business by its
        /// weekday and start hour alone, so with hours 9 to 18 a cell starting at 08:30 is
        /// non-business even though it ends at 09:30. A BeforeCellRender handler may change
        /// BackgroundColor, IsBusiness or both.
        /// </summary>
        private string getCellColor(DateTime start, DateTime end, string resource) {

            BeforeCellRenderEventArgs ea = new BeforeCellRenderEventArgs();
            ea.start = start;
            ea.end = end;
            ea.resourceId = resource;

            bool isBusiness =  start.Hour >= this.BusinessBeginsHour && start.Hour < this.BusinessEndsHour && start.DayOfWeek != DayOfWeek.Saturday && start.DayOfWeek != DayOfWeek.Sunday;
            ea.IsBusiness = isBusiness;

            string defaultColor = (ea.IsBusiness) ? ColorTranslator.ToHtml(CellBusinessBackColor) : ColorTranslator.ToHtml(CellNonBusinessBackColor);

            ea.BackgroundColor = defaultColor;
            if (BeforeCellRender != null) {
                BeforeCellRender(this, ea);

                // If the handler flipped IsBusiness but left the default color, the color is
                // re-chosen from the new flag; a color the handler set explicitly always wins.
                if (ea.BackgroundColor == defaultColor && ea.IsBusiness != isBusiness)  // for compatiblity - 3.8.441
                    ea.BackgroundColor = (ea.IsBusiness) ? ColorTranslator.ToHtml(CellBusinessBackColor) : ColorTranslator.ToHtml(CellNonBusinessBackColor);
            }

            return ea.BackgroundColor;
        }

        /// <summary>
        /// Returns one string array of colors per resource in ViewPort.Resources, each with one
        /// entry per visible column at the current horizontal scroll. For scrollX 300 with
        /// defaults, getArea gives columns 10 to 34, so each row holds 25 colors, or fewer when the
        /// timeline ends sooner. Rows follow the resources in ViewPort while columns come from
        /// scrollX and the local timeline.
        /// </summary>
        internal object[] getCells() {

            object[] result = new Array[ViewPort.Resources.Count];

            Area area = getArea(scrollX, scrollY);
            int cells = area.end.x - area.start.x + 1;

            int row = 0;
            foreach (string res in ViewPort.Resources) {
                result[row] = new string[cells];
                for (int i = 0; i < cells; i++) {
                    DateTime cellStart = timeline[area.start.x + i].start;
                    DateTime cellEnd = timeline[area.start.x + i].end;
                    ((string[])result[row])[i] = getCellColor(cellStart, cellEnd, res);
                }
                row++;
            }

            return result;
        }

        /// <summary>
        /// The Update overloads only record what GetCallbackResult should send; Update() and
        /// Update(data) both select EventsOnly.
        /// </summary>
        public void Update() {
            this.Update(CallBackUpdateType.EventsOnly);
        }

        public void Update(CallBackUpdateType updateType) {
            this.callbackUpdateType = updateType;
        }
        
        /// <summary>
        /// The data is stored for GetCallbackResult, which returns it as CallBackData.
        /// </summary>
        public void Update(object data, CallBackUpdateType updateType) {
            this.callBackData = data;
            this.Update(updateType);
        }

        public void Update(object data) {
            this.Update(data, CallBackUpdateType.EventsOnly);
        }

        #endregion

        #region Databinding

        /// <summary>
        /// Follows the DataBoundControl pattern: without a DataSourceID, DataBinding is raised
        /// before the select; with one, OnDataSourceViewSelectCallback raises it just before
        /// binding. After Select returns, RequiresDataBinding is cleared, the control is marked
        /// bound and DataBound is raised.
        /// </summary>
        protected override void PerformSelect() {
            if (!IsBoundUsingDataSourceID) {
                OnDataBinding(EventArgs.Empty);
            }
            GetData().Select(CreateDataSourceSelectArguments(), OnDataSourceViewSelectCallback);
            RequiresDataBinding = false;
            MarkAsDataBound();

            OnDataBound(EventArgs.Empty);
        }

        void OnDataSourceViewSelectCallback(IEnumerable retrievedData) {
            if (IsBoundUsingDataSourceID) {
                OnDataBinding(EventArgs.Empty);
            }
            // data binding can occur on a different data set
            PerformDataBinding(retrievedData);
        }



        /// <summary>
        /// Replaces Items with a new empty list first, so design mode or null data leaves the
        /// control with no events rather than stale ones. Each row's start and end are read as
        /// strings and parsed with DateTime.TryParse under the current culture; an unparsable value
        /// throws FormatException quoting it. Once all rows are in, the list is sorted with
        /// EventComparer, which fixes the order getEvents sends.
        /// </summary>
        protected override void PerformDataBinding(IEnumerable retrievedData) {
            ViewState["Items"] = new ArrayList();
            
            if (DesignMode) {
                return;
            }

            base.PerformDataBinding(retrievedData);

            if (retrievedData == null) {
                return;
            }

            // These checks run only for non-null data, but before any row is read, so a missing
            // field name fails even when the data source returns no rows.
            if (String.IsNullOrEmpty(DataStartField))
                throw new NullReferenceException("DataStartField property must be specified.");

            if (String.IsNullOrEmpty(DataEndField))
                throw new NullReferenceException("DataEndField property must be specified.");

            if (String.IsNullOrEmpty(DataTextField))
                throw new NullReferenceException("DataTextField property must be specified.");

            if (String.IsNullOrEmpty(DataValueField))
                throw new NullReferenceException("DataValueField property must be specified.");

            if (String.IsNullOrEmpty(DataResourceField))
                throw new NullReferenceException("DataResourceField property must be specified.");


            foreach (object o in retrievedData) {
                string start = DataBinder.GetPropertyValue(o, DataStartField, null);
                DateTime d1;
                if (!DateTime.TryParse(start, out d1)) {
                    throw new FormatException(String.Format("Unable to convert '{0}' (from DataStartField column) to DateTime.", start));
                }

                string end = DataBinder.GetPropertyValue(o, DataEndField, null);
                DateTime d2;
                if (!DateTime.TryParse(end, out d2)) {
                    throw new FormatException(String.Format("Unable to convert '{0}' (from DataEndField column) to DateTime.", end));
                }


                string name = DataBinder.GetPropertyValue(o, DataTextField, null);
                string id = DataBinder.GetPropertyValue(o, DataValueField, null);
                string column = Convert.ToString(DataBinder.GetPropertyValue(o, DataResourceField, null));
                string tag = null;
                // Each tag value is URL-encoded before joining with "&", so values stay separable:
                // for tag fields Owner and Room holding "A&B" and "5", the tag is the encoded form
                // of "A&B" followed by "&5".
                if (TagFields != null) {

                    string[] values = new string[TagFields.Length];
                    for (int i = 0; i < TagFields.Length; i++) {
                        string value = Convert.ToString(DataBinder.GetPropertyValue(o, TagFields[i], null));
                        values[i] = DayPilot.Utils.Encoder.UrlEncode(value);
                    }
                    tag = String.Join("&", values);
                }
 
                ((ArrayList) ViewState["Items"]).Add(new DayPilot.Web.Ui.Data.Event(d1, d2, id, name, column, tag, false));
            }

            ((ArrayList) ViewState["Items"]).Sort(new DayPilot.Web.Ui.Data.EventComparer());

        }

        #endregion

        #region Client-side properties
        
        /// <summary>
        /// An unset or empty value falls back to ClientID at runtime and to null in the designer;
        /// the fallback itself is never stored.
        /// </summary>
        [Description("JavaScript instance name on the client side. If it is not specified the control ClientID will be used.")]
        public String ClientObjectName {
            get {
                if (String.IsNullOrEmpty(ViewState["ClientObjectName"] as string)) {
                    if (this.DesignMode) {
                        return null;
                    }
                    return ClientID;
                }
                else {
                    return (String)ViewState["ClientObjectName"];
                }
            }
            set {
                ViewState["ClientObjectName"] = value;
            }

        }

        /// <summary>
        /// The first day to be shown. Default is DateTime.Today.
        /// </summary>
        [Category("Behavior"), Description("The first day to be shown. Default is DateTime.Today.")]
        public DateTime StartDate {
            // When unset, returns today's date on every read without storing it. The setter keeps
            // only year, month and day, so a value at 14:30 is stored as midnight of the same day.
            get {
                if (ViewState["StartDate"] == null) {
                    return DateTime.Today;
                }
                return (DateTime)ViewState["StartDate"];
            }
            set {
                ViewState["StartDate"] = new DateTime(value.Year, value.Month, value.Day);
            }
        }


        /// <summary>
        /// The number of days to be displayed on the calendar. Default value is 1.
        /// </summary>
        [Category("Behavior"), Description("The number of days to be displayed on the calendar. Default value is 1."), DefaultValue(1)]
        public int Days {
            // Values below 1 are stored as 1, so 0 and -5 both give a single day.
            get {
                if (ViewState["Days"] == null) {
                    return 1;
                }
                return (int)ViewState["Days"];
            }
            set {
                int days = value;
                if (days < 1) days = 1;
                ViewState["Days"] = days;
            }
        }



        /// <summary>
        /// Collection of rows that will be used when ViewType property is set to ViewTypeEnum.Resources.
        /// </summary>
        [PersistenceMode(PersistenceMode.InnerProperty), Category("Behavior"), Description("Collection of rows that will be used when ViewType property is set to ViewTypeEnum.Resources.")]
        public ResourceCollection Resources {
            // Created on first access and stored in ViewState, so later reads return the same
            // collection; the design-mode flag is copied only once, at creation.
            get {
                if (ViewState["Resources"] == null) {
                    ResourceCollection resources = new ResourceCollection();
                    resources.designMode = DesignMode;
                    ViewState["Resources"] = resources;
                }
                return (ResourceCollection)ViewState["Resources"];
            }
        }

        [DefaultValue(80)]
        [Category("Appearance")]
        [Description("Width of the row header (resource names) in pixels.")]
        public int RowHeaderWidth {
            get {
                if (ViewState["RowHeaderWidth"] == null) {
                    return 80;
                }
                return (int)ViewState["RowHeaderWidth"];
            }
            set {
                ViewState["RowHeaderWidth"] = value;
            }

        }

        /// <summary>
        /// Color of the row header background.
        /// </summary>
        [Category("Appearance"), Description("Color of the row header background."), TypeConverter(typeof(WebColorConverter))]
        public Color RowHeaderBackColor {
            // Like the other appearance properties, an unset key returns a fixed default without
            // storing it, so defaults never enter ViewState or the VsUpdate string.
            get {
                if (ViewState["RowHeaderBackColor"] == null) {
                    return ColorTranslator.FromHtml("#ECE9D8");
                }
                return (Color)ViewState["RowHeaderBackColor"];
            }
            set {
                ViewState["RowHeaderBackColor"] = value;
            }

        }

        /// <summary>
        /// Color of the column header background.
        /// </summary>
        [Category("Appearance"), Description("Color of the column header background."), TypeConverter(typeof(WebColorConverter))]
        public Color ColHeaderBackColor {
            get {
                if (ViewState["ColHeaderBackColor"] == null) {
                    return ColorTranslator.FromHtml("#ECE9D8");
                }
                return (Color)ViewState["ColHeaderBackColor"];
            }
            set {
                ViewState["ColHeaderBackColor"] = value;
            }

        }



        /// <summary>
        /// Event background color.
        /// </summary>
        [Category("Appearance"), Description("Event background color.")]
        public Color EventBackColor {
            get {
                if (ViewState["EventBackColor"] == null) {
                    return ColorTranslator.FromHtml("white");
                }
                return (Color)ViewState["EventBackColor"];
            }
            set {
                ViewState["EventBackColor"] = value;
            }

        }

        /// <summary>
        /// Color of an event border.
        /// </summary>
        [Category("Appearance"), Description("Color of an event border."), TypeConverter(typeof(WebColorConverter))]
        public Color EventBorderColor {
            get {
                if (ViewState["EventBorderColor"] == null) {
                    return ColorTranslator.FromHtml("#000000");
                }
                return (Color)ViewState["EventBorderColor"];
            }
            set {
                ViewState["EventBorderColor"] = value;
            }

        }

        /// <summary>
        /// Border color.
        /// </summary>
        [Category("Appearance"), Description("Border color.")]
        public override Color BorderColor {
            get {
                if (ViewState["BorderColor"] == null) {
                    return ColorTranslator.FromHtml("black");
                }
                return (Color)ViewState["BorderColor"];
            }
            set {
                ViewState["BorderColor"] = value;
            }

        }

        /// <summary>
        /// Cell height in pixels.
        /// </summary>
        [DefaultValue(20)]
        [Category("Layout")]
        [Description("Cell height in pixels.")]
        public int CellHeight {
            get {
                if (ViewState["CellHeight"] == null) {
                    return 20;
                }
                return (int)ViewState["CellHeight"];
            }
            set {
                ViewState["CellHeight"] = value;
            }

        }

        /// <summary>
        /// Cell height in pixels.
        /// </summary>
        [DefaultValue(30)]
        [Category("Layout")]
        [Description("Cell height in pixels.")]
        public int CellWidth {
            // Pixel width of one time column; getArea divides scroll pixels by it to find column
            // indices, and full callback updates send it to the client.
            get {
                if (ViewState["CellWidth"] == null) {
                    return 30;
                }
                return (int)ViewState["CellWidth"];
            }
            set {
                ViewState["CellWidth"] = value;
            }

        }


        /// <summary>
        /// Background color of the control.
        /// </summary>
        public override Color BackColor {
            get {
                if (ViewState["BackColor"] == null) {
                    return ColorTranslator.FromHtml("#ffffff");
                }
                return (Color)ViewState["BackColor"];
            }
            set {
                ViewState["BackColor"] = value;
            }

        }

        /// <summary>
        /// The color of time cells within the business hours.
        /// </summary>
        [Category("Appearance"), Description("The color of time cells within the business hours.")]
        public Color CellBusinessBackColor {
            get {
                if (ViewState["CellBusinessBackColor"] == null) {
                    return ColorTranslator.FromHtml("#FFFFD5");

                }
                return (Color)ViewState["CellBusinessBackColor"];
            }
            set {
                ViewState["CellBusinessBackColor"] = value;
            }

        }

        /// <summary>
        /// The color of time cells not within the business hours.
        /// </summary>
        [Category("Appearance"), Description("The color of time cells not within the business hours.")]
        public Color CellNonBusinessBackColor {
            get {
                if (ViewState["CellNonBusinessBackColor"] == null) {
                    return ColorTranslator.FromHtml("#FFF4BC");

                }
                return (Color)ViewState["CellNonBusinessBackColor"];
            }
            set {
                ViewState["CellNonBusinessBackColor"] = value;
            }

        }


        /// <summary>
        /// Color of the vertical border that separates hour names.
        /// </summary>
        [TypeConverter(typeof(WebColorConverter)), Category("Appearance"), Description("Color of the vertical border that separates hour names.")]
        public Color CellBorderColor {
            get {
                if (ViewState["CellBorderColor"] == null) {
                    return ColorTranslator.FromHtml("#EAD098");

                }
                return (Color)ViewState["CellBorderColor"];
            }
            set {
                ViewState["CellBorderColor"] = value;
            }

        }


        /// <summary>
        /// Color of the separating lines in horizontal and vertical header.
        /// </summary>
        [TypeConverter(typeof(WebColorConverter)), Category("Appearance"), Description("Color of the separating lines in horizontal and vertical header.")]
        public Color HeaderSeparatorColor {
            get {
                if (ViewState["HeaderSeparatorColor"] == null) {
                    return ColorTranslator.FromHtml("#ACA899");
                }
                return (Color)ViewState["HeaderSeparatorColor"];
            }
            set {
                ViewState["HeaderSeparatorColor"] = value;
            }

        }



        /// <summary>
        /// The maximum height of the control (in pixels). It is lowered automatically if there are not enough Resources.
        /// </summary>
        [Category("Layout"), DefaultValue(300), Description("The maximum height of the control (in pixels). It is lowered automatically if there are not enough Resources.")]
        public int Height {
            // Plain pixel count used by getArea, which subtracts HeaderHeight to get the rows
            // area: 300 - 20 = 280 pixels, rows 0 to 14 at CellHeight 20.
            get {
                if (ViewState["Height"] == null) {
                    return 300;
                }

                return (int)ViewState["Height"];
            }
            set {
                ViewState["Height"] = value;
            }

        }

        [DefaultValue(800), Description("The width of the control (in pixels)."), Category("Layout")]
        public int Width {
            // getArea subtracts RowHeaderWidth to get the columns area: 800 - 80 = 720 pixels,
            // columns 0 to 24 at CellWidth 30.
            get {
                if (ViewState["Width"] == null) {
                    return 800;
                }

                return (int)ViewState["Width"];
            }
            set {
                ViewState["Width"] = value;
            }

        }

        /// <summary>
        /// Font family of the event text, e.g. "Tahoma".
        /// If it is not specified the control InheritedFontFamily (from theme or .config files) is used.
        /// </summary>
        [Category("Appearance"), Description("Font family of the event text, e.g. \"Tahoma\"."), DefaultValue("Tahoma")]
        public string EventFontFamily {
            get {
                if (ViewState["EventFontFamily"] == null) {
                    return "Tahoma";
                }
                return (string)ViewState["EventFontFamily"];
            }
            set {
                ViewState["EventFontFamily"] = value;
            }

        }
        /// <summary>
        /// Font size of the event text, e.g. "8pt".
        /// </summary>

        [Category("Appearance"), Description("Font size of the event text, e.g. \"8pt\"."), DefaultValue("8pt")]
        public string EventFontSize {
            get {
                if (ViewState["EventFontSize"] == null) {
                    return "8pt";
                }
                return (string)ViewState["EventFontSize"];
            }
            set {
                ViewState["EventFontSize"] = value;
            }

        }

        /// <summary>
        /// Whether the duration bar on the top of and event should be visible.
        /// </summary>
        [Category("Appearance"), Description("Whether the duration bar on the top of and event should be visible."), DefaultValue(true)]
        public bool DurationBarVisible {
            // getEvents sends a handler-changed DurationBarColor only while this is true.
            get {
                if (ViewState["DurationBarVisible"] == null) {
                    return true;
                }
                return (bool)ViewState["DurationBarVisible"];
            }
            set {
                ViewState["DurationBarVisible"] = value;
            }
        }

        /// <summary>
        /// Color of the vertical bar on the left side of an event.
        /// </summary>
        [Category("Appearance"), Description("Color of the vertical bar on the left side of an event."), TypeConverter(typeof(WebColorConverter))]
        public Color DurationBarColor {
            get {
                if (ViewState["DurationBarColor"] == null) {
                    return ColorTranslator.FromHtml("blue");
                }
                return (Color)ViewState["DurationBarColor"];
            }
            set {
                ViewState["DurationBarColor"] = value;
            }

        }


        /// <summary>
        /// ID of the DayPilotMenu that will be used for context menu for calendar events. If no ID is specified, the context menu will be disabled.
        /// </summary>
        [IDReferenceProperty(typeof(DayPilotMenu))]
        [TypeConverter(typeof(MenuControlConverter))]
        [Category("Behavior"), Description("ID of the DayPilotMenu that will be used for context menu for calendar events. If no ID is specified, the context menu will be disabled.")]
        public string ContextMenuID {
            // Resolved by findMenu during OnPreRender, searching the naming container; a null or
            // empty id means no lookup and no menu.
            get {
                if (ViewState["ContextMenuID"] == null) {
                    return null;
                }
                return (string)ViewState["ContextMenuID"];
            }
            set {
                ViewState["ContextMenuID"] = value;
            }

        }

        /// <summary>
        /// Group columns.
        /// </summary>
        [Category("Layout"), Description("Group columns.")]
        public virtual GroupByEnum CellGroupBy {
            get {
                if (ViewState["CellGroupBy"] == null) {
                    return GroupByEnum.Day;
                }
                return (GroupByEnum)ViewState["CellGroupBy"];
            }
            set {
                ViewState["CellGroupBy"] = value;
            }

        }


        /// <summary>
        /// Cell length in minutes.
        /// </summary>
        [Category("Layout"), DefaultValue(60), Description("Cell length in minutes.")]
        public int CellDuration {
            // Length of each timeline step in minutes; it must be positive for prepareTimeline's
            // loop to advance. Values of 1440 or more skip the business-hour test in includeCell,
            // leaving only the weekend test.
            get {
                if (ViewState["CellDuration"] == null) {
                    return 60;
                }
                return (int)ViewState["CellDuration"];
            }
            set {
                ViewState["CellDuration"] = value;
            }

        }


        /// <summary>
        /// First day of week definition (Sunday/Monday/Auto). 
        /// If you set it to WeekStartsEnum.Auto, the value from CurrentUICulture will be used (based on the .NET settings).
        /// </summary>
        [Description("First day of week definition (Sunday/Monday/Auto).")]
        public WeekStartsEnum WeekStarts {
            get {
                if (ViewState["WeekStarts"] == null) {
                    return WeekStartsEnum.Auto;
                }
                return (WeekStartsEnum)ViewState["WeekStarts"];
            }
            set {
                ViewState["WeekStarts"] = value;
            }

        }




        /// <summary>
        /// True if the business hour cells should be visible.
        /// </summary>
        [DefaultValue(true), Description("True if the business hour cells should be visible.")]
        public bool ShowNonBusiness {
            // False makes includeCell drop weekend and out-of-hours cells from the timeline; the
            // kept cell after each removed stretch gets breakBefore set.
            get {
                if (ViewState["ShowNonBusiness"] == null) {
                    return true;
                }
                return (bool)ViewState["ShowNonBusiness"];
            }
            set {
                ViewState["ShowNonBusiness"] = value;
            }

        }

        /// <summary>
        /// Start of the business day (hour from 0 to 23).
        /// </summary>
        [DefaultValue(9), Category("Behavior"), Description("Start of the business day (hour from 0 to 23).")]
        public int BusinessBeginsHour {
            // Clamped to 0..23, so -3 is stored as 0 and 30 as 23.
            get {
                if (ViewState["BusinessBeginsHour"] == null) {
                    return 9;
                } 
                return (int)ViewState["BusinessBeginsHour"];
            }
            set {
                if (value < 0) {
                    ViewState["BusinessBeginsHour"] = 0;
                }
                else if (value > 23) {
                    ViewState["BusinessBeginsHour"] = 23;
                }
                else {
                    ViewState["BusinessBeginsHour"] = value;
                }
            }

        }


        /// <summary>
        /// End of the business day (hour from 1 to 24).
        /// </summary>
        [DefaultValue(18), Category("Behavior"), Description("End of the business day (hour from 1 to 24).")]
        public int BusinessEndsHour {
            // The setter compares with the current BusinessBeginsHour, so that one should be set
            // first: with begins at 9, setting 7 stores 10, and a later change of begins to 6 does
            // not undo it. Values above 24 are stored as 24.
            get {
                if (ViewState["BusinessEndsHour"] == null) {
                    return 18;
                }
                return (int)ViewState["BusinessEndsHour"];
            }
            set {
                if (value < BusinessBeginsHour) {
                    ViewState["BusinessEndsHour"] = BusinessBeginsHour + 1;
                }
                else if (value > 24) {
                    ViewState["BusinessEndsHour"] = 24;
                }
                else {
                    ViewState["BusinessEndsHour"] = value;
                }
            }

        }



        /// <summary>
        /// Height of the header cells (with hour names) in pixels.
        /// </summary>
        [Category("Appearance"), Description("Height of the header cells (with hour names) in pixels."), DefaultValue("20")]
        public int HeaderHeight {
            // Subtracted from Height in getArea to get the pixel height of the rows area.
            get {
                if (ViewState["HeaderHeight"] == null) {
                    return 20;
                }
                return (int)ViewState["HeaderHeight"];
            }
            set {
                ViewState["HeaderHeight"] = value;
            }

        }


        /// <summary>
        /// Specifies action that should be performed after a user clicks the event.
        /// </summary>
        [Category("Events"), Description("Specifies action that should be performed after a user clicks the event."), DefaultValue(EventClickHandlingEnum.Disabled)]
        public EventClickHandlingEnum EventClickHandling {
            // Besides its client-side role, getEvents uses it for each event's default
            // ClickEnabled flag; move, resize and right-click handling below set their flags the
            // same way.
            get {
                if (ViewState["EventClickHandling"] == null) {
                    return EventClickHandlingEnum.Disabled;
                }
                return (EventClickHandlingEnum)ViewState["EventClickHandling"];
            }
            set {
                ViewState["EventClickHandling"] = value;
            }

        }

        /// <summary>
        /// Javascript code that is executed when the user clicks an event.
        /// </summary>
        [Category("Events"), Description("Javascript code that is executed when the user clicks an event."), DefaultValue("alert('Event with id ' + e.value() + ' clicked.')")]
        public string EventClickJavaScript {
            get {
                if (ViewState["EventClickJavaScript"] == null) {
                    return ("alert('Event with id ' + e.value() + ' clicked.')");
                }
                return (string)ViewState["EventClickJavaScript"];
            }
            set {
                ViewState["EventClickJavaScript"] = value;
            }

        }

        /// <summary>
        /// Determines the action to be executed after a user moves an event. If set to Disabled moving is not enabled 
        /// on the client side.
        /// </summary>
        [Category("Events"), Description("Determines the action to be executed after a user moves an event. If set to Disabled moving is not enabled "
        + " on the client side."), DefaultValue(UserActionHandling.Disabled)]
        public UserActionHandling EventMoveHandling {
            get {
                if (ViewState["EventMoveHandling"] == null) {
                    return UserActionHandling.Disabled;
                }
                return (UserActionHandling)ViewState["EventMoveHandling"];
            }
            set {
                ViewState["EventMoveHandling"] = value;
            }

        }

        /// <summary>
        /// Javascript function that is executed when a users moves an event.
        /// </summary>
        [Category("Events"), Description("Javascript function that is executed when a users moves an event."), DefaultValue("alert('Event with id ' + e.value() + ' was moved.');")]
        public string EventMoveJavaScript {
            get {
                if (ViewState["EventMoveJavaScript"] == null) {
                    return ("alert('Event with id ' + e.value() + ' was moved.');");
                }
                return (string)ViewState["EventMoveJavaScript"];
            }
            set {
                ViewState["EventMoveJavaScript"] = value;
            }

        }

        /// <summary>
        /// Determines the action to be executed after a user resizes an event. If set to Disabled resizing is not enabled 
        /// on the client side.
        /// </summary>
        [Category("Events"), Description("Determines the action to be executed after a user resizes an event. If set to Disabled resizing is not enabled "
        + "on the client side."), DefaultValue(UserActionHandling.Disabled)]
        public UserActionHandling EventResizeHandling {
            get {
                if (ViewState["EventResizeHandling"] == null) {
                    return UserActionHandling.Disabled;
                }
                return (UserActionHandling)ViewState["EventResizeHandling"];
            }
            set {
                ViewState["EventResizeHandling"] = value;
            }

        }

        /// <summary>
        /// Javascript function that is executed when a users moves an event.
        /// </summary>
        [Category("Events"), Description("Javascript function that is executed when a users moves an event."), DefaultValue("alert('Event with id ' + e.value() + ' was resized.');")]
        public string EventResizeJavaScript {
            get {
                if (ViewState["EventResizeJavaScript"] == null) {
                    return ("alert('Event with id ' + e.value() + ' was resized.');");
                }
                return (string)ViewState["EventResizeJavaScript"];
            }
            set {
                ViewState["EventResizeJavaScript"] = value;
            }
        }

        /// <summary>
        /// Specifies action that should be performed after a user clicks the event.
        /// </summary>
        [Category("Events"), Description("Specifies action that should be performed after a user clicks the event."), DefaultValue(EventRightClickHandlingEnum.ContextMenu)]
        public EventRightClickHandlingEnum EventRightClickHandling {
            get {
                if (ViewState["EventRightClickHandling"] == null) {
                    return EventRightClickHandlingEnum.ContextMenu;
                }
                return (EventRightClickHandlingEnum)ViewState["EventRightClickHandling"];
            }
            set {
                ViewState["EventRightClickHandling"] = value;
            }

        }

        /// <summary>
        /// Javascript code that is executed when the user clicks an event.
        /// </summary>
        [Category("Events"), Description("Javascript code that is executed when the user clicks an event."), DefaultValue("alert('Event with id ' + e.value() + ' clicked.')")]
        public string EventRightClickJavaScript {
            get {
                if (ViewState["EventRightClickJavaScript"] == null) {
                    return ("alert('Event with id ' + e.value() + ' clicked.')");
                }
                return (string)ViewState["EventRightClickJavaScript"];
            }
            set {
                ViewState["EventRightClickJavaScript"] = value;
            }

        }

        /// <summary>
        /// Javascript code that is executed on error during AJAX callback.
        /// </summary>
        [Category("Events"), Description("Javascript code that is executed on error during AJAX callback."), DefaultValue("alert('An exception was thrown in the server-side event handler:\\n\\n' + result.substring(result.indexOf('$$$')+3));")]
        public string CallBackErrorJavaScript {
            // The default shows the text after "$$$", the marker GetCallbackResult puts in front
            // of every error reply.
            get {
                if (ViewState["CallBackErrorJavaScript"] == null) {
                    return ("alert('An exception was thrown in the server-side event handler:\\n\\n' + result.substring(result.indexOf('$$$')+3));");
                }
                return (string)ViewState["CallBackErrorJavaScript"];
            }
            set {
                ViewState["CallBackErrorJavaScript"] = value;
            }

        }

        /// <summary>
        /// The JavaScript code that will be executed after client-side rendering is finished (initial, after PostBack, or CallBack).
        /// </summary>
        [Category("Events"), Description("The JavaScript code that will be executed after client-side rendering is finished (initial, after PostBack, or CallBack).")]
        public string AfterRenderJavaScript {
            get {
                return (string)ViewState["AfterRenderJavaScript"];
            }
            set {
                ViewState["AfterRenderJavaScript"] = value;
            }

        }


        /// <summary>
        /// Whether clicking a free-time slot should do a postback or run a javascript action. By default, it calls the javascript code specified in TimeRangeSelectedJavaScript property.
        /// </summary>
        [Category("Events"), Description("Whether clicking a free-time slot should do a postback or run a javascript action. By default, it calls the javascript code specified in TimeRangeSelectedJavaScript property."), DefaultValue(TimeRangeSelectedHandling.Disabled)]
        public TimeRangeSelectedHandling TimeRangeSelectedHandling {
            get {
                if (ViewState["TimeRangeSelectedHandling"] == null) {
                    return TimeRangeSelectedHandling.Disabled;
                }
                return (TimeRangeSelectedHandling)ViewState["TimeRangeSelectedHandling"];
            }
            set {
                ViewState["TimeRangeSelectedHandling"] = value; 
            }

        }


        /// <summary>
        /// Javascript code that is executed when the users selectes a time range.
        /// </summary>
        [Category("Events"), Description("Javascript code that is executed when the users selectes a time range."), DefaultValue("alert(start.toString() + '\\n' + end.toString() + '\\n' + resource);")]
        public string TimeRangeSelectedJavaScript {
            get {
                if (ViewState["TimeRangeSelectedJavaScript"] == null) {
                    return ("alert(start.toString() + '\\n' + end.toString() + '\\n' + resource);");
                }
                return (string)ViewState["TimeRangeSelectedJavaScript"];
            }
            set {
                ViewState["TimeRangeSelectedJavaScript"] = value;
            }

        }

        #endregion

        #region Data

        /// <summary>
        /// The name of the column that contains the event starting date and time (must be convertible to DateTime).
        /// </summary>
        [Category("Data"), Description("The name of the column that contains the event starting date and time (must be convertible to DateTime).")]
        public string DataStartField {
            // Stored outside ViewState; once the control is initialized, a change calls
            // OnDataPropertyChanged, which marks the control as needing data binding again. The
            // other data field setters behave the same way.
            get { return this.dataStartField; }
            set {
                this.dataStartField = value;
                if (this.Initialized)
                    this.OnDataPropertyChanged();
            }
        }

        /// <summary>
        /// The name of the column that contains the event ending date and time (must be convertible to DateTime).
        /// </summary>
        [Category("Data"), Description("The name of the column that contains the event ending date and time (must be convertible to DateTime).")]
        public string DataEndField {
            get { return this.dataEndField; }
            set {
                this.dataEndField = value;
                if (this.Initialized)
                    this.OnDataPropertyChanged();
            }
        }

        /// <summary>
        /// The name of the column that contains the name of an event.
        /// </summary>
        [Category("Data"), Description("The name of the column that contains the name of an event.")]
        public string DataTextField {
            get { return this.dataTextField; }
            set {
                this.dataTextField = value;
                if (this.Initialized)
                    this.OnDataPropertyChanged();
            }
        }

        /// <summary>
        /// The name of the column that contains the primary key. The primary key will be used for rendering the custom JavaScript actions.
        /// </summary>
        [Category("Data"), Description("The name of the column that contains the primary key. The primary key will be used for rendering the custom JavaScript actions.")]
        public string DataValueField {
            get { return this.dataValueField; }
            set {
                this.dataValueField = value;
                if (this.Initialized)
                    this.OnDataPropertyChanged();
            }
        }

        /// <summary>
        /// Names of the data source fields (comma separated) that contain custom event data.
        /// </summary>
        [Category("Data"), Description("Names of the data source fields (comma separated) that contain custom event data.")]
        public string DataTagFields {
            // The setter parses the list at once and stores the array in ViewState under
            // TagFields, so the parsed names outlive the plain field across callbacks.
            get { return this.dataTagFields; }
            set {
                this.dataTagFields = value;
                ViewState["TagFields"] = loadTagFields();
                if (this.Initialized)
                    this.OnDataPropertyChanged();
            }
        }


        /// <summary>
        /// Splits on commas and trims each name, so "Owner, Room" gives Owner and Room; null or
        /// empty input gives null rather than an empty array.
        /// </summary>
        private string[] loadTagFields() {
            if (string.IsNullOrEmpty(this.DataTagFields)) {
                return null;
            }
            string[] result = DataTagFields.Split(',');
            for (int i = 0; i < result.Length; i++) {
                result[i] = result[i].Trim();
            }
            return result;
        }

        /// <summary>
        /// The name of the column that contains the column id.
        /// </summary>
        [Category("Data"), Description("The name of the column that contains the column id.")]
        public string DataResourceField {
            get { return this.dataResourceField; }
            set {
                this.dataResourceField = value;
                if (this.Initialized)
                    this.OnDataPropertyChanged();
            }

        }


        #endregion


        #region CS2JS
        /// <summary>
        /// Postbacks use only the legacy string format; the client state is stripped exactly as for
        /// callbacks, and the event is then raised with PostBack as its source.
        /// </summary>
        public void RaisePostBackEvent(string ea) {
            // decode client state
            string ev = extractClientState(ea);

            executeEvent(ev, EventSource.PostBack);
        }

        #endregion

        #region External (read-only)

        /// <summary>
        /// Walks from StartDate to StartDate plus Days in CellDuration steps, keeping a cell only
        /// when includeCell accepts it and it ends no later than that end. One day of 60-minute
        /// cells gives 24 cells; with ShowNonBusiness false and hours 9 to 18 on a weekday, 9
        /// remain and the 09:00 cell has breakBefore set. A step that would cross the end is not
        /// added, so with 100-minute cells the last cell ends at 23:20.
        /// </summary>
        private void prepareTimeline() {
            if (timeline != null) {
                return;
            }

            DateTime e = StartDate.AddDays(Days);

            timeline = new List<TimeCell>();
            DateTime now = StartDate;
            DateTime next = now.AddMinutes(CellDuration);
            bool previousRemoved = false;
            while (next <= e) {
                if (includeCell(now, next)) {
                    TimeCell c = new TimeCell();
                    c.start = now;
                    c.end = next;
                    // previousRemoved resets after every kept cell, so breakBefore marks only the
                    // first kept cell after a removed stretch; a removed stretch at the very end
                    // marks nothing.
                    c.breakBefore = previousRemoved;
                    timeline.Add(c);
                    previousRemoved = false;
                }
                else {
                    previousRemoved = true;
                }

                now = next;
                next = now.AddMinutes(CellDuration);
            }


        }


        /// <summary>
        /// Converts pixel scroll offsets into inclusive cell indices: start is the column or row
        /// under the offset, end the one under the offset plus the visible width or height. Ends
        /// are clamped to the last timeline cell and the last resource; starts are not, so the
        /// offsets are taken to lie inside the grid.
        /// </summary>
        private Area getArea(int scrollX, int scrollY) {
            int width = Width - RowHeaderWidth;
            int height = Height - HeaderHeight;

            Area area = new Area();

            area.start.x = (int)Math.Floor((double)scrollX / CellWidth);
            area.end.x = (int)Math.Floor((double) (scrollX + width) / CellWidth);

            area.start.y = (int)Math.Floor((double)scrollY / CellHeight);
            area.end.y = (int)Math.Floor((double) (scrollY + height) / CellHeight);

            if (area.end.y >= this.Resources.Count) {
                area.end.y = this.Resources.Count - 1;
            }
            if (area.end.x >= this.timeline.Count) {
                area.end.x = this.timeline.Count - 1;
            }

            return area;
        }

        /// <summary>
        /// Returns a zero-length range at StartDate when the timeline is empty; otherwise it spans
        /// from the start of column start.x to the end of column end.x.
        /// </summary>
        private Range getAreaRange(Area area) {
            Range range = new Range();

            if (timeline.Count <= 0) {
                range.start = StartDate;
                range.end = StartDate;
                return range;                
            }

            if (timeline[area.start.x] == null) {
                throw new Exception("Invalid area, can't get range.");
            }
            range.start = timeline[area.start.x].start;
            range.end = timeline[area.end.x].end;

            return range;

        }

        /// <summary>
        /// Collects the values of the resources in rows start.y through end.y; with no resources
        /// end.y is -1 and the list is empty.
        /// </summary>
        private List<string> getAreaResources(Area area) {
            List<string> list = new List<string>();

            for (int i = area.start.y; i <= area.end.y; i++) {
                list.Add(this.Resources[i].Value);
            }

            return list;
        }

        #endregion

        #region Helpers

        /// <summary>
        /// With ResourcesStatic, the file is taken from ResourcesPath (or "./" when unset), a
        /// missing trailing slash is added and ResolveUrl applied, so "/res" and "Common.js" give
        /// "/res/Common.js". Otherwise it returns the web resource URL for "DayPilot.Resources."
        /// plus the file name, looked up through the assembly of DayPilotBubble.
        /// </summary>
        internal String GetResourceUrl(String file) {
            if (ResourcesStatic) {
                
                string path = ResourcesPath;
                if (String.IsNullOrEmpty(path)) {
                    path = "./";
                }

                if (!path.EndsWith("/")) {
                    path += '/';
                }

                return ResolveUrl(path + file);                
            }
            else {
                return Page.ClientScript.GetWebResourceUrl(typeof(DayPilotBubble), "DayPilot.Resources." + file);
            }
        }


        #endregion

        [Description("Whether the resources (.js and image files) should be loaded statically (from a directory specified in ResourcesPath."), DefaultValue(false)]
        public bool ResourcesStatic {
            get {
                if (ViewState["ResourcesStatic"] == null) {
                    return false;
                }
                return (bool)ViewState["ResourcesStatic"];
            }
            set {
                ViewState["ResourcesStatic"] = value; 
            }
        }


        /// <summary>
        /// GetResourceUrl adds a trailing slash when it is missing and uses "./" when the value is
        /// empty.
        /// </summary>
        [Description("Directory part of the URL where static resources are located (ending with a slash). E.g. '/resources/'.")]
        public string ResourcesPath {
            get {
                return (string) ViewState["ResourcesPath"];
            }
            set {
                ViewState["ResourcesPath"] = value; 
            }
        }

        #region Time Header


        /// <summary>
        /// Font family of the time axis header, e.g. 'Tahoma'.
        /// If it is not specified the control InheritedFontFamily (from theme or .config files) will be used.
        /// </summary>
        [Category("Appearance"), Description("Font family of the time axis header, e.g. 'Tahoma'."), DefaultValue("Tahoma")]
        public string TimeHeaderFontFamily {
            get {
                if (ViewState["TimeHeaderFontFamily"] == null) {
                    return "Tahoma";
                }
                return (string)ViewState["TimeHeaderFontFamily"];
            }
            set {
                ViewState["TimeHeaderFontFamily"] = value;
            }

        }
        /// <summary>
        /// Font size of the time axis header e.g. '16pt'.
        /// </summary>
        [Category("Appearance"), Description("Font size of the time axis header e.g. '16pt'."), DefaultValue("10pt")]
        public string TimeHeaderFontSize {
            get {
                if (ViewState["TimeHeaderFontSize"] == null) {
                    return "10pt";
                }
                return (string)ViewState["TimeHeaderFontSize"];
            }
            set {
                ViewState["TimeHeaderFontSize"] = value;
            }

        }

        /// <summary>
        /// The color of the time axis header font.
        /// </summary>
        [Category("Appearance"), Description("The color of the time axis header font.")]
        public Color TimeHeaderFontColor {
            get {
                if (ViewState["TimeHeaderFontColor"] == null) {
                    return ColorTranslator.FromHtml("black");
                }
                return (Color)ViewState["TimeHeaderFontColor"];
            }
            set {
                ViewState["TimeHeaderFontColor"] = value;
            }

        }


        #endregion

        /// <summary>
        /// The JavaScript code that will be executed after rendering an event on the client side. Two variables are available: e (Event object), div (event DIV element).
        /// </summary>
        [Category("Events"), Description("The JavaScript code that will be executed after rendering an event on the client side. Two variables are available: e (Event object), div (event DIV element).")]
        public string AfterEventRenderJavaScript {
            get {
                return (string) ViewState["AfterEventRenderJavaScript"];
            }
            set {
                ViewState["AfterEventRenderJavaScript"] = value; 
            }
        }

        #region Backwards Compatibility

        [Browsable(false)]
        public JsonData ClientState {
            // Returns a new empty JsonData each time no client state arrived, so changes made to
            // that returned object are not kept between reads.
            get {
                if (clientState == null) {
                    return new JsonData();
                }
                return clientState;
            }
        }

        #endregion

    }
}
