using System.Windows;
using System.Windows.Controls;

namespace TouchBasedUI.Torritix
{  
    /// <summary>
    /// Interaction logic for PopUpContent.xaml
    /// </summary>
    public partial class PopUpContent : UserControl
    {
        public PopUpContent()
        {
            // This builds the element tree declared in PopUpContent.xaml.
            this.InitializeComponent();

        }
    }
}
