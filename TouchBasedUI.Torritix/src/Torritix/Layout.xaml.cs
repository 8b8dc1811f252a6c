/*
 * Builds and maintains a WPF panel for print layout settings: single page, N-up with page order
 * and border, booklet, and poster printing. Each setting is a FeatureOptionSetInfo whose Value and
 * Set drive the controls. SetContent validates and stores the features, fills the localized labels
 * and combo sources, and calls UpdateValues to push the current values into the controls; only
 * then does it attach the control handlers. Each handler writes the chosen value back into one or
 * more features and passes them to the aggregator's BatchUpdate. When BatchUpdate raises
 * ValuesUpdated, the handlers are detached, the controls are refreshed if any of the nine features
 * took part, and the handlers are attached again.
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
    /// Control that is responsible for displaying Layout tab.
    /// </summary>
    public partial class Layout : UserControl
    {
        #region Private Fields

        /// <summary>
        /// The _layout mode.
        /// </summary>
        private FeatureOptionSetInfo layoutMode;

        /// <summary>
        /// The _NUP count.
        /// </summary>
        private FeatureOptionSetInfo nupCount;

        /// <summary>
        /// The _NUP order.
        /// </summary>
        private FeatureOptionSetInfo nupOrder;

        /// <summary>
        /// The _NUP border.
        /// </summary>
        private FeatureOptionSetInfo nupBorder;
        
        /// <summary>
        /// The _NUP booklet count.
        /// </summary>
        private FeatureOptionSetInfo nupBookletCount;

        /// <summary>
        /// The _NUP booklet order.
        /// </summary>
        private FeatureOptionSetInfo nupBookletOrder;

        /// <summary>
        /// The _NUP poster count.
        /// </summary>
        private FeatureOptionSetInfo nupPosterCount;

        /// <summary>
        /// The _duplex.
        /// </summary>
        private FeatureOptionSetInfo duplex;

        /// <summary>
        /// The _orientation.
        /// </summary>
        private FeatureOptionSetInfo orientation;

        /// <summary>
        /// The aggregator.
        /// </summary>
        private ServiceAggregator aggregator;

        #endregion

        #region Constructors and Destructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Layout"/> class.
        /// </summary>
        /// <param name="layoutMode">
        /// Layout mode.
        /// </param>
        /// <param name="nupCount">
        /// NUP count.
        /// </param>
        /// <param name="nupOrder">
        /// NUP order.
        /// </param>
        /// <param name="nupBorder">
        /// NUP border.
        /// </param>
        /// <param name="nupBookletCount">
        /// NUP booklet count.
        /// </param>
        /// <param name="nupBookletOrder">
        /// NUP booklet order.
        /// </param>
        /// <param name="nupPosterCount">
        /// NUP poster count.
        /// </param>
        /// <param name="duplex">
        /// Duplex.
        /// </param>
        /// <param name="orientation">
        /// Orientation.
        /// </param>
        /// <param name="aggregator">
        /// Aggregator instance.
        /// </param>
        /// <exception cref="ArgumentNullException">
        /// arguments are missing or null
        /// </exception>
        public Layout(FeatureOptionInfo layoutMode, FeatureOptionInfo nupCount, FeatureOptionInfo nupOrder, FeatureOptionInfo nupBorder, FeatureOptionInfo nupBookletCount, FeatureOptionInfo nupBookletOrder, FeatureOptionInfo nupPosterCount, FeatureOptionInfo duplex, FeatureOptionInfo orientation, ServiceAggregator aggregator)
        {
            // InitializeComponent runs before the argument check, so the named XAML controls that
            // SetContent writes to already exist when it is called below.
            this.InitializeComponent();
            // Only the aggregator is checked here; the feature arguments are checked by SetContent
            // after the casts.
            if (aggregator == null)
            {
                throw new ArgumentNullException("aggregator");
            }

            this.aggregator = aggregator;

            // Each argument is cast with as, so a FeatureOptionInfo that is not a
            // FeatureOptionSetInfo becomes null, and SetContent throws ArgumentNullException
            // naming that parameter. SetContent also attaches the control handlers.
            this.SetContent(
                layoutMode as FeatureOptionSetInfo, 
                nupCount as FeatureOptionSetInfo, 
                nupOrder as FeatureOptionSetInfo, 
                nupBorder as FeatureOptionSetInfo,
                nupBookletCount as FeatureOptionSetInfo,
                nupBookletOrder as FeatureOptionSetInfo,
                nupPosterCount as FeatureOptionSetInfo,
                duplex as FeatureOptionSetInfo,
                orientation as FeatureOptionSetInfo);

            // The ValuesUpdated handler is attached only after SetContent returns, so if
            // SetContent throws, no handler is left on the shared BatchUpdate.
            this.aggregator.BatchUpdate.ValuesUpdated += this.BatchUpdate_ValuesUpdated;
        }

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets LangService.
        /// </summary>
        public LangService LangService
        {
            get
            {
                // Yields null instead of throwing when no aggregator is stored.
                return (this.aggregator != null) ? this.aggregator.LangService : null;
            }
        }

        /// <summary>
        /// Gets NupCount.
        /// </summary>
        public ushort NupCount
        {
            get
            {
                // Value is unboxed straight to ushort, so it must hold a boxed ushort; any other
                // boxed type throws InvalidCastException. Returns 0 when no count feature is
                // stored.
                return (this.nupCount != null) ? (ushort)this.nupCount.Value : (ushort)0;
            }
        }
        #endregion
        #region Public Methods
        /// <summary>
        /// Set feature info objects to UI
        /// </summary>
        /// <param name="layoutMode">
        /// Layout mode.
        /// </param>
        /// <param name="nupCount">
        /// NUP count.
        /// </param>
        /// <param name="nupOrder">
        /// NUP order.
        /// </param>
        /// <param name="nupBorder">
        /// NUP border.
        /// </param>
        /// <param name="nupBookletCount">
        /// NUP booklet count.
        /// </param>
        /// <param name="nupBookletOrder">
        /// NUP booklet order.
        /// </param>
        /// <param name="nupPosterCount">
        /// NUP poster count.
        /// </param>
        /// <param name="duplex">
        /// Duplex.
        /// </param>
        /// <param name="orientation">
        /// Orientation.
        /// </param>
        public void SetContent(FeatureOptionSetInfo layoutMode, FeatureOptionSetInfo nupCount, FeatureOptionSetInfo nupOrder, FeatureOptionSetInfo nupBorder, FeatureOptionSetInfo nupBookletCount, FeatureOptionSetInfo nupBookletOrder, FeatureOptionSetInfo nupPosterCount, FeatureOptionSetInfo duplex, FeatureOptionSetInfo orientation)
        {
            if (layoutMode == null)
            {
                throw new ArgumentNullException("layoutMode");
            }

            if (nupCount == null)
            {
                throw new ArgumentNullException("nupCount");
            }

            if (nupOrder == null)
            {
                throw new ArgumentNullException("nupOrder");
            }

            if (nupBorder == null)
            {
                throw new ArgumentNullException("nupBorder");
            }

            if (nupBookletCount == null)
            {
                throw new ArgumentNullException("nupBookletCount");
            }

            if (nupPosterCount == null)
            {
                throw new ArgumentNullException("nupPosterCount");
            }

            if (duplex == null)
            {
                throw new ArgumentNullException("duplex");
            }

            if (orientation == null)
            {
                throw new ArgumentNullException("orientation");
            }

            // The fields are assigned only after every check above passes, so a call that throws
            // leaves the previously stored features untouched.
            this.orientation = orientation;
            this.layoutMode = layoutMode;
            this.nupCount = nupCount;
            this.nupOrder = nupOrder;
            this.nupBorder = nupBorder;
            this.nupBookletCount = nupBookletCount;
            this.nupBookletOrder = nupBookletOrder;
            this.nupPosterCount = nupPosterCount;
            this.duplex = duplex;

            /* Init localized strings */
            this.tbNupCount.Text = this.aggregator.LangService.GetLabelText(FeatureOptionType.LayoutData_wNupCount);
            // The booklet and poster labels come from item strings of the ftLayout TypeCombo,
            // while the border label comes from a control string.
            this.tbBooklet.Text = this.aggregator.LangService.GetItemLocalizedString(CapabilityType.ftLayout, "TypeCombo", "BookletPrinting");
            this.tbPoster.Text = this.aggregator.LangService.GetItemLocalizedString(CapabilityType.ftLayout, "TypeCombo", "PosterPrinting");

            this.tbBorder.Text = this.aggregator.LangService.GetControlLocalizedString(CapabilityType.ftLayout, "PrintPageBorderStatic");

            // Each dictionary maps a set value (the key, used as SelectedValue) to its display
            // string, so selections later compare directly against the raw feature values.
            Dictionary<object, string> dictNupCount = this.aggregator.LangService.GetStringsForSet(this.nupCount.Type, this.nupCount.Set);
            this.cbNupCount.ItemsSource = dictNupCount;
            this.cbNupCount.SelectedValuePath = "Key";

            Dictionary<object, string> dictPosterCount = this.aggregator.LangService.GetStringsForSet(this.nupPosterCount.Type, this.nupPosterCount.Set);
            this.cbPosterCount.DisplayMemberPath = "Value";
            this.cbPosterCount.SelectedValuePath = "Key";
            this.cbPosterCount.ItemsSource = dictPosterCount;

            // The order combo gets only its value path here; its items are filled by UpdateOrder,
            // because they depend on orientation and the N-up count.
            this.cbNupOrder.SelectedValuePath = "Key";

            // The three toggle controls share the same localized On and Off texts.
            this.cbBooklet.OffText = this.aggregator.LangService.GetLocalizedString(string.Empty, "Off");
            this.cbBooklet.OnText = this.aggregator.LangService.GetLocalizedString(string.Empty, "On");

            this.cbPoster.OffText = this.aggregator.LangService.GetLocalizedString(string.Empty, "Off");
            this.cbPoster.OnText = this.aggregator.LangService.GetLocalizedString(string.Empty, "On");

            this.cbBorder.OffText = this.aggregator.LangService.GetLocalizedString(string.Empty, "Off");
            this.cbBorder.OnText = this.aggregator.LangService.GetLocalizedString(string.Empty, "On");

            // UpdateValues runs before Subscribe, so the selections and check states it sets in
            // code do not reach the change handlers and are not sent back to BatchUpdate.
            this.UpdateValues();

            // The error titles copy the label texts localized above, so they must be set after
            // those labels.
            this.BookletErrorTitle.Text = this.tbBooklet.Text;
            this.PosterErrorTitle.Text = this.tbPoster.Text;
            this.NupErrorTitle.Text = this.tbNupCount.Text;
            this.BorderErrorTitle.Text = this.tbBorder.Text;

            this.Subscribe();
        }
        #endregion

        #region Private Methods
        /// <summary>
        /// Refresh displayed values from feature info objects
        /// </summary>
        private void UpdateValues()
        {
            // The branches use object.Equals against a boxed ushort, so they match only when Value
            // is itself a boxed ushort; a value of another integer type falls through to the last
            // branch.
            if (object.Equals(this.layoutMode.Value, (ushort)DevModeDef.LayoutMode.LayoutBooklet))
            {
                this.cbPosterCount.SelectedValue = this.nupPosterCount.Value; 
                this.cbBooklet.SetChecked(true);
                this.cbPoster.SetChecked(false);
                // In booklet mode the N-up combo shows key 0, while the order list is still built
                // for the stored N-up count.
                this.cbNupCount.SelectedValue = (ushort)0;
                this.UpdateOrder((ushort)this.nupCount.Value, this.nupOrder.Value);
            }
            else if (object.Equals(this.layoutMode.Value, (ushort)DevModeDef.LayoutMode.LayoutPoster))
            {
                this.cbPosterCount.SelectedValue = this.nupPosterCount.Value;
                this.cbBooklet.SetChecked(false);
                this.cbPoster.SetChecked(true);
                this.cbNupCount.SelectedValue = (ushort)0;
                this.cbPosterCount.SelectedValue = this.nupPosterCount.Value;               
                // Poster mode builds the order list for N-up id 0 rather than for the stored
                // count.
                this.UpdateOrder(0, this.nupOrder.Value);
            }
            else if (object.Equals(this.layoutMode.Value, (ushort)DevModeDef.LayoutMode.LayoutSingle))
            {
                this.cbBooklet.SetChecked(false);
                this.cbPoster.SetChecked(false);
                // Single mode also shows key 0 in the N-up combo.
                this.cbNupCount.SelectedValue = (ushort)0;
                this.cbPosterCount.SelectedValue = this.nupPosterCount.Value;
                this.UpdateOrder((ushort)this.nupCount.Value, this.nupOrder.Value);
            }
            else
            {
                this.cbPosterCount.SelectedValue = this.nupPosterCount.Value;
                this.cbBooklet.SetChecked(false);
                this.cbPoster.SetChecked(false);
                // Any other mode, including multiple-page, shows the stored N-up count in the
                // combo.
                this.cbNupCount.SelectedValue = this.nupCount.Value;                
                this.UpdateOrder((ushort)this.nupCount.Value, this.nupOrder.Value);               
            }

            // The border toggle is on for any value other than BorderNone.
            this.cbBorder.SetChecked(!object.Equals(this.nupBorder.Value, (ushort)DevModeDef.NupBorder.BorderNone));
            // UpdateStates reads cbPoster.IsChecked, so it must run after the SetChecked calls
            // above.
            this.UpdateStates();
        }

        /// <summary>
        /// Subscribes UI element to events.
        /// </summary>
        private void Subscribe()
        {
            // Each toggle routes both Checked and Unchecked to one handler, which reads IsChecked
            // to tell the two apart.
            this.cbNupCount.SelectionChanged += this.cbNupCount_SelectionChanged;
            this.cbNupOrder.SelectionChanged += this.cbNupOrder_SelectionChanged;            
            this.cbBooklet.Checked += this.cbBooklet_Checked;
            this.cbBooklet.Unchecked += this.cbBooklet_Checked;
            this.cbPoster.Checked += this.cbPoster_Checked;
            this.cbPoster.Unchecked += this.cbPoster_Checked;
            this.cbPosterCount.SelectionChanged += this.cbPosterCount_SelectionChanged;
            this.cbBorder.Checked += this.cbBorder_Checked;
            this.cbBorder.Unchecked += this.cbBorder_Checked;
        }

        /// <summary>
        /// Unsubscribe UI elemenst to events.
        /// </summary>
        private void UnSubscribe()
        {
            // Must detach exactly the pairs that Subscribe attaches; a handler left attached would
            // fire during the refreshes done in code.
            this.cbNupCount.SelectionChanged -= this.cbNupCount_SelectionChanged;
            this.cbNupOrder.SelectionChanged -= this.cbNupOrder_SelectionChanged;            
            this.cbBooklet.Checked -= this.cbBooklet_Checked;
            this.cbBooklet.Unchecked -= this.cbBooklet_Checked;
            this.cbPoster.Checked -= this.cbPoster_Checked;
            this.cbPoster.Unchecked -= this.cbPoster_Checked;
            this.cbPosterCount.SelectionChanged -= this.cbPosterCount_SelectionChanged;
            this.cbBorder.Checked -= this.cbBorder_Checked;
            this.cbBorder.Unchecked -= this.cbBorder_Checked;
        }

        /// <summary>
        /// Checks border.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void cbBorder_Checked(object sender, RoutedEventArgs e)
        {
            // Turning the border on picks the first value in the border set that is not
            // BorderNone; for a set of BorderNone, A and B it picks A. If the set holds nothing
            // else, the toggle is put back to off and the value is not changed.
            if (this.cbBorder.IsChecked == true)
            {
                object selVal = this.nupBorder.Set.FirstOrDefault(el => !object.Equals((ushort)DevModeDef.NupBorder.BorderNone, el));
                if (selVal != null)
                {
                    this.nupBorder.SetValue(selVal);
                }
                else
                {
                    this.cbBorder.IsChecked = false;
                }
                    
            }
            else
            {
                this.nupBorder.SetValue((ushort)DevModeDef.NupBorder.BorderNone);
            }

            // The border feature is sent to BatchUpdate on every path, with the sender cast to
            // FrameworkElement (null if it is not one).
            this.aggregator.BatchUpdate.Update(sender as FrameworkElement, this.nupBorder);
        }

        /// <summary>
        /// Updates order.
        /// </summary>
        /// <param name="nupCountId">
        /// NUP range Id.
        /// </param>
        /// <param name="selVal">
        /// Selected value.
        /// </param>
        private void UpdateOrder(ushort nupCountId, object selVal)
        {
            // The strings depend on orientation and the N-up id, so the order list is rebuilt on
            // every call rather than cached.
            OrderHelper orderHelper = new OrderHelper();
            // orientation.Value is unboxed to ushort, so it must hold a boxed ushort.
            Dictionary<object, string> sourceNupOrder = orderHelper.GetPageOrderStrings((ushort)this.orientation.Value, nupCountId);
            this.cbNupOrder.ItemsSource = sourceNupOrder;
            // ContainsKey throws ArgumentNullException if selVal is null.
            if (sourceNupOrder.ContainsKey(selVal))
            {
                this.cbNupOrder.SelectedValue = selVal;
            }
            else
            {
                // When the stored order is not offered for this layout, the first entry is
                // selected instead; First throws InvalidOperationException if the helper returns
                // an empty dictionary.
                this.cbNupOrder.SelectedValue = sourceNupOrder.First().Key;
            }
        }
       
        /// <summary>
        /// Processes Poster Count change.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void cbPosterCount_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The combo's SelectedValue is the dictionary key, so the raw set value is stored in
            // the feature.
            this.nupPosterCount.SetValue(this.cbPosterCount.SelectedValue);
            this.aggregator.BatchUpdate.Update(sender as FrameworkElement, this.nupPosterCount);
        }


        /// <summary>
        /// Processes poster printing state changing.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void cbPoster_Checked(object sender, RoutedEventArgs e)
        {
            if (this.cbPoster.IsChecked == true)
            {
                // Enabling poster mode also takes the current poster count from the combo and
                // forces the border to BorderNone.
                this.layoutMode.SetValue((ushort)DevModeDef.LayoutMode.LayoutPoster);
                this.nupPosterCount.SetValue(this.cbPosterCount.SelectedValue);
                this.nupBorder.SetValue((ushort)DevModeDef.NupBorder.BorderNone);
            }
            else
            {
                // Turning poster off returns to single mode; the poster count and border keep
                // their values.
                this.layoutMode.SetValue((ushort)DevModeDef.LayoutMode.LayoutSingle);
            }

            // All three features are sent on both paths, even when only the layout mode changed.
            this.aggregator.BatchUpdate.Update(sender as FrameworkElement, this.layoutMode, this.nupPosterCount, this.nupBorder);
        }

        /// <summary>
        /// Processes booklet printing state changing.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void cbBooklet_Checked(object sender, RoutedEventArgs e)
        {
            // Detaches the control handlers, as BatchUpdate_ValuesUpdated does, before the layout
            // mode is changed.
            this.UnSubscribe();
            if (this.cbBooklet.IsChecked == true)
            {
                this.layoutMode.SetValue((ushort)DevModeDef.LayoutMode.LayoutBooklet);
            }
            else
            {
                this.layoutMode.SetValue((ushort)DevModeDef.LayoutMode.LayoutSingle);
            }

            // Only the layout mode is sent from here; booklet count and order are written by the
            // N-up count and order handlers.
            this.aggregator.BatchUpdate.Update(sender as FrameworkElement, this.layoutMode);
        }

        /// <summary>
        /// Processes Order value changes.
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void cbNupOrder_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The target feature depends on the current layout mode: booklet mode stores the
            // selection as booklet order, and every other mode stores it as N-up order.
            // layoutMode.Value is unboxed to ushort here.
            if ((ushort)this.layoutMode.Value == (ushort)DevModeDef.LayoutMode.LayoutBooklet)
            {
                this.nupBookletOrder.SetValue(this.cbNupOrder.SelectedValue);

                this.aggregator.BatchUpdate.Update(
                                   sender as FrameworkElement, 
                                   this.nupBookletOrder);
            }
            else
            {
                this.nupOrder.SetValue(this.cbNupOrder.SelectedValue);

                this.aggregator.BatchUpdate.Update(
                                    sender as FrameworkElement, 
                                    this.nupOrder);
            }            
        }

        /// <summary>
        /// Procrsses NUP value changes. 
        /// </summary>
        /// <param name="sender">
        /// The 
        /// Sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void cbNupCount_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // The same selection is written to both the N-up count and the booklet count, so the
            // two stay equal after every change made here.
            this.nupBookletCount.SetValue(this.cbNupCount.SelectedValue);
            this.nupCount.SetValue(this.cbNupCount.SelectedValue);

            // Page1 means one page per sheet, so the mode drops to single; any other count
            // switches to multiple. SelectedValue is unboxed to ushort, so it must be a boxed
            // ushort key.
            if ((ushort)this.cbNupCount.SelectedValue == (ushort)DevModeDef.NupCount.Page1)
            {
                this.layoutMode.SetValue((ushort)DevModeDef.LayoutMode.LayoutSingle);

                // Both branches send the same four features; nupOrder is included even though this
                // handler does not change it.
                this.aggregator.BatchUpdate.Update(
                                   sender as FrameworkElement, 
                                   this.layoutMode, 
                                   this.nupCount, 
                                   this.nupBookletCount, 
                                   this.nupOrder);
            }
            else
            {
                this.layoutMode.SetValue((ushort)DevModeDef.LayoutMode.LayoutMultiple);

                this.aggregator.BatchUpdate.Update(
                                   sender as FrameworkElement, 
                                   this.layoutMode, 
                                   this.nupCount, 
                                   this.nupBookletCount, 
                                   this.nupOrder);
            }
        }

        /// <summary>
        /// Processes value updates. 
        /// </summary>
        /// <param name="sender">
        /// The sender.
        /// </param>
        /// <param name="e">
        /// The e.
        /// </param>
        private void BatchUpdate_ValuesUpdated(object sender, ServiceUpdatedEventArgs e)
        {
            // The handlers are detached during the refresh, so the changes UpdateValues makes in
            // code do not trigger writes back to BatchUpdate.
            this.UnSubscribe();
            // A refresh happens when any of the nine features started this update or is flagged by
            // IsNeedUpdateAfterReset. An update that involves none of them leaves the controls as
            // they are.
            if (this.layoutMode.IsNeedUpdateAfterReset || e.Initiators.Contains(this.layoutMode) ||
                this.nupCount.IsNeedUpdateAfterReset || e.Initiators.Contains(this.nupCount) || 
                this.nupOrder.IsNeedUpdateAfterReset || e.Initiators.Contains(this.nupOrder) || 
                this.nupBorder.IsNeedUpdateAfterReset || e.Initiators.Contains(this.nupBorder) || 
                this.nupBookletCount.IsNeedUpdateAfterReset || e.Initiators.Contains(this.nupBookletCount) || 
                this.nupBookletOrder.IsNeedUpdateAfterReset || e.Initiators.Contains(this.nupBookletOrder) || 
                this.nupPosterCount.IsNeedUpdateAfterReset || e.Initiators.Contains(this.nupPosterCount) || 
                this.duplex.IsNeedUpdateAfterReset || e.Initiators.Contains(this.duplex) ||
                this.orientation.IsNeedUpdateAfterReset || e.Initiators.Contains(this.orientation))
            {
                this.UpdateValues();                
            }            
            // The handlers are attached again whether or not a refresh happened.
            this.Subscribe();
        }

        /// <summary>
        /// Updates UI according current printing state.
        /// </summary>
        private void UpdateStates()
        {
            // Value is unboxed to ushort; the default branch covers single mode and any value not
            // listed.
            switch ((ushort)this.layoutMode.Value)
            {
                case (ushort)DevModeDef.LayoutMode.LayoutBooklet:
                    this.SetUIStatesBookletMode();
                    break;
                case (ushort)DevModeDef.LayoutMode.LayoutMultiple:
                    this.SetUIStatesMultipleMode();
                    break;
                case (ushort)DevModeDef.LayoutMode.LayoutPoster:
                    this.SetUIStatesPosterMode();
                    break;
                default:
                    this.SetUIStatesSingleMode();
                    break;
            }
        }

        /// <summary>
        /// Updates UI for single mode.
        /// </summary>
        private void SetUIStatesSingleMode()
        {
            // Single mode asks the service whether each other mode could be chosen. A control is
            // disabled only when the state is Error, and any reasons returned become the text
            // shown by its info image.
            List<FeatureReason> reason;
            this.cbBooklet.IsEnabled = this.aggregator.Service.GetItemState(FeatureOptionType.LayoutData_wLayoutMode, (ushort)DevModeDef.LayoutMode.LayoutBooklet, out reason) != UIItemState.Error;
            if (reason.Count > 0)
            {
                this.BookletErrorTxt.Text = this.aggregator.ConstraintService.GetReasonMessage(reason, string.Empty);
            }

            // The info image is visible exactly when the control is disabled.
            this.BookletInfoImg.Visibility = (this.cbBooklet.IsEnabled) ? Visibility.Collapsed : Visibility.Visible;
            // The list is cleared and then replaced by the next out call.
            reason.Clear();
            this.cbNupCount.IsEnabled = this.aggregator.Service.GetItemState(FeatureOptionType.LayoutData_wLayoutMode, (ushort)DevModeDef.LayoutMode.LayoutMultiple, out reason) != UIItemState.Error;
            if (reason.Count > 0)
            {
                this.NupErrorTxt.Text = this.aggregator.ConstraintService.GetReasonMessage(reason, string.Empty);
            }
            
            // The order combo is hidden in single mode, so only the count combo shows in the N-up
            // row.
            this.cbNupOrder.Visibility = Visibility.Hidden;
            this.NupInfoImg.Visibility = (this.cbNupCount.IsEnabled) ? Visibility.Collapsed : Visibility.Visible;
            reason.Clear();
            this.cbPoster.IsEnabled = this.aggregator.Service.GetItemState(FeatureOptionType.LayoutData_wLayoutMode, (ushort)DevModeDef.LayoutMode.LayoutPoster, out reason) != UIItemState.Error;
            if (reason.Count > 0)
            {
                this.PosterErrorTxt.Text = this.aggregator.ConstraintService.GetReasonMessage(reason, string.Empty);
            }
            
            this.PosterInfoImg.Visibility = (this.cbPoster.IsEnabled) ? Visibility.Collapsed : Visibility.Visible;
            // The poster count follows the poster toggle's enabled state and is visible only while
            // poster is checked.
            this.cbPosterCount.IsEnabled = this.cbPoster.IsEnabled;
            this.cbPosterCount.Visibility = (this.cbPoster.IsChecked == true) ? Visibility.Visible : Visibility.Hidden;
            this.BorderInfoImg.Visibility = Visibility.Collapsed;
            // The border toggle is enabled unless poster is checked, matching the poster handler,
            // which forces the border to BorderNone.
            this.cbBorder.IsEnabled = ((this.cbPoster.IsChecked == null) || (this.cbPoster.IsChecked == false));
        }

        /// <summary>
        /// Updates UI for multiple mode.
        /// </summary>
        private void SetUIStatesMultipleMode()
        {            
            // Multiple mode shows the order combo and disables booklet and poster. Their info
            // images show the InfoMessageSwitchOffNUp message.
            this.cbNupOrder.Visibility = System.Windows.Visibility.Visible;
            this.cbBooklet.IsEnabled = this.cbPoster.IsEnabled = false;
            this.cbPosterCount.Visibility = (this.cbPoster.IsChecked == true) ? Visibility.Visible : Visibility.Hidden;
            this.cbBorder.IsEnabled = ((this.cbPoster.IsChecked == null) || (this.cbPoster.IsChecked == false));
            this.BookletInfoImg.Visibility = this.PosterInfoImg.Visibility = Visibility.Visible;
            this.NupInfoImg.Visibility = this.BorderInfoImg.Visibility = Visibility.Collapsed;
            this.BookletErrorTxt.Text = this.PosterErrorTxt.Text = this.aggregator.LangService.GetLocalizedMessage("LayoutOptions", "InfoMessageSwitchOffNUp");
        }

        /// <summary>
        /// Updates UI for booklet mode.
        /// </summary>
        private void SetUIStatesBookletMode()
        {
            // Booklet mode keeps only its own toggle enabled. The N-up and poster info images show
            // the InfoMessageSwitchOffBooklet message.
            this.cbBooklet.IsEnabled = true;                
            this.cbNupCount.IsEnabled = false;
            this.cbNupOrder.Visibility = System.Windows.Visibility.Hidden;
            this.cbPoster.IsEnabled = false;
            this.cbPosterCount.Visibility = (this.cbPoster.IsChecked == true) ? Visibility.Visible : Visibility.Hidden;
            this.cbBorder.IsEnabled = ((this.cbPoster.IsChecked == null) || (this.cbPoster.IsChecked == false));
            this.BookletInfoImg.Visibility = this.BorderInfoImg.Visibility = Visibility.Collapsed;
            this.PosterInfoImg.Visibility = this.NupInfoImg.Visibility = Visibility.Visible;
            this.PosterErrorTxt.Text = this.NupErrorTxt.Text = this.aggregator.LangService.GetLocalizedMessage("LayoutOptions", "InfoMessageSwitchOffBooklet");
        }

        /// <summary>
        /// Updates UI for poster mode.
        /// </summary>
        private void SetUIStatesPosterMode()
        {
            // Poster mode disables booklet and N-up. With poster checked, the border toggle is
            // disabled too, so its info image and the InfoMessageSwitchOffPoster message are shown
            // as well.
            this.cbBooklet.IsEnabled = false;
            this.cbNupCount.IsEnabled = false;
            this.cbNupOrder.Visibility = System.Windows.Visibility.Hidden;
            this.cbPoster.IsEnabled = true;
            this.cbPosterCount.Visibility = (this.cbPoster.IsChecked == true) ? Visibility.Visible : Visibility.Hidden;
            this.cbBorder.IsEnabled = ((this.cbPoster.IsChecked == null) || (this.cbPoster.IsChecked == false));
            this.PosterInfoImg.Visibility = Visibility.Collapsed;
            this.BookletInfoImg.Visibility = this.NupInfoImg.Visibility = this.BorderInfoImg.Visibility = Visibility.Visible;
            this.BookletErrorTxt.Text = this.NupErrorTxt.Text = this.BorderErrorTxt.Text = this.aggregator.LangService.GetLocalizedMessage("LayoutOptions", "InfoMessageSwitchOffPoster");
        }
        
        #endregion
    }
}
