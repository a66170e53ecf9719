/*
 * Limits the designer's ID list for TargetID to Label and TextBox controls, the same two types
 * that FindTarget accepts at run time.
 */
using System.Web.UI;
using System.Web.UI.WebControls;

namespace DayPilot.Web.Ui.Design
{
    public class DatePickerControlConverter : ControlIDConverter
    {
        protected override bool FilterControl(Control control)
        {
            if (control is Label)
            {
                return true;
            }
            if (control is TextBox)
            {
                return true;
            }
            return false;
        }
    }
}
