/*
 * Connects a touch-driven print settings UI to a FeatureHandlerService. It loads feature options
 * from the current DevMode, the driver defaults, the presets, the custom papers and the
 * watermarks. It applies UI edits by building one capability-to-data map, writing it into a
 * DevMode and running FeatureConstraints validation against a snapshot taken before the edit.
 * After an edit it reloads the options, copies the new values into the FeatureOptionInfo objects
 * it already handed out, raises ValuesUpdated, and then raises PresetForcedUselectedEvent. The
 * selectedPreset field links preset selection and editing: selecting a preset only copies its
 * values into the UI, and the first real edit applies that preset's DevMode to the current
 * settings and clears the selection. LoadData must run before options are read or updated, and
 * LoadFeatureTree must run before preset details can be built. The nested PresetUpdater offers the
 * same update path over a separate DevMode for the preset editor.
 */
using System;
using System.Windows;
using System.Xml.Linq;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using System.Windows.Controls;
using TouchBasedUI.Common.Services;
using TouchBasedUI.Common.Base;

namespace TouchBasedUI.Common
{
    /// <summary>
    /// The four interfaces are served from one FeatureHandlerService and one FeatureConstraints,
    /// both passed in by the constructor. Several interface members are implemented explicitly and
    /// only forward to the public or private members of the same name, so behaviour is the same
    /// whichever interface a caller uses.
    /// </summary>
    public class FeatureService : IBatchUpdate, ISettings, IFeatureService, IPresetSelector
    {
        #region Private members

        /// <summary>
        /// The set starts empty and nothing in this class adds to it. As initialised, preset
        /// details therefore list only values that differ from the driver default. Adding a type
        /// here would list it even when it equals the default.
        /// </summary>
        static readonly HashSet<FeatureOptionType> alwaysInDetails_FeatureOptions = new HashSet<FeatureOptionType>();
        /// <summary>
        /// Option types in this set survive preset switching. They are left out of preset details,
        /// restored after a preset is applied in SaveDataToPrintTicket, carried over in
        /// CopyFromDevMode, and skipped when IsCurrentPreset compares settings.
        /// </summary>
        static readonly HashSet<FeatureOptionType> FeaturesToKeep = new HashSet<FeatureOptionType> { FeatureOptionType.PreviewLayout };
        /// <summary>
        /// One capability can back more than one option type. For example, both
        /// PaperSizeData_wPaperSize and ScalingData_FitPage_wPaperSize map to ftPaperSize, and both
        /// PaperSource and FirstLastPage_wPaperSource map to ftPaperSource, so a reverse lookup
        /// from capability to option type is not unique.
        /// </summary>
        internal static readonly Dictionary<FeatureOptionType, CapabilityType> CapabilityByFeatureOption = new Dictionary<FeatureOptionType, CapabilityType>
        {
            { FeatureOptionType.QualityData_wQuality, CapabilityType.ftQuality },
            { FeatureOptionType.PaperSizeData_wPaperSize, CapabilityType.ftPaperSize },
            { FeatureOptionType.DuplexData_wDuplex, CapabilityType.ftDuplex },
            { FeatureOptionType.PaperType, CapabilityType.ftPaperType },
            { FeatureOptionType.PaperSource, CapabilityType.ftPaperSource },
            { FeatureOptionType.PrintOrder, CapabilityType.ftPrintOrder },
            { FeatureOptionType.OutputBin, CapabilityType.ftOutputBin },
            { FeatureOptionType.StaplerData_wStapler, CapabilityType.ftStapler },
            { FeatureOptionType.StaplerData_wStaplerPosition, CapabilityType.ctStaplePosition },
            { FeatureOptionType.ScalingData_FitPage_wPaperSize, CapabilityType.ftPaperSize },
            { FeatureOptionType.FirstLastPage_wPaperSource, CapabilityType.ftPaperSource },
            { FeatureOptionType.FineEdge, CapabilityType.ftFineEdge },
            { FeatureOptionType.FineTrapping, CapabilityType.ftFineTrapping },
            { FeatureOptionType.DarkenText, CapabilityType.ftDarkenText },
            { FeatureOptionType.DocumentType, CapabilityType.ftDocumentType }
        };
        /// <summary>
        /// The option list for the current DevMode. It stays null until LoadData runs. Update and
        /// CopyFromDevMode never replace this list. They call Update on each existing item, so a
        /// reference obtained from GetFeatureOptions keeps showing the newest values.
        /// </summary>
        List<FeatureOptionInfo> features;
        /// <summary>
        /// Non-null while the user has picked a preset whose DevMode has not yet been written into
        /// CurrentDevMode. GetItemState checks values against this preset while it is set. It is
        /// cleared by the first changing Update, by UpdateEcoOptions, and by UnSetSelectedPreset.
        /// </summary>
        PresetItem selectedPreset;
        List<Base.WatermarkData> watermarks;
        /// <summary>
        /// Holds the custom paper list only, read with GetCustomPapers. The full driver list lives
        /// in _AllPapers. UpdateDevmodeStatic searches _AllPapers first and falls back to this
        /// list.
        /// </summary>
        private List<PaperSizeData> paperSizes;
        private List<PaperSizeData> _AllPapers;
        /// <summary>
        /// The full paper list is flattened from all groups and loaded once, on first use.
        /// </summary>
        private List<PaperSizeData> AllPapers
        {
            get
            {
                // Nothing in this class resets _AllPapers, so papers read on first access stay in
                // use for the lifetime of the service.
                if (_AllPapers == null)
                {
                    List<PaperSizeData[]> p = featureHandler.GetPapers(true);
                    // Each group is an array, and SelectMany joins them in order. For example,
                    // groups [A, B] and [C] become [A, B, C]. When two groups hold the same id,
                    // FirstOrDefault in UpdateDevmodeStatic picks the earlier one.
                    _AllPapers = p.SelectMany((el) => el).ToList();
                }
                return _AllPapers;
            }
        }

        /// <summary>
        /// The working preset of the preset editor. BeginEditPreset and
        /// BeginEditPreset_Or_CreateWithCurrentDevMode set it. SaveEditedPreset and
        /// DeleteEditedPreset read it and then null it, and CancelEditingPreset nulls it too. The
        /// save and delete paths need it to be non-null.
        /// </summary>
        PresetItem EditedPreset;
        /// <summary>
        /// The help-mode state is spread over three fields: focusedCntrlId and focusedCapability
        /// record the last focused control, and callHelpOnFocus makes the next focus change open
        /// help. Before any focus is recorded, the id is empty and the capability holds the enum's
        /// default value.
        /// </summary>
        private string focusedCntrlId = String.Empty;
        private FeatureHandlerService featureHandler = null;

        /// <summary>
        /// The event is implemented explicitly over this backing delegate so that CallValuesUpdated
        /// can walk the invocation list itself.
        /// </summary>
        private EventHandler<ServiceUpdatedEventArgs> ValuesUpdatedDelegate;
        event EventHandler<ServiceUpdatedEventArgs> IBatchUpdate.ValuesUpdated
        {
            add { ValuesUpdatedDelegate += value; }
            remove { ValuesUpdatedDelegate -= value; }
        }

        /// <summary>
        /// This delegate backs IPresetSelector.PresetForcedUselectedEvent. It is raised through
        /// CallPresetForcedUselectedEvent after every Update and after UpdateEcoOptions.
        /// </summary>
        private EventHandler CallPresetForcedUselectedDelegate;

        /// <summary>
        /// This cache is filled by GetFeatureName. Each capability is added once, guarded by
        /// ContainsKey.
        /// </summary>
        private Dictionary<CapabilityType, string> CapabilityToName = new Dictionary<CapabilityType, string>();
        private CapabilityType focusedCapability;
        private bool callHelpOnFocus = false;
        private TouchBasedUI.Common.Services.FeatureConstraints ConstraintService;
        /// <summary>
        /// Stays null until the first GetEcoItemsInEco call. UpdateFromAttributes relies on that
        /// call happening before it reads the field.
        /// </summary>
        private Dictionary<FeatureOptionType, bool> cachedEcoItems = null;
        #endregion

        /// <summary>
        /// Presets are kept in the order the handler returns them, or in the order last set by
        /// ChangePresetListOrder. The capacity of 5 only sizes the first allocation and does not
        /// limit the count.
        /// </summary>
        private List<PresetItem> Presets = new List<PresetItem>(5);

        #region Constructor
        /// <summary>
        /// The constructor only stores its two dependencies and loads nothing. LoadData, and
        /// LoadFeatureTree where preset details are needed, must follow before the option lists or
        /// the presets are usable.
        /// </summary>
        internal FeatureService(FeatureHandlerService handler, TouchBasedUI.Common.Services.FeatureConstraints ConstraintService)
        {
            this.featureHandler = handler;
            this.ConstraintService = ConstraintService;
        }
        #endregion

        #region Public members

        #region Printer Properties
        public string PrinterName
        {
            get
            {
                return featureHandler.PrinterName;
            }
        }
        public string PortName
        {
            get
            {
                return featureHandler.QueuePortName;
            }
        }
        #endregion

