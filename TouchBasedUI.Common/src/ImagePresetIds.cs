/*
 * Groups ushort image identifiers for orientation, colour, resolution, toner saving, duplex,
 * folding and preset icons.
 */
namespace TouchBasedUI.Common
{
    public static class ImagePresetIds
    {
        /// <summary>
        /// These share the ushort type returned by IPresetSelector.GetPresetimageId, so they can be
        /// compared directly with its results; they are not listed in numeric order.
        /// </summary>
        public const ushort
            ORIENTATION_PORTRAIT = 2003,
            ORIENTATION_LANDSCAPE = 2004,
            IDI_COLORMODE_GRAY = 2117,
            RESOLUTION_BEST = 2067,
            RESOLUTION_DRAFT = 2069,
            TONERSAVEMODE_ON = 2075,
            IDI_ICON_DUP_PORT_LONG = 2038,
            IDI_ICON_DUP_PORT_SHORT = 2039,
            FOLD_ALL_PAGES = 2100,
            IDI_FOLD_ONLY = 2120,
            IDI_FOLD_NONE = 2121,
            FOLD_DIVIDE_SETS = 2101,
            IDI_PRESET_LAST_USED = 2135,
            IDI_PRESET_ECO = 2136,
            IDI_SECURE = 2140;
    }
}
