namespace Honeywell.Style.UiModel
{
    /// <summary>
    /// An item of an action list, handed to IActionList.SelectActionItem when it is chosen.
    /// </summary>
    public class ActionableListItem
    {
    }
}
