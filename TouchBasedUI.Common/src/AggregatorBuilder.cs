using TouchBasedUI.Common.Services;

namespace TouchBasedUI.Common
{
    /// <summary>
    /// Makes the services for editing one preset: its settings are changed apart from the
    /// current ones, and its PresetManager saves, cancels or deletes the edit.
    /// </summary>
    public class AggregatorBuilder
    {
        readonly FeatureHandlerService featureHandler;
        readonly FeatureService service;
        readonly LangService langService;
        readonly FeatureConstraints constraints;

        internal AggregatorBuilder(FeatureHandlerService featureHandler, FeatureService service, LangService langService, FeatureConstraints constraints)
        {
            this.featureHandler = featureHandler;
            this.service = service;
            this.langService = langService;
            this.constraints = constraints;
        }

        /// <summary>
        /// The services for editing the named preset, or for a new one, made from the current
        /// settings, when name is null.
        /// </summary>
        public ServiceAggregator GetForPreset(string name)
        {
            var manager = new PresetManager(featureHandler, service, name);
            FeatureService.PresetUpdater updater = service.BeginEditPreset_Or_CreateWithCurrentDevMode(name);
            return new ServiceAggregator
            {
                BatchUpdate = updater,
                Service = updater,
                LangService = langService,
                ConstraintService = constraints,
                PresetSelector = service,
                PresetManager = manager,
            };
        }
    }

    /// <summary>
    /// Ends the edit of one preset.
    /// </summary>
    public class PresetManager
    {
        readonly FeatureHandlerService featureHandler;
        readonly FeatureService service;
        readonly string name;
        readonly string description;
        readonly bool showError;
        readonly PresetSettings settings;

        internal PresetManager(FeatureHandlerService featureHandler, FeatureService service, string name)
        {
            this.featureHandler = featureHandler;
            this.service = service;
            this.name = name;
            if (name != null)
            {
                IPresetSelector selector = service;
                description = selector.GetPresetDescription(name);
                showError = selector.GetPresetShowError(name);
            }
            settings = new PresetSettings(name, name == null ? null : featureHandler.GetPresetImage(name));
        }

        public PresetSettings GetSettings()
        {
            return settings;
        }

        /// <summary>
        /// Saves the edited settings under the settings' name, renaming the preset where that
        /// changed, with the settings' picture.
        /// </summary>
        public void Save()
        {
            service.SaveEditedPreset(name, settings.Name, description, showError);
            featureHandler.SetPresetImage(settings.Name, settings.GetImage());
        }

        public void Cancel()
        {
            service.CancelEditingPreset();
        }

        public void Delete()
        {
            service.DeleteEditedPreset();
        }
    }

    /// <summary>
    /// The name and picture of the preset being edited.
    /// </summary>
    public class PresetSettings
    {
        byte[] image;

        internal PresetSettings(string name, byte[] image)
        {
            Name = name;
            this.image = image;
        }

        public string Name { get; private set; }

        public void SetPresetName(string name)
        {
            Name = name;
        }

        public byte[] GetImage()
        {
            return image;
        }

        public void SetImage(byte[] image)
        {
            this.image = image;
        }
    }
}
