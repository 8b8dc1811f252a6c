namespace TouchBasedUI.Torritix
{
    /// <summary>
    /// Control ids of the preset editor's texts, looked up with GetControlLocalizedString.
    /// </summary>
    public static class StringDictionaryKeys
    {
        public const string SavePresetDialogTitle = "SavePresetDialogTitle";
        public const string PresetNameEditboxLabel = "PresetNameEditboxLabel";
        public const string IconsListboxLabel = "IconsListboxLabel";
    }
}
