<%@ Page Language="C#" %>
<script runat="server">
    // Date pickers for the browser tests: one on a TextBox (Pattern from the query string, an
    // image link), one on a Label that keeps the last pick (ResetTarget=false), one with no
    // target; bad=1 points the first at a Button.
    protected void Page_Init(object sender, EventArgs e) {
        TextPicker.Pattern = Request.QueryString["pattern"];
        if (Request.QueryString["bad"] == "1") {
            TextPicker.TargetID = "Button";
        }
    }
</script>
<!DOCTYPE html>
<html>
<head runat="server"><title>Date picker test</title></head>
<body>
<form id="form1" runat="server">
    <span id="status"></span>
    <p>
        <asp:TextBox ID="Text" runat="server" />
        <DayPilot:DayPilotDatePicker ID="TextPicker" runat="server" ClientObjectName="textPicker" TargetID="Text"
            ImageUrl="~/test/calendar.svg" Text="Pick"
            TimeRangeSelectedJavaScript="document.getElementById('status').innerHTML = 'picked ' + start + ' ' + end;" />
    </p>
    <p>
        <asp:Label ID="Label" runat="server" Text="03/10/2026" />
        <DayPilot:DayPilotDatePicker ID="LabelPicker" runat="server" ClientObjectName="labelPicker" TargetID="Label" ResetTarget="false" />
    </p>
    <p>
        <DayPilot:DayPilotDatePicker ID="FreePicker" runat="server" ClientObjectName="freePicker" Text="Free"
            TimeRangeSelectedJavaScript="document.getElementById('status').innerHTML = 'free ' + start;" />
        <asp:Button ID="Button" runat="server" Text="Button" />
    </p>
</form>
</body>
</html>
