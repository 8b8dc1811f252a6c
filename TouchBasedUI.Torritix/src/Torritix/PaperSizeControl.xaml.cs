/*
 * A WPF control for picking a paper size from a localized list and, when the custom size is
 * selected, editing its width and height in millimeters or inches. Sizes are held in WidthValue
 * and HeightValue in a base unit where 10 is one millimeter and 254 is one inch, and are converted
 * only for display and validation. The constructor runs SetContent, which loads the options,
 * ensures a custom paper entry exists, reads the allowed ranges, builds the validation bindings
 * and only then subscribes to the combo boxes. Edits are pushed through the aggregator's
 * BatchUpdate. Changes coming back through BatchUpdate are applied with the combo handlers
 * detached so they are not sent out again.
 */
#region

using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using TouchBasedUI.Common;

#endregion

namespace TouchBasedUI.Torritix
{
    public partial class PaperSizeControl : UserControl, INotifyPropertyChanged
    {
        #region Constructors

        /// <summary>
        /// The aggregator must be stored before SetContent, which uses it throughout. If cnt is not
        /// a FeatureOptionSetInfo, the cast yields null and SetContent throws ArgumentNullException
        /// for it.
        /// </summary>
        public PaperSizeControl(FeatureOptionInfo cnt, FeatureOptionInfo cntHeight, FeatureOptionInfo cntWidth,
                                FeatureOptionInfo previewLayout, ServiceAggregator aggregator)
        {
            InitializeComponent();
            if (aggregator == null)
                throw new ArgumentNullException("aggregator");
            _aggregator = aggregator;

            SetContent(cnt as FeatureOptionSetInfo, cntHeight, cntWidth, previewLayout);

            _aggregator.BatchUpdate.ValuesUpdated += BatchUpdate_ValuesUpdated;

            // PreviewTextInput tunnels from the control down to its children, so this one handler
            // filters typing in both size text boxes.
            PreviewTextInput += tb_PreviewTextInput;
        }

        #endregion

        #region DependencyProperties

        /// <summary>
        /// Stored in the base unit. Each assignment is first clamped by the coerce callback, and
        /// the changed callback then rewrites tbWidth with the formatted value.
        /// </summary>
        public static readonly DependencyProperty WidthValueProperty = DependencyProperty.Register("WidthValue", typeof(double),
                                                                                                    typeof(PaperSizeControl),
                                                                                                    new PropertyMetadata((double)1, OnPropertyChanged_WidthValue,
                                                                                                                         OnPropertyCoerce_WidthValue));

        /// <summary>
        /// Converts the base unit for display: inches with two decimals, millimeters as a whole
        /// number. For example, 2100 shows as "8.27" in inches or "210" in millimeters. The setter
        /// does the reverse, so "8.5" in inches becomes 2159.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string DisplayedWidthValue
        {
            get
            {
                if (_bInchUnits)
                    return String.Format("{0:#0.00}", WidthValue/254);
                return String.Format("{0:#0}", WidthValue/10);
            }
            set
            {
                double width = WidthValue;
                // TryParse overwrites width with 0 when parsing fails, so unparsable text becomes
                // 0 and is then raised to _minWidth by coercion. A leading minus sign parses, and
                // the negative result is clamped to the minimum in the same way.
                Double.TryParse(value.ToString(), NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign, CultureInfo.CurrentCulture, out width);
                WidthValue = width*(_bInchUnits ? 254 : 10);
            }
        }

        public double WidthValue
        {
            get { return (double)GetValue(WidthValueProperty); }
            set { SetValue(WidthValueProperty, value); }
        }

        /// <summary>
        /// Receives the value after coercion, so the text box always shows the clamped size rather
        /// than what was assigned.
        /// </summary>
        private static void OnPropertyChanged_WidthValue(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var that = (PaperSizeControl)d;
            that.tbWidth.Text = that.DisplayedWidthValue;
        }

        /// <summary>
        /// The maximum is checked before the minimum, so the minimum wins if the two ever cross.
        /// The limits are 0 until SetContent reads them from the service.
        /// </summary>
        private static object OnPropertyCoerce_WidthValue(DependencyObject d, object baseValue)
        {
            var that = (PaperSizeControl)d;
            var coercedValue = (double)baseValue;
            if (coercedValue > that._maxWidth)
                coercedValue = that._maxWidth;
            if (coercedValue < that._minWidth)
                coercedValue = that._minWidth;
            return coercedValue;
        }

