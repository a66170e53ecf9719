using System;
using System.Text;
using DayPilot.Web.Ui.Json;

namespace DayPilot.Web.Ui
{
    /// <summary>
    /// Builds the inline scripts that create the client-side menu object and set its items and
    /// options.
    /// </summary>
    class JsInitMenu
    {
        private DayPilotMenu menu;

        internal JsInitMenu(DayPilotMenu menu)
        {
            this.menu = menu;
        }

        /// <summary>
        /// Creates the client object, so scripts registered later (the scheduler's) can name it.
        /// </summary>
        internal string GetObject()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<script type='text/javascript'>");
            sb.AppendLine("var " + menu.ClientObjectName + " = new DayPilot.Menu();");
            sb.AppendLine("</script>");
            return sb.ToString();
        }

        internal string GetConfig()
        {
            string v = menu.ClientObjectName;
            StringBuilder sb = new StringBuilder();
            sb.AppendLine("<script type='text/javascript'>");
            sb.AppendLine(v + ".items = " + menu.MenuItems.ToJavaScript() + ";");
            sb.AppendLine(v + ".menuTitle = " + SimpleJsonSerializer.Serialize(menu.MenuTitle) + ";");
            sb.AppendLine(v + ".showMenuTitle = " + menu.ShowMenuTitle.ToString().ToLower() + ";");
            sb.AppendLine(v + ".theme = " + SimpleJsonSerializer.Serialize(menu.Theme) + ";");
            sb.AppendLine(v + ".zIndex = " + menu.ZIndex + ";");
            sb.AppendLine(v + ".useShadow = " + menu.UseShadow.ToString().ToLower() + ";");
            sb.AppendLine(v + ".hideOnMouseOut = " + menu.HideOnMouseOut.ToString().ToLower() + ";");
            sb.AppendLine("</script>");
            return sb.ToString();
        }
    }
}