        #region Public Methods
        public List<MailBoxData> GetMailBoxes()
        {
            return this.featureHandler.GetMailBoxes();
        }
        /// <summary>
        /// Papers and watermarks are loaded before the feature options, and presets last.
        /// LoadPresets builds preset details only when a feature tree is already loaded. Otherwise
        /// LoadPresetDetails has to be called after LoadFeatureTree.
        /// </summary>
        public void LoadData()
        {
            LoadPaperSizes();
            LoadWatermarks();
            this.features = this.LoadFeatureOptions(featureHandler.CurrentDevMode);
            LoadPresets();
        }
        /// <summary>
        /// Rebuilds the preset list from the handler in handler order. Details are filled in only
        /// after the feature tree is loaded.
        /// </summary>
        private void LoadPresets()
        {
            Presets.Clear();
            string[] presetNames = featureHandler.GetPresetNames();
            int i = 0;
            foreach (string name in presetNames)
            {
                // Each preset is queried from the handler by name four times: description text,
                // DevMode, and native descriptor. A name that the handler cannot resolve therefore
                // shows up in several fields at once.
                Presets.Add(new PresetItem()
                {
                    Name = name,
                    Description = featureHandler.GetPresetDescriptionByName(name),
                    DevMode = featureHandler.GetPresetByName(name),
                    NativePreset = featureHandler.GetPresetDescription(name)
                });
                i++;
            }
            // Before LoadFeatureTree, details stay unset. LoadPresetDetails must then be called
            // separately.
            if (featureTree != null)
                LoadPresetDetails();
        }
        /// <summary>
        /// Builds, for each preset, the list of settings that differ from the driver default. Only
        /// feature types present in the loaded feature tree are included.
        /// </summary>
        public void LoadPresetDetails()
        {
            // ToDictionary throws ArgumentException if LoadFeatureValues yields the same option
            // type twice. The builder must therefore produce each type only once per DevMode, both
            // here and at the per-preset call below.
            var featureOptions_Default = LoadFeatureValues(featureHandler.DefaultDevMode).ToDictionary(o => o.Type);
            // Feature tree items are flattened, and each feature id becomes its option types.
            // Distinct drops types shared by several features.
            var featureOptionTypes = featureTree.Items.SelectHierarchically(item => item.Items)
                .Where(item => item.Type == PageItemType.Feature)
                .SelectMany(featureTreeItem =>
                {
                    CapabilityType ct = featureHandler.GetCapabilityType(featureTreeItem.Id);
                    List<FeatureOptionType> optionTypes = DataToOptionMapping.GetOptionTypes(ct);
                    // OrEmpty is applied to the mapping result before flattening, so a capability
                    // that maps to no option types adds nothing to the list.
                    return optionTypes.OrEmpty();
                })
                .Distinct().ToArray();

            // One LangService instance is shared by every detail item of every preset built in
            // this call.
            LangService langService = new LangService(featureHandler);

            foreach (var preset in Presets)
            {
                // Each preset's options are read from its own DevMode with the same builder path
                // as the defaults, so both dictionaries are keyed by the same option types.
                var featureOptions = LoadFeatureValues(preset.DevMode).ToDictionary(o => o.Type);

                // Worked case: a preset with duplex set to long edge and a default with no duplex
                // yields one duplex detail. An equal paper size is dropped, and PreviewLayout is
                // always dropped. A type missing from either dictionary is skipped by the first
                // filter, because FindObject then returns null.
                var details = featureOptionTypes.Select(optionType => new
                {
                    option = Helpers.FindObject(featureOptions, optionType),
                    option_Default = Helpers.FindObject(featureOptions_Default, optionType),
                })
                .Where(t => t.option != null && t.option_Default != null)
                .Where(t => !Equals(t.option.Value, t.option_Default.Value) || alwaysInDetails_FeatureOptions.Contains(t.option.Type))
                .Where(t => !FeaturesToKeep.Contains(t.option.Type))
                .Select(t =>
                {
                    // Orientation and N-up are read from the preset so each detail item can be
                    // described for that layout.
                    var orientation = preset.DevMode.GetFeatureData<OrientationData>(CapabilityType.ftOrientation).wOrientation;
                    // N-up is read once per kept detail item, not once per preset. The preset
                    // DevMode is queried again for every item that passes the filters.
                    var nup = preset.DevMode.GetFeatureData<LayoutData>(CapabilityType.ftLayout).wNupCount;

                    return new PresetDetailItem(langService, orientation, nup)
                    {
                        Type = t.option.Type,
                        Value = t.option.Value,
                    };
                })
                .Where(item => item != null)
                .ToArray();

                // Details are replaced for each preset on every call. When no option differs, the
                // result is an empty array, not null.
                preset.Details = details;
            }
        }
        /// <summary>
        /// Loads option values for every feature in devMode. Unlike LoadFeatureOptions, it does not
        /// reset old values or add defaults.
        /// </summary>
        private List<FeatureOptionInfo> LoadFeatureValues(FeatureHandlerService.DevMode devMode)
        {
            // GetFeatures is given null here. LoadFeatureOptions instead replaces null with the
            // full FeatureDataTypes key list before calling it.
            Dictionary<CapabilityType, object> features = devMode.GetFeatures(null);
            FeatureOptionBuilder foptionBuilder = new FeatureOptionBuilder(featureHandler, this);
            List<FeatureOptionInfo> options = new List<FeatureOptionInfo>(features.Count);
            foreach (KeyValuePair<CapabilityType, object> item in features)
            {
                // The same builder turns one capability's data object into zero or more option
                // entries, so the result can hold more items than features.Count.
                List<FeatureOptionInfo> opts = foptionBuilder.GetFeatureOptions(devMode, item.Value, item.Key);
                options.AddRange(opts);
            }
            return options;
        }
        /// <summary>
        /// Throws when the attribute is missing or not a ushort number.
        /// </summary>
        public ushort GetPaperSizeRange(string attrItemStr)
        {
            // Example: an attribute of "297" yields 297. A missing attribute, read as null, makes
            // ushort.Parse throw ArgumentNullException, and "70000" throws OverflowException.
            string strRange = featureHandler.GetCapabilityAttribute(CapabilityType.ctCustomPaper, attrItemStr);
            return ushort.Parse(strRange);
        }
        public void LoadPaperSizes()
        {
            // The list is replaced, not merged, so earlier entries that the handler no longer
            // reports are dropped.
            paperSizes = featureHandler.GetCustomPapers(true).ToList();
        }
        public List<PaperSizeData> GetPaperSizes()
        {
            return paperSizes;
        }
        public void SavePaperSizes(IEnumerable<PaperSizeData> paperSizes)
        {
            // The handler is written first, so the cached list stays unchanged if
            // StoreCustomPapers throws. The sequence is enumerated twice, once for ToArray and
            // once for ToList, so a lazily built sequence must yield the same items both times.
            featureHandler.StoreCustomPapers(paperSizes.ToArray());
            this.paperSizes = paperSizes.ToList();
        }
        public void LoadWatermarks()
        {
            watermarks = featureHandler.GetWatermarks().ToList();
        }
        public List<TouchBasedUI.Common.Base.WatermarkData> GetWatermarks()
        {
            return watermarks;
        }
        public void SaveWatermarks(IEnumerable<Base.WatermarkData> watermarks)
        {
            // Works like SavePaperSizes: the handler is written first, then the cached list, and
            // the input is enumerated twice.
            featureHandler.SaveWatermarks(watermarks.ToArray());
            this.watermarks = watermarks.ToList();
        }
        public bool IsSmartPanelSupported(out bool bEnabled)
        {
            // The out flag comes straight from the handler. The return value says whether the
            // panel exists at all.
            return featureHandler.IsSmartPanelSupported(out bEnabled);
        }
        public void LaunchSmartPanel()
        {
            featureHandler.LaunchSmartPanel();
        }
        /// <summary>
        /// Maps an option type to the id of the control that edits it. Example:
        /// LayoutData_wNupCount gives "PagesPSideCombo". Any type without a case falls to default
        /// and returns an empty string.
        /// </summary>
        private string SelectEditorControlId(FeatureOptionType type)
        {
            string ctrlID = string.Empty;
            switch (type)
            {
                case (FeatureOptionType.Copies):
                    ctrlID = "CopiesSpin";
                    break;
                case (FeatureOptionType.OrientationData_wRotate):
                    ctrlID = "RotateCheck";
                    break;
                case (FeatureOptionType.ColorModeData_bBlackOptimization):
                    ctrlID = "BlackOptimization";
                    break;
                case (FeatureOptionType.LayoutData_wLayoutMode):
                    ctrlID = "TypeCombo";
                    break;
                case (FeatureOptionType.LayoutData_wNupCount):
                    ctrlID = "PagesPSideCombo";
                    break;
                case (FeatureOptionType.LayoutData_wNupLayout):
                    ctrlID = "PageOrderCombo";
                    break;
                case (FeatureOptionType.LayoutData_wNupBorder):
                    ctrlID = "PrintPageBorderCombo";
                    break;
                case (FeatureOptionType.LayoutData_wPosterCount):
                    ctrlID = "PagesLayoutCombo";
                    break;
                case (FeatureOptionType.LayoutData_wPosterOverlap):
                    ctrlID = "PosterOverlapEdit";
                    break;
                case (FeatureOptionType.LayoutData_wFoldMethod):
                    ctrlID = "FoldOption";
                    break;
                case (FeatureOptionType.LayoutData_wSheetsPerSet):
                    ctrlID = "FoldMethodSpinEdit";
                    break;
                case (FeatureOptionType.PaperSizeData_wPaperSize):
                    ctrlID = "PaperSizeCombo";
                    break;
                case (FeatureOptionType.ScalingData_FitPage_wPaperSize):
                    ctrlID = "FitToPageCombo";
                    break;
                case (FeatureOptionType.ScalingData_wERRatio):
                    ctrlID = "PercentageEdit";
                    break;
                case (FeatureOptionType.WaterMark_szName):
                    ctrlID = "WatermarkCombo";
                    break;
                case (FeatureOptionType.EcoPrintingData_Layout_wNupCount):
                    ctrlID = "NUPCombo";
                    break;
                case (FeatureOptionType.EcoPrintingData_wColorMode):
                    ctrlID = "ColorModeCombo";
                    break;
                case (FeatureOptionType.EcoPrintingData_bSkipBlankPages):
                    ctrlID = "SkipBlanksCombo";
                    break;
                case (FeatureOptionType.EcoPrintingData_wTonerSave):
                    ctrlID = "TonerSaveCombo";
                    break;
                case (FeatureOptionType.EcoPrintingData_szPassword):
                    ctrlID = "PasswordButton";
                    break;
                case (FeatureOptionType.PaperSizeData_szFormName):
                    ctrlID = "CustomNameEdit";
                    break;
                case (FeatureOptionType.PaperSizeData_wPaperLength):
                    ctrlID = "HeightSpin";
                    break;
                case (FeatureOptionType.PaperSizeData_wPaperWidth):
                    ctrlID = "WidthSpin";
                    break;
                default:
                    break;
            }
            return ctrlID;
        }
        /// <summary>
        /// After this call, the next SetFocusedControl opens help for the control the user touches.
        /// The help cursor stays until CallHelp resets it.
        /// </summary>
        public void CallHelpOnFocus()
        {
            Mouse.OverrideCursor = Cursors.Help;
            this.callHelpOnFocus = true;
        }
        public void CallHelp(Window parentWindow)
        {
            // Cursor and mode are reset before the handler call, so the UI leaves help mode even
            // if the handler call throws.
            Mouse.OverrideCursor = null;
            this.callHelpOnFocus = false;
            this.featureHandler.CallHelp(this.focusedCapability, this.focusedCntrlId, parentWindow);
        }
        public void SetFocusedControl(FeatureOptionType type, string cntrlID, Window parentWindow)
        {
            // The focused capability comes from the option type's mapping. The control id is kept
            // separately, so help can target a single control within a capability.
            CapabilityType ct = DataToOptionMapping.GetCapabilityType(type);
            this.focusedCapability = ct;
            // A null id is stored as empty so CallHelp always passes a string.
            this.focusedCntrlId = cntrlID ?? string.Empty;
            if (this.callHelpOnFocus)
            {
                this.CallHelp(parentWindow);
            }
        }
        public bool IsInHelpMode
        {
            get { return this.callHelpOnFocus; }
        }
        /// <summary>
        /// Returns the print-mode options only for a confidential hold with a blank password, which
        /// the user still has to fill in. Otherwise it returns null.
        /// </summary>
        public List<FeatureOptionInfo> GetConfidentialPrintModeOptions(PresetItem item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            List<FeatureOptionInfo> res = null;
            // Only ftPrintMode is loaded, so the returned list holds the print-mode options alone,
            // with their defaults attached by LoadFeatureOptions.
            List<FeatureOptionInfo> options = LoadFeatureOptions(item.DevMode, new List<CapabilityType>() { CapabilityType.ftPrintMode });
            FeatureOptionInfo holdMode = options.FirstOrDefault((el) => el.Type == FeatureOptionType.PrintModeData_wHoldMode);
            // This is object.Equals on boxed values, so it matches only when Value is a boxed
            // ushort equal to ModeConf. A boxed HoldMode enum of the same number compares unequal.
            if (holdMode != null && Equals(holdMode.Value, (ushort)DevModeDef.HoldMode.ModeConf))
            {

                FeatureOptionInfo pin = options.FirstOrDefault((el) => el.Type == FeatureOptionType.PrintModeData_szPassword);
                // The cast throws if the password value is not a string. A null value passes
                // IsNullOrWhiteSpace. Example: a password of "  " returns the options, while
                // "1234" leaves the result null.
                if (pin != null && string.IsNullOrWhiteSpace((string)pin.Value))
                {
                    res = options;
                }
            }
            return res;
        }
        /// <summary>
        /// Applies options straight to the preset's DevMode and validates them against a clone
        /// taken before the change. The tooltip result is discarded.
        /// </summary>
        public void UpdateOptions(PresetItem item, List<FeatureOptionInfo> options)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            if (options == null)
            {
                throw new ArgumentNullException("options");
            }
            // The tooltip is passed by reference so validation can fill it, but this method never
            // reads it afterwards.
            string toolTip = null;

            // The clone is taken in the argument list before the changes are written, so
            // validation sees the preset's values before and after. Unlike UpdateDevmode, this
            // leaves featureHandler.PrevDevMode alone, reloads no options and raises no events.
            UpdateDevmodeStatic(options, item.DevMode, item.DevMode.Clone(), featureHandler.DefaultDevMode, ConstraintService, AllPapers, this.GetPaperSizes(), ref toolTip);
        }

        #endregion
        // Get the list of feature options to be displayed in UI.
        List<FeatureOptionInfo> LoadFeatureOptions(FeatureHandlerService.DevMode devMode, IEnumerable<CapabilityType> capsToLoad = null)
        {
            if (devMode == null)
            {
                throw new ArgumentNullException("devMode");
            }
            if (capsToLoad == null)
            {
                // With no explicit list, every capability known to FeatureDataTypes is loaded.
                // GetConfidentialPrintModeOptions narrows the list to one capability.
                capsToLoad = FeatureHandlerService.FeatureDataTypes.Keys;
            }

            // Get the list of the features with their associated data.
            Dictionary<CapabilityType, object> features = devMode.GetFeatures(capsToLoad);
            FeatureOptionBuilder foptionBuilder = new FeatureOptionBuilder(featureHandler, this);
            List<FeatureOptionInfo> options = new List<FeatureOptionInfo>(features.Count);
            foreach (KeyValuePair<CapabilityType, object> item in features)
            {
                List<FeatureOptionInfo> opts = foptionBuilder.GetFeatureOptions(devMode, item.Value, item.Key); ;
                foreach (FeatureOptionInfo opt in opts)
                {
                    // The old value is reset so OldValue matches Value right after loading. Update
                    // later compares the two to decide whether a preset was really changed.
                    opt.ResetOldValue();
                    options.Add(opt);
                }
            }
            // Load the defaults.
            var dic = options.ToDictionary(option => option.Type);
            {
                // The defaults are read with the same capability list, so a partial load gets
                // defaults only for the capabilities it loaded.
                var defFeatures = featureHandler.DefaultDevMode.GetFeatures(capsToLoad);
                foreach (KeyValuePair<CapabilityType, object> item in defFeatures)
                {
                    List<FeatureOptionInfo> opts = foptionBuilder.GetFeatureOptions(featureHandler.DefaultDevMode, item.Value, item.Key);
                    foreach (FeatureOptionInfo def in opts)
                    {
                        FeatureOptionInfo curOption = Helpers.FindObject(dic, def.Type);
                        // Defaults for option types that the current DevMode lacks are ignored.
                        if (curOption != null)
                        {
                            curOption.DefaultValue = def.Value;
                        }
                    }
                }
            }
            return options;
        }
        // Return all feature options in UI representation format.
        public List<FeatureOptionInfo> GetFeatureOptions()
        {
            // Returns the live list, not a copy, and null before LoadData. Callers see later
            // in-place updates.
            return features;
        }

        public UIItemState GetItemState(FeatureOptionType type, object value)
        {
            List<FeatureReason> reasons;
            // The reasons are discarded. Use the three-argument overload to get them.
            return GetItemState(type, value, out reasons);
        }
        // Report the UI state of the given option value.
        public UIItemState GetItemState(FeatureOptionType type, object value, out List<FeatureReason> reasons)
        {
            reasons = null;
            // Only an exact boxed ushort is checked. A boxed int or enum of the same number
            // returns None without asking the DevMode.
            if (value.GetType() != typeof(ushort))
            {
                return UIItemState.None;
            }
            CapabilityType ct = DataToOptionMapping.GetCapabilityType(type);
            // The scaling ratio is checked against its own range capability, not the mapped one.
            if (type == FeatureOptionType.ScalingData_wERRatio)
            {
                ct = CapabilityType.ctScalingRatio;
            }
            // The selected preset's DevMode is checked while a preset is active. Otherwise the
            // current DevMode is used.
            FeatureHandlerService.DevMode devMode = selectedPreset != null ? selectedPreset.DevMode : featureHandler.CurrentDevMode;
            // Example: checking value 3 of DuplexData_wDuplex while a preset is selected asks the
            // preset's DevMode whether 3 is allowed for ftDuplex. A result of fsDisabled becomes
            // Error. fsEco and fsEnabled both become None.
            FeatureState state = devMode.GetCapabilityState(ct, (ushort)value, out reasons);
            UIItemState res = UIItemState.None;
            // Optional maps to Warning and disabled to Error. Every other state is None.
            if (state == FeatureState.fsOptional)
            {
                res = UIItemState.Warning;
            }
            else if (state == FeatureState.fsDisabled)
            {
                res = UIItemState.Error;
            }

            return res;
        }
        #region update others states

        /// <summary>
        /// Sets the option's enabled state from the DevMode, refines it for eco and black
        /// optimisation, then applies capability attributes.
        /// </summary>
        internal void UpdateOptionState(FeatureHandlerService.DevMode devMode, FeatureOptionInfo option)
        {
            CapabilityType ct = DataToOptionMapping.GetCapabilityType(option.Type);
            List<FeatureReason> reasons;
            // The reasons from GetState are the ones stored on the option. The reasons from the
            // eco check below are discarded.
            FeatureState state = devMode.GetState(ct, out reasons);
            // Refinement happens only for enabled features, so disabled or optional states are
            // never overwritten.
            if (state == FeatureState.fsEnabled)
            {
                switch (option.Type)
                {
                    // For these types the chosen value is checked again. If that value is an eco
                    // value, the option shows as eco even though the feature is plainly enabled.
                    case (FeatureOptionType.QualityData_wQuality):
                    case (FeatureOptionType.ColorModeData_wColorMode):
                    case (FeatureOptionType.DuplexData_wDuplex):
                    case (FeatureOptionType.DuplexManualData_wDuplex):
                    case (FeatureOptionType.LayoutData_wLayoutMode):
                    case (FeatureOptionType.TonerSave):
                    case (FeatureOptionType.SkipBlankPages):
                        {
                            List<FeatureReason> rs;
                            // The option value must be a ushort here, or the unbox throws.
                            if (devMode.GetCapabilityState(ct, (ushort)option.Value, out rs) == FeatureState.fsEco)
                            {
                                state = FeatureState.fsEco;
                            }
                        }
                        break;
                    case (FeatureOptionType.ColorModeData_bBlackOptimization):
                        {
                            // The colour mode is read from the DevMode being evaluated, which is
                            // not always CurrentDevMode.
                            var color=devMode.GetFeatureData<ColorModeData >(CapabilityType.ftColorMode);
                            // Black optimisation is disabled when the colour mode is mono.
                            if (color.wColorMode == (ushort)DevModeDef.ColorMode.Gray)
                            {
                                state = FeatureState.fsDisabled;
                            }
                        }
                        break;
                }

            }
            option.SetState(state, reasons);
            // Attributes are applied after the state, so visibility and length rules from the
            // driver are set on every state refresh.
            UpdateFromAttributes(option);
        }
        /// <summary>
        /// Splits a set's values into disabled ones (Error) and warning ones. Values with no issue
        /// are in neither list.
        /// </summary>
        internal void UpdateOptionItemState(FeatureOptionInfo option)
        {
            // Only set-style options carry per-value states. Every other option returns at once
            // with nothing changed.
            FeatureOptionSetInfo optionSet = option as FeatureOptionSetInfo;
            if (optionSet == null)
                return;

            List<object> opDisabled = new List<object>();
            List<object> opWarning = new List<object>();
            UIItemState state;
            // Every value goes through the service's GetItemState, so only ushort values can be
            // flagged. Example: set {0, 1, 2}, where 1 is disabled and 2 optional, gives disabled
            // [1] and warning [2].
            foreach (var val in optionSet.Set)
            {
                state = GetItemState(optionSet.Type, val);
                if (state == UIItemState.Error)
                {
                    opDisabled.Add(val);
                }
                else if (state == UIItemState.Warning)
                {
                    opWarning.Add(val);
                }
            }
            optionSet.UpdateItemsStates(opDisabled, opWarning);
        }

