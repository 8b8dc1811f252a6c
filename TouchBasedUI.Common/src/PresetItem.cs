/*
 * Groups a preset's name, description, DevMode data and native preset with its per-setting detail
 * items.
 */
namespace TouchBasedUI.Common
{
    public class PresetItem
    {
        public string Name { get; set; }
        public string Description { get; set; }

        internal FeatureHandlerService.DevMode DevMode { get; set; }
        public NativePreset NativePreset { get; internal set; }

        public PresetDetailItem[] Details { get; set; }
    }
}
