/*
 * Presents a feature option that takes one value from a set as a WPF combo box of key/text pairs.
 * Choosing an entry writes its key into the option and pushes it through the shared batch update.
 * When the batch update reports changed values, the selection is reloaded with the selection
 * handler detached, so the reload is not sent back as an edit. An optional warnings mode wraps
 * each pair in a ComboBoxDataItem, whose warning and error flags are queried from the feature
 * service when the list opens and for the selected entry after updates. A disabled option also
 * disables the box and shows reason text.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using TouchBasedUI.Common;

namespace TouchBasedUI.Torritix
{
    /// <summary>
    /// Key/text pair that reports changes to its four properties; each setter returns early on an
    /// equal value, so listeners hear only real changes.
    /// </summary>
    class ComboBoxDataItem : INotifyPropertyChanged
    {
        const string KeyName       = "Key";
        const string ValueName     = "Value";
        const string IsWarningName = "IsWarning";
        const string IsErrorName   = "IsError";

        private object _Key;

        public object Key
        {
            get
            {
                return _Key;
            }
            set
            {
                if (Equals(value, _Key))
                    return;

                _Key = value;

                RaisePropertyChanged(KeyName);
            }
        }

        private string _Value;

        public string Value
        {
            get
            {
                return _Value;
            }
            set
            {
                if (object.Equals(value, _Value))
                    return;

                _Value = value;

                RaisePropertyChanged(ValueName);
            }
        }

        private bool _IsWarning;

        public bool IsWarning
        {
            get
            {
                return _IsWarning;
            }
            set
            {
                if (object.Equals(value, _IsWarning))
                    return;

                _IsWarning = value;

                RaisePropertyChanged(IsWarningName);
            }
        }

        private bool _IsError;

        public bool IsError
        {
            get
            {
                return _IsError;
            }
            set
            {
                if (object.Equals(value, _IsError))
                    return;

                _IsError = value;

                RaisePropertyChanged(IsErrorName);
            }
        }

        public ComboBoxDataItem()
        {
        }

        public ComboBoxDataItem(object key, string value)
        {
            Key   = key;
            Value = value;
        }
   
        /// <summary>
        /// Asks the service for this key's state and sets at most one of the two flags; any state
        /// other than Warning or Error clears both.
        /// </summary>
        public void UpdateState(IFeatureService service, FeatureOptionType type)
        {
            var state = service.GetItemState(type, this.Key);

            switch (state)
            {
                case UIItemState.Warning:
                    this.IsWarning = true;
                    this.IsError   = false;
                    break;

                case UIItemState.Error:
                    this.IsError   = true;
                    this.IsWarning = false;
                    break;

                default:
                    this.IsWarning = false;
                    this.IsError   = false;
                    break;
            }
        }

        #region INotifyPropertyChanged Members

        [global::System.Diagnostics.Conditional("DEBUG")]
        [global::System.Diagnostics.DebuggerStepThrough]
        public void VerifyPropertyName(string propertyName)
        {
            // Verify that the property name matches a real,  
            // public, instance property on this object. 
            if (propertyName != string.Empty)
            {
                Type type = GetType();

                var pd = type.GetProperty(propertyName);
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

     	void RaisePropertyChanged(string propName)
		{
			if (this.PropertyChanged != null)
			{
                var e = new PropertyChangedEventArgs(propName);

				this.PropertyChanged(this, e);
			}
		}

        #endregion
    }

	public partial class ComboBox : UserControl
	{
        ServiceAggregator aggregator;
        /// <summary>
        /// Filled only in warnings mode and otherwise left null.
        /// </summary>
        List<Torritix.ComboBoxDataItem> sources;

        bool useWarnings;
		
		FeatureOptionSetInfo featureInfo;

        #region Ctors

		public ComboBox(FeatureOptionInfo cnt, ServiceAggregator aggregator, bool useWarnings = false)
		{
            InitializeComponent();

            if (aggregator == null)
                throw new ArgumentNullException("aggregator");

            this.aggregator  = aggregator;
            this.useWarnings = useWarnings;

            // A content object that is not a FeatureOptionSetInfo becomes null here, so SetContent
            // throws ArgumentNullException.
            SetContent(cnt as FeatureOptionSetInfo);

            this.aggregator.BatchUpdate.ValuesUpdated += BatchUpdate_ValuesUpdated;
		}

		public void SetContent(FeatureOptionSetInfo cnt)
		{
            if (cnt == null)
				throw new ArgumentNullException("cnt");

			featureInfo = cnt;

            var valuesForSet = aggregator.LangService.GetStringsForSet(featureInfo.Type, featureInfo.Set);
            
            // Items in both modes expose Key, so SelectedValue carries the option's key value.
            cbContent.SelectedValuePath = "Key";

            if (!useWarnings)
            {
                cbContent.DisplayMemberPath = "Value";
                cbContent.ItemsSource       = valuesForSet;
            }
            else
            {
                // Wraps each pair so its warning and error flags can change later without
                // rebuilding the list.
                sources = valuesForSet.Select(el => new Torritix.ComboBoxDataItem(el.Key, el.Value)).ToList();

                cbContent.ItemsSource = sources;

                cbContent.DropDownOpened += cbContent_DropDownOpened;
            }

            // Set before Subscribe so the initial selection is not written back as a user edit.
            cbContent.SelectedValue = featureInfo.Value;

            Subscribe();

            // The label must be set before UpdateState, which copies it into the error title.
            tbName.Text = aggregator.LangService.GetLabelText(featureInfo.Type);

            UpdateState();
		}

        void BatchUpdate_ValuesUpdated(object sender, ServiceUpdatedEventArgs e)
        {
            UnSubscribe();

            if (featureInfo.IsNeedUpdateAfterReset || e.Initiators.Contains(featureInfo))
            {
                cbContent.SelectedValue = featureInfo.Value;

                // Only the selected item is refreshed here; the other items are refreshed when the
                // list is opened.
                if (useWarnings)
                {
                    var comboItem = cbContent.SelectedItem as Torritix.ComboBoxDataItem;
                    if (comboItem != null)
                    {
                        comboItem.UpdateState(aggregator.Service, featureInfo.Type);
                    }
                }

                UpdateState();
            }

            Subscribe();
        }

        #endregion
		
        #region Helpers

        /// <summary>
        /// Mirrors the option's disabled flag. A disabled option greys out the box, shows the info
        /// image, and fills the error title and text from the label and the constraint service's
        /// reason message. When the option is enabled, only the image is hidden and the texts keep
        /// their last values.
        /// </summary>
        void UpdateState()
        {
            if (featureInfo.IsDisabled)
            {
                cbContent.IsEnabled    = false;
                InfoImg.Visibility     = Visibility.Visible;

                ErrorTitle.Text = tbName.Text;
                
                ErrorTxt.Text = aggregator.ConstraintService.GetReasonMessage(featureInfo.Reasons, "");
            }
            else
            {
                cbContent.IsEnabled = true;
                InfoImg.Visibility  = Visibility.Collapsed;
            }
        }

        #endregion
		
		void cbContent_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
            // SelectedValue is the chosen item's key because of SelectedValuePath, so the option
            // receives a key, not the display text.
            featureInfo.SetValue(cbContent.SelectedValue);

            aggregator.BatchUpdate.Update(sender as FrameworkElement, featureInfo);
		}

        void UnSubscribe()
        {
            cbContent.SelectionChanged -= cbContent_SelectionChanged;
        }

        void Subscribe()
        {
            cbContent.SelectionChanged += cbContent_SelectionChanged;
        }

        void cbContent_DropDownOpened(object sender, EventArgs e)
        {
            if (sources != null)
            {
                // Re-queries every item's state each time the list opens, so the flags reflect the
                // constraints current at that moment.
                sources.ForEach(el => el.UpdateState(aggregator.Service, featureInfo.Type));
            }
        }
	}
}
