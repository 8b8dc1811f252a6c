using System.Windows;
using System.Windows.Controls;

namespace TouchBasedUI.Torritix
{
    /// <summary>
    /// Interaction logic for Label.xaml
    /// </summary>
    public partial class Label : UserControl
    {
        /// <summary>
        /// Constructor
        /// </summary>
        /// <param name="name">label content</param>
        public Label(string name)
        {
            // This must run first, because tb only exists once the XAML has loaded.
            InitializeComponent();
            tb.Text = name;
        }
    }
}
