/*
 * Drives a combo box that ties a scaling-mode option to the option whose set it lists. The list
 * starts with a "None" entry keyed -1, followed by the localized names of the cnt option's set,
 * looked up under the paper-size option's type. Picking a set entry makes fit-to-page the scaling
 * mode and stores the entry's key as the option value. Picking "None" switches the scaling mode to
 * enlarge/reduce. Changes go out through the aggregator's batch update, and its ValuesUpdated
 * event pulls the options back into the box with the selection handler detached, so the refresh
 * does not send another update.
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
    /// Interaction logic for FitToPage.xaml
    /// </summary>
    public partial class FitToPage : UserControl
    {
        /// <summary>
        /// Items bound to the combo box, kept so the DropDownOpened handler can refresh the state
        /// of each item.
        /// </summary>
        private List<ComboBoxDataItem> sources;
        private ServiceAggregator aggregator;
        private FeatureOptionSetInfo featureInfo;
        private FeatureOptionSetInfo fitMode;
        private FeatureOptionSetInfo paperSizeData;

        public FitToPage(
                FeatureOptionInfo cnt,
                FeatureOptionInfo paperSizeData,
                FeatureOptionInfo fitMode,
                ServiceAggregator aggregator)
        {
            this.InitializeComponent();

            if (aggregator == null)
            {
                throw new ArgumentNullException("aggregator");
            }

            this.aggregator = aggregator;

            // The as casts give null for any argument that is not a FeatureOptionSetInfo, and
            // SetContent then throws ArgumentNullException for it.
            this.SetContent(cnt as FeatureOptionSetInfo, paperSizeData as FeatureOptionSetInfo, fitMode as FeatureOptionSetInfo);

            this.aggregator.BatchUpdate.ValuesUpdated += new EventHandler<ServiceUpdatedEventArgs>(BatchUpdate_ValuesUpdated);
        }

        public void SetContent(FeatureOptionSetInfo cnt, FeatureOptionSetInfo paperSizeData, FeatureOptionSetInfo fitMode)
        {
            if (cnt == null)
            {
                throw new ArgumentNullException("cnt");
            }

            if (fitMode == null)
            {
                throw new ArgumentNullException("fitMode");
            }

            if (paperSizeData == null)
            {
                throw new ArgumentNullException("paperSizeData");
            }

            this.featureInfo = cnt;
            this.paperSizeData = paperSizeData;
            this.fitMode = fitMode;

            // Key -1 marks the "None" entry, and it is added before the set strings;
            // cbContent_SelectionChanged tests for this same boxed -1.
            var dic = new Dictionary<object, string>();
            dic[-1] = this.aggregator.LangService.GetItemLocalizedString(CapabilityType.ftScaling, "FitToPageCombo", "None");

            dic.AddRange(this.aggregator.LangService.GetStringsForSet(this.paperSizeData.Type, this.featureInfo.Set));

            // SelectedValue is matched against each item's Key property, built from the dictionary
            // keys.
            this.cbContent.SelectedValuePath = "Key";
            this.sources = dic.Select(el => new ComboBoxDataItem(el.Key, el.Value)).ToList();

            this.cbContent.ItemsSource = this.sources;
            this.cbContent.DropDownOpened += new EventHandler(cbContent_DropDownOpened);
            // The stored value is shown only while the scaling mode is fit-to-page; any other mode
            // shows "None". For example, with enlarge/reduce and a stored size, -1 is still
            // selected.
            if (object.Equals(this.fitMode.Value, (ushort)DevModeDef.ScalingMode.ScalingFitToPage))
            {
                this.cbContent.SelectedValue = this.featureInfo.Value;
            }
            else
            {
                this.cbContent.SelectedValue = -1;
            }

            this.tbName.Text = this.aggregator.LangService.GetLabelText(this.featureInfo.Type);
            // Attached last so the SelectedValue assignments above do not raise a batch update.
            this.Subscribe();
        }

        private void BatchUpdate_ValuesUpdated(object sender, ServiceUpdatedEventArgs e)
        {
            // Detaching first keeps the programmatic SelectedValue changes below from being
            // written back as a new batch update.
            this.UnSubscribe();

            // Refreshes only when either option is flagged for update after a reset or was one of
            // this update's initiators. Any other update leaves the box as it is.
            if (this.fitMode.IsNeedUpdateAfterReset
                || this.featureInfo.IsNeedUpdateAfterReset
                || e.Initiators.Contains(this.fitMode)
                || e.Initiators.Contains(this.featureInfo))
            {
                if (object.Equals(this.fitMode.Value, (ushort)DevModeDef.ScalingMode.ScalingFitToPage))
                {
                    this.cbContent.SelectedValue = this.featureInfo.Value;
                }
                else
                {
                    this.cbContent.SelectedValue = -1;
                }

                // After reselection, only the chosen item's state is refreshed from the service
                // for this option type.
                var selectedItem = this.cbContent.SelectedItem as ComboBoxDataItem;

                if (selectedItem != null)
                {
                    selectedItem.UpdateState(this.aggregator.Service, this.featureInfo.Type);
                }
            }

            this.Subscribe();
        }

        private void cbContent_DropDownOpened(object sender, EventArgs e)
        {
            // Refreshes the state of every item just before the list opens.
            if (this.sources != null)
            {
                this.sources.ForEach(el => el.UpdateState(this.aggregator.Service, this.featureInfo.Type));
            }
        }

        private void UnSubscribe()
        {
            this.cbContent.SelectionChanged -= new SelectionChangedEventHandler(this.cbContent_SelectionChanged);
        }

        private void Subscribe()
        {
            this.cbContent.SelectionChanged += new SelectionChangedEventHandler(this.cbContent_SelectionChanged);
        }

        private void cbContent_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // "None" changes only the scaling mode; the option value stays as it was.
            if (object.Equals(this.cbContent.SelectedValue, -1))
            {
                this.fitMode.SetValue((ushort)DevModeDef.ScalingMode.ScalingEnlargeReduce);
            }
            else
            {
                // The scaling mode is written only when it differs; then the selected key becomes
                // the option value.
                if (!object.Equals(this.fitMode.Value, (ushort)DevModeDef.ScalingMode.ScalingFitToPage))
                {
                    this.fitMode.SetValue((ushort)DevModeDef.ScalingMode.ScalingFitToPage);
                }

                this.featureInfo.SetValue(this.cbContent.SelectedValue);
            }

            // Both options go out in one batch update with the combo box as source. ValuesUpdated
            // then reflects them back while this handler is detached.
            this.aggregator.BatchUpdate.Update(sender as FrameworkElement, this.featureInfo, this.fitMode);
        }

        /// <summary>
        /// Uses the same mapping as SetContent: the option value under fit-to-page, otherwise the
        /// -1 entry.
        /// </summary>
        private void featureInfo_ValueChanged(object sender, OptionChangeEventArgs e)
        {
            if (object.Equals(this.fitMode.Value, (ushort)DevModeDef.ScalingMode.ScalingFitToPage))
            {
                this.cbContent.SelectedValue = this.featureInfo.Value;
            }
            else
            {
                this.cbContent.SelectedValue = -1;
            }
        }
    }
}
