using System.Web.UI;
using System.Web.UI.WebControls;

namespace DayPilot.Web.Ui.Design
{
    public class MenuControlConverter : ControlIDConverter
    {
        /// <summary>
        /// Only DayPilotMenu IDs appear in the designer's ContextMenuID list.
        /// </summary>
        protected override bool FilterControl(Control control)
        {
            return control is DayPilotMenu;
        }
    }
}
