/*
 * Kinds of page items; None comes first, so a default value is None.
 */
namespace TouchBasedUI.Common
{
    public enum PageItemType
    {
        None,
        Page,
        UIAdvancedPropertiesPage,
        Group,
        Feature,
        Button
    }
}
