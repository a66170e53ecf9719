<%@ Page Language="C#" %>
<%@ Import Namespace="System.Collections.Generic" %>
<%@ Import Namespace="DayPilot.Web.Ui.Enums" %>
<%@ Import Namespace="DayPilot.Web.Ui.Events" %>
<%@ Import Namespace="DayPilot.Web.Ui.Events.Scheduler" %>
<script runat="server">
    // A scheduler for the browser tests. The query string sets the *Handling properties
    // (click, move, resize, select, right; right=ContextMenu opens Menu1, or Menu2 for Bob's events), ShowNonBusiness (business=0), ResourcesStatic
    // (static=1) and handlers that throw (throw=1). The list is laid anew on every GET.
    public class Ev {
        public string Id { get; set; }
        public string Text { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public string Resource { get; set; }
        public string Owner { get; set; }
    }

    static readonly DateTime monday = new DateTime(2026, 1, 5);
    static List<Ev> events;
    protected string status = "";

    void bind() {
        Scheduler.DataSource = events;
        Scheduler.DataBind();
    }

    void report(string text) {
        if (Request.QueryString["throw"] == "1") {
            throw new InvalidOperationException("Broken handler");
        }
        status = text;
        Scheduler.Update(text);
    }

    protected void Page_Load(object sender, EventArgs e) {
        Scheduler.EventClickHandling = (EventClickHandlingEnum)Enum.Parse(typeof(EventClickHandlingEnum), Request.QueryString["click"] ?? "CallBack");
        Scheduler.EventMoveHandling = (UserActionHandling)Enum.Parse(typeof(UserActionHandling), Request.QueryString["move"] ?? "CallBack");
        Scheduler.EventResizeHandling = (UserActionHandling)Enum.Parse(typeof(UserActionHandling), Request.QueryString["resize"] ?? "CallBack");
        Scheduler.TimeRangeSelectedHandling = (TimeRangeSelectedHandling)Enum.Parse(typeof(TimeRangeSelectedHandling), Request.QueryString["select"] ?? "CallBack");
        Scheduler.EventRightClickHandling = (EventRightClickHandlingEnum)Enum.Parse(typeof(EventRightClickHandlingEnum), Request.QueryString["right"] ?? "CallBack");
        Scheduler.ShowNonBusiness = Request.QueryString["business"] != "0";
        Scheduler.ResourcesStatic = Request.QueryString["static"] == "1";
        if (!IsPostBack) {
            events = new List<Ev> {
                new Ev { Id = "1", Text = "Alpha", Start = monday.AddHours(2), End = monday.AddHours(4), Resource = "A", Owner = "Ann" },
                new Ev { Id = "2", Text = "Beta", Start = monday.AddHours(10), End = monday.AddHours(11), Resource = "B", Owner = "Bob" },
            };
            Scheduler.StartDate = monday;
            bind();
        }
    }

    Ev find(string id) {
        return events.Find(delegate(Ev ev) { return ev.Id == id; });
    }

    protected void OnEventClick(object sender, EventClickEventArgs e) {
        report("click " + e.Id + " " + e.Start.ToString("s") + " " + e.End.ToString("s") + " " + e.Text + " " + e.Resource + " " + e.Tag["Owner"]);
    }

    protected void OnEventRightClick(object sender, EventRightClickEventArgs e) {
        report("right " + e.Id + " " + e.Tag["Owner"]);
    }

    protected void OnEventMove(object sender, EventMoveEventArgs e) {
        Ev ev = find(e.Id);
        ev.Start = e.NewStart;
        ev.End = e.NewEnd;
        ev.Resource = e.NewResource;
        bind();
        report("move " + e.Id + " " + e.OldStart.ToString("s") + " " + e.OldEnd.ToString("s") + " " + e.OldResource + " " +
            e.NewStart.ToString("s") + " " + e.NewEnd.ToString("s") + " " + e.NewResource + " " + e.Tag["Owner"]);
    }

    protected void OnEventResize(object sender, EventResizeEventArgs e) {
        Ev ev = find(e.Id);
        ev.End = e.NewEnd;
        bind();
        report("resize " + e.Id + " " + e.NewStart.ToString("s") + " " + e.NewEnd.ToString("s"));
    }

    protected void OnTimeRangeSelected(object sender, TimeRangeSelectedEventArgs e) {
        events.Add(new Ev { Id = "3", Text = "Gamma", Start = e.Start, End = e.End, Resource = e.Resource, Owner = "Cy" });
        bind();
        report("select " + e.Start.ToString("s") + " " + e.End.ToString("s") + " " + e.Resource);
    }

    protected void OnCommand(object sender, DayPilot.Web.Ui.Events.CommandEventArgs e) {
        if (e.Command == "next") {
            Scheduler.StartDate = Scheduler.StartDate.AddDays(Scheduler.Days);
        }
        Scheduler.Update("command " + e.Command + " " + (e.Data == null ? "" : (string)e.Data["note"]), CallBackUpdateType.Full);
    }

    protected void OnRefresh(object sender, DayPilot.Web.Ui.Events.RefreshEventArgs e) {
        Scheduler.StartDate = e.StartDate;
        Scheduler.Update("refresh " + e.StartDate.ToString("s"), CallBackUpdateType.Full);
    }

    protected void OnScroll(object sender, ScrollEventArgs e) {
        Scheduler.Update("scroll " + Scheduler.ViewPort.Start.ToString("s") + " " + Scheduler.ViewPort.End.ToString("s"), CallBackUpdateType.None);
    }

    protected void OnEventMenuClick(object sender, EventMenuClickEventArgs e) {
        events.Remove(find(e.Id));
        bind();
        report("menu " + e.Command + " " + e.Id + " " + e.Start.ToString("s") + " " + e.Resource + " " + e.Tag["Owner"]);
    }

    protected void OnBeforeEventRender(object sender, BeforeEventRenderEventArgs e) {
        e.Html = e.Text + " [" + e.Tag["Owner"] + "]";
        e.ToolTip = "tip " + e.Text;
        if (e.Tag["Owner"] == "Bob") {
            e.BackgroundColor = "#aaddff";
            e.ContextMenuClientName = "menu2";
        }
    }

    protected void OnBeforeCellRender(object sender, BeforeCellRenderEventArgs e) {
        if (e.Start.Hour == 3 || e.Start.Hour == 22) {
            e.BackgroundColor = "#ccffcc";
        }
    }

    protected void OnBeforeResHeaderRender(object sender, BeforeHeaderRenderEventArgs e) {
        e.ToolTip = "Row " + e.Value;
        if (e.Value == "C") {
            e.BackgroundColor = "#ffeeaa";
        }
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server"><title>Scheduler test</title></head>
<body>
<form id="form1" runat="server">
    <span id="status"><%= status %></span>
    <asp:Button ID="Post" runat="server" Text="Post" />
    <DayPilot:DayPilotSchedulerDynamic ID="Scheduler" runat="server" ClientObjectName="dps"
        DataStartField="Start" DataEndField="End" DataTextField="Text" DataValueField="Id"
        DataResourceField="Resource" DataTagFields="Owner" Days="2"
        ResourcesPath="~/test/scripts"
        AfterEventRenderJavaScript="div.setAttribute('data-after', e.value());"
        AfterRenderJavaScript="if (data) { document.getElementById('status').innerHTML = data; } else if (!isCallBack) { document.body.setAttribute('data-rendered', 'yes'); }"
        EventClickJavaScript="document.getElementById('status').innerHTML = 'js click ' + e.value() + ' ' + e.tag('Owner');"
        EventMoveJavaScript="document.getElementById('status').innerHTML = 'js move ' + e.value() + ' ' + newStart + ' ' + newEnd + ' ' + newColumn;"
        EventResizeJavaScript="document.getElementById('status').innerHTML = 'js resize ' + e.value() + ' ' + newEnd;"
        EventRightClickJavaScript="document.getElementById('status').innerHTML = 'js right ' + e.value();"
        TimeRangeSelectedJavaScript="document.getElementById('status').innerHTML = 'js select ' + start + ' ' + end + ' ' + resource;"
        CallBackErrorJavaScript="document.getElementById('status').innerHTML = 'error ' + result.substring(result.indexOf('$$$') + 3);"
        ContextMenuID="Menu1" OnEventMenuClick="OnEventMenuClick" OnEventClick="OnEventClick" OnEventRightClick="OnEventRightClick" OnEventMove="OnEventMove"
        OnEventResize="OnEventResize" OnTimeRangeSelected="OnTimeRangeSelected" OnCommand="OnCommand"
        OnRefresh="OnRefresh" OnScroll="OnScroll" OnBeforeEventRender="OnBeforeEventRender"
        OnBeforeCellRender="OnBeforeCellRender" OnBeforeResHeaderRender="OnBeforeResHeaderRender">
        <Resources>
            <DayPilot:Resource Name="Row A" Value="A" />
            <DayPilot:Resource Name="Row B" Value="B" />
            <DayPilot:Resource Name="Row C" Value="C" />
            <DayPilot:Resource Name="Row D" Value="D" />
        </Resources>
    </DayPilot:DayPilotSchedulerDynamic>
    <DayPilot:DayPilotMenu ID="Menu1" runat="server" ClientObjectName="menu1" ShowMenuTitle="true" MenuTitle="Actions"
        Theme="mytheme" ZIndex="50" HideOnMouseOut="true">
        <DayPilot:MenuItem Text="Show" Action="JavaScript" JavaScript="document.getElementById('status').innerHTML = 'js menu ' + e.value();" />
        <DayPilot:MenuItem Text="Delete" Action="CallBack" Command="delete" />
        <DayPilot:MenuItem Text="Remove" Action="PostBack" Command="remove" />
    </DayPilot:DayPilotMenu>
    <DayPilot:DayPilotMenu ID="Menu2" runat="server" ClientObjectName="menu2">
        <DayPilot:MenuItem Text="Other" Action="JavaScript" JavaScript="document.getElementById('status').innerHTML = 'other ' + e.value();" />
    </DayPilot:DayPilotMenu>
</form>
</body>
</html>