        /// <summary>
        /// Mirrors WidthValueProperty for the paper length, with its own limits.
        /// </summary>
        public static readonly DependencyProperty HeightValueProperty = DependencyProperty.Register("HeightValue", typeof(double),
                                                                                                     typeof(PaperSizeControl),
                                                                                                     new PropertyMetadata((double)1,
                                                                                                                          OnPropertyChanged_HeightValue,
                                                                                                                          OnPropertyCoerce_HeightValue));

        /// <summary>
        /// Same conversion as DisplayedWidthValue, applied to HeightValue.
        /// </summary>
        [Browsable(false), EditorBrowsable(EditorBrowsableState.Never),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public string DisplayedHeightValue
        {
            get
            {
                if (_bInchUnits)
                    return String.Format("{0:#0.00}", HeightValue/254);
                return String.Format("{0:#0}", HeightValue/10);
            }
            set
            {
                double height = HeightValue;
                // As with width, a failed parse yields 0, which coercion then lifts to _minHeight.
                Double.TryParse(value.ToString(), NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign, CultureInfo.CurrentCulture, out height);
                HeightValue = height*(_bInchUnits ? 254 : 10);
            }
        }

        public double HeightValue
        {
            get { return (double)GetValue(HeightValueProperty); }
            set { SetValue(HeightValueProperty, value); }
        }

        private static void OnPropertyChanged_HeightValue(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var that = (PaperSizeControl)d;
            that.tbHeight.Text = that.DisplayedHeightValue;
        }

        /// <summary>
        /// Clamps to the height range loaded in SetContent, checking the maximum first.
        /// </summary>
        private static object OnPropertyCoerce_HeightValue(DependencyObject d, object baseValue)
        {
            var that = (PaperSizeControl)d;
            var coercedValue = (double)baseValue;
            if (coercedValue > that._maxHeight)
                coercedValue = that._maxHeight;
            if (coercedValue < that._minHeight)
                coercedValue = that._minHeight;
            return coercedValue;
        }

        #endregion DependencyProperties


        /// <summary>
        /// Combo items for cbContent, kept so their state can be refreshed each time the drop-down
        /// opens.
        /// </summary>
        private List<ComboBoxDataItem> sources;
        private FeatureOptionInfo previewLayout;

        private PropertyChangedEventHandler propertyChangedHandler;
        private ServiceAggregator _aggregator;
        private FeatureOptionSetInfo featureInfo;
        private FeatureOptionInfo featureHeightInfo;
        private FeatureOptionInfo featureWidthInfo;
        /// <summary>
        /// The single custom paper entry whose width and length are edited, saved to the service
        /// and restored after batch updates.
        /// </summary>
        public PaperSizeData customPaperSize;

        /// <summary>
        /// True when previewLayout holds the ushort value 1. It selects both the display unit and
        /// the validation limits.
        /// </summary>
        private bool _bInchUnits = true;

        /// <summary>
        /// Size limits in the base unit, read once in SetContent and announced through
        /// PropertyChanged.
        /// </summary>
        public double _maxWidth { get; set; }
        public double _maxHeight { get; set; }
        public double _minWidth { get; set; }
        public double _minHeight { get; set; }

        private void SetContent(FeatureOptionSetInfo cnt, FeatureOptionInfo cntHeight, FeatureOptionInfo cntWidth,
                                FeatureOptionInfo previewLayout)
        {
            if (cnt == null)
                throw new ArgumentNullException("cnt");
            if (cntHeight == null)
                throw new ArgumentNullException("cntHeight ");
            if (cntWidth == null)
                throw new ArgumentNullException("cntWidth");
            if (previewLayout == null)
                throw new ArgumentNullException("previewLayout");

            featureInfo = cnt;
            featureHeightInfo = cntHeight;
            featureWidthInfo = cntWidth;
            this.previewLayout = previewLayout;

            // Equals compares boxed values, so only a ushort 1 selects inches; an int 1 or any
            // other value selects millimeters.
            _bInchUnits = Equals(this.previewLayout.Value, (ushort)1);

            var strs = _aggregator.LangService.GetStringsForSet(featureInfo.Type, featureInfo.Set);

            // If the localized set lacks the custom key, a default custom entry is created.
            // Otherwise the existing entry is fetched from the service, and First throws if the
            // service returns none with that id.
            if (strs.Any((itm) => Equals(itm.Key, SpecialConstants.CustomPaperSize)))
            {
                var names = _aggregator.Service.GetPaperSizes();
                customPaperSize = names.Where(itm => Equals(itm.wPaperSize, SpecialConstants.CustomPaperSize))
                                       .Select((val, key) => new { key, val })
                                       .First().val;
            }
            else
            {
                // The default custom size is 2100 by 2970 base units, which is 210 by 297
                // millimeters.
                customPaperSize = new PaperSizeData
                    {
                        wPaperWidth = 2100,
                        wPaperLength = 2970,
                        wPaperSize = SpecialConstants.CustomPaperSize,
                        szFormName = _aggregator.LangService.GetItemLocalizedString(CapabilityType.ftPaperSize,
                                                                                    "PaperSizeCombo", "EditItem")
                    };
                _aggregator.Service.SavePaperSizes(new List<PaperSizeData> { customPaperSize });

                // The new entry is saved and announced, and the strings are read again so the
                // combo list includes the custom item.
                _aggregator.BatchUpdate.Update(cbContent, featureInfo);

                strs = _aggregator.LangService.GetStringsForSet(featureInfo.Type, featureInfo.Set);
            }

            cbContent.SelectedValuePath = "Key";
            sources = strs.Select(el => new ComboBoxDataItem(el.Key, el.Value))
                                          .ToList();
            cbContent.ItemsSource = sources;
            cbContent.DropDownOpened += cbContent_DropDownOpened;

            // Set before Subscribe, so this initial selection does not raise
            // cbContent_SelectionChanged and push an update.
            cbContent.SelectedValue = featureInfo.Value;
            (cbContent.SelectedItem as ComboBoxDataItem).UpdateState(
                _aggregator.Service,
                featureInfo.Type);

            // The size editor is shown only while the custom paper size is selected.
            spSize.Visibility = Equals(cbContent.SelectedValue,
                                          SpecialConstants.CustomPaperSize)
                                    ? Visibility.Visible
                                    : Visibility.Hidden;


            // The ranges must be loaded before SetValidation assigns WidthValue and HeightValue;
            // otherwise coercion would clamp both to the 0 defaults.
            _maxWidth = _aggregator.Service.GetPaperSizeRange(@"MAXWIDTH");
            _minWidth = _aggregator.Service.GetPaperSizeRange(@"MINWIDTH");
            _maxHeight = _aggregator.Service.GetPaperSizeRange(@"MAXHEIGHT");
            _minHeight = _aggregator.Service.GetPaperSizeRange(@"MINHEIGHT");

            OnPropertyChanged("_maxWidth");
            OnPropertyChanged("_minWidth");
            OnPropertyChanged("_maxHeight");
            OnPropertyChanged("_minHeight");

            SetValidation();

            tbWidth.LostFocus += tbWidth_LostFocus;
            tbHeight.LostFocus += tbHeight_LostFocus;
            tbName.Text = _aggregator.LangService.GetLabelText(featureInfo.Type);

            var featureName = _aggregator.Service.GetFeatureName(CapabilityType.ftPaperSize);
            // Unit names are localized to become the dictionary keys. ToDictionary throws if both
            // names localize to the same text.
            var unitlist = new Dictionary<string, Unit>
                {
                    { "Millimeters", Unit.mm },
                    { "Inches", Unit.inch }
                }.ToDictionary(item => _aggregator.LangService.GetLocalizedString(featureName, item.Key), item => item.Value);

            cbUnits.ItemsSource = unitlist;
            cbUnits.DisplayMemberPath = "Key";
            cbUnits.SelectedValuePath = "Value";
            // Set before Subscribe, so the initial unit does not raise cbUnit_SelectionChanged and
            // write back to previewLayout.
            cbUnits.SelectedValue = _bInchUnits ? Unit.inch : Unit.mm;

            Subscribe();

            ErrorTitle.Text = @"Supported custom paper size range";

            {
                var capab = DataToOptionMapping.GetCapabilityType(featureInfo.Type);
                ErrorWidthHeader.Text = _aggregator.LangService.GetLocalizedMessage(capab, @"Width") + @": ";
                // Both units are always listed. Inches are rounded to two decimals; millimeters
                // are rounded to whole numbers and then printed with two decimals. For example, a
                // minimum of 1000 shows as "3.94" and "100.00". The unit label is found by reverse
                // lookup in unitlist.
                ErrorWidthInline.Text = String.Format(@"{0:#0.00}", Math.Round(_minWidth/254, 2)) + " - "
                                        + String.Format(@"{0:#0.00}", Math.Round(_maxWidth/254, 2)) + " ("
                                        + unitlist.Keys.Where(i => unitlist[i] == Unit.inch).First() + ")" + "\n"
                                        + String.Format(@"{0:#0.00}", Math.Round(_minWidth/10)) + " - "
                                        + String.Format(@"{0:#0.00}", Math.Round(_maxWidth/10)) + " ("
                                        + unitlist.Keys.Where(i => unitlist[i] == Unit.mm).First() + ")" + "\n\n";

                ErrorHeightHeader.Text = _aggregator.LangService.GetLocalizedMessage(capab, @"Lenght") + @": ";
                ErrorHeightInline.Text = String.Format(@"{0:#0.00}", Math.Round(_minHeight/254, 2)) + " - "
                                        + String.Format(@"{0:#0.00}", Math.Round(_maxHeight/254, 2)) + " ("
                                        + unitlist.Keys.Where(i => unitlist[i] == Unit.inch).First() + ")" + "\n"
                                        + String.Format(@"{0:#0.00}", Math.Round(_minHeight/10)) + " - "
                                        + String.Format(@"{0:#0.00}", Math.Round(_maxHeight/10)) + " ("
                                        + unitlist.Keys.Where(i => unitlist[i] == Unit.mm).First() + ")";
            }                   
        }

        /// <summary>
        /// Clears the old bindings and error handlers before SetValidation adds new ones. Without
        /// this, handlers would be attached twice and the old unit's limits would remain.
        /// </summary>
        private void ResetValidation()
        {
            BindingOperations.ClearBinding(tbWidth, TextBox.TextProperty);
            BindingOperations.ClearBinding(tbHeight, TextBox.TextProperty);
            Validation.RemoveErrorHandler(tbWidth, OnValidate);
            Validation.RemoveErrorHandler(tbHeight, OnValidate);
            SetValidation();
        }


        /// <summary>
        /// Binds each text box's Text to its own Tag, one way to the source and on every change.
        /// The binding exists so that each keystroke runs PaperSizeRangeRule and raises
        /// Validation.Error.
        /// </summary>
        private void SetValidation()
        {
            var b = new Binding
                {
                    Source = tbWidth,
                    Path = new PropertyPath("Tag"),
                    ValidatesOnDataErrors = true,
                    NotifyOnValidationError = true,
                    Mode = BindingMode.OneWayToSource,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                };
            // The limits are converted into the displayed unit and rounded to match the display
            // precision. For example, _maxWidth 3300 gives 12.99 in inches or 330 in millimeters.
            var rule = new PaperSizeRangeRule(Math.Round(_maxWidth/(_bInchUnits ? 254 : 10), _bInchUnits ? 2 : 0),
                                              Math.Round(_minWidth/(_bInchUnits ? 254 : 10), _bInchUnits ? 2 : 0));
            b.ValidationRules.Add(rule);
            BindingOperations.SetBinding(tbWidth, TextBox.TextProperty, b);

            b = new Binding
                {
                    Source = tbHeight,
                    Path = new PropertyPath("Tag"),
                    ValidatesOnDataErrors = true,
                    NotifyOnValidationError = true,
                    Mode = BindingMode.OneWayToSource,
                    UpdateSourceTrigger = UpdateSourceTrigger.PropertyChanged
                };
            rule = new PaperSizeRangeRule(Math.Round(_maxHeight/(_bInchUnits ? 254 : 10), _bInchUnits ? 2 : 0),
                                          Math.Round(_minHeight/(_bInchUnits ? 254 : 10), _bInchUnits ? 2 : 0));
            b.ValidationRules.Add(rule);
            BindingOperations.SetBinding(tbHeight, TextBox.TextProperty, b);

            // NotifyOnValidationError on the bindings raises the Validation.Error event that these
            // handlers receive.
            Validation.AddErrorHandler(tbWidth, OnValidate);
            Validation.AddErrorHandler(tbHeight, OnValidate);

            // The text is also set explicitly because the changed callback does not fire when the
            // value is unchanged. After a unit switch, the text still has to be reformatted in the
            // new unit.
            WidthValue = customPaperSize.wPaperWidth;
            HeightValue = customPaperSize.wPaperLength;

            tbWidth.Text = DisplayedWidthValue;
            tbHeight.Text = DisplayedHeightValue;
        }

        /// <summary>
        /// Only the display unit changes, because the sizes stay in the base unit. The choice is
        /// stored in previewLayout as 1 for inches or 0 for millimeters, announced, and the
        /// validation limits and text are rebuilt.
        /// </summary>
        private void cbUnit_SelectionChanged(object sender, EventArgs e)
        {
            _bInchUnits = Equals(cbUnits.SelectedValue, Unit.inch);
            previewLayout.SetValue(_bInchUnits ? (ushort)1 : (ushort)0);
            _aggregator.BatchUpdate.Update(sender as FrameworkElement, previewLayout);
            ResetValidation();
        }

        /// <summary>
        /// Refreshes every item's state from the service just before the list is shown.
        /// </summary>
        private void cbContent_DropDownOpened(object sender, EventArgs e)
        {
            if (sources != null)
                sources.ForEach(el => el.UpdateState(_aggregator.Service, featureInfo.Type));
        }

        /// <summary>
        /// Both boxes are checked, so the info icon stays visible while either one still has an
        /// error.
        /// </summary>
        private void OnValidate(object sender, ValidationErrorEventArgs e)
        {
            var hasErrors = Validation.GetHasError(tbWidth) || Validation.GetHasError(tbHeight);
            InfoImg.Visibility = hasErrors ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Handlers are detached while the selections are updated, so these programmatic changes do
        /// not send another update back to BatchUpdate. The work is done only when one of the three
        /// features started the update or is flagged IsNeedUpdateAfterReset.
        /// </summary>
        private void BatchUpdate_ValuesUpdated(object sender, ServiceUpdatedEventArgs e)
        {
            UnSubscribe();
            if (featureInfo.IsNeedUpdateAfterReset || e.Initiators.Contains(featureInfo) ||
                featureHeightInfo.IsNeedUpdateAfterReset || e.Initiators.Contains(featureHeightInfo) ||
                featureWidthInfo.IsNeedUpdateAfterReset || e.Initiators.Contains(featureWidthInfo))
            {
                cbContent.SelectedValue = featureInfo.Value;

                // The unit is read again from previewLayout, since another control may have
                // changed it.
                _bInchUnits = Equals(previewLayout.Value, (ushort)1);
                cbUnits.SelectedValue = _bInchUnits?Unit.inch:Unit.mm;

                var contentItem = cbContent.SelectedItem as ComboBoxDataItem;
                if (contentItem != null)
                {
                    contentItem.UpdateState(_aggregator.Service, featureInfo.Type);
                    var isCustom = Equals(cbContent.SelectedValue, SpecialConstants.CustomPaperSize);
                    if (isCustom)
                    {
                        // This unboxing only succeeds when Value holds a boxed ushort, which is
                        // what the LostFocus handlers store. The custom paper keeps the new size.
                        customPaperSize.wPaperWidth = (ushort)featureWidthInfo.Value;
                        customPaperSize.wPaperLength = (ushort)featureHeightInfo.Value;
                        // These assignments pass through coercion and refresh the text boxes
                        // through the changed callbacks.
                        WidthValue = customPaperSize.wPaperWidth;
                        HeightValue = customPaperSize.wPaperLength;
                    }
                    spSize.Visibility = isCustom ? Visibility.Visible : Visibility.Hidden;

                    var cbContentItem = cbContent.SelectedItem as ComboBoxDataItem;
                    if (cbContentItem != null)
                        cbContentItem.UpdateState(_aggregator.Service, featureInfo.Type);
                }
            }
            Subscribe();
        }

        /// <summary>
        /// Must stay paired with Subscribe; an extra Subscribe would attach each handler twice.
        /// </summary>
        private void UnSubscribe()
        {
            cbUnits.SelectionChanged -= cbUnit_SelectionChanged;
            cbContent.SelectionChanged -= cbContent_SelectionChanged;
        }

        private void Subscribe()
        {
            cbUnits.SelectionChanged += cbUnit_SelectionChanged;
            cbContent.SelectionChanged += cbContent_SelectionChanged;
        }

        /// <summary>
        /// Writes the selected key into the feature and announces it through BatchUpdate.
        /// </summary>
        private void cbContent_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            featureInfo.SetValue(cbContent.SelectedValue);
            _aggregator.BatchUpdate.Update(sender as FrameworkElement, featureInfo);
        }

        /// <summary>
        /// Rejects any input containing a character that is neither a digit nor the first character
        /// of the culture's currency decimal separator. A minus sign therefore cannot be typed,
        /// although the parser would accept one.
        /// </summary>
        private void tb_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            string decSeparator = CultureInfo.CurrentCulture.NumberFormat.CurrencyDecimalSeparator;
            e.Handled = !e.Text.All(cc => Char.IsNumber(cc) || cc == decSeparator.ToCharArray()[0]);
            base.OnPreviewTextInput(e);
        }

