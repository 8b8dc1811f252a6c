using TouchBasedUI.Common.Services;

namespace TouchBasedUI.Common
{
    /// <summary>
    /// The services one set of controls works with: where its changes go, where its options and
    /// texts come from, and the preset list.
    /// </summary>
    public class ServiceAggregator
    {
        public IBatchUpdate BatchUpdate { get; internal set; }
        public LangService LangService { get; internal set; }
        public IFeatureService Service { get; internal set; }
        public FeatureConstraints ConstraintService { get; internal set; }
        public IPresetSelector PresetSelector { get; internal set; }
        public PresetManager PresetManager { get; internal set; }
    }
}
