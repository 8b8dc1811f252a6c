using System.Windows;
using System.Windows.Controls;

namespace TouchBasedUI.Torritix
{
    /// <summary>
    /// Partial class which loads resource dictionary for all the controls designed in XAML 
    /// </summary>
    public partial class Torritix_Styles : ResourceDictionary
    {
        #region Events

        /// <summary>
        /// Close Button click handler
        /// </summary>
        /// <param name="sender">styles close button</param>
        /// <param name="e">None in this case</param>
        private void Button_Close_Click(object sender, RoutedEventArgs e)
        {
        }
        #endregion
    }
}
