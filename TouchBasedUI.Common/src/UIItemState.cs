/*
 * Item state levels; None comes first, so a default value is None.
 */
namespace TouchBasedUI.Common
{
    public enum UIItemState
    {
        None,
        Warning,
        Error
    }
}
