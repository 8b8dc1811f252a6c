using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Data;
using System.Windows.Markup;
using System.Windows.Media.Imaging;
using TouchBasedUI.Common;

namespace TouchBasedUI.Torritix
{
    /// <summary>
    /// Converter translating Nup type values to appropriate images for the NupLayout featureoptioninfo 
    /// </summary>
    public class NupValueToImageConverter : IValueConverter
    {
        /// <summary>
        /// Get Nup type image depending on the selected Nup index
        /// </summary>
        /// <param name="value">Nup type</param>
        /// <param name="targetType">Type of bound property</param>
        /// <param name="parameter">None</param>
        /// <param name="culture">None</param>
        /// <returns>Property value</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            BitmapImage source = null;
            string strImage = null;

            // object.Equals compares against a boxed ushort, so a value boxed as int or as the
            // enum itself never matches and falls through to the one-page picture.
            if (object.Equals((ushort)DevModeDef.NupCount.Pages2, value))
            {
                strImage = " pack://application:,,,/Res/pd_laout_page_ic_2.png";
            }
            else if (object.Equals((ushort)DevModeDef.NupCount.Pages4, value))
            {
                strImage = " pack://application:,,,/Res/pd_laout_page_ic_4.png";
            }
            else if (object.Equals((ushort)DevModeDef.NupCount.Pages6, value))
            {
                strImage = " pack://application:,,,/Res/pd_laout_page_ic_6.png";

            }
            else if (object.Equals((ushort)DevModeDef.NupCount.Pages9, value))
            {
                strImage = " pack://application:,,,/Res/pd_laout_page_ic_9.png";

            }
            else if (object.Equals((ushort)DevModeDef.NupCount.Pages16, value))
            {
                strImage = " pack://application:,,,/Res/pd_laout_page_ic_16.png";

            }
            else
            {
                // Any other value, including null, gets the one-page picture.
                strImage = " pack://application:,,,/Res/pd_laout_page_ic_1.png";

            }

            // A new bitmap is created on every conversion; nothing is cached between calls.
            source = new BitmapImage(new Uri(strImage, UriKind.Absolute));

            return source;
        }

        /// <summary>
        /// ConvertBack not in use
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Converter translating page order values to localized strings
    /// </summary>
    public class OrderToStringConverter : IMultiValueConverter
    {
        /// <summary>
        /// Get the localized page order string
        /// </summary>
        /// <param name="values">collection of incoming values</param>
        /// <param name="targetType">String</param>
        /// <param name="parameter">None</param>
        /// <param name="culture">None</param>
        /// <returns>Converted value</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // values[0] is expected to be the language service and values[1] the page-order key.
            LangService service = values[0] as LangService;
            // Without a service, or when the key is not a string, the raw values[1] is shown
            // unchanged.
            if (service == null || !(values[1] is string))
            {
                return values[1];
            }

            // Page-order labels are looked up under the NupLayout capability in the
            // "PageOrderCombo" group.
            CapabilityType capType = DataToOptionMapping.GetCapabilityType(FeatureOptionType.LayoutData_wNupLayout);
            return service.GetItemLocalizedString(capType, "PageOrderCombo", (string)values[1]);
        }

        /// <summary>
        /// ConvertBack not in use
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
