using System.Web.UI;

// The client scripts, served through WebResource.axd as DayPilot.Resources.<file>.
[assembly: WebResource("DayPilot.Resources.Common.js", "text/javascript")]
[assembly: WebResource("DayPilot.Resources.SchedulerDynamic.js", "text/javascript")]
[assembly: WebResource("DayPilot.Resources.Menu.js", "text/javascript")]
[assembly: WebResource("DayPilot.Resources.Bubble.js", "text/javascript")]
[assembly: WebResource("DayPilot.Resources.Navigator.js", "text/javascript")]
[assembly: WebResource("DayPilot.Resources.Datepicker.js", "text/javascript")]