        /// <summary>
        /// Applies driver attributes to an option: visibility, allowed lengths and character rules.
        /// Missing attributes fall back to the fixed values set in code.
        /// </summary>
        internal void UpdateFromAttributes(FeatureOptionInfo option)
        {
            {
                if (option.Type == FeatureOptionType.LayoutData_wFoldMethod ||
                    option.Type == FeatureOptionType.EcoPrintingData_Layout_wFoldMethod)
                {
                    // Both fold option types read the attribute of LayoutData_wFoldMethod's
                    // capability, so the eco fold option follows the layout capability's setting.
                    CapabilityType ct = DataToOptionMapping.GetCapabilityType(FeatureOptionType.LayoutData_wFoldMethod);
                    string attr = featureHandler.GetCapabilityAttribute(ct, "FOLDMETHOD");
                    // The fold method shows only when the attribute is TRUE, ignoring case. A
                    // missing attribute hides it.
                    option.IsVisible = string.Equals(attr, "TRUE", StringComparison.OrdinalIgnoreCase);
                }
                {
                    #region JA
                    if (option.Type == FeatureOptionType.JobAccounting_wPermission)
                    {
                        FeatureOptionSetWithAttributeInfo op = (option as FeatureOptionSetWithAttributeInfo);
                        if (op != null)
                        {
                            CapabilityType ct = DataToOptionMapping.GetCapabilityType(FeatureOptionType.JobAccounting_wPermission);
                            // The item selector string is built as "VALUE=0". The second lookup
                            // below uses "VALUE=1". Each result is a bool stored under the
                            // matching key.
                            string item = string.Format("{0}={1}", "VALUE", (ushort)0);
                            string attr = featureHandler.GetCapabilityItemAttribute(ct, item, "PERMISSION");
                            if (string.Equals(attr, "TRUE", StringComparison.OrdinalIgnoreCase))
                            {
                                // Add throws if ItemToAttribute already has the key, so this runs
                                // only once per option object.
                                op.ItemToAttribute.Add((ushort)0, true);
                            }
                            else
                            {
                                op.ItemToAttribute.Add((ushort)0, false);
                            }
                            item = string.Format("{0}={1}", "VALUE", (ushort)1);
                            attr = featureHandler.GetCapabilityItemAttribute(ct, item, "PERMISSION");
                            if (string.Equals(attr, "TRUE", StringComparison.OrdinalIgnoreCase))
                            {
                                op.ItemToAttribute.Add((ushort)1, true);
                            }
                            else
                            {
                                op.ItemToAttribute.Add((ushort)1, false);
                            }
                        }
                    }
                    if (option.Type == FeatureOptionType.JobAccounting_wEncryption)
                    {
                        FeatureOptionSetWithAttributeInfo op = (option as FeatureOptionSetWithAttributeInfo);
                        if (op != null)
                        {
                            CapabilityType ct = DataToOptionMapping.GetCapabilityType(FeatureOptionType.JobAccounting_wEncryption);
                            string item = string.Format("{0}={1}", "VALUE", (ushort)0);
                            string attr = featureHandler.GetCapabilityItemAttribute(ct, item, "ENCRYPTION");
                            if (string.Equals(attr, "TRUE", StringComparison.OrdinalIgnoreCase))
                            {
                                op.ItemToAttribute.Add((ushort)0, true);
                            }
                            else
                            {
                                op.ItemToAttribute.Add((ushort)0, false);
                            }
                            // The PinCode item attribute is stored under key 1.
                            item = string.Format("{0}={1}", "VALUE", (ushort)DevModeDef.JobAccountingType.PinCode);
                            attr = featureHandler.GetCapabilityItemAttribute(ct, item, "ENCRYPTION");
                            if (string.Equals(attr, "TRUE", StringComparison.OrdinalIgnoreCase))
                            {
                                op.ItemToAttribute.Add((ushort)1, true);
                            }
                            else
                            {
                                op.ItemToAttribute.Add((ushort)1, false);
                            }
                        }
                    }
                    if (option.Type == FeatureOptionType.JobAccounting_szUserId)
                    {
                        FeatureOptionTextInfo op = (option as FeatureOptionTextInfo);
                        if (op != null)
                        {
                            op.MinLength = 1;
                            CapabilityType ct = DataToOptionMapping.GetCapabilityType(option.Type);
                            // This comparison is case-sensitive, unlike the FOLDMETHOD check
                            // above, so "true" in lower case counts as false.
                            op.IsAlphanumExtended = string.Equals("TRUE", featureHandler.GetCapabilityAttribute(ct, "ALPHANUMEXT"));

                            string item = string.Format("{0}={1}", "VALUE", (ushort)0);
                            string attr = featureHandler.GetCapabilityItemAttribute(ct, item, "MAXUSERID");
                            int val = 0;
                            // Example: MAXUSERID "200" gives 129, "64" gives 64, and a missing or
                            // non-numeric value gives 32. Math.Min caps only the top, so a parsed
                            // negative value passes through as it is.
                            if (int.TryParse(attr, out val))
                            {
                                // The user id limit is capped at 129 characters. Without the
                                // attribute it is 32.
                                op.MaxLength = Math.Min(val, 128 + 1);
                            }
                            else
                            {
                                op.MaxLength = 32;
                            }

                            // A missing or unparsable domain length gives 0.
                            attr = featureHandler.GetCapabilityItemAttribute(ct, item, "MAXDOMAINLEN");
                            val = 0;
                            if (int.TryParse(attr, out val))
                            {
                                op.MaxDomainLength = val;
                            }
                            else
                            {
                                op.MaxDomainLength = 0;
                            }
                            
                            attr = featureHandler.GetCapabilityItemAttribute(ct, item, "UIDINVALIDTKN");
                            // A missing token list becomes an empty string, so no characters are
                            // blocked. The print-mode fields below use a fixed list instead.
                            op.RestrictedSymbols = attr == null ? string.Empty : attr;
                            
                            // These forced values override the ALPHANUMEXT result read above.
                            op.IsAlphanum = true;
                            op.IsAlphanumExtended = true;
                        }
                    }
                    if (option.Type == FeatureOptionType.JobAccounting_szPassword)
                    {
                        FeatureOptionTextInfo op = (option as FeatureOptionTextInfo);
                        if (op != null)
                        {
                            // The password minimum is 4 unless MIN says otherwise. The maximum is
                            // 32 unless MAX is set.
                            op.MinLength = 4;
                            CapabilityType ct = DataToOptionMapping.GetCapabilityType(option.Type);
                            op.IsAlphanumExtended = string.Equals("TRUE", featureHandler.GetCapabilityAttribute(ct, "ALPHANUMEXT"));

                            string item = string.Format("{0}={1}", "VALUE", (ushort)0);
                            // MAX is read from the item "VALUE=0" of the password capability.
                            // Example: "16" gives a maximum of 16, and a missing value gives 32.
                            string attr = featureHandler.GetCapabilityItemAttribute(ct, item, "MAX");
                            int val = 0;
                            if (int.TryParse(attr, out val))
                            {
                                op.MaxLength = val;
                            }
                            else
                            {
                                op.MaxLength = 32;
                            }

                            attr = featureHandler.GetCapabilityItemAttribute(ct, item, "MIN");
                            val = 0;
                            if (int.TryParse(attr, out val))
                            {
                                // Example: MIN "6" gives a minimum of 6. The value is taken as
                                // parsed, with no check against MaxLength.
                                op.MinLength = val;
                            }
                            else
                            {
                                op.MinLength = 4;
                            }

                            attr = featureHandler.GetCapabilityItemAttribute(ct, item, "MIN");
                            attr = featureHandler.GetCapabilityItemAttribute(ct, item, "ALPHANUMPASS");
                            // Alphanumeric is on unless the attribute is exactly FALSE, so a
                            // missing value counts as allowed.
                            op.IsAlphanum = !string.Equals(attr, "FALSE");
                        }
                    }
                    if (option.Type == FeatureOptionType.JobAccounting_szPinCode)
                    {
                        FeatureOptionTextInfo op = (option as FeatureOptionTextInfo);
                        if (op != null)
                        {
                            CapabilityType ct = DataToOptionMapping.GetCapabilityType(option.Type);
                            op.IsAlphanumExtended = string.Equals("TRUE", featureHandler.GetCapabilityAttribute(ct, "ALPHANUMEXT"));

                            // The PIN attributes are read from the item whose value is the PinCode
                            // account type, not from item 0 as for the user id and password.
                            string item = string.Format("{0}={1}", "VALUE", (ushort)DevModeDef.JobAccountingType.PinCode);
                            string attr = featureHandler.GetCapabilityItemAttribute(ct, item, "ALPHANUM");
                            // PIN alphanumeric is on only for exactly TRUE, which is
                            // case-sensitive.
                            op.IsAlphanum = string.Equals(attr, "TRUE");
                           
                            attr = featureHandler.GetCapabilityItemAttribute(ct, item, "MINPINCODE");
                            int val = 0;
                            if (int.TryParse(attr, out val))
                            {
                                // Example: MINPINCODE "4" and MAXPINCODE "8" allow 4 to 8
                                // characters. Missing attributes give the same 4 to 32 range as
                                // the password.
                                op.MinLength = val;
                            }
                            else
                            {
                                op.MinLength = 4;
                            }

                            attr = featureHandler.GetCapabilityItemAttribute(ct, item, "MAXPINCODE");
                            val = 0;
                            if (int.TryParse(attr, out val))
                            {
                                op.MaxLength = val;
                            }
                            else
                            {
                                op.MaxLength = 32;
                            }
                            
                            attr = featureHandler.GetCapabilityItemAttribute(ct, item, "MAXDOMAINLEN");
                            val = 0;
                            if (int.TryParse(attr, out val))
                            {
                                op.MaxDomainLength = val;
                            }
                            else
                            {
                                op.MaxDomainLength = 0;
                            }

                            attr = featureHandler.GetCapabilityItemAttribute(ct, item, "PINCODEINVALIDTKN");
                            op.RestrictedSymbols = attr == null ? string.Empty : attr;
                        }
                    }
                    #endregion
                }
                {
                    #region secure print
                    if (option.Type == FeatureOptionType.PrintModeData_szPassword)
                    {
                        FeatureOptionTextInfo op = (option as FeatureOptionTextInfo);
                        if (op != null)
                        {
                            // Secure print PIN defaults to exactly 4 characters. MAXPASS and
                            // MINPASS override this only when they parse.
                            op.MinLength = 4;
                            op.MaxLength = 4;
                            CapabilityType ct = DataToOptionMapping.GetCapabilityType(option.Type);
                            op.IsAlphanumExtended = string.Equals("TRUE", featureHandler.GetCapabilityAttribute(ct, "ALPHANUMEXT"));

                            // Unlike the job-accounting password, ALPHANUMPASS is read as a
                            // capability attribute here, not as an item attribute.
                            string attr = featureHandler.GetCapabilityAttribute(ct, "ALPHANUMPASS");
                            op.IsAlphanum = !string.Equals(attr, "FALSE");

                            attr = featureHandler.GetCapabilityAttribute(ct, "MAXPASS");
                            int val = 0;
                            if (int.TryParse(attr, out val))
                            {
                                // Example: MAXPASS "8" with MINPASS missing allows 4 to 8
                                // characters. Values that do not parse leave the fixed 4 in place.
                                op.MaxLength = val;
                            }

                            attr = featureHandler.GetCapabilityAttribute(ct, "MINPASS");
                            val = 0;
                            if (int.TryParse(attr, out val))
                            {
                                op.MinLength = val;
                            }

                            // A missing token list becomes empty, so any character is allowed. Job
                            // name and user id below fall back to a fixed list instead.
                            attr = featureHandler.GetCapabilityAttribute(ct, "PWINVALIDTKN");
                            if (attr == null)
                            {
                                op.RestrictedSymbols = string.Empty;
                            }
                            else
                            {
                                op.RestrictedSymbols = attr;
                            }
                        }
                    }
                    if (option.Type == FeatureOptionType.PrintModeData_szJobName)
                    {
                        FeatureOptionTextInfo op = (option as FeatureOptionTextInfo);
                        if (op != null)
                        {
                            op.MinLength = 0;
                            // Job names may be empty and up to 64 characters long.
                            op.MaxLength = 64;
                            CapabilityType ct = DataToOptionMapping.GetCapabilityType(option.Type);
                            op.IsAlphanumExtended = string.Equals("TRUE", featureHandler.GetCapabilityAttribute(ct, "ALPHANUMEXT"));

                            string str = featureHandler.GetCapabilityAttribute(ct, "JOBINVALIDTKN");
                            if (str == null)
                            {
                                // The default restricted characters are used when the driver gives
                                // no list.
                                op.RestrictedSymbols = "/\\\"\n\0 ";
                            }
                            else
                            {
                                op.RestrictedSymbols = str;
                            }
                            op.IsAlphanum = true;
                            op.IsAlphanumExtended = true;
                        }
                    }
                    if (option.Type == FeatureOptionType.PrintModeData_szUserId)
                    {
                        FeatureOptionTextInfo op = (option as FeatureOptionTextInfo);
                        if (op != null)
                        {
                            op.MinLength = 0;
                            // Print-mode user ids may be empty and up to 20 characters long. They
                            // use the same fixed fallback token list as the job name.
                            op.MaxLength = 20;
                            CapabilityType ct = DataToOptionMapping.GetCapabilityType(option.Type);
                            op.IsAlphanumExtended = string.Equals("TRUE", featureHandler.GetCapabilityAttribute(ct, "ALPHANUMEXT"));

                            string str = featureHandler.GetCapabilityAttribute(ct, "UIDINVALIDTKN");
                            if (str == null)
                            {
                                op.RestrictedSymbols = "/\\\"\n\0 ";
                            }
                            else
                            {
                                op.RestrictedSymbols = str;
                            }
                            op.IsAlphanum = true;
                            op.IsAlphanumExtended = true;
                        }
                    }
                    #endregion
                }
                {
                    #region eco
                    if (option.Type == FeatureOptionType.EcoPrintingData_szPassword)
                    {
                        FeatureOptionTextInfo op = (option as FeatureOptionTextInfo);
                        if (op != null)
                        {
                            CapabilityType ct = DataToOptionMapping.GetCapabilityType(option.Type);
                            // EcoPrintingData_szPassword is not among the cached eco items below,
                            // so this attribute alone sets its visibility.
                            string attr = featureHandler.GetCapabilityAttribute(ct, "SUPPORTADMINFORCED");
                            // The admin password shows unless the attribute is exactly FALSE.
                            if (!string.Equals("FALSE", attr))
                            {
                                op.IsVisible = true;
                            }
                            else
                            {
                                op.IsVisible = false;
                            }
                        }
                    }
                    #endregion
                }
            }
            // This fills the cache and must come before the cachedEcoItems lookup below, which
            // would fail while the cache is null.
            var ecoItms = GetEcoItemsInEco();
            // The dictionary returned and the field are the same object, so checking the field and
            // indexing ecoItms agree. Example: if the driver marks ColorMode unsupported,
            // EcoPrintingData_wColorMode is hidden even if earlier code made it visible.
            if (cachedEcoItems.Keys.Contains(option.Type))
            {
                bool value = ecoItms[option.Type];
                // Eco items that the driver reports as unsupported are hidden. Supported items
                // keep their earlier visibility.
                if (value == false)
                {
                    option.IsVisible = false;
                }
            }

        }
        /// <summary>
        /// Drops paper sizes marked LARGE from the fit-to-page list.
        /// </summary>
        internal List<ushort> UpdateSetForScalingPaperSize(List<ushort> set)
        {
            // Input order is kept. Example: set [1, 2], where item 2 has LARGE=TRUE, returns [1].
            // The comparison is case-sensitive, so "true" in lower case keeps the paper.
            List<ushort> ret = new List<ushort>();
            foreach (var value in set)
            {
                string param = string.Format("{0}={1}", "VALUE", value);
                bool large = string.Equals(featureHandler.GetCapabilityItemAttribute(CapabilityType.ftPaperSize, param, "LARGE"), "TRUE");
                if (!large)
                {
                    ret.Add(value);
                }
            }
            return ret;
        }
        #endregion

