using System;
using System.Windows;
using System.Windows.Controls;
using TouchBasedUI.Common;

namespace TouchBasedUI
{
	/// <summary>
	/// Control allows displaying and set 2-state feature values.
	/// "Stapling" feature for example.
	/// </summary>
	public partial class SwitchBox : UserControl, IFeature
	{
		#region *private variables*

		private ServiceAggregator aggregator;
		private object trueValue;
		private object falseValue;
		private FeatureOptionInfo featureInfo;

		#endregion

		#region *public functions*
		/// <summary>
		/// Contructs control
		/// </summary>
		/// <param name="cnt">Feature, for example "Stapling" info. <see cref="FeatureOptionInfo"/></param>
		/// <param name="aggregator">Service aggregator that provides work with language, etc</param>
		/// <param name="uselabel">display feature name</param>
		public SwitchBox( FeatureOptionInfo cnt, ServiceAggregator aggregator, bool uselabel = false )
			: this( cnt, aggregator, (ushort)1, (ushort)0, uselabel )
		{
		}
		/// <param name="cnt">Feature, for example "Stapling" info. <see cref="FeatureOptionInfo"/></param>
		/// <param name="aggregator">Service aggregator that provides work with language, etc</param>
		/// <param name="trueValue">Value that will used as indicator of checked state</param>
		/// <param name="falseValue">Value that will used as indicator of unchecked state</param>
		/// <param name="uselabel">display feature name</param>
		public SwitchBox( FeatureOptionInfo cnt, ServiceAggregator aggregator
            , object trueValue, object falseValue, bool uselabel = false )
		{
			InitializeComponent();

			if (aggregator == null)
			{
				throw new ArgumentNullException("aggregator");
			}
			if (trueValue == falseValue)
			{
				throw new ArgumentOutOfRangeException("falseValue");
			}

			this.aggregator = aggregator;
			this.trueValue = trueValue;
			this.falseValue = falseValue;

			SetContent( cnt, uselabel );

			// The aggregator's event keeps a reference to this control.
			this.aggregator.BatchUpdate.ValuesUpdated += BatchUpdate_ValuesUpdated;
		}

		public void SetContent( FeatureOptionInfo cnt, bool uselabel )
		{
			if (cnt == null)
			{
				throw new ArgumentNullException("cnt");
			}

			featureInfo = cnt;

            cbContent.OffText = aggregator.LangService.GetLocalizedString(string.Empty, "Off");
            cbContent.OnText = aggregator.LangService.GetLocalizedString(string.Empty, "On");

			if(uselabel)
			{
				tbLabel.Text = GetLabelText( aggregator, featureInfo.Type );
				tbLabel.Visibility = Visibility.Visible;
			}
			// Numbers compare by value, so trueValue may be a ushort, an int or an enum member.
			cbContent.SetChecked( Helpers.Equals( featureInfo.Value, trueValue ) );

			// Handlers are attached after the initial state is set, so showing the stored value
			// does not write it back.
			Subscribe();
		}

		#endregion

		#region *event handlers*

		private void BatchUpdate_ValuesUpdated( object sender, ServiceUpdatedEventArgs e )
		{
			// Handlers are detached while the externally changed value is shown, so it is not sent
			// back through BatchUpdate.Update.
			UnSubscribe();

			// Refresh only if the feature follows resets or was one of the initiators of this
			// update.
			if (featureInfo.IsNeedUpdateAfterReset || e.Initiators.Contains( featureInfo ))
			{
				cbContent.IsChecked = Helpers.Equals( featureInfo.Value, trueValue );
			}

			Subscribe();
		}

		private void UnSubscribe()
		{
			cbContent.Checked -= cbContent_Checked;
			cbContent.Unchecked -= cbContent_Checked;
		}
		private void Subscribe()
		{
			cbContent.Checked += cbContent_Checked;
			cbContent.Unchecked += cbContent_Checked;
		}

		/// <summary>
		/// This handles both Checked and Unchecked. An indeterminate (null) state stores
		/// falseValue.
		/// </summary>
		private void cbContent_Checked( object sender, RoutedEventArgs e )
		{
			featureInfo.SetValue(cbContent.IsChecked.HasValue && cbContent.IsChecked.Value ? trueValue : falseValue);
			aggregator.BatchUpdate.Update( sender as FrameworkElement, featureInfo );
		}
		#endregion

		/// <summary>
		/// This is called from SetContent inside the base constructor, before a derived constructor
		/// body runs, so overrides must rely only on their arguments.
		/// </summary>
		public virtual string GetLabelText(ServiceAggregator aggregator, FeatureOptionType type)
		{
			return aggregator.LangService.GetLabelText(type);
		}
	}
}
