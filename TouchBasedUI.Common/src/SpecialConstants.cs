namespace TouchBasedUI.Common
{
    public static class SpecialConstants
    {
        /// <summary>
        /// The paper size id of a custom paper.
        /// </summary>
        public const ushort CustomPaperSize = DevModeDef.DMPAPER_CUSTOM;

        /// <summary>
        /// The "-1" placeholder id, as a ushort.
        /// </summary>
        public const ushort MinusOne = unchecked((ushort)-1);

        /// <summary>
        /// The last entry of the watermark list, which opens the watermark editor.
        /// </summary>
        public const string WatermarkCombo_EditItem = Defs.EDIT_COMBO_ITEM;
    }
}
