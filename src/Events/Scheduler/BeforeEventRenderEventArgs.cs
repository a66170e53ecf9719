using System;
using DayPilot.Web.Ui.Data;
using DayPilot.Web.Ui.Events;

namespace DayPilot.Web.Ui.Events.Scheduler {
    public delegate void BeforeEventRenderEventHandler(object sender, BeforeEventRenderEventArgs e);

    /// <summary>
    /// Event arguments for OnBeforeEventRender event.
    /// </summary>
    public class BeforeEventRenderEventArgs : EventArgs {

        /// <summary>
        /// Copies the identifying data of the event. Everything a handler is meant to set starts at
        /// its default: null for strings, false for flags, 0 for PercentComplete. That covers
        /// colors, flags, Html, ToolTip and the rest.
        /// </summary>
        internal BeforeEventRenderEventArgs(Data.Event e, string[] tagFields, string[] serverTagFields)
        {
            // Starts empty. The setter is private, so handlers add areas to this collection and
            // cannot replace it.
            Areas = new AreaCollection();
            BubbleHtml = null;

            Id = e.Id;
            // Each tag collection pairs the given field names with the event's values. Tag uses
            // tagFields; ServerTag uses serverTagFields.
            Tag = new TagCollection(tagFields, e.Tags);
            ServerTag = new TagCollection(serverTagFields, e.ServerTags);
            Start = e.Start;
            End = e.End;
            Text = e.Text;
            ResourceId = e.ResourceId;
            RecurrentMasterId = e.RecurrentMasterId;
            // Wraps the source object so handlers can read its fields through DataItemWrapper.
            DataItem = new DataItemWrapper(e.Source);
        }

        /// <summary>
        /// Collection of areas that will be displayed within the event bar.
        /// </summary>
        public AreaCollection Areas
        {
            get;
            private set;
        }

        /// <summary>
        /// The color of the duration bar.
        /// </summary>
        public string DurationBarColor {
            get;
            set;
        }

        /// <summary>
        /// The background color of the duration bar.
        /// </summary>
        public string DurationBarBackColor {
            get;
            set;
        }

        /// <summary>
        /// The identifier of the scheduler resource that the event belongs to.
        /// </summary>
        public string ResourceId { get; internal set; }

        /// <summary>
        /// Obsolete. Use ResourceId instead.
        /// </summary>
        [Obsolete("Please use ResourceId instead.")]
        public string ColumnId {
            // Read-only alias, so handlers cannot change the resource through it.
            get { return ResourceId; }
        }

        /// <summary>
        /// Specifies whether the duration bar will be visible.
        /// </summary>
        public bool DurationBarVisible
        {
            get;
            set;
        }

        /// <summary>
        /// The URL of an image that will be displayed in the duration bar (shows at the beginning of the event's duration).
        /// </summary>
        public string DurationBarImageUrl {
            get;
            set;
        }

        /// <summary>
        /// The background color of the event bar.
        /// </summary>
        public string BackgroundColor
        {
            get;
            set;
        }

        /// <summary>
        /// Html code displayed within the event bar.
        /// </summary>
        [System.Obsolete("Use .Html instead.")]
        public string InnerHTML
        {
            // Shares storage with Html, so writing either one changes both.
            get { return Html; }
            set { Html = value; }
        }

        /// <summary>
        /// Html code displayed within the event bar.
        /// </summary>
        public string Html
        {
            get;
            set;
        }

        /// <summary>
        /// Obsolete. Use Id instead.
        /// </summary>
        [Obsolete("Use .Id instead.")]
        public string Value {
            // Alias of Id; the internal setter writes Id itself.
            get { return Id; }
            internal set { Id = value; }
        }

        /// <summary>
        /// Event Id.
        /// </summary>
        public string Id
        {
            get;
            // Only code in this assembly can change Id, either directly or through Value.
            internal set;
        }

        /// <summary>
        /// The start of the event.
        /// </summary>
        public DateTime Start
        {
            get;
            internal set;
        }

        /// <summary>
        /// The end of the event.
        /// </summary>
        public DateTime End
        {
            get;
            internal set;
        }

        /// <summary>
        /// The event text.
        /// </summary>
        public string Text
        {
            get;
            internal set;
        }

        /// <summary>
        /// Client-side event tag - improved version that uses client-side data.<br />
        /// .NET&nbsp;version
        /// </summary>
        public TagCollection Tag {
            get;
            internal set;
        }

        /// <summary>
        /// Obsolete. Use DataItem instead.
        /// </summary>
        [Obsolete("Use DataItem instead.")]
        public TagCollection ServerTag {
            get;
            internal set;
        }

