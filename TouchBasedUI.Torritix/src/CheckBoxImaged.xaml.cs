/*
 * Works like the plain check box for one on/off feature option, but also tracks a second,
 * orientation option and exposes an image for the current pair of states. The image is read
 * through the ImgSource property, which is announced as changed after content is set and after
 * each batch update. During that reload the check-box handlers are detached, so it does not echo
 * back as an edit. Orientation is held as a snapshot that is refreshed only when the orientation
 * option is reset or named among the update's initiators.
 */
using System.Windows.Controls;
using TouchBasedUI.Common;
using System;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.ComponentModel;
using System.Windows;

namespace TouchBasedUI
{
	public partial class CheckBoxImaged : UserControl, INotifyPropertyChanged
	{
        ServiceAggregator aggregator;
		
        object trueValue;
        object falseValue;

        FeatureOptionInfo featureInfo;

        FeatureOptionSetInfo OrientationFeatureInfo;
        /// <summary>
        /// Snapshot of the orientation option's value; ImgSource reads this rather than the live
        /// option.
        /// </summary>
        object SelectedOrientation;
		
		public CheckBoxImaged(FeatureOptionInfo cnt, FeatureOptionSetInfo orientationCnt, ServiceAggregator aggregator)
            : this(cnt, orientationCnt, aggregator, (ushort)1, (ushort)0)
		{
		}

        public CheckBoxImaged(FeatureOptionInfo cnt, FeatureOptionSetInfo orientationCnt, ServiceAggregator aggregator, object trueValue, object falseValue)
		{
            InitializeComponent();

            if (aggregator == null)
                throw new ArgumentNullException("aggregator");

            if (trueValue == falseValue)
                throw new ArgumentOutOfRangeException("falseValue");

            this.trueValue  = trueValue;
            this.falseValue = falseValue;

            this.aggregator = aggregator;

            SetContent(cnt, orientationCnt);

            this.aggregator.BatchUpdate.ValuesUpdated += BatchUpdate_ValuesUpdated;
        }

        public void SetContent(FeatureOptionInfo cnt, FeatureOptionSetInfo orientationCnt)
        {
            if (cnt == null)
                throw new ArgumentNullException("cnt");

            if (orientationCnt == null)
                throw new ArgumentNullException("cnt");

            featureInfo = cnt;
            OrientationFeatureInfo = orientationCnt;
            SelectedOrientation = orientationCnt.Value;
			
			cbContent.Content = aggregator.LangService.GetLabelText(featureInfo.Type);
            cbContent.IsChecked = Equals(featureInfo.Value, trueValue);
            // The image depends on IsChecked, so the change is raised only after IsChecked has
            // been set.
            OnPropertyChanged("ImgSource");
			
            Subscribe();
		}

        void BatchUpdate_ValuesUpdated(object sender, ServiceUpdatedEventArgs e)
        {
            UnSubscribe();

            if (featureInfo.IsNeedUpdateAfterReset || e.Initiators.Contains(featureInfo))
            {
                cbContent.IsChecked = Equals(featureInfo.Value, trueValue);
            }

            if (OrientationFeatureInfo.IsNeedUpdateAfterReset || e.Initiators.Contains(OrientationFeatureInfo))
            {
                SelectedOrientation = OrientationFeatureInfo.Value;
            }

            // Raised on every batch update, whether or not either option qualified above, so the
            // image is re-read each time.
            OnPropertyChanged("ImgSource");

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
		
		/// <summary>
		/// Does not raise the ImgSource change itself, so the image is re-read only in SetContent
		/// or the ValuesUpdated handler.
		/// </summary>
		void cbContent_Checked(object sender, RoutedEventArgs e)
		{

            featureInfo.SetValue(cbContent.IsChecked == true ? trueValue : falseValue);

            aggregator.BatchUpdate.Update(sender as FrameworkElement, featureInfo);
		}

        public bool Orientation
        {
            get 
            {
                if (OrientationFeatureInfo == null)
                    return false;

                // True when the snapshot equals the first entry of the orientation option's set
                // converted to UInt16. The comparison is type-sensitive, so a snapshot boxed as
                // another type, such as int, never matches.
                return Equals(SelectedOrientation, Convert.ToUInt16(OrientationFeatureInfo.Set.FirstOrDefault()));
            }
        }

        public ImageSource ImgSource
        {
            get
            {
                string path = @"Res\pd_common_portrait_collate_unchecked.png";

                if (cbContent.IsChecked == true)
                {
                    path = Orientation
                        ? @"Res\pd_common_portrait_collate_checked.png"
                        : @"Res\pd_common_landscape_collate_checked.png";

                    // Besides picking a file, the getter resizes the img element as a side effect:
                    // checked portrait 44x26, checked landscape 28x31, unchecked portrait 44x28,
                    // unchecked landscape 45x31.
                    img.Width = Orientation ? 44 : 28;
                    img.Height = Orientation ? 26 : 31;
                }
                else
                {
                    path = Orientation
                        ? @"Res\pd_common_portrait_collate_unchecked.png"
                        : @"Res\pd_common_landscape_collate_unchecked.png";

                    img.Width = Orientation ? 44 : 45;
                    img.Height = Orientation ? 28 : 31;
                }
                
                return new BitmapImage(new Uri(path, UriKind.Relative));
            }
        }

        protected void OnPropertyChanged(string property) 
        {   
            if (PropertyChanged != null) 
            {
                PropertyChanged(this, new PropertyChangedEventArgs(property));   
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;
 }
}
