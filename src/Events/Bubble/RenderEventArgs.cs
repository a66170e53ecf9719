using System;
using DayPilot.Json;

namespace DayPilot.Web.Ui.Events.Bubble
{
    public delegate void RenderEventHandler(object sender, RenderEventArgs e);
    public delegate void RenderEventBubbleHandler(object sender, RenderEventBubbleEventArgs e);
    public delegate void RenderResourceBubbleHandler(object sender, RenderResourceBubbleEventArgs e);
    public delegate void RenderCellBubbleHandler(object sender, RenderCellBubbleEventArgs e);
    public delegate void RenderTimeBubbleHandler(object sender, RenderTimeBubbleEventArgs e);

    /// <summary>
    /// A bubble's content request; the handler sets InnerHTML.
    /// </summary>
    public class RenderEventArgs : EventArgs
    {
        public string InnerHTML { get; set; }
    }

    /// <summary>
    /// The bubble of an event: {type: "Event", value, start, end, text, resource, tag}.
    /// </summary>
    public class RenderEventBubbleEventArgs : RenderEventArgs
    {
        internal RenderEventBubbleEventArgs(JsonData e)
        {
            Id = (string)e["value"];
            Start = (DateTime)e["start"];
            End = (DateTime)e["end"];
            Text = (string)e["text"];
            ResourceId = (string)e["resource"];
            Tag = new TagCollection(e["tag"]);
        }

        public string Id { get; private set; }

        public DateTime Start { get; private set; }

        public DateTime End { get; private set; }

        public string Text { get; private set; }

        public string ResourceId { get; private set; }

        public TagCollection Tag { get; private set; }
    }

    /// <summary>
    /// The bubble of a row header: {type: "Resource", value, name}.
    /// </summary>
    public class RenderResourceBubbleEventArgs : RenderEventArgs
    {
        internal RenderResourceBubbleEventArgs(JsonData e)
        {
            ResourceId = (string)e["value"];
            Name = (string)e["name"];
        }

        public string ResourceId { get; private set; }

        public string Name { get; private set; }
    }

    /// <summary>
    /// The bubble of a time cell: {type: "Cell", start, end, resource}.
    /// </summary>
    public class RenderCellBubbleEventArgs : RenderEventArgs
    {
        internal RenderCellBubbleEventArgs(JsonData e)
        {
            Start = (DateTime)e["start"];
            End = (DateTime)e["end"];
            ResourceId = (string)e["resource"];
        }

        public DateTime Start { get; private set; }

        public DateTime End { get; private set; }

        public string ResourceId { get; private set; }
    }

    /// <summary>
    /// The bubble of a time header: {type: "Time", start, end}.
    /// </summary>
    public class RenderTimeBubbleEventArgs : RenderEventArgs
    {
        internal RenderTimeBubbleEventArgs(JsonData e)
        {
            Start = (DateTime)e["start"];
            End = (DateTime)e["end"];
        }

        public DateTime Start { get; private set; }

        public DateTime End { get; private set; }
    }
}
