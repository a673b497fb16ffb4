/*
 * Starts the Windows Forms application: enables visual styles, sends unhandled exceptions to
 * MainWindow's handlers, builds the main window and runs it unless told to close.
 */
using System;
using System.Threading;
using System.Windows.Forms;
using Caltalix.Windows.UI.Support;

namespace Caltalix.Windows.UI
{
    public static class Program
    {
        [STAThread]
        public static void Main()
        {
            Application.EnableVisualStyles();
            Application.ThreadException += new ThreadExceptionEventHandler(MainWindow.ApplicationThreadException);
            AppDomain.CurrentDomain.UnhandledException += new UnhandledExceptionEventHandler(MainWindow.CurrentDomainUnhandledException);

            MainWindow mainWindow = new MainWindow();
            // The flag is read only after MainWindow is constructed; when it is true, Main returns
            // without starting a message loop.
            if (!Registration.CloseApplication)
            {
                Application.Run(mainWindow);
            }
        }
    }
}
