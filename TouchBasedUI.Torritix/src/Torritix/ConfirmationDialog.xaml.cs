/*
 * Yes/no window that shows a preset name and records in Result which of its two buttons closed it.
 */
using System.Windows;

namespace TouchBasedUI.Torritix
{
    public partial class ConfirmationDialog : TouchWindow
    {
        public ConfirmationDialog()
        {
            InitializeComponent();
        }

        public ConfirmationDialog(string presetName)
        {
            InitializeComponent();
            this.presetName.Text = presetName;
        }

        /// <summary>
        /// Stays false when the window is closed any other way, such as by the template close
        /// button.
        /// </summary>
        public bool Result { get; private set; }

        private void btnCancel_Click(object sender, RoutedEventArgs e)
        {
            Result = false;

            Close();
        }

        private void btnOk_Click(object sender, RoutedEventArgs e)
        {
            Result = true;

            Close();
        }
    }
}
