/*
 * Option values for bubbles: corner shape, placement at the event's top or at the mouse, and
 * animation speed.
 */
namespace DayPilot.Web.Ui.Enums.Bubble
{
    public enum CornerShape
    {
        Regular,
        Rounded
    }

    public enum BubblePosition
    {
        EventTop,
        Mouse
    }

    public enum BubbleAnimation
    {
        Fast,
        Slow
    }
}
