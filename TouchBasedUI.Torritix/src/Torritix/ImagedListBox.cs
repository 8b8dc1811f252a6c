using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using TouchBasedUI.Common;

namespace TouchBasedUI.Torritix
{
    public partial class ImagedListBox : System.Windows.Controls.UserControl
    {
        private ServiceAggregator aggregator;
        private FeatureOptionSetInfo featureInfo;
        
        public ImagedListBox(FeatureOptionInfo cnt, DataTemplateSelector selector, ServiceAggregator aggregator)
        {
            this.InitializeComponent();

            // The aggregator must be stored before SetContent runs, because SetContent reads its
            // LangService for the label.
            if (aggregator == null)
            {
                throw new System.ArgumentNullException("aggregator");
            }

            this.aggregator = aggregator;

            // Content that is not a FeatureOptionSetInfo turns into null here, so SetContent
            // throws ArgumentNullException for "cnt".
            this.SetContent(cnt as FeatureOptionSetInfo, selector);
            this.aggregator.BatchUpdate.ValuesUpdated += this.BatchUpdate_ValuesUpdated;
        }

        /// <summary>
        /// Refill the object
        /// </summary>
        /// <param name="cnt">updated content </param>
        /// <param name="selector">template selector depending on the content type</param>
        public void SetContent(FeatureOptionSetInfo cnt, DataTemplateSelector selector)
        {
            if (cnt == null)
            {
                throw new System.ArgumentNullException("cnt");
            }

            if (selector == null)
            {
                throw new System.ArgumentNullException("selector");
            }

            this.featureInfo = cnt;
            // The selection is made while the handler is detached, so it is not pushed back as an
            // update.
            this.UnSubscribe();
            this.cbContent.ItemsSource = this.featureInfo.Set;
            this.cbContent.SelectedItem = this.featureInfo.Value;
            this.cbContent.ItemTemplateSelector = selector;
            this.tbName.Text = this.aggregator.LangService.GetLabelText(featureInfo.Type);

            this.Subscribe();
        }

        /// <summary>
        /// Listen to batchupdate value change event 
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">the event parameter</param>
        private void BatchUpdate_ValuesUpdated(object sender, ServiceUpdatedEventArgs e)
        {
            // Selection handling is detached while the shared value is applied. Otherwise setting
            // SelectedValue would raise SelectionChanged and send the same value back through
            // Update.
            this.UnSubscribe();
            // The list refreshes only after a reset that needs it, or when this feature was among
            // the initiators.
            if (featureInfo.IsNeedUpdateAfterReset || e.Initiators.Contains(featureInfo))
            {
                this.cbContent.SelectedValue = featureInfo.Value;
            }

            this.Subscribe();
        }

        /// <summary>
        /// Unregister for the selection change event.
        /// </summary>
        private void UnSubscribe()
        {
            this.cbContent.SelectionChanged -= this.cbContent_SelectionChanged;
        }

        /// <summary>
        /// Subscribe to the selection change event.
        /// </summary>
        private void Subscribe()
        {
            this.cbContent.SelectionChanged += this.cbContent_SelectionChanged;
        }

        /// <summary>
        /// Push the selected value to the service aggregator batch update
        /// </summary>
        /// <param name="sender">event sender</param>
        /// <param name="e">None in this case</param>
        private void cbContent_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            // The value is stored on featureInfo first, so the update carries the new selection.
            // The list box itself is passed as the sender.
            featureInfo.SetValue(this.cbContent.SelectedValue);
            this.aggregator.BatchUpdate.Update(sender as FrameworkElement, new FeatureOptionInfo[] { featureInfo });
        }

        /// <summary>
        /// Reflects the value changes that happen in the background
        /// </summary>
        /// <param name="sender">call back sender</param>
        /// <param name="e">feature info value change details</param>
        private void featureInfo_ValueChanged(object sender, OptionChangeEventArgs e)
        {
            this.cbContent.SelectedValue = featureInfo.Value;
        }
    }
}