        private void tbWidth_LostFocus(object sender, RoutedEventArgs e)
        {
            // Unchanged text is not parsed again, so the rounded display does not alter the size.
            if (DisplayedWidthValue != tbWidth.Text)
                DisplayedWidthValue = tbWidth.Text;
            // Parsing may have been clamped by coercion, so the text is rewritten when it no
            // longer matches. For example, a width above the maximum is replaced by the formatted
            // maximum.
            if (DisplayedWidthValue != tbWidth.Text)
                tbWidth.Text = DisplayedWidthValue;

            // Convert.ToUInt16 rounds to the nearest integer and throws above 65535. The rounded
            // size is stored in the feature, saved with the custom paper and announced.
            customPaperSize.wPaperWidth = Convert.ToUInt16(WidthValue);
            featureWidthInfo.SetValue(customPaperSize.wPaperWidth);
            _aggregator.Service.SavePaperSizes(new List<PaperSizeData> { customPaperSize });
            _aggregator.BatchUpdate.Update(sender as FrameworkElement, featureWidthInfo);
        }

        /// <summary>
        /// Same flow as tbWidth_LostFocus, applied to the paper length.
        /// </summary>
        private void tbHeight_LostFocus(object sender, RoutedEventArgs e)
        {
            if (DisplayedHeightValue != tbHeight.Text)
                DisplayedHeightValue = tbHeight.Text;
            if (DisplayedHeightValue != tbHeight.Text)
                tbHeight.Text = DisplayedHeightValue;

            customPaperSize.wPaperLength = Convert.ToUInt16(HeightValue);
            featureHeightInfo.SetValue(customPaperSize.wPaperLength);
            _aggregator.Service.SavePaperSizes(new List<PaperSizeData> { customPaperSize });
            _aggregator.BatchUpdate.Update(sender as FrameworkElement, featureHeightInfo);
        }

        /// <summary>
        /// Raises the event through the private delegate behind the explicit PropertyChanged
        /// accessors below.
        /// </summary>
        protected void OnPropertyChanged(string property)
        {
            if (propertyChangedHandler != null)
                propertyChangedHandler(this, new PropertyChangedEventArgs(property));
        }
        public event PropertyChangedEventHandler PropertyChanged
        {
            add { propertyChangedHandler += value; }
            remove { propertyChangedHandler -= value; }
        }

        /// <summary>
        /// Values held by cbUnits, each paired with its localized name.
        /// </summary>
        private enum Unit
        {
            mm,
            inch
        }
    }
}
