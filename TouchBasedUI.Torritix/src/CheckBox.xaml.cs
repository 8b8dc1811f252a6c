/*
 * Shows one on/off feature option as a WPF check box, mapping its checked state to a pair of
 * stored values. Each click writes the matching value into the option and pushes it through the
 * shared batch update. When the batch update reports changed values, the box reloads its state
 * with its own handlers detached, so the reload is not sent back as a new edit.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using TouchBasedUI.Common;

namespace TouchBasedUI
{
	public partial class CheckBox : UserControl
	{
        ServiceAggregator aggregator;
		
        object trueValue;
        object falseValue;

        FeatureOptionInfo featureInfo;
		
		/// <summary>
		/// Defaults the stored values to the boxed ushort pair 1 and 0.
		/// </summary>
		public CheckBox(FeatureOptionInfo cnt, ServiceAggregator aggregator)
            : this(cnt, aggregator, (ushort)1, (ushort)0)
		{
		}

        public CheckBox(FeatureOptionInfo cnt, ServiceAggregator aggregator, object trueValue, object falseValue)
		{
            InitializeComponent();

            if (aggregator == null)
                throw new ArgumentNullException("aggregator");

            if (trueValue == falseValue)
                throw new ArgumentOutOfRangeException("falseValue");

            this.trueValue  = trueValue;
            this.falseValue = falseValue;

            this.aggregator = aggregator;

            SetContent(cnt);

            this.aggregator.BatchUpdate.ValuesUpdated += BatchUpdate_ValuesUpdated;
        }

        void BatchUpdate_ValuesUpdated(object sender, ServiceUpdatedEventArgs e)
        {
            UnSubscribe();

            // Only options flagged for refresh after a reset, or ones named among the update's
            // initiators, are reloaded; any other option keeps its current check state.
            if (featureInfo.IsNeedUpdateAfterReset || e.Initiators.Contains(featureInfo))
            {
                cbContent.IsChecked = Equals(featureInfo.Value, trueValue);
            }

            Subscribe();
        }

        void UnSubscribe()
        {
            cbContent.Checked   -= cbContent_Checked;
            cbContent.Unchecked -= cbContent_Checked;
        }

        void Subscribe()
        {
            cbContent.Checked   += cbContent_Checked;
            cbContent.Unchecked += cbContent_Checked;
        }

        public void SetContent(FeatureOptionInfo cnt)
        {
            if (cnt == null)
                throw new ArgumentNullException("cnt");

            featureInfo = cnt;
			
			cbContent.Content = aggregator.LangService.GetLabelText(featureInfo.Type);
            cbContent.IsChecked = Equals(featureInfo.Value, trueValue);
			
            Subscribe();
		}
		
		void cbContent_Checked(object sender, RoutedEventArgs e)
		{
            // A null IsChecked counts as unchecked and stores falseValue.
            featureInfo.SetValue(cbContent.IsChecked == true ? trueValue : falseValue);

            aggregator.BatchUpdate.Update(sender as FrameworkElement, featureInfo);
		}
	}
}
