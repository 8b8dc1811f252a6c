/*
 * Shows one feature value as an on/off switch plus a combo box limited to the Long Edge and Short
 * Edge choices; the switch is on exactly when the value is one of those two, and turning it off
 * writes DuplexNone. SetContent loads the options and the current value, and user changes write
 * into featureInfo and push it through aggregator.BatchUpdate.Update. The ValuesUpdated callback
 * pulls featureInfo back into the controls after any batch update. Each programmatic change is
 * wrapped in UnSubscribe and Subscribe so it is not echoed back as a user edit. UpdateState
 * enables or disables the switch from the constraint state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using TouchBasedUI.Common;

namespace TouchBasedUI.Torritix
{
    /// <summary>
    /// Interaction logic for Duplex.xaml
    /// </summary>
    public partial class Duplex : UserControl
    {
        /// <summary>
        /// Supplies localized strings, constraint reasons, item states and the shared batch update
        /// channel.
        /// </summary>
        ServiceAggregator aggregator;
        /// <summary>
        /// Current feature value and its allowed set; the event handlers both read and change it.
        /// </summary>
        FeatureOptionSetInfo featureInfo;

        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="cnt"></param>
        /// <param name="aggregator"></param>
        public Duplex(FeatureOptionInfo cnt, ServiceAggregator aggregator)
        {
            InitializeComponent();
            if (aggregator == null)
            {
                throw new ArgumentNullException("aggregator");
            }

            this.aggregator = aggregator;

            // If cnt is not a FeatureOptionSetInfo the cast yields null, so SetContent throws
            // ArgumentNullException.
            SetContent(cnt as FeatureOptionSetInfo);

            // The handler refreshes this control whenever any control, this one included, sends a
            // batch update.
            this.aggregator.BatchUpdate.ValuesUpdated += new EventHandler<ServiceUpdatedEventArgs>(BatchUpdate_ValuesUpdated);
        }

        /// <summary>
        /// Set value to UI item
        /// </summary>
        /// <param name="cnt"></param>
        public void SetContent(FeatureOptionSetInfo cnt)
        {
            if (cnt == null)
            {
                throw new ArgumentNullException("cnt");
            }

            featureInfo = cnt;
            // Detaching first keeps the ItemsSource and SelectedValue assignments below from
            // raising SelectionChanged, which would call SetValue and Update.
            UnSubscribe();

            // Only Long Edge and Short Edge from the allowed set become combo entries, keyed by
            // value and shown by localized text.
            Dictionary<object, string> dicDuplex = aggregator.LangService.GetStringsForSet(featureInfo.Type, featureInfo.Set.Where(el => ((ushort)el == (ushort)DevModeDef.DuplexMode.DuplexLongEdge) || ((ushort)el == (ushort)DevModeDef.DuplexMode.DuplexShortEdge)).ToList());

            swBox.OffText = aggregator.LangService.GetLocalizedString(string.Empty, Defs.KEYWORD_OFF);
            swBox.OnText = aggregator.LangService.GetLocalizedString(string.Empty, Defs.KEYWORD_ON);

            cbContent.DisplayMemberPath = "Value";
            cbContent.SelectedValuePath = "Key";
            cbContent.ItemsSource = dicDuplex;
            // When the value is neither Long nor Short, for example None, Short Edge is
            // preselected, so turning the switch on has a side to write.
            cbContent.SelectedValue = (((ushort)featureInfo.Value == (ushort)DevModeDef.DuplexMode.DuplexLongEdge || (ushort)featureInfo.Value == (ushort)DevModeDef.DuplexMode.DuplexShortEdge) ? featureInfo.Value : (ushort)DevModeDef.DuplexMode.DuplexShortEdge);

            // The switch is on exactly when the value is Long or Short. The handlers are detached
            // above and attached again only by Subscribe below, so these assignments are not
            // written back.
            swBox.SetChecked(((ushort)featureInfo.Value == (ushort)DevModeDef.DuplexMode.DuplexLongEdge || (ushort)featureInfo.Value == (ushort)DevModeDef.DuplexMode.DuplexShortEdge));
            // The combo box is shown only while the switch is on.
            cbContent.Visibility = ((swBox.IsChecked ?? false) ? Visibility.Visible : Visibility.Collapsed);

            this.tbName.Text = aggregator.LangService.GetLabelText(featureInfo.Type);
            UpdateState();
            Subscribe();
        }

        /// <summary>
        /// State switch event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void swBox_Checked(object sender, RoutedEventArgs e)
        {
            // Used for both Checked and Unchecked, so the new state is read from IsChecked rather
            // than from which event fired.
            if (!(swBox.IsChecked ?? false))
            {
                featureInfo.SetValue((ushort)DevModeDef.DuplexMode.DuplexNone);
            }
            else
            {
                // Turning the switch on stores the side currently selected in the combo box.
                featureInfo.SetValue(cbContent.SelectedValue);
            }

            aggregator.BatchUpdate.Update(sender as FrameworkElement, featureInfo);
        }

        /// <summary>
        /// Call back from other UI item update.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void BatchUpdate_ValuesUpdated(object sender, ServiceUpdatedEventArgs e)
        {
            UnSubscribe();
            // With a value of None the previous selection is kept, so turning the switch back on
            // restores the last chosen side.
            this.cbContent.SelectedValue = ((ushort)featureInfo.Value == (ushort)DevModeDef.DuplexMode.DuplexLongEdge || (ushort)featureInfo.Value == (ushort)DevModeDef.DuplexMode.DuplexShortEdge) ? featureInfo.Value : cbContent.SelectedValue;
            swBox.IsChecked = ((ushort)featureInfo.Value == (ushort)DevModeDef.DuplexMode.DuplexLongEdge || (ushort)featureInfo.Value == (ushort)DevModeDef.DuplexMode.DuplexShortEdge);
            cbContent.Visibility = ((swBox.IsChecked ?? false) ? Visibility.Visible : Visibility.Collapsed);
            // Runs after the controls are set, so the error panel reflects the refreshed value.
            UpdateState();
            Subscribe();
        }

        /// <summary>
        /// Unsubscribe event
        /// </summary>
        private void UnSubscribe()
        {
            cbContent.SelectionChanged -= cbContent_SelectionChanged;
            this.swBox.Checked -= swBox_Checked;
            this.swBox.Unchecked -= swBox_Checked;
        }

        /// <summary>
        /// Subscribe event
        /// </summary>
        private void Subscribe()
        {
            cbContent.SelectionChanged += cbContent_SelectionChanged;
            this.swBox.Checked += swBox_Checked;
            this.swBox.Unchecked += swBox_Checked;
        }

        /// <summary>
        /// Content selection event.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbContent_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            featureInfo.SetValue(cbContent.SelectedValue);
            aggregator.BatchUpdate.Update(sender as FrameworkElement, featureInfo);
        }

        /// <summary>
        /// UI state update.
        /// </summary>
        private void UpdateState()
        {
            // A disabled feature locks the switch and shows the feature's own reasons, skipping
            // the per-option checks below.
            if (featureInfo.IsDisabled)
            {
                this.swBox.IsEnabled = false;
                InfoImg.Visibility = Visibility.Visible;
                ErrorTitle.Text = tbName.Text;
                ErrorTxt.Text = aggregator.ConstraintService.GetReasonMessage(featureInfo.Reasons, "");
                return;
            }

            // The switch is locked only when both sides report Error. For example, Long Edge Error
            // and Short Edge OK leaves it enabled, while Error for both shows the Short Edge
            // reasons.
            UIItemState optionState = aggregator.Service.GetItemState(featureInfo.Type, (ushort)DevModeDef.DuplexMode.DuplexLongEdge);

            if (optionState == UIItemState.Error)
            {
                List<FeatureReason> reasons2;
                UIItemState optionState2 = aggregator.Service.GetItemState(featureInfo.Type, (ushort)DevModeDef.DuplexMode.DuplexShortEdge, out reasons2);
                if (optionState2 == UIItemState.Error)
                {
                    this.swBox.IsEnabled = false;
                    InfoImg.Visibility = Visibility.Visible;
                    ErrorTitle.Text = tbName.Text;
                    ErrorTxt.Text = aggregator.ConstraintService.GetReasonMessage(reasons2, "");
                }
                else
                {
                    this.swBox.IsEnabled = true;
                    // Hidden rather than Collapsed keeps the icon's layout space reserved.
                    InfoImg.Visibility = Visibility.Hidden;
                }
            }
            else
            {
                this.swBox.IsEnabled = true;
                InfoImg.Visibility = Visibility.Hidden;
            }
        }
    }
}
