/*
 * Numeric up-down control for a feature value held as a ushort between Min and Max. The minus and
 * plus buttons step the text by one without leaving that range, and tb_TextChanged checks each new
 * text and writes a valid, changed value to the feature and to BatchUpdate. When BatchUpdate
 * reports new values, the text is refreshed with the TextChanged handler detached, so the refresh
 * is not sent back. Losing focus shows the stored value again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using TouchBasedUI.Common;

namespace TouchBasedUI.Torritix
{
	/// <summary>
	/// UShortRange is a control that allows you to recieve a FeatureOptionIntRangeInfo value on UI.
	/// It implement two functions:
	/// -displaying a range value;
	/// -allows customer changes this value and savea it.
	/// </summary>
	public partial class UShortRange : UserControl
	{
		#region *private vars*
		private ServiceAggregator aggregator;
		private FeatureOptionIntRangeInfo featureInfo;
		#endregion

		#region *public functions*
		/// <summary>
		/// Construct range control with FeatureOptionIntRangeInfo feature info
		/// </summary>
		/// <param name="feature">Feature to display value on range UI</param>
		/// <param name="aggregator">ServiceAggregator provides access to the services</param>
		public UShortRange( FeatureOptionIntRangeInfo feature, ServiceAggregator aggregator )
		{
			InitializeComponent();

			if (aggregator == null)
			{
				throw new ArgumentNullException("aggregator");
			}
			this.aggregator = aggregator;

			SetContent( feature );

			this.aggregator.BatchUpdate.ValuesUpdated += BatchUpdate_ValuesUpdated;
		}

		public void SetContent(FeatureOptionIntRangeInfo cnt)
		{
			if (cnt == null)
			{
				throw new ArgumentNullException("cnt");
			}
			featureInfo = cnt;

			// The value is read by casting to ushort, so the feature is expected to hold a ushort.
			tb.Text = ((ushort) featureInfo.Value).ToString();
			minus.Click += minus_Click;
			plus.Click += plus_Click;
			tb.LostFocus += tb_LostFocus;

			Subscribe();
		}
		#endregion

		#region *event handlers*

		private void tb_LostFocus( object sender, RoutedEventArgs e )
		{
			tb.Text = ( (ushort)featureInfo.Value ).ToString();
        }

		private void BatchUpdate_ValuesUpdated( object sender, ServiceUpdatedEventArgs e )
		{
			// Detaching TextChanged keeps this refresh from being written back to the feature and
			// sent again through BatchUpdate.Update.
			UnSubscribe();

			if (featureInfo.IsNeedUpdateAfterReset || e.Initiators.Contains( featureInfo ))
			{
				tb.Text = ((ushort)featureInfo.Value).ToString();
			}

			Subscribe();
		}

        private void UnSubscribe()
        {
			tb.TextChanged -= tb_TextChanged;
		}

		private void Subscribe()
		{
			tb.TextChanged += tb_TextChanged;
		}

		private void featureInfo_ValueChanged( object sender, OptionChangeEventArgs e )
		{
			tb.Text = ((ushort) e.NewVal).ToString();
		}

		private void minus_Click( object sender, RoutedEventArgs e )
		{
            ushort tempValue;
            // Text that does not parse falls back to the stored value.
            if (!UInt16.TryParse(tb.Text, out tempValue))
            {
                tempValue = (ushort)featureInfo.Value;
            }
            // Stops at Min instead of going below it: with Min 1, "1" stays "1" and "5" becomes
            // "4". The new text is then checked and stored by tb_TextChanged.
            tb.Text = (tempValue <= featureInfo.Min) ? featureInfo.Min.ToString() : (tempValue - 1).ToString();
		}

		private void plus_Click( object sender, RoutedEventArgs e )
		{
			ushort tempValue;
			if (!UInt16.TryParse(tb.Text, out tempValue))
			{
				tempValue = (ushort)featureInfo.Value;
			}
            // Stops at Max in the same way: with Max 10, "10" stays "10" and "9" becomes "10".
            tb.Text = (tempValue >= featureInfo.Max) ? featureInfo.Max.ToString() : (tempValue + 1).ToString();
		}

		private void tb_TextChanged( object sender, TextChangedEventArgs e )
		{
            string tempStr = tb.Text;
            ushort tempValue = 0;
            if (string.Empty != tb.Text)
            {
                // Text that does not parse or is out of range is replaced by the stored value.
                // With Max 999, typing "1000" shows the old value again.
                if (!ushort.TryParse(tempStr, out tempValue) || tempValue < featureInfo.Min || tempValue > featureInfo.Max)
                {
                    tb.Text = featureInfo.Value.ToString();
                }
                else
                {
                    // Only a changed value is stored and reported, so the reset above does not
                    // raise an update.
                    if (!Equals(featureInfo.Value, tempValue))
                    {
                        featureInfo.SetValue(tempValue);
                        aggregator.BatchUpdate.Update( sender as FrameworkElement, featureInfo );
                    }
                }
            }
            else
            {
                // Empty text sets the feature to DefaultValue. The box stays empty until
                // tb_LostFocus shows the stored value.
                featureInfo.SetValue(featureInfo.DefaultValue);
            }
		}
		#endregion
	}
}
