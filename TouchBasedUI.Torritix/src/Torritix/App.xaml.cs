/*
 * Supplies the application's main window, built from the startup context whenever the base
 * application asks for one.
 */
using System.Windows;
using TouchBasedUI.Common;

namespace TouchBasedUI.Torritix
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : BaseApplication
    {
        protected override Window OnCreateWindow(StartupContext startupContext)
        {
            return new MainWindow(startupContext);
        }
    }
}
