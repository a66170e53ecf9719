namespace DayPilot.Web.Ui.Enums
{
    public enum GroupByEnum
    {
        Minute,
        Hour,
        Day,
        Week,
        Month,
        Quarter,
        Year,
        None
    }

    public enum WeekStartsEnum
    {
        Sunday,
        Monday,
        Auto
    }

    public enum EventClickHandlingEnum
    {
        Disabled,
        JavaScript,
        PostBack,
        CallBack
    }

    public enum UserActionHandling
    {
        Disabled,
        JavaScript,
        PostBack,
        CallBack
    }

    public enum TimeRangeSelectedHandling
    {
        Disabled,
        JavaScript,
        PostBack,
        CallBack
    }

    public enum EventRightClickHandlingEnum
    {
        Disabled,
        ContextMenu,
        JavaScript,
        PostBack,
        CallBack
    }

    public enum TimeFormat
    {
        Auto,
        Clock12Hours,
        Clock24Hours
    }

    /// <summary>
    /// What a callback asks the client to redraw. None comes first, so a callback whose handler
    /// calls no Update() asks nothing.
    /// </summary>
    public enum CallBackUpdateType
    {
        None,
        EventsOnly,
        Full
    }

    public enum MenuItemAction
    {
        JavaScript,
        PostBack,
        CallBack
    }
}