        /// <summary>
        /// Event tool tip. You can use only plain text, no html is allowed.
        /// </summary>
        public string ToolTip
        {
            get;
            set;
        }

        /// <summary>
        /// The client-side object name of associated context menu for this event.
        /// </summary>
        public string ContextMenuClientName
        {
            get;
            set;
        }

        /// <summary>
        /// Specifies whether the duration of the event can be changed by dragging the bottom/right handle.
        /// </summary>
        public bool EventResizeEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Specifies whether event drag&drop can be used. 
        /// </summary>
        public bool EventMoveEnabled
        {
            get;
            set;
        }


        /// <summary>
        /// EventMoveVerticalEnabled
        /// </summary>
        public bool EventMoveVerticalEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// EventMoveHorizontalEnabled
        /// </summary>
        public bool EventMoveHorizontalEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Specifies whether the event supports the click (select) client-side event.
        /// </summary>
        public bool EventClickEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Specifies whether the event supports the double-click client-side event.
        /// </summary>
        public bool EventDoubleClickEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Specifies whether the event can be deleted by clicking on the close icon (rightmost part of the event).
        /// </summary>
        public bool EventDeleteEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// Specifies whether the event supports the right click client-side event.
        /// </summary>
        public bool EventRightClickEnabled
        {
            get;
            set;
        }

        /// <summary>
        /// The CSS class name of the event. 
        /// </summary>
        public string CssClass
        {
            get;
            set;
        }

        /// <summary>
        /// Event background image URL.<br />
        /// CSS syntax: Url(...)
        /// </summary>
        public string BackgroundImage {
            get;
            set;
        }

        /// <summary>
        /// Background repeat mode.<br />
        /// CSS syntax: No-repeat, Repeat, Repeat-x, Repeat-y
        /// </summary>
        public string BackgroundRepeat {
            get;
            set;
        }

        /// <summary>
        /// Obsolete. Use BubbleHtml instead.
        /// </summary>
        [Obsolete("Use .BubbleHtml instead.")]
        public string StaticBubbleHTML
        {
            // Alias of BubbleHtml; both names read and write the same value.
            get { return BubbleHtml; }
            set { BubbleHtml = value; }
        }

        /// <summary>
        /// HTML code to be shown in the event bubble. Set BubbleHtml to Nothing (null) to get standard event-based bubble.
        /// </summary>
        public string BubbleHtml
        {
            get;
            set;
        }

        /// <summary>
        /// The identifier of the recurring event master (if Recurrent is True). 
        /// </summary>
        public string RecurrentMasterId
        {
            // Set only in the constructor, from the event's RecurrentMasterId.
            get;
            private set;
        }

        /// <summary>
        /// True if this event is a recurring event exception.
        /// </summary>
        public bool RecurrentException
        {
            // Needs both a master id and the event's own non-null Id. A recurring occurrence
            // without its own Id is not an exception.
            get { return Recurrent && Id != null; }
        }

        /// <summary>
        /// True if thie event is a recurring event.
        /// </summary>
        public bool Recurrent
        {
            // Any non-null RecurrentMasterId counts as recurring.
            get { return RecurrentMasterId != null; }
        }

        /// <summary>
        /// Event bar border color. 
        /// </summary>
        public string BorderColor
        {
            get;
            set;
        }

        /// <summary>
        /// Event bar font color. 
        /// </summary>
        public string FontColor
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the data item bound to the event. It's an instance of a class used as the data source.
        /// <para>You can use the <see cref="DayPilot.Web.Ui.Data.DataItemWrapper.GetValue"/> method to get field values.</para>
        /// <para>This property always returns <see href="http://msdn.microsoft.com/en-us/library/system.object.aspx">System.Object</see>. If you want a strongly-typed object and you know the data source class name, you can use the <see cref="DayPilot.Web.Ui.Data.DataItemWrapper.Cast&lt;T&gt;"/> method.</para>
        /// <para><see cref="ServerTag"/> property is no longer supported.</para>
        /// </summary>
        public DataItemWrapper DataItem { get; private set; }
        
        /// <summary>
        /// Event progress (percentage complete).
        /// </summary>
        public int PercentComplete {
            get;
            set;
        }

        /// <summary>
        /// Id of an element where html should be rendered (use null for event bar, set to DayPilot.Web.Ui.Control.ClientID + "_event_" + e.Value to render inside the event<br />
        /// .NET&nbsp;version only
        /// </summary>
        public string Container
        {
            get;
            set;
        }
    }
}