        #region Eco settings
        public EcoOptions GetEcoOptions()
        {
            return featureHandler.GetEcoOptions();
        }
        /// <summary>
        /// Maps an eco mode to a UI state. For the printer mode, the printer scheme picks on, off
        /// or admin-forced. Unknown modes fall to admin-forced.
        /// </summary>
        public EcoState GetEcoState(object EcoMode)
        {
            ushort PrinterScheme = 0;
            // The admin eco data is fetched only for the printer mode. For the other modes
            // PrinterScheme stays 0 and is never read.
            if (Helpers.Equals(EcoMode, DevModeDef.EcoPrinting.EcoPrinter))
            {
                EcoPrintingData ecoData = featureHandler.GetEcoData();
                if (ecoData != null)
                    PrinterScheme = ecoData.wType;
            }
            // Example: EcoPrinter with admin wType EcoNone gives esPrinterOff. EcoPrinter with no
            // admin data compares PrinterScheme 0 like any other scheme value.
            EcoState state =
                Helpers.Equals(EcoMode, DevModeDef.EcoPrinting.EcoMode) ? EcoState.esOn
            : Helpers.Equals(EcoMode, DevModeDef.EcoPrinting.EcoNone) ? EcoState.esOff
            : Helpers.Equals(EcoMode, DevModeDef.EcoPrinting.EcoPrinter) ?
                Helpers.Equals(PrinterScheme, DevModeDef.EcoPrinting.EcoMode) ? EcoState.esPrinterOn
                : Helpers.Equals(PrinterScheme, DevModeDef.EcoPrinting.EcoNone) ? EcoState.esPrinterOff
                : EcoState.esPrinterAFOn
            : EcoState.esPrinterAFOn;

            return state;
        }
        /// <summary>
        /// Fills eco fields for the new mode. Off restores device defaults, on and printer modes
        /// take admin values, and printer off undoes admin values.
        /// </summary>
        private void UpdateEcoModeValues(EcoPrintingData ecodata)
        {
            // The method changes the passed object in place. Callers must write it back, as
            // UpdateEcoOptions and PresetUpdater.UpdateEcoOptions do with SetFeature.
            ushort EcoMode = ecodata.wType;
            EcoState state = GetEcoState(EcoMode);
            EcoPrintingData adminEcoData = featureHandler.GetEcoData();
            EcoPrintingData deviceDefaultEcoData = featureHandler.DefaultDevMode.GetFeatureData<EcoPrintingData>(CapabilityType.ftEco);
            switch (state)
            {
                // Example: turning eco off copies duplex, layout, colour, status, quality, toner
                // and blank-page skipping from the default DevMode's eco data, keeping only N-up
                // page order and border from before.
                case EcoState.esOff:
                    ecodata.bSkipBlankPages = deviceDefaultEcoData.bSkipBlankPages;
                    ecodata.Duplex = deviceDefaultEcoData.Duplex;
                    {
                        // N-up page order and border survive the default layout being restored.
                        ushort unup = ecodata.Layout.wNupLayout; ushort border = ecodata.Layout.wNupBorder;
                        ecodata.Layout = deviceDefaultEcoData.Layout;
                        ecodata.Layout.wNupLayout = unup; ecodata.Layout.wNupBorder = border;
                    }
                    ecodata.wColorMode = deviceDefaultEcoData.wColorMode;
                    ecodata.wDeviceStatus = deviceDefaultEcoData.wDeviceStatus;
                    ecodata.wQuality = deviceDefaultEcoData.wQuality;
                    ecodata.wTonerSave = deviceDefaultEcoData.wTonerSave;
                    break;
                case EcoState.esOn:
                    // Duplex availability here is judged from CurrentDevMode, because
                    // IsFeatureAvailable is called without a DevMode, even when ecodata belongs to
                    // an edited preset.
                    if (IsFeatureAvailable(CapabilityType.ftDuplex))
                    {
                        // Duplex is forced only when the user has not already chosen long or
                        // short.
                        if (ecodata.Duplex.wDuplex != (ushort)DevModeDef.DuplexMode.DuplexLongEdge && ecodata.Duplex.wDuplex != (ushort)DevModeDef.DuplexMode.DuplexShortEdge)
                            ecodata.Duplex = adminEcoData.Duplex;
                    }
                    if (IsFeatureAvailable(CapabilityType.ftLayout))
                    {
                        // Booklet and poster layouts are kept. Other layouts take the admin layout
                        // but keep their border.
                        if (ecodata.Layout.wLayoutMode != (ushort)DevModeDef.LayoutMode.LayoutBooklet && ecodata.Layout.wLayoutMode != (ushort)DevModeDef.LayoutMode.LayoutPoster)
                        {
                            ushort border = ecodata.Layout.wNupBorder;
                            ecodata.Layout = adminEcoData.Layout;
                            ecodata.Layout.wNupBorder = border;
                        }
                    }
                    if (IsFeatureAvailable(CapabilityType.ftColorMode))
                        ecodata.wColorMode = adminEcoData.wColorMode;
                    if (IsFeatureAvailable(CapabilityType.ftQuality))
                        ecodata.wQuality = adminEcoData.wQuality;
                    if (IsFeatureAvailable(CapabilityType.ftSkipBlankPages))
                        ecodata.bSkipBlankPages = adminEcoData.bSkipBlankPages;
                    if (IsFeatureAvailable(CapabilityType.ftTonerSave))
                        ecodata.wTonerSave = adminEcoData.wTonerSave;
                    break;
                case EcoState.esPrinterOff:
                    // Leaving printer eco restores default duplex only when long or short edge is
                    // set, and default layout only for booklet or poster.
                    if (ecodata.Duplex.wDuplex == (ushort)DevModeDef.DuplexMode.DuplexLongEdge || ecodata.Duplex.wDuplex == (ushort)DevModeDef.DuplexMode.DuplexShortEdge)
                        ecodata.Duplex = deviceDefaultEcoData.Duplex;
                    if (ecodata.Layout.wLayoutMode == (ushort)DevModeDef.LayoutMode.LayoutBooklet || ecodata.Layout.wLayoutMode == (ushort)DevModeDef.LayoutMode.LayoutPoster)
                        ecodata.Layout = deviceDefaultEcoData.Layout;
                    // Only fields equal to the admin value go back to default, so user changes
                    // stay.
                    if (ecodata.wColorMode == adminEcoData.wColorMode)
                        ecodata.wColorMode = deviceDefaultEcoData.wColorMode;
                    if (ecodata.wQuality == adminEcoData.wQuality)
                        ecodata.wQuality = deviceDefaultEcoData.wQuality;
                    if (ecodata.bSkipBlankPages == adminEcoData.bSkipBlankPages)
                        ecodata.bSkipBlankPages = deviceDefaultEcoData.bSkipBlankPages;
                    if (ecodata.wTonerSave == adminEcoData.wTonerSave)
                        ecodata.wTonerSave = deviceDefaultEcoData.wTonerSave;
                    break;
                case EcoState.esPrinterOn:
                case EcoState.esPrinterAFOn:
                    // Unlike the plain eco-on branch, printer and admin-forced eco always take the
                    // admin duplex and layout. From the layout only N-up page order and border are
                    // kept.
                    if (IsFeatureAvailable(CapabilityType.ftDuplex))
                        ecodata.Duplex = adminEcoData.Duplex;
                    if (IsFeatureAvailable(CapabilityType.ftLayout))
                    {
                        ushort b1 = ecodata.Layout.wNupLayout, b2 = ecodata.Layout.wNupBorder;
                        ecodata.Layout = adminEcoData.Layout;
                        ecodata.Layout.wNupLayout = b1;
                        ecodata.Layout.wNupBorder = b2;
                    }
                    if (IsFeatureAvailable(CapabilityType.ftColorMode))
                        ecodata.wColorMode = adminEcoData.wColorMode;
                    if (IsFeatureAvailable(CapabilityType.ftQuality))
                        ecodata.wQuality = adminEcoData.wQuality;
                    if (IsFeatureAvailable(CapabilityType.ftSkipBlankPages))
                        ecodata.bSkipBlankPages = adminEcoData.bSkipBlankPages;
                    if (IsFeatureAvailable(CapabilityType.ftTonerSave))
                        ecodata.wTonerSave = adminEcoData.wTonerSave;
                    break;
            }
        }
        private bool IsManualDuplex(FeatureHandlerService.DevMode devMode)
        {
            // The unit value is read as a ushort, boxed, then converted back, so the comparison is
            // a plain number comparison against the Manual value.
            object DupUnit = devMode.GetFeatureData<ushort>(CapabilityType.ftDuplexUnit);
            return Convert.ToUInt16(DupUnit) == (ushort)DevModeDef.DuplexUnit.Manual;
        }
        private CapabilityType GetDuplex(FeatureHandlerService.DevMode devMode)
        {
            // The manual duplex capability is chosen only when the unit is manual and
            // ftDuplexManual is enabled. Otherwise the automatic ftDuplex is reported, even on a
            // manual unit.
            return IsManualDuplex(devMode) && featureHandler.IsCapabilityEnabled(CapabilityType.ftDuplexManual) ?
                CapabilityType.ftDuplexManual : CapabilityType.ftDuplex;
        }
        /// <summary>
        /// Duplex counts as unavailable on a manual duplex unit. Every other capability is always
        /// available.
        /// </summary>
        private bool IsFeatureAvailable(CapabilityType ct, FeatureHandlerService.DevMode devMode = null)
        {
            if (ct == CapabilityType.ftDuplex)
            {
                // Every call in this class passes no DevMode, so availability is always judged
                // from CurrentDevMode.
                return !IsManualDuplex(devMode == null ? featureHandler.CurrentDevMode : devMode);
            }
            return true;
        }
        /// <summary>
        /// Reads which eco items the driver supports once and caches them for the service's
        /// lifetime. Duplex also needs automatic duplex.
        /// </summary>
        private Dictionary<FeatureOptionType, bool> GetEcoItemsInEco()
        {
            if (cachedEcoItems == null)
            {
                CapabilityType type = CapabilityType.ctEcoOptions;
                string ident = "ID";
                string attrToCompare = "VALUE";
                string toCompare = "TRUE";
                // Each entry asks the ctEcoOptions item "ID=<name>" for its VALUE attribute. Note
                // that the Booklet item controls the N-up border key. The duplex entry is
                // evaluated against CurrentDevMode at first use only and then stays cached.
                cachedEcoItems =
                    new Dictionary<FeatureOptionType, bool>
                    {
                {FeatureOptionType.EcoPrintingData_Layout_wNupCount,                IsItemAttrValueEqualsTo(type, ident, "Nup", attrToCompare, toCompare)},
                {FeatureOptionType.EcoPrintingData_wColorMode,                      IsItemAttrValueEqualsTo(type, ident, "ColorMode", attrToCompare, toCompare)},
                {FeatureOptionType.EcoPrintingData_bSkipBlankPages,                 IsItemAttrValueEqualsTo(type, ident, "SkipBlankPages", attrToCompare, toCompare)},
                {FeatureOptionType.EcoPrintingData_wTonerSave,                      IsItemAttrValueEqualsTo(type, ident, "TonerSave", attrToCompare, toCompare)},
                {FeatureOptionType.EcoPrintingData_Duplex_wDuplex,                  IsItemAttrValueEqualsTo(type, ident, "Duplex", attrToCompare, toCompare) && GetDuplex(featureHandler.CurrentDevMode) == CapabilityType.ftDuplex},
                {FeatureOptionType.EcoPrintingData_wQuality,                        IsItemAttrValueEqualsTo(type, ident, "Quality", attrToCompare, toCompare)},
                {FeatureOptionType.EcoPrintingData_Layout_wNupBorder,               IsItemAttrValueEqualsTo(type, ident, "Booklet", attrToCompare, toCompare)}
                    };
            }
            return cachedEcoItems;
        }
        private bool IsItemAttrValueEqualsTo(CapabilityType type, string identName, string identValue, string attrName, string toCompare)
        {
            // Example: ident "ID" and value "Nup" give the item string "ID=Nup". The comparison
            // ignores case, so "true" and "TRUE" both match.
            string ident = string.Format("{0}={1}", identName, identValue);
            return string.Equals(featureHandler.GetCapabilityItemAttribute(type, ident, attrName), toCompare, StringComparison.OrdinalIgnoreCase);
        }
        private void SetMode(ushort ecoMode, EcoPrintingData data)
        {
        }
        #endregion

        /// <summary>
        /// Applies a selected preset to the current DevMode and keeps the FeaturesToKeep values. It
        /// then saves the result under the first preset's name and writes the print ticket.
        /// </summary>
        public void SaveDataToPrintTicket()
        {
            if (selectedPreset != null)
            {
                //store current PrintTicket features before set preset, they will be restored after featureHandler.SaveDataToPrintTicket() call
                Dictionary<CapabilityType, object> current = featureHandler.CurrentDevMode.GetFeatures(
                    FeaturesToKeep.Select((type) => DataToOptionMapping.GetCapabilityType(type))
                    );
                // SetDevMode replaces the whole current DevMode with the preset's. SetFeatures
                // afterwards puts back the saved capabilities. In the reverse order the preset
                // would overwrite them. selectedPreset is not cleared here.
                featureHandler.CurrentDevMode.SetDevMode(selectedPreset.DevMode);
                featureHandler.CurrentDevMode.SetFeatures(current);
            }
            // The first preset in the list, whatever it is, is overwritten with the current
            // DevMode. With no presets, nothing is saved.
            PresetItem curPreset = Presets.FirstOrDefault();

            if (curPreset != null)
            {
                featureHandler.SavePreset(curPreset.Name, curPreset.Description, featureHandler.CurrentDevMode);
            }

            // The print ticket is written last, after the preset apply and the save, so it carries
            // the merged settings.
            featureHandler.SaveDataToPrintTicket();
        }
        internal bool IsCapabilityEnabled(CapabilityType ct)
        {
            return featureHandler.IsCapabilityEnabled(ct);
        }
        public bool IsCapabilityEnabled(string pxmlName)
        {
            // The name is resolved to a capability first, so an unknown name is judged by whatever
            // GetCapabilityType returns for it.
            return featureHandler.IsCapabilityEnabled(featureHandler.GetCapabilityType(pxmlName));
        }
        private FeatureTree featureTree;
        public FeatureTree GetFeatureTree()
        {
            return this.featureTree;
        }
        public void LoadFeatureTree(XDocument doc)
        {
            // Replacing the tree leaves existing preset details as built from the previous tree
            // until LoadPresetDetails runs again.
            featureTree = new FeatureTree(doc);
        }

