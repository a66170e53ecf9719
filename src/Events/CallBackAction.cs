/*
 * Kinds of callback request, with values numbered explicitly from zero.
 */
namespace DayPilot.Web.Ui.Events
{
    internal enum CallBackAction
    {
        None = 0,
        Events = 1,
        Refresh = 2
    }
}
