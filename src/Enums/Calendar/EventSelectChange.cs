/*
 * The two directions of a change in event selection: selected or deselected.
 */
namespace DayPilot.Web.Ui.Enums.Calendar
{
    public enum EventSelectChange
    {
        Selected,
        Deselected
    }
}
