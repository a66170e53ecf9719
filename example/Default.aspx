<%@ Page Language="C#" %>
<%@ Import Namespace="System.Collections.Generic" %>
<%@ Import Namespace="DayPilot.Web.Ui.Enums" %>
<%@ Import Namespace="DayPilot.Web.Ui.Events" %>
<%@ Import Namespace="DayPilot.Web.Ui.Events.Bubble" %>
<%@ Import Namespace="DayPilot.Web.Ui.Events.Scheduler" %>
<script runat="server">
    public class Ev {
        public string Id { get; set; }
        public string Text { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public string Resource { get; set; }
        public string Owner { get; set; }
    }

    // The in-memory list every control on the page shows.
    static readonly List<Ev> events = new List<Ev> {
        new Ev { Id = "1", Text = "Meeting", Start = DateTime.Today.AddHours(9), End = DateTime.Today.AddHours(11), Resource = "A", Owner = "Ann" },
        new Ev { Id = "2", Text = "Lunch", Start = DateTime.Today.AddHours(12), End = DateTime.Today.AddHours(13), Resource = "B", Owner = "Bob" },
        new Ev { Id = "3", Text = "Review", Start = DateTime.Today.AddHours(14), End = DateTime.Today.AddHours(16), Resource = "C", Owner = "Ann" },
        new Ev { Id = "4", Text = "Night shift", Start = DateTime.Today.AddHours(22), End = DateTime.Today.AddHours(26), Resource = "D", Owner = "Bob" },
    };
    static int lastId = 4;

    Ev find(string id) {
        return events.Find(delegate(Ev ev) { return ev.Id == id; });
    }

    void bind() {
        DayPilotScheduler1.DataSource = events;
        DayPilotScheduler1.DataBind();
        DayPilotMobile1.DataSource = events;
        DayPilotMobile1.DataBind();
    }

    protected void Page_Load(object sender, EventArgs e) {
        if (!IsPostBack) {
            bind();
        }
    }

    protected void Scheduler_EventMove(object sender, EventMoveEventArgs e) {
        Ev ev = find(e.Id);
        ev.Start = e.NewStart;
        ev.End = e.NewEnd;
        ev.Resource = e.NewResource;
        bind();
        DayPilotScheduler1.Update();
    }

    protected void Scheduler_EventResize(object sender, EventResizeEventArgs e) {
        Ev ev = find(e.Id);
        ev.Start = e.NewStart;
        ev.End = e.NewEnd;
        bind();
        DayPilotScheduler1.Update();
    }

    protected void Scheduler_TimeRangeSelected(object sender, TimeRangeSelectedEventArgs e) {
        lastId++;
        events.Add(new Ev { Id = lastId.ToString(), Text = "New event " + lastId, Start = e.Start, End = e.End, Resource = e.Resource, Owner = "Ann" });
        bind();
        DayPilotScheduler1.Update();
    }

    protected void Scheduler_EventMenuClick(object sender, EventMenuClickEventArgs e) {
        if (e.Command == "delete") {
            events.Remove(find(e.Id));
        }
        bind();
        DayPilotScheduler1.Update();
    }

    protected void Scheduler_Command(object sender, DayPilot.Web.Ui.Events.CommandEventArgs e) {
        if (e.Command == "next") {
            DayPilotScheduler1.StartDate = DayPilotScheduler1.StartDate.AddDays(DayPilotScheduler1.Days);
        }
        else if (e.Command == "previous") {
            DayPilotScheduler1.StartDate = DayPilotScheduler1.StartDate.AddDays(-DayPilotScheduler1.Days);
        }
        bind();
        DayPilotScheduler1.Update(CallBackUpdateType.Full);
    }

    protected void Scheduler_EventClick(object sender, EventClickEventArgs e) {
        DayPilotScheduler1.Update("Clicked: " + e.Text + " (" + e.Tag["Owner"] + ")");
    }

    protected void Scheduler_Scroll(object sender, ScrollEventArgs e) {
        DayPilotScheduler1.Update("Visible: " + DayPilotScheduler1.ViewPort.Start.ToString("s") + " - " + DayPilotScheduler1.ViewPort.End.ToString("s"), CallBackUpdateType.None);
    }

    protected void Scheduler_BeforeEventRender(object sender, BeforeEventRenderEventArgs e) {
        e.Html = e.Text + " (" + e.Tag["Owner"] + ")";
        e.ToolTip = e.Text + " by " + e.Tag["Owner"];
        if (e.Tag["Owner"] == "Bob") {
            e.BackgroundColor = "#dbe8ff";
        }
    }

    protected void Scheduler_BeforeCellRender(object sender, BeforeCellRenderEventArgs e) {
        if (e.Start.Hour == 12) {
            e.BackgroundColor = "#ffe4e1";
        }
    }

    protected void Scheduler_BeforeResHeaderRender(object sender, BeforeHeaderRenderEventArgs e) {
        e.ToolTip = "Room " + e.Value;
        if (e.Value == "D") {
            e.BackgroundColor = "#d8f0d8";
        }
    }

    protected void Bubble_RenderEventBubble(object sender, RenderEventBubbleEventArgs e) {
        e.InnerHTML = "<b>" + Server.HtmlEncode(e.Text) + "</b><br/>" + e.Start.ToString("s") + " - " + e.End.ToString("s") +
            "<br/>Id " + e.Id + ", row " + e.ResourceId + ", owner " + e.Tag["Owner"];
    }

    protected void Bubble_RenderResourceBubble(object sender, RenderResourceBubbleEventArgs e) {
        e.InnerHTML = "Row <b>" + Server.HtmlEncode(e.Name) + "</b> (" + e.ResourceId + ")";
    }

    protected void Bubble_RenderCellBubble(object sender, RenderCellBubbleEventArgs e) {
        e.InnerHTML = "Cell " + e.Start.ToString("s") + " - " + e.End.ToString("s") + " in row " + e.ResourceId;
    }

    protected void Bubble_RenderTimeBubble(object sender, RenderTimeBubbleEventArgs e) {
        e.InnerHTML = "Time " + e.Start.ToString("s") + " - " + e.End.ToString("s");
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server">
    <title>DayPilot controls</title>
</head>
<body>
<form id="form1" runat="server">
    <p>
        <a href="javascript:DayPilotScheduler1.commandCallBack('previous');">Previous</a>
        <a href="javascript:DayPilotScheduler1.commandCallBack('next');">Next</a>
        <span id="status"></span>
    </p>

    <DayPilot:DayPilotSchedulerDynamic ID="DayPilotScheduler1" runat="server"
        DataStartField="Start" DataEndField="End" DataTextField="Text" DataValueField="Id"
        DataResourceField="Resource" DataTagFields="Owner"
        Days="3" CellDuration="60" CellWidth="40"
        ContextMenuID="DayPilotMenu1"
        EventClickHandling="CallBack" EventMoveHandling="CallBack" EventResizeHandling="CallBack"
        TimeRangeSelectedHandling="CallBack"
        AfterRenderJavaScript="if (data) { document.getElementById('status').innerHTML = data; }"
        AfterEventRenderJavaScript="div.onmouseover = function() { DayPilotBubble1.showEvent(e); };"
        OnEventMove="Scheduler_EventMove" OnEventResize="Scheduler_EventResize"
        OnTimeRangeSelected="Scheduler_TimeRangeSelected" OnEventMenuClick="Scheduler_EventMenuClick"
        OnCommand="Scheduler_Command" OnEventClick="Scheduler_EventClick" OnScroll="Scheduler_Scroll"
        OnBeforeEventRender="Scheduler_BeforeEventRender" OnBeforeCellRender="Scheduler_BeforeCellRender"
        OnBeforeResHeaderRender="Scheduler_BeforeResHeaderRender">
        <Resources>
            <DayPilot:Resource Name="Room A" Value="A" />
            <DayPilot:Resource Name="Room B" Value="B" />
            <DayPilot:Resource Name="Room C" Value="C" />
            <DayPilot:Resource Name="Room D" Value="D" />
            <DayPilot:Resource Name="Room E" Value="E" />
        </Resources>
    </DayPilot:DayPilotSchedulerDynamic>

    <DayPilot:DayPilotMenu ID="DayPilotMenu1" runat="server">
        <DayPilot:MenuItem Text="Show id" Action="JavaScript" JavaScript="document.getElementById('status').innerHTML = 'Menu: ' + e.value();" />
        <DayPilot:MenuItem Text="Delete" Action="CallBack" Command="delete" />
    </DayPilot:DayPilotMenu>

    <DayPilot:DayPilotBubble ID="DayPilotBubble1" runat="server"
        OnRenderEventBubble="Bubble_RenderEventBubble" OnRenderResourceBubble="Bubble_RenderResourceBubble"
        OnRenderCellBubble="Bubble_RenderCellBubble" OnRenderTimeBubble="Bubble_RenderTimeBubble" />

    <p>
        Bubbles:
        <span onmouseover="DayPilotBubble1.showResource({value: 'A', name: 'Room A'});">room A</span> |
        <span onmouseover="DayPilotBubble1.showCell('2026-12-14T12:00:00', '2026-12-14T13:00:00', 'B');">a cell</span> |
        <span onmouseover="DayPilotBubble1.showTime('2026-12-14T09:00:00', '2026-12-14T10:00:00');">a time</span>
    </p>
    <p>
        Date: <asp:TextBox ID="TextBox1" runat="server" />
        <DayPilot:DayPilotDatePicker ID="DayPilotDatePicker1" runat="server" TargetID="TextBox1" />
    </p>

    <h3>Mobile</h3>
    <DayPilot:DayPilotMobile ID="DayPilotMobile1" runat="server" Days="2"
        DataStartField="Start" DataEndField="End" DataTextField="Text" DataValueField="Id" DataTagField="Owner"
        FreeNavigateUrl="Default.aspx?free={0}&amp;end={1}" EventNavigateUrl="Default.aspx?event={0}&amp;owner={1}" />
</form>
</body>
</html>
