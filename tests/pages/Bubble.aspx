<%@ Page Language="C#" %>
<%@ Import Namespace="System.Collections.Generic" %>
<%@ Import Namespace="DayPilot.Web.Ui.Enums.Bubble" %>
<%@ Import Namespace="DayPilot.Web.Ui.Events.Bubble" %>
<script runat="server">
    // A bubble for the browser tests. The query string sets Position (position), Animated
    // (animated=1), Corners (rounded=1), UseBorder (border=0) and content=1, which handles only
    // the obsolete RenderContent.
    public class Ev {
        public string Id { get; set; }
        public string Text { get; set; }
        public DateTime Start { get; set; }
        public DateTime End { get; set; }
        public string Resource { get; set; }
        public string Owner { get; set; }
    }

    protected void Page_Init(object sender, EventArgs e) {
        if (Request.QueryString["content"] == "1") {
            Bubble.RenderContent += delegate(object s, RenderEventArgs a) { a.InnerHTML = "content " + a.GetType().Name; };
        }
        else {
            Bubble.RenderEventBubble += delegate(object s, RenderEventBubbleEventArgs a) {
                a.InnerHTML = "<b>event</b> " + a.Id + " " + a.Text + " " + a.Start.ToString("s") + " " + a.End.ToString("s") + " " + a.ResourceId + " " + a.Tag["Owner"];
            };
            Bubble.RenderResourceBubble += delegate(object s, RenderResourceBubbleEventArgs a) { a.InnerHTML = "resource " + a.ResourceId + " " + a.Name; };
            Bubble.RenderCellBubble += delegate(object s, RenderCellBubbleEventArgs a) { a.InnerHTML = "cell " + a.Start.ToString("s") + " " + a.End.ToString("s") + " " + a.ResourceId; };
            Bubble.RenderTimeBubble += delegate(object s, RenderTimeBubbleEventArgs a) { a.InnerHTML = "time " + a.Start.ToString("s") + " " + a.End.ToString("s"); };
        }
        if (Request.QueryString["position"] == "Mouse") {
            Bubble.Position = BubblePosition.Mouse;
        }
        Bubble.Animated = Request.QueryString["animated"] == "1";
        Bubble.Corners = Request.QueryString["rounded"] == "1" ? CornerShape.Rounded : CornerShape.Regular;
        Bubble.UseBorder = Request.QueryString["border"] != "0";
    }

    protected void Page_Load(object sender, EventArgs e) {
        if (!IsPostBack) {
            DateTime monday = new DateTime(2026, 1, 5);
            Scheduler.StartDate = monday;
            Scheduler.DataSource = new List<Ev> {
                new Ev { Id = "1", Text = "Alpha", Start = monday.AddHours(2), End = monday.AddHours(4), Resource = "B", Owner = "Ann" },
            };
            Scheduler.DataBind();
        }
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server"><title>Bubble test</title></head>
<body>
<form id="form1" runat="server">
    <p style="margin-top: 150px">
        <span id="res" onmouseover="bubble.showResource({value: 'A', name: 'Row A'})">resource</span>
        <span id="cell" onmouseover="bubble.showCell('2026-01-05T02:00:00', '2026-01-05T03:00:00', 'B')">cell</span>
        <span id="time" onmouseover="bubble.showTime('2026-01-05T02:00:00', '2026-01-05T03:00:00')">time</span>
    </p>
    <DayPilot:DayPilotSchedulerDynamic ID="Scheduler" runat="server"
        DataStartField="Start" DataEndField="End" DataTextField="Text" DataValueField="Id"
        DataResourceField="Resource" DataTagFields="Owner"
        AfterEventRenderJavaScript="div.onmouseover = function() { bubble.showEvent(e); };">
        <Resources>
            <DayPilot:Resource Name="Row A" Value="A" />
            <DayPilot:Resource Name="Row B" Value="B" />
        </Resources>
    </DayPilot:DayPilotSchedulerDynamic>
    <DayPilot:DayPilotBubble ID="Bubble" runat="server" ClientObjectName="bubble" ShowAfter="300" HideAfter="300"
        LoadingText="It's loading..." Width="250" BackColor="#ffffcc" BorderColor="#ff0000" UseShadow="true" ZIndex="40" Theme="mybubble" />
</form>
</body>
</html>