        internal FeatureDescriptor GetFeatureDescriptor(CapabilityType ct)
        {
            // A new descriptor is built on every call. It reads the name, keyword and tooltip from
            // the handler at construction.
            return new FeatureDescriptor(this.featureHandler, ct);
        }

        /// <summary>
        /// Returns the object already gathered for this capability, or reads a fresh one from the
        /// DevMode. Later options for the same capability then add to the earlier edits and do not
        /// overwrite them.
        /// </summary>
        static T GetFromDevModeIfNotExistInDic<T>(Func<T> readFromDevMode, Dictionary<CapabilityType, object> dic, CapabilityType type)
        {
            // The lambda runs only when the map has no entry, so the DevMode is read at most once
            // per capability per call. The cast throws InvalidCastException if the map holds a
            // different type under the key.
            if (dic.ContainsKey(type))
                return (T)dic[type];
            return readFromDevMode();
        }
        /// <summary>
        /// Builds one feature map from the changed options, writes it into devMode, then runs
        /// constraint validation against prevDevMode and the defaults. Each capability appears once
        /// in the map: later options for the same capability edit the object already stored there,
        /// so several fields of one struct can change in a single call. The method returns null in
        /// every case, so callers reload every feature.
        /// </summary>
        static List<CapabilityType> UpdateDevmodeStatic(IEnumerable<FeatureOptionInfo> options, FeatureHandlerService.DevMode devMode, FeatureHandlerService.DevMode prevDevMode, FeatureHandlerService.DevMode DefaultDevMode, Services.FeatureConstraints constraintService, List<PaperSizeData> AllPapers, List<PaperSizeData> PaperSizes, ref string toolTip)
        {
            // Example: options for wOrientation and wRotate in one call. The first reads
            // OrientationData from devMode and sets the orientation. The second finds that object
            // in the map and sets the rotation, leaving one ftOrientation entry with both changes.
            var featureMap = new Dictionary<CapabilityType, object>();
            #region Build feature map for validation
            foreach (FeatureOptionInfo option in options)
            {
                switch (option.Type)
                {
                    case (FeatureOptionType.OrientationData_wOrientation):
                        {
                            OrientationData o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<OrientationData>(CapabilityType.ftOrientation), featureMap, CapabilityType.ftOrientation);
                            // Cases that use Convert.ToUInt16 accept any convertible boxed value,
                            // such as int, enum or bool. Cases that cast with (ushort) need a
                            // boxed ushort exactly and throw InvalidCastException otherwise.
                            o1.wOrientation = Convert.ToUInt16(option.Value);
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftOrientation);
                        }
                        break;
                    case (FeatureOptionType.OrientationData_wRotate):
                        {
                            OrientationData o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<OrientationData>(CapabilityType.ftOrientation), featureMap, CapabilityType.ftOrientation);
                            o1.wRotate = Convert.ToUInt16(option.Value);
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftOrientation);
                        }
                        break;
                    case (FeatureOptionType.Copies):
                        {
                            // Simple capabilities store the bare boxed ushort, not a data object.
                            // Their map entry is the whole value.
                            Helpers.AddToDicIfNotExist(featureMap, (ushort)option.Value, CapabilityType.ftCopies);
                            break;
                        }
                    case (FeatureOptionType.QualityData_wQuality):
                        {
                            QualityData o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<QualityData>(CapabilityType.ftQuality), featureMap, CapabilityType.ftQuality);
                            o1.wQuality = (ushort)option.Value;
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftQuality);
                            break;
                        }
                    case (FeatureOptionType.QualityData_bGlossy):
                        {
                            QualityData o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<QualityData>(CapabilityType.ftQuality), featureMap, CapabilityType.ftQuality);
                            o1.bGlossy = (ushort)option.Value;
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftQuality);
                            break;
                        }

                    case (FeatureOptionType.PaperSizeData_wPaperSize):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<PaperSizeData>(CapabilityType.ftPaperSize), featureMap, CapabilityType.ftPaperSize);

                            o1.wPaperSize = (ushort)option.Value;

                            // Size, width and form name come from the full paper list first, then
                            // from the custom papers. If neither has the id, only wPaperSize
                            // changes and the old dimensions stay.
                            PaperSizeData tmp = AllPapers.FirstOrDefault((el) => el.wPaperSize == o1.wPaperSize);
                            if (tmp != null)
                            {
                                o1.wPaperLength = tmp.wPaperLength;
                                o1.wPaperWidth = tmp.wPaperWidth;
                                o1.szFormName = tmp.szFormName;
                            }
                            else
                            {
                                tmp = PaperSizes.FirstOrDefault((el) => el.wPaperSize == o1.wPaperSize);
                                if (tmp != null)
                                {
                                    o1.wPaperLength = tmp.wPaperLength;
                                    o1.wPaperWidth = tmp.wPaperWidth;
                                    o1.szFormName = tmp.szFormName;
                                }
                            }
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftPaperSize);

                        }
                        break;
                    case (FeatureOptionType.PaperSizeData_wPaperWidth):
                        {
                            var o1 =
                                GetFromDevModeIfNotExistInDic(
                                    () => devMode.GetFeatureData<PaperSizeData>(CapabilityType.ftPaperSize), featureMap,
                                    CapabilityType.ftPaperSize);

                            // Width and length are set with no lookup. If the same call carries
                            // wPaperSize before wPaperWidth, the explicit width wins. In the
                            // reverse order the list lookup overwrites it.
                            o1.wPaperWidth = (ushort)option.Value;

                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftPaperSize);

                        }
                        break;
                    case (FeatureOptionType.PaperSizeData_wPaperLength):
                        {
                            var o1 =
                                GetFromDevModeIfNotExistInDic(
                                    () => devMode.GetFeatureData<PaperSizeData>(CapabilityType.ftPaperSize), featureMap,
                                    CapabilityType.ftPaperSize);

                            o1.wPaperLength = (ushort)option.Value;

                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftPaperSize);

                        }
                        break;
                    case (FeatureOptionType.ScalingData_FitPage_wPaperSize):
                        {
                            var o = GetFromDevModeIfNotExistInDic(
                                () => devMode.GetFeatureData<ScalingData>(CapabilityType.ftScaling), featureMap,
                                CapabilityType.ftScaling);

                            // Fit-to-page changes only the nested FitPage size. The scaling mode
                            // and ratio already in the object stay as read from the map or the
                            // DevMode.
                            o.FitPage.wPaperSize = (ushort)option.Value;

                            // Only the full paper list is searched here. Custom sizes are not
                            // looked up for fit-to-page.
                            var tmp = AllPapers.FirstOrDefault((el) => el.wPaperSize == o.FitPage.wPaperSize);

                            if (tmp != null)
                            {
                                o.FitPage.wPaperLength = tmp.wPaperLength;
                                o.FitPage.wPaperWidth = tmp.wPaperWidth;
                                o.FitPage.szFormName = tmp.szFormName;
                            }

                            Helpers.AddToDicIfNotExist(featureMap, o, CapabilityType.ftScaling);
                        }
                        break;
                    case (FeatureOptionType.ScalingData_wScalingMode):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<ScalingData>(CapabilityType.ftScaling), featureMap, CapabilityType.ftScaling);
                            o1.wScalingMode = Convert.ToUInt16(option.Value);
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftScaling);
                        }
                        break;
                    case (FeatureOptionType.ScalingData_wERRatio):
                        {
                            // The ratio goes into the same ScalingData object as the mode and the
                            // fit-to-page size, so all three can change in one call.
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<ScalingData>(CapabilityType.ftScaling), featureMap, CapabilityType.ftScaling);
                            o1.wERRatio = Convert.ToUInt16(option.Value);
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftScaling);
                        }
                        break;
                    case (FeatureOptionType.LayoutData_wNupCount):
                        {
                            // Every layout field shares one LayoutData entry under ftLayout, so
                            // layout mode, N-up, border, poster and fold changes in one call all
                            // land in the same object.
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<LayoutData>(CapabilityType.ftLayout), featureMap, CapabilityType.ftLayout);
                            o1.wNupCount = Convert.ToUInt16(option.Value);
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftLayout);
                        }

                        break;
                    case (FeatureOptionType.ColorModeData_wColorMode):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<ColorModeData>(CapabilityType.ftColorMode), featureMap, CapabilityType.ftColorMode);
                            o1.wColorMode = Convert.ToUInt16(option.Value);
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftColorMode);
                        }
                        break;
                    case (FeatureOptionType.ColorModeData_bBlackOptimization):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<ColorModeData>(CapabilityType.ftColorMode), featureMap, CapabilityType.ftColorMode);
                            o1.bBlackOptimization = Convert.ToUInt16(option.Value);
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftColorMode);
                        }
                        break;
                    case (FeatureOptionType.DuplexData_wDuplex):
                        {
                            // Automatic and manual duplex use separate capabilities and separate
                            // map entries, so editing one does not touch the other.
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<DuplexData>(CapabilityType.ftDuplex), featureMap, CapabilityType.ftDuplex);
                            o1.wDuplex = Convert.ToUInt16(option.Value);
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftDuplex);
                        }
                        break;
                    case (FeatureOptionType.DuplexManualData_wDuplex):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<DuplexData>(CapabilityType.ftDuplexManual), featureMap, CapabilityType.ftDuplexManual);
                            o1.wDuplex = Convert.ToUInt16(option.Value);
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftDuplexManual);
                        }
                        break;
                    case (FeatureOptionType.Collate):
                        {
                            Helpers.AddToDicIfNotExist(featureMap, (ushort)option.Value, CapabilityType.ftCollate);
                            break;
                        }
                    case (FeatureOptionType.PaperType):
                        {
                            Helpers.AddToDicIfNotExist(featureMap, (ushort)option.Value, CapabilityType.ftPaperType);
                            break;
                        }
                    case (FeatureOptionType.PaperSource):
                        {
                            Helpers.AddToDicIfNotExist(featureMap, (ushort)option.Value, CapabilityType.ftPaperSource);
                            break;
                        }
                    case (FeatureOptionType.PrintOrder):
                        {
                            Helpers.AddToDicIfNotExist(featureMap, (ushort)option.Value, CapabilityType.ftPrintOrder);
                            break;
                        }
                    case (FeatureOptionType.StaplerData_wStapler):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() =>
                                devMode.GetFeatureData<StaplerData>(CapabilityType.ftStapler), featureMap, CapabilityType.ftStapler
                                );
                            o1.wStapler = (ushort)option.Value;
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftStapler);
                            break;
                        }
                    case (FeatureOptionType.LayoutData_wLayoutMode):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<LayoutData>(CapabilityType.ftLayout), featureMap, CapabilityType.ftLayout);
                            // The border value follows the layout being left: booklet keeps its
                            // border in wBookletNupBorder, the other layouts in wNupBorder. Both
                            // fields get it, so switching layouts does not lose the border.
                            ushort bordersetting = o1.wLayoutMode == ((ushort)DevModeDef.LayoutMode.LayoutBooklet) ? o1.wBookletNupBorder : o1.wNupBorder;
                            o1.wLayoutMode = Convert.ToUInt16(option.Value);
                            o1.wNupBorder = bordersetting;
                            o1.wBookletNupBorder = bordersetting;
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftLayout);
                        }
                        break;
                    case (FeatureOptionType.LayoutData_wNupLayout):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<LayoutData>(CapabilityType.ftLayout), featureMap, CapabilityType.ftLayout);
                            o1.wNupLayout = Convert.ToUInt16(option.Value);
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftLayout);
                        }
                        break;
                    case (FeatureOptionType.LayoutData_wPosterCount):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<LayoutData>(CapabilityType.ftLayout), featureMap, CapabilityType.ftLayout);
                            o1.wPosterCount = Convert.ToUInt16(option.Value);
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftLayout);
                        }
                        break;
                    case (FeatureOptionType.LayoutData_wNupBorder):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<LayoutData>(CapabilityType.ftLayout), featureMap, CapabilityType.ftLayout);
                            o1.wNupBorder = Convert.ToUInt16(option.Value);
                            // Both border fields are kept equal so the choice survives a later
                            // switch to or from booklet.
                            o1.wBookletNupBorder = o1.wNupBorder;
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftLayout);
                        }
                        break;
                    case (FeatureOptionType.LayoutData_wFoldMethod):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<LayoutData>(CapabilityType.ftLayout), featureMap, CapabilityType.ftLayout);
                            o1.wFoldMethod = Convert.ToUInt16(option.Value);
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftLayout);
                        }
                        break;
                    case (FeatureOptionType.LayoutData_wPosterOverlap):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<LayoutData>(CapabilityType.ftLayout), featureMap, CapabilityType.ftLayout);
                            o1.wPosterOverlap = Convert.ToUInt16(option.Value);
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftLayout);
                        }
                        break;
                    case (FeatureOptionType.LayoutData_wSheetsPerSet):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<LayoutData>(CapabilityType.ftLayout), featureMap, CapabilityType.ftLayout);
                            o1.wSheetsPerSet = Convert.ToUInt16(option.Value);
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftLayout);
                        }
                        break;
                    case (FeatureOptionType.OutputBin):
                        {
                            Helpers.AddToDicIfNotExist(featureMap, (ushort)option.Value, CapabilityType.ftOutputBin);
                        }
                        break;
                    case (FeatureOptionType.PrintModeData_szUserId):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<PrintModeData>(CapabilityType.ftPrintMode), featureMap, CapabilityType.ftPrintMode);
                            // The string casts accept null, so a cleared text option stores null
                            // in the print-mode data.
                            o1.szUserId = (string)option.Value;
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftPrintMode);
                        }
                        break;
                    case (FeatureOptionType.PrintModeData_szJobName):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<PrintModeData>(CapabilityType.ftPrintMode), featureMap, CapabilityType.ftPrintMode);
                            o1.szJobName = (string)option.Value;
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftPrintMode);
                        }
                        break;
                    case (FeatureOptionType.PrintModeData_szPassword):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<PrintModeData>(CapabilityType.ftPrintMode), featureMap, CapabilityType.ftPrintMode);
                            o1.szPassword = (string)option.Value;
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftPrintMode);
                        }
                        break;
                    case (FeatureOptionType.PrintModeData_wHoldMode):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<PrintModeData>(CapabilityType.ftPrintMode), featureMap, CapabilityType.ftPrintMode);
                            // The option value must already be a boxed HoldMode or a matching
                            // type. A plain ushort of a different boxed type would fail the unbox
                            // cast.
                            o1.wHoldMode = (DevModeDef.HoldMode)option.Value;
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftPrintMode);
                        }
                        break;
                    case (FeatureOptionType.PrintModeData_wUserBoxIndex):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<PrintModeData>(CapabilityType.ftPrintMode), featureMap, CapabilityType.ftPrintMode);
                            o1.wUserBoxIndex = (ushort)option.Value;
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftPrintMode);
                        }
                        break;
                    case (FeatureOptionType.PrintModeData_bStore):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<PrintModeData>(CapabilityType.ftPrintMode), featureMap, CapabilityType.ftPrintMode);
                            o1.bStore = (ushort)option.Value;
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftPrintMode);
                        }
                        break;
                    case (FeatureOptionType.PrintModeData_wConfirm):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<PrintModeData>(CapabilityType.ftPrintMode), featureMap, CapabilityType.ftPrintMode);
                            o1.wConfirm = (ushort)option.Value;
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftPrintMode);
                        }
                        break;
                    case (FeatureOptionType.PrintModeData_stDateTime):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<PrintModeData>(CapabilityType.ftPrintMode), featureMap, CapabilityType.ftPrintMode);
                            // The date value must be a boxed SystemTime, or the unbox throws
                            // InvalidCastException.
                            o1.stDateTime = (SystemTime)option.Value;
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftPrintMode);
                        }
                        break;
                    case FeatureOptionType.FirstLastPage_wPaperSource:
                        {
                            // The first-page source is stored under ftFirstPage in this map.
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<FirstLastPageData>(CapabilityType.ftFirstPage), featureMap, CapabilityType.ftFirstPage);
                            o1.wPaperSource = (ushort)option.Value;
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftFirstPage);
                        }
                        break;
                    case (FeatureOptionType.DocumentType):
                        {
                            Helpers.AddToDicIfNotExist(featureMap, (ushort)option.Value, CapabilityType.ftDocumentType);
                        }
                        break;
                    case (FeatureOptionType.GrayscaleEnhancement):
                        {
                            Helpers.AddToDicIfNotExist(featureMap, (ushort)option.Value, CapabilityType.ftGrayscaleEnhancement);
                        }
                        break;
                    case (FeatureOptionType.FineEdgeTrapping):
                        {
                            Helpers.AddToDicIfNotExist(featureMap, (ushort)option.Value, CapabilityType.ftFineEdgeTrapping);
                        }
                        break;
                    case (FeatureOptionType.PatternOptimizer):
                        {
                            Helpers.AddToDicIfNotExist(featureMap, (ushort)option.Value, CapabilityType.ftPatternOptimizer);
                        }
                        break;
                    case (FeatureOptionType.AllTextBlack):
                        {
                            Helpers.AddToDicIfNotExist(featureMap, (ushort)option.Value, CapabilityType.ftAllTextBlack);
                        }
                        break;
                    case (FeatureOptionType.TonerSave):
                        {
                            Helpers.AddToDicIfNotExist(featureMap, Convert.ToUInt16(option.Value), CapabilityType.ftTonerSave);
                            break;
                        }
                    case (FeatureOptionType.SkipBlankPages):
                        {
                            Helpers.AddToDicIfNotExist(featureMap, (ushort)option.Value, CapabilityType.ftSkipBlankPages);
                            break;
                        }
                    case (FeatureOptionType.EcoPrintingConfirm):
                        {
                            Helpers.AddToDicIfNotExist(featureMap, (ushort)option.Value, CapabilityType.ftEcoPrintingConfirm);
                            break;
                        }
                    case (FeatureOptionType.FineEdge):
                        {
                            Helpers.AddToDicIfNotExist(featureMap, (ushort)option.Value, CapabilityType.ftFineEdge);
                        }
                        break;

                    case (FeatureOptionType.FineTrapping):
                        {
                            Helpers.AddToDicIfNotExist(featureMap, (ushort)option.Value, CapabilityType.ftFineTrapping);
                        }
                        break;
                    case (FeatureOptionType.RasterCompression):
                        {
                            Helpers.AddToDicIfNotExist(featureMap, (ushort)option.Value, CapabilityType.ftRasterCompression);
                        }
                        break;
                    case (FeatureOptionType.DarkenText):
                        {
                            Helpers.AddToDicIfNotExist(featureMap, (ushort)option.Value, CapabilityType.ftDarkenText);
                        }
                        break;

                    case (FeatureOptionType.EcoPrintingData_Layout_wLayoutMode):
                        #region EcoData
                        {
                            // Every eco option type edits the same EcoPrintingData entry under
                            // ftEco, including the nested Layout and Duplex parts.
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<EcoPrintingData>(CapabilityType.ftEco), featureMap, CapabilityType.ftEco);
                            o1.Layout.wLayoutMode = Convert.ToUInt16(option.Value);
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftEco);
                        }
                        break;
                    case (FeatureOptionType.EcoPrintingData_Layout_wNupCount):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<EcoPrintingData>(CapabilityType.ftEco), featureMap, CapabilityType.ftEco);
                            o1.Layout.wNupCount = Convert.ToUInt16(option.Value);
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftEco);
                        }
                        break;
                    case (FeatureOptionType.EcoPrintingData_Layout_wNupBorder):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<EcoPrintingData>(CapabilityType.ftEco), featureMap, CapabilityType.ftEco);
                            o1.Layout.wNupBorder = Convert.ToUInt16(option.Value);
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftEco);
                        }
                        break;
                    case (FeatureOptionType.EcoPrintingData_Layout_wNupLayout):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<EcoPrintingData>(CapabilityType.ftEco), featureMap, CapabilityType.ftEco);
                            o1.Layout.wNupLayout = Convert.ToUInt16(option.Value);
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftEco);
                        }
                        break;
                    case (FeatureOptionType.EcoPrintingData_wType):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<EcoPrintingData>(CapabilityType.ftEco), featureMap, CapabilityType.ftEco);
                            o1.wType = Convert.ToUInt16(option.Value);
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftEco);
                        }
                        break;
                    case (FeatureOptionType.EcoPrintingData_Duplex_wDuplex):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<EcoPrintingData>(CapabilityType.ftEco), featureMap, CapabilityType.ftEco);
                            o1.Duplex.wDuplex = Convert.ToUInt16(option.Value);
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftEco);
                        }
                        break;
                    case (FeatureOptionType.EcoPrintingData_wColorMode):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<EcoPrintingData>(CapabilityType.ftEco), featureMap, CapabilityType.ftEco);
                            o1.wColorMode = Convert.ToUInt16(option.Value);
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftEco);
                        }
                        break;
                    case (FeatureOptionType.EcoPrintingData_bSkipBlankPages):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<EcoPrintingData>(CapabilityType.ftEco), featureMap, CapabilityType.ftEco);
                            o1.bSkipBlankPages = (ushort)option.Value;
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftEco);
                        }
                        break;
                    case (FeatureOptionType.EcoPrintingData_wTonerSave):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<EcoPrintingData>(CapabilityType.ftEco), featureMap, CapabilityType.ftEco);
                            o1.wTonerSave = Convert.ToUInt16(option.Value);
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftEco);
                        }
                        break;
                    case (FeatureOptionType.EcoPrintingData_szPassword):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<EcoPrintingData>(CapabilityType.ftEco), featureMap, CapabilityType.ftEco);
                            o1.szPassword = (string)option.Value;
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftEco);
                        }
                        break;
                    #endregion

                    case (FeatureOptionType.EcoPreview):
                        {
                            // Unlike most simple capabilities, the eco preview value goes through
                            // Convert.ToUInt16, so a boxed bool or int is accepted.
                            Helpers.AddToDicIfNotExist(featureMap, Convert.ToUInt16(option.Value), CapabilityType.ftEcoPreview);
                            break;
                        }
                    // Only a value of WatermarkData type is put into the map. Any other value,
                    // such as a name, is skipped.
                    case (FeatureOptionType.WaterMark_szName):// only customs are enabling/disabling difference features, native WMs never do that
                        {
                            if (option.Value is WatermarkData)
                                Helpers.AddToDicIfNotExist(featureMap, option.Value, CapabilityType.ftWaterMark);
                        }
                        break;

                    case (FeatureOptionType.JobAccounting_szPassword):
                        {
                            // All job-accounting fields share one JobAccountingData entry. Text
                            // fields use string casts, and the numeric fields mix Convert.ToUInt16
                            // with (ushort) casts.
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<JobAccountingData>(CapabilityType.ftJobAccounting), featureMap, CapabilityType.ftJobAccounting);
                            o1.szPassword = (string)option.Value;
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftJobAccounting);
                        }
                        break;
                    case (FeatureOptionType.JobAccounting_szPinCode):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<JobAccountingData>(CapabilityType.ftJobAccounting), featureMap, CapabilityType.ftJobAccounting);
                            o1.szPinCode = (string)option.Value;
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftJobAccounting);
                        }
                        break;
                    case (FeatureOptionType.JobAccounting_szUserId):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<JobAccountingData>(CapabilityType.ftJobAccounting), featureMap, CapabilityType.ftJobAccounting);
                            o1.szUserId = (string)option.Value;
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftJobAccounting);
                        }
                        break;
                    case (FeatureOptionType.JobAccounting_wAdmin):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<JobAccountingData>(CapabilityType.ftJobAccounting), featureMap, CapabilityType.ftJobAccounting);
                            o1.wAdmin = Convert.ToUInt16(option.Value);
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftJobAccounting);
                        }
                        break;
                    case (FeatureOptionType.JobAccounting_wConfirm):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<JobAccountingData>(CapabilityType.ftJobAccounting), featureMap, CapabilityType.ftJobAccounting);
                            o1.wConfirm = Convert.ToUInt16(option.Value);
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftJobAccounting);
                        }
                        break;
                    case (FeatureOptionType.JobAccounting_wEncryption):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<JobAccountingData>(CapabilityType.ftJobAccounting), featureMap, CapabilityType.ftJobAccounting);
                            o1.wEncryption = (ushort)option.Value;
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftJobAccounting);
                        }
                        break;
                    case (FeatureOptionType.JobAccounting_wPermission):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<JobAccountingData>(CapabilityType.ftJobAccounting), featureMap, CapabilityType.ftJobAccounting);
                            o1.wPermission = (ushort)option.Value;
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftJobAccounting);
                        }
                        break;
                    case (FeatureOptionType.JobAccounting_wType):
                        {
                            var o1 = GetFromDevModeIfNotExistInDic(() => devMode.GetFeatureData<JobAccountingData>(CapabilityType.ftJobAccounting), featureMap, CapabilityType.ftJobAccounting);
                            o1.wType = Convert.ToUInt16(option.Value);
                            Helpers.AddToDicIfNotExist(featureMap, o1, CapabilityType.ftJobAccounting);
                        }
                        break;
                    case (FeatureOptionType.PreviewLayout):
                        {
                            Helpers.AddToDicIfNotExist(featureMap, (ushort)option.Value, CapabilityType.ftPreviewLayout);
                        }
                        break;
                    // Options without their own case go through the generic binding table. The
                    // option is dropped when it has no binding or maps to ftUnknown.
                    default:

                        {
                            // Both a binding and a known capability are required. An option with a
                            // binding whose capability is ftUnknown is dropped just like one with
                            // no binding.
                            DataToOptionMapping.OptionBinding bind = Helpers.FindObject(DataToOptionMapping.FeatureOptionBindings, option.Type);
                            var ctype = DataToOptionMapping.GetCapabilityType(option.Type);
                            if (bind != null && ctype != CapabilityType.ftUnknown)
                            {
                                // Earlier edits to the same capability are picked up from the map.
                                // The indexer then stores the result, replacing any entry rather
                                // than skipping it as the other cases' helper name suggests.
                                object o1 = Helpers.FindObject(featureMap, ctype);
                                if (o1 == null)
                                {
                                    o1 = devMode.GetFeatureData<object>(ctype);
                                }
                                // SetValue returns the object to store, so the binding may return
                                // a new object instead of changing o1.
                                o1 = bind.SetValue(o1, option.Value);
                                featureMap[ctype] = o1;
                            }
                        }
                        break;
                }
            }
            #endregion
            // The whole map is written before validation, so ValidateUI sees the new DevMode next
            // to the untouched previous one.
            devMode.SetFeatures(featureMap);
            List<CapabilityType> resReasons = null;
            CapabilityType curFeature = CapabilityType.ftUnknown;
            // A single-capability change is reported as the current feature. With two or more
            // capabilities, or none, ftUnknown is passed.
            if (featureMap.Count == 1)
            {
                // Example: only colour mode and black optimisation changed, giving one ftColorMode
                // entry, so ftColorMode is reported. Adding an orientation change makes two
                // entries and ftUnknown.
                curFeature = featureMap.First().Key;
            }
            // The tooltip is passed through by reference so the caller of Update can forward it in
            // ValuesUpdated.
            constraintService.ValidateUI(curFeature, prevDevMode, devMode, DefaultDevMode, ref toolTip, true, out resReasons, String.Empty);
            return null;

        }

        /// <summary>
        /// PrevDevMode gets a snapshot of the DevMode before the edit, so constraint checks can
        /// compare before and after.
        /// </summary>
        List<CapabilityType> UpdateDevmode(IEnumerable<FeatureOptionInfo> options, FeatureHandlerService.DevMode devMode, ref string toolTip)
        {
            // PrevDevMode is one shared snapshot on the handler. This service and every
            // PresetUpdater overwrite it on each call, so it reflects only the latest edit.
            this.featureHandler.PrevDevMode.SetDevMode(devMode);
            return UpdateDevmodeStatic(options, devMode, this.featureHandler.PrevDevMode, featureHandler.DefaultDevMode, ConstraintService, AllPapers, this.GetPaperSizes(), ref toolTip);
        }

        /// <summary>
        /// Applies UI changes or a whole DevMode, refreshes the loaded options in place, raises
        /// ValuesUpdated, then drops any preset selection.
        /// </summary>
        private void Update(FrameworkElement sender, IEnumerable<FeatureOptionInfo> options, FeatureHandlerService.DevMode devModeToSet = null)
        {
            #region  preset processing
            // Once a preset is selected and any option really changed, the preset's DevMode
            // becomes the base for the edit and the selection is cleared. A call where no value
            // differs keeps the preset.
            if (selectedPreset != null && options != null)
            {
                // Example: a single option with OldValue 2 and Value 2 keeps the preset selected.
                // Any option whose value differs applies the preset first. An empty options array
                // never changes the preset.
                bool presetChanged = options.Any((obj) => !Object.Equals(obj.OldValue, obj.Value));

                if (presetChanged)
                {
                    // The preset's DevMode is copied into CurrentDevMode before UpdateDevmode, so
                    // the edit lands on the preset's values and not on the settings active before
                    // selection.
                    featureHandler.CurrentDevMode.SetDevMode(selectedPreset.DevMode);
                    selectedPreset = null;
                }
            }
            #endregion
            List<CapabilityType> affected = null;
            string toolTip = null;
            // devModeToSet replaces the current DevMode as a whole and skips validation. This is
            // how defaults are applied.
            if (devModeToSet == null)
            {
                // Options are validated against CurrentDevMode. UpdateDevmode saves the pre-edit
                // snapshot itself.
                affected = UpdateDevmode(options, featureHandler.CurrentDevMode, ref toolTip);
            }
            else
            {
                // ApplyDefault uses this path with an empty options array, so selectedPreset stays
                // set and CurrentDevMode becomes the defaults.
                featureHandler.CurrentDevMode.SetDevMode(devModeToSet);
            }
            // affected is always null here, so every feature is reloaded.
            var newOption = affected == null ? LoadFeatureOptions(featureHandler.CurrentDevMode) : LoadFeatureOptions(featureHandler.CurrentDevMode, affected);
            foreach (var itm in newOption)
            {
                // Only options that already exist in features are updated. New types in the
                // reloaded list are ignored.
                var i = features.FirstOrDefault((el) => el.Type == itm.Type);
                if (i != null)
                {
                    // features must already be loaded. A null features list makes FirstOrDefault
                    // throw, so LoadData must come first.
                    i.Update(itm);
                }
            }
            // Listeners run before old values are reset, so they can still compare OldValue with
            // Value.
            CallValuesUpdated(sender, options != null ? options.ToList() : new List<FeatureOptionInfo>(), toolTip);
            foreach (var f in features)
            {
                // Only options flagged IsNeedUpdateAfterReset reset OldValue. The others keep the
                // previous value for later comparisons.
                if (f.IsNeedUpdateAfterReset)
                {
                    f.ResetOldValue();
                }
            }
            // Raised on every update, even when no preset was selected.
            CallPresetForcedUselectedEvent();
        }
        // Copy current values(preset selection case) from devmode to UI 
        private void CopyFromDevMode(FeatureHandlerService.DevMode devMode, bool forceReplaceSecurePrint)
        {
            // Reads the kept values before the reload, which would otherwise overwrite them.
            var keep = FeaturesToKeep.Select((type) => GetFeatureOption(type)).Where((o) => o != null).ToDictionary(o => o.Type, o => o.Value);

            var newOptions = LoadFeatureOptions(devMode);
            foreach (var itm in newOptions)
            {
                if (keep.ContainsKey(itm.Type))
                {
                    // The kept value is written into the freshly loaded option before it is copied
                    // into features, so the UI never shows the incoming value for these types.
                    itm.SetValue(keep[itm.Type]);
                }
            }
            bool print = false;
            if (!forceReplaceSecurePrint)
            {
                // The hold mode is read from the incoming DevMode. Example: selecting a preset
                // with a confidential hold keeps the user id already in the UI.
                // UnSetSelectedPreset passes true, so the id is always replaced there.
                var holdMode = newOptions.FirstOrDefault((el) => el.Type == FeatureOptionType.PrintModeData_wHoldMode);
                if (holdMode != null && Equals(holdMode.Value, (ushort)DevModeDef.HoldMode.ModeConf))
                {
                    print = true;
                }
            }
            foreach (var itm in newOptions)
            {
                // The user id is skipped so a confidential job keeps the id already entered and
                // does not take the preset's id.
                if (print && itm.Type == FeatureOptionType.PrintModeData_szUserId)
                    continue;
                // CopyFromDevMode changes only the UI options. CurrentDevMode is untouched, so
                // selecting a preset alone does not alter the settings that are saved.
                var i = features.FirstOrDefault((el) => el.Type == itm.Type);
                if (i != null)
                {
                    i.Update(itm);
                }
            }


            // Every feature is passed as an initiator so all bound controls refresh.
            CallValuesUpdated(null, features, null);
            foreach (var f in features)
            {
                if (f.IsNeedUpdateAfterReset)
                {
                    f.ResetOldValue();
                }
            }
        }
        void IBatchUpdate.Update(System.Windows.FrameworkElement sender, params FeatureOptionInfo[] options)
        {
            // The explicit interface method goes through the private Update with no DevMode to
            // set, so UI edits always take the validating path.
            Update(sender, options);
        }
        /// <summary>
        /// Each handler is called from its own entry in the invocation list.
        /// </summary>
        private void CallValuesUpdated(object sender, List<FeatureOptionInfo> initiators, string toolTip)
        {
            if (this.ValuesUpdatedDelegate != null)
            {
                // Each handler gets its own ServiceUpdatedEventArgs instance. The event sender is
                // this service, and the UI sender travels inside the arguments. An exception in
                // one handler stops the ones after it.
                Delegate[] evs = ValuesUpdatedDelegate.GetInvocationList();
                foreach (EventHandler<ServiceUpdatedEventArgs> ev in evs)
                    ev(this, new ServiceUpdatedEventArgs(sender, initiators, toolTip));
            }
        }

        void IBatchUpdate.ApplyDefault()
        {
            // An empty array and the default DevMode: nothing is validated, every option is
            // reloaded from the defaults, and listeners get an empty initiator list.
            Update(null, new FeatureOptionInfo[0], featureHandler.DefaultDevMode);
        }

        string ISettings.GetStartUpPage()
        {
            // The start-up page is stored as a string property named "uistartuppage" on the
            // handler.
            return featureHandler.GetStringProperty("uistartuppage");
        }

        void ISettings.SetStartUpPage(string value)
        {
            // Null is stored as an empty string, so reading the value back after setting null
            // gives empty.
            featureHandler.SetStringProperty("uistartuppage", (value == null) ? string.Empty : value);
        }

        string ISettings.PortName 
        {
            get { return PortName; }
        }

        IRegistryHandler ISettings.RegistryHandler
        {
            // Exposes the handler's registry handler directly and does not wrap it.
            get { return featureHandler.RegistryHandlerInstance; }
        }


        #region IFeatureService
        List<FeatureOptionInfo> IFeatureService.GetFeatureOptions()
        {
            return GetFeatureOptions();
        }
        public FeatureOptionInfo GetFeatureOption(FeatureOptionType type)
        {
            // A null features list is treated as empty, so this returns null before LoadData
            // instead of throwing. When several options share a type, the first one is returned.
            return (features ?? new List<FeatureOptionInfo>()).Where((f) => f.Type == type).FirstOrDefault();
        }
        void IFeatureService.SaveDataToPrintTicket()
        {
            SaveDataToPrintTicket();
        }
        bool IFeatureService.IsCapabilityEnabled(string pxmlName)
        {
            return IsCapabilityEnabled(pxmlName);
        }
        /// <summary>
        /// Caches capability names, but the return value always comes from a fresh handler call.
        /// </summary>
        private string GetFeatureName(CapabilityType type)
        {
            string name = null;
            if (CapabilityToName.ContainsKey(type))
            {
                name = CapabilityToName[type];
            }
            else
            {
                name = featureHandler.GetCapabilityName(type);
                // ContainsKey guards this Add, so it cannot throw for a duplicate key.
                CapabilityToName.Add(type, name);
            }
            return featureHandler.GetCapabilityName(type);
        }
        string IFeatureService.GetFeatureName(CapabilityType type)
        {
            return GetFeatureName(type);
        }
        /// <summary>
        /// After the legacy UI returns true, the cached data is reloaded and all features are
        /// refreshed.
        /// </summary>
        public void SwitchToLegacyUI(Window mainWindow)
        {
            // Reloading happens only when the handler reports true. A false result leaves every
            // cached list and option unchanged.
            if (featureHandler.SwitchToLegacyUI(mainWindow))
            {
                LoadPaperSizes();
                LoadWatermarks();
                LoadPresets();
                // An empty update validates an empty map, so curFeature is ftUnknown, and it
                // reloads every option into the existing features list. It also clears a selected
                // preset only if options changed, which with an empty array they do not.
                Update(null, new FeatureOptionInfo[0]);
            }
        }
        public T GetFeatureData_Current<T>(CapabilityType type)
        {
            // Reads from CurrentDevMode even while a preset is selected. GetItemState checks the
            // selected preset instead.
            return featureHandler.CurrentDevMode.GetFeatureData<T>(type);
        }
        public T GetFeatureData_Default<T>(CapabilityType type)
        {
            return featureHandler.DefaultDevMode.GetFeatureData<T>(type);
        }
        #endregion

        #endregion
        public void DrawWatermarkImage(Base.WatermarkData watermarkData, int width, int height, IntPtr dataInBgra32PixelFormat)
        {
            // The pointer is passed straight through. The caller provides a buffer for width ×
            // height pixels in BGRA32 layout, 4 bytes per pixel.
            featureHandler.DrawWatermarkImage(watermarkData, width, height, dataInBgra32PixelFormat);
        }
        public string[] GetFontNames()
        {
            return this.featureHandler.GetFontNames();
        }
        /// <summary>
        /// Updates eco settings on the current DevMode. Data is read before a preset's DevMode is
        /// applied, so the eco values come from the prior current state.
        /// </summary>
        public void UpdateEcoOptions(ushort ecoType)
        {
            EcoPrintingData ecoPrintingDataDeviceOrAdmin =
                    featureHandler.CurrentDevMode.GetFeatureData<EcoPrintingData>(CapabilityType.ftEco);
            // Setting wType before UpdateEcoModeValues makes the mode's rules read the new mode
            // from the data.
            ecoPrintingDataDeviceOrAdmin.wType = ecoType;
            UpdateEcoModeValues(ecoPrintingDataDeviceOrAdmin);
            if (selectedPreset != null)
            {
                featureHandler.CurrentDevMode.SetDevMode(selectedPreset.DevMode);
                selectedPreset = null;
            }
            // The eco data is written after the preset apply. Writing it first would let
            // SetDevMode overwrite it. Unlike Update, no validation runs, no options are reloaded
            // and ValuesUpdated is not raised.
            featureHandler.CurrentDevMode.SetFeature(ecoPrintingDataDeviceOrAdmin, CapabilityType.ftEco);
            CallPresetForcedUselectedEvent();
        }

        #region Preset editing
        public string SelectedPresetName
        {
            get
            {
                if (selectedPreset == null)
                {
                    // Null means no preset is selected, either because none was picked or because
                    // an edit or eco change cleared the selection.
                    return null;
                }
                return selectedPreset.Name;
            }
        }

        /// <summary>
        /// An unknown name starts a new preset from defaults. An existing preset is edited through
        /// its own DevMode object, not a copy.
        /// </summary>
        internal PresetUpdater BeginEditPreset(string name)
        {
            PresetItem preset = Presets.FirstOrDefault((el) => el.Name == name);
            if (preset == null)
            {
                // A new preset has a null name and a cloned default DevMode, so SaveEditedPreset
                // takes the create path using newName.
                EditedPreset = new PresetItem() { Name = null, DevMode = featureHandler.DefaultDevMode.Clone() };
            }
            else
            {
                EditedPreset = new PresetItem() { Name = preset.Name, Description = preset.Description, DevMode = preset.DevMode };
            }
            // Because the DevMode is shared with the preset in the list, edits are visible in
            // Presets before saving. CancelEditingPreset rebuilds the list from the handler with
            // LoadPresets.
            return new PresetUpdater(this, EditedPreset.DevMode);
        }

        /// <summary>
        /// Same as BeginEditPreset, but a new preset starts from a copy of the current settings.
        /// </summary>
        internal PresetUpdater BeginEditPreset_Or_CreateWithCurrentDevMode(string name)
        {
            PresetItem preset = Presets.FirstOrDefault((el) => el.Name == name);
            if (preset == null)
            {
                EditedPreset = new PresetItem() { Name = null, DevMode = featureHandler.CurrentDevMode.Clone() };
            }
            else
            {
                // This branch copies no Description, unlike BeginEditPreset. SaveEditedPreset
                // takes the description as a parameter anyway.
                EditedPreset = new PresetItem() { Name = preset.Name, DevMode = preset.DevMode };
            }
            return new PresetUpdater(this, EditedPreset.DevMode);
        }

        public void SaveEditedPreset(string name, string newName, string presetDescription, bool showError)
        {
            // The show-error flag is stored only for an existing preset name. A blank name skips
            // this step.
            if (!string.IsNullOrWhiteSpace(name))
            {
                featureHandler.SetPresetShowError(name, showError);
            }
            // A rename goes through the four-argument save. A new preset, with a null name, uses
            // newName.
            if (name != newName && name != null)
            {
                featureHandler.SavePreset(name, newName, presetDescription, EditedPreset.DevMode);
            }
            else
            {
                featureHandler.SavePreset(newName, presetDescription, EditedPreset.DevMode);
            }
            EditedPreset = null;
            // The list is rebuilt from the handler after every save, so order and details come
            // from the handler again.
            LoadPresets();
        }

        /// <summary>
        /// EditedPreset must be set. First throws if the name is already missing from the list.
        /// </summary>
        public void DeleteEditedPreset()
        {
            if (!string.IsNullOrEmpty(EditedPreset.Name))
            {
                featureHandler.DeletePreset(EditedPreset.Name);
                // The preset is removed locally even though LoadPresets rebuilds the list right
                // after. A new, unnamed preset only clears the edit.
                Presets.Remove(Presets.First((el) => el.Name == EditedPreset.Name));
            }
            EditedPreset = null;
            LoadPresets();
        }

        public void CancelEditingPreset()
        {
            EditedPreset = null;
            // Rebuilding from the handler replaces the PresetItem objects with fresh ones from the
            // handler.
            LoadPresets();
        }
        #endregion

        #region IPresetSelector
        List<string> IPresetSelector.GetPresetNames()
        {
            // Names are returned in list order, which ChangePresetListOrder can change.
            return Presets.Select((el) => el.Name).ToList();
        }

        PresetItem IPresetSelector.GetPreset(string name)
        {
            // First throws InvalidOperationException for an unknown name, and so does
            // GetPresetDescription below.
            return Presets.First((t) => t.Name == name);
        }

        string IPresetSelector.GetPresetDescription(string name)
        {
            var item = Presets.First((t) => t.Name == name);
            return item.Description;
        }

        ushort IPresetSelector.GetPresetimageId(string name)
        {
            // The icon id comes straight from the handler by name and does not depend on the local
            // list.
            return featureHandler.GetPresetIconIdByName(name);
        }

        bool IPresetSelector.GetPresetShowError(string name)
        {
            return featureHandler.GetPresetShowError(name); 
        }

        /// <summary>
        /// The new order is applied only when the handler succeeds. Every name must exist, or First
        /// throws. The method always returns false.
        /// </summary>
        public bool ChangePresetListOrder(string[] presetNames)
        {
            HRESULT hr = featureHandler.ChangePresetListOrder(presetNames);

            if (hr == HRESULT.S_OK)
            {
                // Example: names ["B", "A"] with S_OK reorder the list to B, A. Presets not named
                // are dropped from the local list, and a repeated name appears twice.
                this.Presets = presetNames.Select((presetName) => this.Presets.First((preset) => preset.Name == presetName)).ToList();
            }
            return false;
        }

        /// <summary>
        /// Throws for an unknown name after clearing the selection, then loads the preset into the
        /// UI.
        /// </summary>
        void SetSelectedPreset(string name)
        {
            // The field is assigned before the check, so an unknown name leaves selectedPreset
            // null when the exception is thrown.
            selectedPreset = Presets.FirstOrDefault((el) => el.Name == name);
            if (selectedPreset == null)
            {
                throw new ArgumentOutOfRangeException("name");
            }
            // false lets a confidential preset keep the user id already entered.
            CopyFromDevMode(selectedPreset.DevMode, false);
        }

        void IPresetSelector.SetSelectedPreset(string name)
        {
            SetSelectedPreset(name);
        }

        void IPresetSelector.UnSetSelectedPreset()
        {
            selectedPreset = null;
            // true replaces every option from CurrentDevMode, including the print-mode user id.
            CopyFromDevMode(featureHandler.CurrentDevMode, true);
        }

        void CallPresetForcedUselectedEvent()
        {
            if (this.CallPresetForcedUselectedDelegate != null)
                CallPresetForcedUselectedDelegate(this, EventArgs.Empty);
        }

        event EventHandler IPresetSelector.PresetForcedUselectedEvent
        {
            add { CallPresetForcedUselectedDelegate += value; }
            remove { CallPresetForcedUselectedDelegate -= value; }
        }

        bool IPresetSelector.IsCustom(string name)
        {
            NativePreset description = featureHandler.GetPresetDescription(name);
            // The predefined flag comes from the native preset description. Anything not
            // predefined counts as custom.
            return !description.IsPredefined;
        }
        /// <summary>
        /// Compares the current settings with the preset only on capabilities shown in the UI,
        /// leaving out FeaturesToKeep.
        /// </summary>
        bool IPresetSelector.IsCurrentPreset(string name)
        {
            var preset = GetDevModeByPresetName(name);
            var cur = featureHandler.CurrentDevMode;
            // The local list shadows the field. this.features is the loaded option list and must
            // not be null. Option types map to capabilities once each. For example, wOrientation
            // and wRotate both give ftOrientation only once.
            var features =
                this.features.Where(ct => !FeaturesToKeep.Contains(ct.Type))
                .Select(ct => DataToOptionMapping.GetCapabilityType(ct.Type))
                .Distinct()
                .ToList();
            // A result of 0 means the two DevModes match on every listed capability. Capabilities
            // without a UI option are not compared.
            return featureHandler.CompareDevmodes(features, cur.DevModePtr, preset.DevModePtr) == 0;
        }

        FeatureHandlerService.DevMode GetDevModeByPresetName(string name)
        {
            if (name == null)
            {
                throw new ArgumentNullException("name");
            }
            var res = Presets.FirstOrDefault((el) => el.Name == name);
            if (res == null)
            {
                throw new ArgumentOutOfRangeException("name");
            }
            // A null name throws ArgumentNullException and an unknown name throws
            // ArgumentOutOfRangeException. The returned DevMode is the preset's own object.
            return res.DevMode;
        }

        #endregion
        /// <summary>
        /// This class provide sesification to the one feature tree.
        /// </summary>
        public class FeatureDescriptor
        {
            FeatureHandlerService featureHandler;
            internal FeatureDescriptor(FeatureHandlerService featureHandler, CapabilityType ct)
            {
                this.featureHandler = featureHandler;
                _ct = ct;
                // Name, keyword and tooltip are fetched once here, so later handler changes do not
                // reach an existing descriptor.
                this._name = this.featureHandler.GetCapabilityName(ct);
                this._keyword = featureHandler.GetKeyword(ct);
                this._tooltip = featureHandler.GetTooltip(ct);
            }

            private string _name;
            private string _keyword;
            private string _tooltip;
            private CapabilityType _ct;
            internal CapabilityType Type { get { return this._ct; } }
            public string Name { get { return _name; } }
            public string Keyword { get { return _keyword; } }
            public string Tooltip { get { return _tooltip; } }

            private string GetLocalizedString(string source)
            {
                // The feature name is passed as the first argument of every lookup, so keywords
                // are resolved within this feature's strings.
                return featureHandler.GetLocalizedString(Name, source);
            }
            internal ControlDesc GetFeatureDesc()
            {
                ControlDesc desc = new ControlDesc();
                desc.ID = Name;
                desc.Keyword = Keyword;
                desc.ToolTipKeyword = Tooltip;
                // Empty keywords are passed through as text, with no lookup.
                desc.Text = (!desc.Keyword.Equals(String.Empty)) ? GetLocalizedString(desc.Keyword) : desc.Keyword;
                desc.ToolTip = (!desc.ToolTipKeyword.Equals(String.Empty)) ? GetLocalizedString(desc.ToolTipKeyword) : desc.ToolTipKeyword;
                return desc;
            }
            internal ControlDesc GetControlDesc(string ctrlId)
            {
                ControlDesc desc = new ControlDesc();
                // The control id is resolved first, and the tooltip is then looked up by the
                // resolved id, not by ctrlId.
                desc.ID = featureHandler.GetID(this.Type, ctrlId);
                desc.Keyword = featureHandler.GetKeyword(this.Type, ctrlId);
                desc.Text = (!desc.Keyword.Equals(String.Empty)) ? GetLocalizedString(desc.Keyword) : desc.Keyword;

                desc.ToolTipKeyword = this.featureHandler.GetTooltip(this.Type, desc.ID);
                desc.ToolTip = (!desc.ToolTipKeyword.Equals(String.Empty)) ? GetLocalizedString(desc.ToolTipKeyword) : desc.ToolTipKeyword;
                return desc;
            }
            internal ControlDesc GetItemDesc(string ctrlId, string itemId)
            {
                ControlDesc desc = new ControlDesc();
                desc.ID = itemId;
                // Item descriptions get only an id, a keyword and a text. ToolTip and
                // ToolTipKeyword stay null.
                desc.Keyword = this.featureHandler.GetKeyword(this.Type, ctrlId, itemId);
                desc.Text = (!desc.Keyword.Equals(String.Empty)) ? GetLocalizedString(desc.Keyword) : desc.Keyword;
                return desc;
            }

            internal class ControlDesc
            {
                /// <summary>
                /// All fields start null. Only the Clear method sets them to empty strings.
                /// </summary>
                public string Keyword;
                public string ToolTipKeyword;
                public string Text;
                public string ToolTip;
                public string Help;
                public string ID;
                void Clear()
                {
                    Keyword = String.Empty;
                    ToolTipKeyword = String.Empty;
                    Text = String.Empty;
                    ToolTip = String.Empty;
                    Help = String.Empty;
                    ID = String.Empty;
                }
            }
        }
        /// <summary>
        /// Edits one DevMode for the preset editor. Updates change only this DevMode and this
        /// option list, not the service's current settings.
        /// </summary>
        internal class PresetUpdater : IBatchUpdate, IFeatureService
        {
            FeatureService service;
            FeatureHandlerService.DevMode devMode;
            List<FeatureOptionInfo> Features;
            internal PresetUpdater(FeatureService service, FeatureHandlerService.DevMode devMode)
            {
                if (service == null)
                {
                    throw new ArgumentNullException("service");
                }
                if (devMode == null)
                {
                    throw new ArgumentNullException("devMode");
                }


                this.service = service;
                this.devMode = devMode;
                // Options are loaded from the edited DevMode at once, so this updater's list is
                // independent of the service's features.
                this.Features = this.service.LoadFeatureOptions(devMode);
            }

            public EcoState GetEcoState(object o)
            {
                return service.GetEcoState(o);
            }
            public EcoOptions GetEcoOptions()
            {
                return service.GetEcoOptions();
            }
            /// <summary>
            /// Validates against the service's PrevDevMode, then reloads every option from the
            /// edited DevMode.
            /// </summary>
            public void Update(System.Windows.FrameworkElement sender, params FeatureOptionInfo[] options)
            {
                string toolTip = null;

                // There is no preset handling here. options must be non-null, because ToList below
                // throws on null. The shared PrevDevMode is overwritten by this call.
                service.UpdateDevmode(options, devMode, ref toolTip);
                var newOption = service.LoadFeatureOptions(devMode);
                foreach (var itm in newOption)
                {
                    var i = Features.FirstOrDefault((el) => el.Type == itm.Type);
                    if (i != null)
                    {
                        i.Update(itm);
                    }
                }
                CallValuesUpdated(sender, options.ToList(), toolTip);
                foreach (var f in Features)
                {
                    if (f.IsNeedUpdateAfterReset)
                    {
                        f.ResetOldValue();
                    }
                }
            }
            /// <summary>
            /// The event is raised once through the delegate, not handler by handler as the service
            /// does.
            /// </summary>
            private void CallValuesUpdated(object sender, List<FeatureOptionInfo> initiators, string tooltip)
            {
                if (this.ValuesUpdated != null)
                {
                    ValuesUpdated(this, new ServiceUpdatedEventArgs(sender, initiators, tooltip));
                }
            }
            public event EventHandler<ServiceUpdatedEventArgs> ValuesUpdated;
            void IBatchUpdate.ApplyDefault()
            {
                // Applying defaults is not offered on the preset editor. The same holds for the
                // other members that throw NotSupportedException here.
                throw new NotSupportedException();
            }
            public void LoadData()
            {
            }
            /// <summary>
            /// The editor tree leaves out print mode and preset pages, and any sections emptied by
            /// that.
            /// </summary>
            public FeatureTree GetFeatureTree()
            {
                // A new copy is built on every call, so removals never reach the service's own
                // tree. Features are removed by the name the handler reports for each capability.
                FeatureTree clone = new FeatureTree(service.GetFeatureTree());
                clone.RemoveFeature(service.GetFeatureName(CapabilityType.ftPrintMode));
                clone.RemoveFeature(service.GetFeatureName(CapabilityType.ftPresets));
                clone.ClearEmpty();
                return clone;
            }
            public void LoadFeatureTree(XDocument doc)
            {
                throw new NotSupportedException();
            }
            public List<FeatureOptionInfo> GetFeatureOptions()
            {
                return Features;
            }
            public FeatureOptionInfo GetFeatureOption(FeatureOptionType type)
            {
                return (this.Features ?? new List<FeatureOptionInfo>()).Where((f) => f.Type == type).FirstOrDefault();
            }
            public void SaveDataToPrintTicket()
            {
                throw new NotSupportedException();
            }
            public bool IsCapabilityEnabled(string pxmlName)
            {
                return service.IsCapabilityEnabled(pxmlName);
            }
            public string GetFeatureName(CapabilityType type)
            {
                return service.GetFeatureName(type);
            }
            public void SwitchToLegacyUI(Window mainWindow)
            {
                throw new NotSupportedException();
            }
            public T GetFeatureData_Current<T>(CapabilityType type)
            {
                // Current data comes from the edited DevMode. Defaults still come from the
                // service's default DevMode.
                return devMode.GetFeatureData<T>(type);
            }
            public T GetFeatureData_Default<T>(CapabilityType type)
            {
                return service.GetFeatureData_Default<T>(type);
            }

            public void DrawWatermarkImage(Base.WatermarkData watermarkData, int width, int height, IntPtr dataInBgra32PixelFormat)
            {
                service.DrawWatermarkImage(watermarkData, width, height, dataInBgra32PixelFormat);
            }
            public string[] GetFontNames()
            {
                return service.GetFontNames();
            }
            /// <summary>
            /// Eco values are computed by the service's rules but stored only in the edited
            /// DevMode.
            /// </summary>
            public void UpdateEcoOptions(ushort ecoType)
            {
                EcoPrintingData ecoPrintingDataDeviceOrAdmin = devMode.GetFeatureData<EcoPrintingData>(CapabilityType.ftEco);
                ecoPrintingDataDeviceOrAdmin.wType = ecoType;
                // The service's eco rules run against this data, but their duplex availability
                // check reads the service's CurrentDevMode.
                service.UpdateEcoModeValues(ecoPrintingDataDeviceOrAdmin);

                devMode.SetFeature(ecoPrintingDataDeviceOrAdmin, CapabilityType.ftEco);
            }
            public ushort GetPaperSizeRange(string attrItemStr)
            {
                // Works like the service's GetPaperSizeRange and throws in the same cases.
                string strRange = service.featureHandler.GetCapabilityAttribute(CapabilityType.ctCustomPaper, attrItemStr);
                return ushort.Parse(strRange);
            }
            public void LoadPaperSizes()
            {
                // Paper operations act on the service's shared custom paper list, so a change here
                // is seen by the service and by every other updater.
                service.paperSizes = service.featureHandler.GetCustomPapers(true).ToList();
            }
            public List<PaperSizeData> GetPaperSizes()
            {
                return service.paperSizes;
            }
            public List<PaperSizeData> GetPaperSizesFromDevice()
            {
                // Returns the same cached list as GetPaperSizes, with no handler call.
                return service.paperSizes;
            }
            public void SavePaperSizes(IEnumerable<PaperSizeData> paperSizes)
            {
                service.featureHandler.StoreCustomPapers(paperSizes.ToArray());
                service.paperSizes = paperSizes.ToList();
            }
            public void LoadWatermarks()
            {
                throw new NotSupportedException();
            }
            public List<TouchBasedUI.Common.Base.WatermarkData> GetWatermarks()
            {
                throw new NotSupportedException();
            }
            public void SaveWatermarks(IEnumerable<Base.WatermarkData> watermarks)
            {
                throw new NotSupportedException();
            }
            public bool IsSmartPanelSupported(out bool bEnabled)
            {
                throw new NotSupportedException();
            }
            public void LaunchSmartPanel()
            {
                throw new NotSupportedException();
            }
            public UIItemState GetItemState(FeatureOptionType type, object value)
            {
                List<FeatureReason> rs;
                return GetItemState(type, value, out rs);
            }
            /// <summary>
            /// Unlike the service, this checks the scaling ratio against its mapped capability and
            /// always uses the edited DevMode.
            /// </summary>
            public UIItemState GetItemState(FeatureOptionType type, object value, out List<FeatureReason> reasons)
            {
                reasons = null;
                if (value.GetType() != typeof(ushort))
                {
                    return UIItemState.None;
                }
                CapabilityType ct = DataToOptionMapping.GetCapabilityType(type);
                // Example: value 150 for ScalingData_wERRatio is checked against the ratio's
                // mapped capability, not ctScalingRatio as in the service, and always in the
                // edited DevMode.
                FeatureState state = devMode.GetCapabilityState(ct, (ushort)value, out reasons);
                UIItemState res = UIItemState.None;
                if (state == FeatureState.fsOptional)
                {
                    res = UIItemState.Warning;
                }
                else if (state == FeatureState.fsDisabled)
                {
                    res = UIItemState.Error;
                }

                return res;
            }
            public List<MailBoxData> GetMailBoxes()
            {
                // Mailboxes come from the handler and do not depend on the edited DevMode.
                return service.featureHandler.GetMailBoxes();
            }
            public void CallHelp(Window parentWindow)
            {
                // Help state is the service's, so help mode in the editor and in the main UI is
                // the same mode.
                service.CallHelp(parentWindow);
            }
            public void SetFocusedControl(FeatureOptionType type, string cntrlID, Window parentWindow)
            {
                service.SetFocusedControl(type, cntrlID, parentWindow);
            }
            public void CallHelpOnFocus()
            {
                service.CallHelpOnFocus();
            }
            public bool IsInHelpMode
            {
                get { return service.IsInHelpMode; }
            }
            public List<FeatureOptionInfo> GetConfidentialPrintModeOptions(PresetItem item)
            {
                // The options are read from the item's DevMode, not from the DevMode this updater
                // edits.
                return service.GetConfidentialPrintModeOptions(item);
            }
            public void UpdateOptions(PresetItem item, List<FeatureOptionInfo> options)
            {
                // Writes go to the item's DevMode, and this updater's option list is not
                // refreshed.
                service.UpdateOptions(item, options);
            }
        }
    }

}
