/*
 * Shows quick-print presets as list box items and connects the list to the preset selector, to
 * per-preset aggregators from the builder, and to an edit dialog. Fill builds one Preset per
 * stored name, pads the list to five with empty custom placeholders, and preselects from the
 * selector's current state. Choosing a stored preset makes it current. Under confidential hold
 * mode with an empty password, choosing one first asks for a pass code. Choosing a placeholder, or
 * an item's Edit action, opens the edit dialog, whose result saves, cancels or deletes the preset
 * and rebuilds the list. Selection changes made from code run with the ListBox handler detached,
 * so they do not re-run that logic.
 */
namespace TouchBasedUI.Torritix
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using TouchBasedUI.Common;

    /// <summary>
    /// Interaction logic for PresetsFeature.xaml
    /// </summary>
    public partial class PresetsFeature : UserControl
    {
        private ServiceAggregator aggregator;
        /// <summary>
        /// Supplies a separate aggregator per preset name, or for a new preset when given null.
        /// </summary>
        private AggregatorBuilder builder;

        /// <summary>
        /// Passed to each Preset and used to build the edit dialog's tabs.
        /// </summary>
        private PageGenerator generator;

        private FeatureOptionInfo holdMode;
        /// <summary>
        /// These are null when the passed option is not a FeatureOptionTextInfo.
        /// </summary>
        private FeatureOptionTextInfo userId;
        private FeatureOptionTextInfo jobName;
        private FeatureOptionTextInfo password;

        /// <summary>
        /// Option types left out of a preset's detail text in GetDetailedDescription.
        /// </summary>
        private static readonly HashSet<FeatureOptionType> skipFromDetails_FeatureOptions = new HashSet<FeatureOptionType>()
                {
                    FeatureOptionType.XmlNamespaces,
                    FeatureOptionType.LayoutData_wNupLayout,
                    FeatureOptionType.LayoutData_wNupBorder,
                    FeatureOptionType.NUp_ContentOrientation,
                    FeatureOptionType.AddErrorDiffusion,
                    FeatureOptionType.ScreenMode,
                    FeatureOptionType.AutoDetectCSV,
                    FeatureOptionType.RemoveBackground,
                    FeatureOptionType.RemoveShadow,
                    FeatureOptionType.RemoveBleedthrough,
                    FeatureOptionType.Skewcorrection,
                    FeatureOptionType.Despeckling,
                    FeatureOptionType.ColorMatching,
                    FeatureOptionType.UserDefaultBrightness,
                    FeatureOptionType.UserDefaultLanguage,
                    FeatureOptionType.UserDefaultSaturation,
                    FeatureOptionType.UserDefaultContrast,
                    FeatureOptionType.UserDefaultRedEye,
                    FeatureOptionType.TonerReduction,
                    FeatureOptionType.OrientationData_bMirror,
                    FeatureOptionType.NegativeEnabled,
                    FeatureOptionType.ToolboxEnabled,
                    FeatureOptionType.UserResolution,
                    FeatureOptionType.LCT,
                    FeatureOptionType.NetBios,
                    FeatureOptionType.IpsecSettings,
                    FeatureOptionType.DocumentTemplate,
                    FeatureOptionType.PowerSaveRecoveryTime,
                    FeatureOptionType.AutoScanPreview,
                    FeatureOptionType.AutoScanPreviewNumber,
                    FeatureOptionType.FileNameNumbering,
                    FeatureOptionType.FollowObrefenStandard,
                    FeatureOptionType.DateTimeFormat,
                    FeatureOptionType.EventLogTrace,
                    FeatureOptionType.SmartCloseEndCopy,
                    FeatureOptionType.HoldJobsTimeout,
                    FeatureOptionType.JobAccounting,
                    FeatureOptionType.PowerSaveTimeout,
                    FeatureOptionType.OptionalTrayData_wOptTray
                };

        public PresetsFeature(PageGenerator generator, ServiceAggregator aggregator, AggregatorBuilder builder,
                FeatureOptionInfo holdMode, FeatureOptionInfo userId, FeatureOptionInfo jobName, FeatureOptionInfo password)
        {
            this.InitializeComponent();

            if (aggregator == null)
            {
                throw new ArgumentNullException("selector");
            }

            this.generator = generator;
            this.builder = builder;
            this.aggregator = aggregator;
            this.holdMode = holdMode;

            this.userId = userId as FeatureOptionTextInfo;
            this.jobName = jobName as FeatureOptionTextInfo;
            this.password = password as FeatureOptionTextInfo;

            // When the selector raises this event, the list selection is cleared without running
            // ListBox_SelectionChanged.
            this.aggregator.PresetSelector.PresetForcedUselectedEvent += new EventHandler(selector_PresetForcedUselectedEvent);

            // Fill runs before the SelectionChanged handler is attached, so the preselection in
            // SelectByDevmode neither sets a preset nor opens dialogs.
            this.Fill();
            this.ListBox.SelectionChanged += new SelectionChangedEventHandler(this.ListBox_SelectionChanged);
        }

        /// <summary>
        /// Looks among non-empty items that the selector reports as current. With one match it
        /// selects that item, with two or more it selects the second match, and with none it
        /// selects nothing. For example, with A, B and C, where A and C are current, C is selected.
        /// </summary>
        private void SelectByDevmode()
        {
            if (this.ListBox.Items == null)
            {
                return;
            }

            Preset defaultPreset = null;

            foreach (Preset item in this.ListBox.Items)
            {
                if (!item.IsEmpty && this.aggregator.PresetSelector.IsCurrentPreset(item.Name))
                {
                    if (defaultPreset == null)
                    {
                        defaultPreset = item;
                    }
                    else
                    {
                        this.ListBox.SelectedItem = item;
                        return;
                    }
                }
            }

            this.ListBox.SelectedItem = defaultPreset;
        }

        /// <summary>
        /// Maps a preset image id to a thumbnail file. The three preview ids pick a colour or grey
        /// image depending on whether the colour-mode capability is enabled, and colour is assumed
        /// when there is no aggregator. Unlisted ids, including SpecialConstants.MinusOne used for
        /// placeholders, get the custom thumbnail.
        /// </summary>
        private string SelectImage(ushort id)
        {
            bool colorSupported = true;

            if (this.aggregator != null)
            {
                colorSupported = this.aggregator.Service.IsCapabilityEnabled(this.aggregator.Service.GetFeatureName(CapabilityType.ftColorMode));
            }

            string imageName = null;

            if (id == ImagePresetIds.IDI_PRESET_ECO) // Quick Thumb image for 2up default quick preset
            {
                imageName = "pd_common_quickthumb_2in1_l.png";
            }
            else if (id == ImagePresetIds.IDI_SECURE) // Quick Thumb image for 1up 1sided saddlestitch quick preset
            {
                imageName = colorSupported ? "Preview/pd_p_c_1up_1side_sec.png" : "Preview/pd_p_g_1up_1side_sec.png";
            }
            else if (id == ImagePresetIds.IDI_ICON_DUP_PORT_LONG) // Quick Thumb image for 1up 2sided longedge quick preset
            {
                imageName = colorSupported ? "Preview/pd_p_c_1up_2sidelong.png" : "Preview/pd_p_g_1up_2sidelong.png";
            }
            else if (id == ImagePresetIds.ORIENTATION_PORTRAIT) // Quick Thumb image for 1up 1sided quick preset
            {
                imageName = colorSupported ? "Preview/pd_p_c_1up_1side.png" : "Preview/pd_p_g_1up_1side.png";
            }
            else
            {
                imageName = "pd_common_quickthumb_custom.png";
            }

            return imageName;
        }

        /// <summary>
        /// Builds the detail text and returns null when the preset or its details are missing. When
        /// every detail is filtered out it returns the localized "same as default" message.
        /// Otherwise it returns one line per remaining option, joined with CRLF.
        /// </summary>
        private string GetDetailedDescription(string presetName)
        {
            var preset = this.aggregator.PresetSelector.GetPreset(presetName);

            if (preset == null || preset.Details == null)
            {
                return null;
            }

            string[] details = preset.Details
                    .Where(t => !skipFromDetails_FeatureOptions.Contains(t.Type))
                    .Select(item =>
                        {
                            string val = item.LocalizedValue;
                            // For Color_AccessColor the text is the localized string for value 1,
                            // not the item's own localized value.
                            if (item.Type == FeatureOptionType.Color_AccessColor)
                            {
                                val = this.aggregator.LangService.GetStringForValue(item.Type, (ushort)1);
                            }

                            return string.Format("{0}", val);
                        })
                    .ToArray();
            if (details.Length == 0)
            {
                return this.aggregator.LangService.GetLocalizedMessage(CapabilityType.ftPreviewPresetDetailes, "SameAsDefaultText");
            }

            return string.Join("\r\n", details);
        }

        /// <summary>
        /// Builds a list item for a stored preset from its name, its detail text, its thumbnail and
        /// the image of its own settings, and wires its Edit action to btnEdit_Click. Whoever
        /// removes the item detaches that handler.
        /// </summary>
        private Preset MakePreset(string preset)
        {
            PresetManager pm = this.builder.GetForPreset(preset).PresetManager;

            Preset newPreset = new Preset(
                    preset,
                    this.GetDetailedDescription(preset),
                    this.SelectImage(this.aggregator.PresetSelector.GetPresetimageId(preset)),
                    pm.GetSettings().GetImage(),
                    this.generator,
                    this.builder);
            newPreset.Edit += new Action(this.btnEdit_Click);

            return newPreset;
        }

        /// <summary>
        /// Replaces an item with a freshly built one for name at the same index and selects it. For
        /// example, the item at index 2 is removed and the rebuilt one is inserted at 2.
        /// </summary>
        private void UpdatePreset(Preset preset, string name)
        {
            int prevPos = this.ListBox.Items.IndexOf(preset);

            // Detached so the discarded item no longer reaches btnEdit_Click.
            preset.Edit -= new Action(this.btnEdit_Click);
            this.ListBox.Items.Remove(preset);

            Preset newPreset = this.MakePreset(name);

            this.ListBox.Items.Insert(prevPos, newPreset);
            this.ListBox.SelectedIndex = prevPos;
        }

        private void DeletePreset(Preset preset)
        {
            preset.Edit -= new Action(this.btnEdit_Click);
            this.ListBox.Items.Remove(preset);

            // Re-pads with placeholders so the list keeps at least five entries.
            this.AddMissingPresets();
        }

        private void Fill()
        {
            List<string> presets = this.aggregator.PresetSelector.GetPresetNames();
            bool first = true;

            // The first name from GetPresetNames is skipped, as are blank names.
            foreach (string preset in presets)
            {
                if (first)
                {
                    first = false;
                    continue;
                }

                if (string.IsNullOrWhiteSpace(preset))
                {
                    continue;
                }

                var p = this.MakePreset(preset);
                this.ListBox.Items.Add(p);
            }

            // Padding comes before SelectByDevmode, which ignores placeholders.
            this.AddMissingPresets();
            this.SelectByDevmode();
        }

        /// <summary>
        /// Adds empty placeholder items until the list holds five. With 3 items the loop runs
        /// twice; with 5 or more it adds nothing.
        /// </summary>
        private void AddMissingPresets()
        {
            int itemsToDisplay = 5;

            int have = this.ListBox.Items.Count;
            if (have < itemsToDisplay)
            {
                for (int i = 0; i < itemsToDisplay - have; i++)
                {
                    // Each placeholder takes its image from the builder's aggregator for a new
                    // preset.
                    PresetManager pm = this.builder.GetForPreset(null).PresetManager;

                    Preset p = new Preset(
                            this.aggregator.LangService.GetLocalizedString(string.Empty, "CUSTOM"),
                            this.aggregator.LangService.GetLocalizedString(string.Empty, "Set a custom Quick Print preset"),
                            this.SelectImage(SpecialConstants.MinusOne),
                            pm.GetSettings().GetImage(),
                            this.generator,
                            this.builder)
                    { IsEmpty = true };
                    p.Edit += new Action(this.btnEdit_Click);
                    this.ListBox.Items.Add(p);
                }
            }
        }

        /// <summary>
        /// Handles an item's Edit action by editing the list's current selection, since the action
        /// carries no item. With no selection nothing happens.
        /// </summary>
        private void btnEdit_Click()
        {
            var preset = this.ListBox.SelectedItem as Preset;

            if (preset != null)
            {
                this.Edit(preset);
            }
        }

        public void Edit(Preset preset)
        {
            ServiceAggregator svc;

            // A placeholder is edited in a new-preset aggregator whose settings are named
            // "Custom".
            if (preset.IsEmpty)
            {
                svc = this.builder.GetForPreset(null);
                svc.PresetManager.GetSettings().SetPresetName("Custom");
            }
            else
            {
                svc = this.builder.GetForPreset(preset.Name);
            }

            PresetManager manager = svc.PresetManager;

            var dlg = new QuickPresetEdit(svc, this.generator.GenerateTabsForQuickPrint(svc, this.builder),
                    this.aggregator.PresetSelector.GetPresetNames(), manager.GetSettings(), !preset.IsEmpty);

            // Without a host window the dialog has no owner and nothing is dimmed.
            var wnd = (TouchWindow)Window.GetWindow(this);
            dlg.Owner = wnd;

            if (wnd != null)
            {
                wnd.IsDimmed = true;
            }

            dlg.ShowDialog();

            if (wnd != null)
            {
                wnd.IsDimmed = false;
            }

            // Result is captured here because the list changes run later on the dispatcher.
            var dialogResult = dlg.Result;

            // The list update is queued on the dispatcher with the SelectionChanged handler
            // detached, so its selection changes neither set presets nor reopen this dialog.
            Dispatcher.BeginInvoke(
                () =>
                {
                    this.ListBox.SelectionChanged -= new SelectionChangedEventHandler(this.ListBox_SelectionChanged);

                    // A null result discards the edits, and a placeholder is deselected. True
                    // saves the preset, rebuilds its item under the saved name and makes it
                    // current. False deletes the preset, removes and re-pads the item, and clears
                    // the selection.
                    if (dialogResult == null)
                    {
                        manager.Cancel();

                        if (preset.IsEmpty)
                        {
                            this.ListBox.SelectedItem = null;
                            this.aggregator.PresetSelector.UnSetSelectedPreset();
                        }
                    }
                    else if (dialogResult.Value)
                    {
                        manager.Save();
                        this.UpdatePreset(preset, manager.GetSettings().Name);
                        this.aggregator.PresetSelector.SetSelectedPreset(manager.GetSettings().Name);
                    }
                    else
                    {
                        manager.Delete();
                        this.DeletePreset(preset);
                        this.ListBox.SelectedItem = null;
                        this.aggregator.PresetSelector.UnSetSelectedPreset();
                    }

                    this.ListBox.SelectionChanged += new SelectionChangedEventHandler(this.ListBox_SelectionChanged);
                });
        }

        private void selector_PresetForcedUselectedEvent(object sender, EventArgs e)
        {
            // Detached so clearing the selection does not call UnSetSelectedPreset again.
            this.ListBox.SelectionChanged -= new SelectionChangedEventHandler(this.ListBox_SelectionChanged);
            this.ListBox.SelectedItem = null;
            this.ListBox.SelectionChanged += new SelectionChangedEventHandler(this.ListBox_SelectionChanged);
        }

        private void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Marks the event handled so it stops bubbling to parent elements.
            e.Handled = true;

            var selectedPreset = this.ListBox.SelectedItem as Preset;

            // An empty selection unsets the selector's preset.
            if (selectedPreset == null)
            {
                this.aggregator.PresetSelector.UnSetSelectedPreset();
                return;
            }

            if (!selectedPreset.IsEmpty)
            {
                this.aggregator.PresetSelector.SetSelectedPreset(selectedPreset.Name);

                // Confidential hold mode with an empty password asks for a pass code after the
                // preset is made current.
                if (object.Equals(this.holdMode.Value, (ushort)DevModeDef.HoldMode.ModeConf)
                        && string.IsNullOrWhiteSpace(this.password.Value.ToString()))
                {
                    var dlg = new SecPassCodeDialog(this.aggregator, this.password, this.jobName, this.userId);

                    dlg.Owner = Application.Current.MainWindow;
                    var dialogResult = dlg.ShowDialog();

                    // On OK, hold mode, job name and pass code are applied first to the preset's
                    // own aggregator, whose settings are then saved, and then to the main
                    // aggregator.
                    if (dialogResult != null && dialogResult.Value)
                    {
                        var presetAggregator = this.builder.GetForPreset(selectedPreset.Name);

                        var pm = presetAggregator.PresetManager;

                        this.holdMode.SetValue((ushort)DevModeDef.HoldMode.ModeConf);
                        this.jobName.SetValue(dlg.JobName);
                        this.password.SetValue(dlg.PassCode);

                        presetAggregator.BatchUpdate.Update(sender as FrameworkElement, this.holdMode, this.jobName, this.password);

                        pm.Save();

                        this.aggregator.BatchUpdate.Update(sender as FrameworkElement, this.holdMode, this.jobName, this.password);
                    }
                    else
                    {
                        // On cancel, the selection is cleared and the preset unset on a later
                        // dispatcher pass, with the handler detached. Until then the
                        // SetSelectedPreset call above stays in effect.
                        this.Dispatcher.BeginInvoke(() =>
                            {
                                this.ListBox.SelectionChanged -= new SelectionChangedEventHandler(this.ListBox_SelectionChanged);
                                this.ListBox.SelectedItem = null;

                                this.aggregator.PresetSelector.UnSetSelectedPreset();

                                this.ListBox.SelectionChanged += new SelectionChangedEventHandler(this.ListBox_SelectionChanged);
                            });
                    }
                }
            }
            else
            {
                // Choosing a placeholder opens the editor straight away.
                this.Edit(selectedPreset);
            }
        }
    }
}
