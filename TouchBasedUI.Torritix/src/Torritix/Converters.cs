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
    /// Converter translating (Nup type, LayoutType) combination to appropriate image
    /// to be used in the Nup layout page
    /// </summary>
    public class OrderToImageConverter : IMultiValueConverter
    {
        /// <summary>
        /// Convert
        /// </summary>
        /// <param name="values">Input collection</param>
        /// <param name="targetType">Type of bound property where the converted image is to be used</param>
        /// <param name="parameter">None</param>
        /// <param name="culture">None</param>
        /// <returns>property value</returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // arrow_01 is the starting picture. It is returned when the count is not a ushort or
            // the order binding has not resolved yet.
            string strContent = " pack://application:,,,/Res/pd_laout_page_arrow_01.png";
            if (!(values[0] is ushort) || object.Equals(values[1], DependencyProperty.UnsetValue))
            {
                return new BitmapImage(new Uri(strContent, UriKind.Absolute));
            }

            ushort nupCount = (ushort)values[0];
            object order = values[1];
            // 9 and 16 pages have their own sets of four orders. An order they do not list keeps
            // arrow_01, unlike the default branch below, which falls back to arrow_03.
            switch (nupCount)
            {
                case (ushort)DevModeDef.NupCount.Pages9:
                    // Orders are matched as exact, case-sensitive strings. The file numbers do not
                    // follow the order of the checks: RightThenDown uses 09 and LeftThenDown uses
                    // 10 here.
                    if (object.Equals("RightThenDown", order))
                    {
                        strContent = " pack://application:,,,/Res/pd_laout_page_arrow_09.png";
                    }
                    else if (object.Equals("DownThenRight", order))
                    {
                        strContent = " pack://application:,,,/Res/pd_laout_page_arrow_11.png";
                    }
                    else if (object.Equals("LeftThenDown", order))
                    {
                        strContent = " pack://application:,,,/Res/pd_laout_page_arrow_10.png";
                    }
                    else if (object.Equals("DownThenLeft", order))
                    {
                        strContent = " pack://application:,,,/Res/pd_laout_page_arrow_12.png";
                    }
                    break;

                case (ushort)DevModeDef.NupCount.Pages16:
                    if (object.Equals("RightThenDown", order))
                    {
                        strContent = " pack://application:,,,/Res/pd_laout_page_arrow_13.png";
                    }
                    else if (object.Equals("DownThenRight", order))
                    {
                        strContent = " pack://application:,,,/Res/pd_laout_page_arrow_15.png";
                    }
                    else if (object.Equals("LeftThenDown", order))
                    {
                        strContent = " pack://application:,,,/Res/pd_laout_page_arrow_14.png";
                    }
                    else if (object.Equals("DownThenLeft", order))
                    {
                        strContent = " pack://application:,,,/Res/pd_laout_page_arrow_16.png";
                    }
                    break;

                // Every other count, including 0, shares this set. It also accepts Up,
                // LeftThenRight and RightThenLeft, and any unmatched order, even null, gets
                // arrow_03.
                default:
                    if (object.Equals("RightThenDown", order))
                    {
                        strContent = " pack://application:,,,/Res/pd_laout_page_arrow_05.png";
                    }
                    else if (object.Equals("DownThenRight", order))
                    {
                        strContent = " pack://application:,,,/Res/pd_laout_page_arrow_07.png";
                    }
                    else if (object.Equals("LeftThenDown", order))
                    {
                        strContent = " pack://application:,,,/Res/pd_laout_page_arrow_06.png";
                    }
                    else if (object.Equals("DownThenLeft", order))
                    {
                        strContent = " pack://application:,,,/Res/pd_laout_page_arrow_08.png";
                    }
                    else if (object.Equals("Up", order))
                    {
                        strContent = " pack://application:,,,/Res/pd_laout_page_arrow_04.png";
                    }
                    else if (object.Equals("LeftThenRight", order))
                    {
                        strContent = " pack://application:,,,/Res/pd_laout_page_arrow_01.png";
                    }
                    else if (object.Equals("RightThenLeft", order))
                    {
                        strContent = " pack://application:,,,/Res/pd_laout_page_arrow_02.png";
                    }
                    else
                    {
                        strContent = " pack://application:,,,/Res/pd_laout_page_arrow_03.png";
                    }
                    break;
            }

            return new BitmapImage(new Uri(strContent, UriKind.Absolute));
        }

        /// <summary>
        /// ConvertBack not in use
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Convert null to Invisible
    /// </summary>
    public class NullToInvisibleConverter : IValueConverter
    {
        /// <summary>
        /// Converter
        /// </summary>
        /// <param name="value">the value need to convert</param>
        /// <param name="targetType">convert target type</param>
        /// <param name="parameter">the parameter of converter</param>
        /// <param name="culture">character code style</param>
        /// <returns>return converted result</returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Visibility resultVisibility = Visibility.Visible;

            // Only null collapses the element. Empty strings, zero and
            // DependencyProperty.UnsetValue all stay visible.
            if (value == null)
            {
                // Collapsed rather than Hidden, so the element also gives up its layout space.
                resultVisibility = Visibility.Collapsed;
            }

            return resultVisibility;
        }

        /// <summary>
        /// Convert back
        /// </summary>
        /// <param name="value">value need to convert back</param>
        /// <param name="targetType">convert back target type</param>
        /// <param name="parameter">the parameter</param>
        /// <param name="culture">character code style</param>
        /// <returns>return value</returns>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Color Mode Template Type Selector used to choose one color type
    /// between grey or RGB dynamically as an icon
    /// </summary>
    internal class ColorModeImageSelector : DataTemplateSelector
    {
        /// <summary>
        /// Override function to choose which color type image would be used based on
        /// the color mode value of the item
        /// </summary>
        /// <param name="item">Color mode value. Provided just for testing whether this item should be rendered as Grey/Rgb</param>
        /// <param name="container">Owner of ItemsControl. Not used in the override implementation.</param>
        /// <returns>DataTemplate which contains the default values and tree of the control</returns>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // A new template is built on every call, holding one Image element with a fixed
            // source.
            DataTemplate retTemplate = new DataTemplate();
            string strContent = null;

            // The item is a boxed ushort from the option's set. Only the colour value matches;
            // anything else, including null, gets the grey icon.
            if (object.Equals((ushort)DevModeDef.ColorMode.Color, item))
            {
                strContent = " pack://application:,,,/Res/pd_common_colormode_color.png";
            }
            else
            {
                strContent = " pack://application:,,,/Res/pd_common_colormode_gray.png";
            }

            FrameworkElementFactory imageFactory = new FrameworkElementFactory(typeof(Image));
            imageFactory.Name = "myComboFactory";
            imageFactory.SetValue(Image.SourceProperty, new BitmapImage(new Uri(strContent, UriKind.Absolute)));

            retTemplate.VisualTree = imageFactory;

            return retTemplate;
        }
    }
}
