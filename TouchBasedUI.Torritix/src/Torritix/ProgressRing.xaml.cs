using System.Windows;
using System.Windows.Controls;

namespace TouchBasedUI.Torritix
{
    /// <summary>
    /// Interaction logic for ProgressRing.xaml
    /// </summary>
    public partial class ProgressRing : UserControl
    {
        /// <summary>
        /// The spin is XAML-only: one full turn per second, from Loaded on.
        /// </summary>
        public ProgressRing()
        {
            this.InitializeComponent();
        }
    }
}
