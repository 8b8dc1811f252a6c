using System.Linq;
using System.Windows;

namespace TouchBasedUI.Common
{
    /// <summary>
    /// The program's start: loads the printer named on the command line (the driver's own printer
    /// when none is named), asks the program for its window and shows it. The program ends when
    /// that window closes.
    /// </summary>
    public abstract class BaseApplication : Application
    {
        protected abstract Window OnCreateWindow(StartupContext startupContext);

        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            ShutdownMode = ShutdownMode.OnMainWindowClose;
            MainWindow = OnCreateWindow(new StartupContext(e.Args.FirstOrDefault()));
            MainWindow.Show();
        }
    }
}
