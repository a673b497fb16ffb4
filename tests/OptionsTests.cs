/*
 * Drives the Options dialog through its private page controls and checks what pressing OK does
 * with the values typed into them. One test sets a field on each of the communication, environment
 * and target pages and presses OK. It then loads the settings into a fresh Settings object, so the
 * asserts check what was kept and not only what the open instance holds. The other test enters one
 * bad value at a time and expects a message box, the old text back in the field and the dialog
 * still shown. Both run on the Ui thread through Ui.Run, started as a new user.
 */
using System.Windows.Forms;
using Caltalix.Windows.UCProbe.SharedData;
using Caltalix.Windows.UCProbe.SharedData.Communication;
using Caltalix.Windows.UI;
using Caltalix.Windows.UI.Support;
using Caltalix.Windows.UI.Support.Options;
using Xunit;

namespace Caltalix.Tests
{
    public class OptionsTests
    {
        // The Options dialog as the application menu opens it
        private static OptionsDialog OpenOptions(MainWindow mainWindow)
        {
            // Shown modeless rather than with ShowDialog, so the test keeps control and sets the
            // fields itself; the pump lets the dialog load its pages before they are read.
            OptionsDialog optionsDialog = new OptionsDialog();
            optionsDialog.MainWindowReference = mainWindow;
            optionsDialog.Show();
            Ui.Pump(100);
            return optionsDialog;
        }

        private static Control Page(OptionsDialog optionsDialog, string page, string field)
        {
            // Two private-field lookups: first the page control on the dialog by its field name,
            // then the control inside that page, e.g. ("commOptions", "tbRemotePort").
            return Ui.Field<Control>(Ui.Field<Control>(optionsDialog, page), field);
        }

        [Fact]
        public void SettingsChangedOnEachPageAreShownAndKeptForTheNextStart()
        {
            Ui.Run(delegate
            {
                MainWindow mainWindow = Ui.Start();
                OptionsDialog optionsDialog = OpenOptions(mainWindow);
                ((RadioButton)Page(optionsDialog, "commOptions", "rbTCP")).Checked = true;
                Page(optionsDialog, "commOptions", "tbRemoteHost").Text = "127.0.0.1";
                Page(optionsDialog, "commOptions", "tbRemotePort").Text = "9940";
                Page(optionsDialog, "commOptions", "tbDelay").Text = "20";
                ((RadioButton)Page(optionsDialog, "commOptions", "rbSymbolsSec")).Checked = true;
                Page(optionsDialog, "envOptions", "tbWorkspacesShown").Text = "6";
                Page(optionsDialog, "envOptions", "tbSpacing").Text = "15";
                Page(optionsDialog, "envOptions", "cbResolution").Text = "1280x1024";
                ((RadioButton)Page(optionsDialog, "targetOptions", "rbBigEndian")).Checked = true;

                Ui.Field<Button>(optionsDialog, "btnOK").PerformClick();
                Ui.Pump(100);

                Assert.False(optionsDialog.Visible);
                // The status bar shows the new connection as soon as OK is pressed, with the host
                // and port typed above.
                Assert.Equal("TCP/IP   127.0.0.1   9940", Ui.Field<Divelements.SandRibbon.Label>(mainWindow, "sbCommMessage").Text);
                // A fresh instance loaded from storage, so the asserts below fail if OK only
                // changed the settings in memory.
                Settings.Instance = new Settings();
                Settings.Instance.Load();
                Assert.Equal(CommType.TCP, Settings.Instance.CommSettings.CurrentCommType);
                Assert.Equal("9940", Settings.Instance.CommSettings.CurrentTCPSettings.RemotePort);
                Assert.Equal(20, Settings.Instance.CommSettings.CurrentTCPSettings.WriteDelay);
                Assert.Equal(UnitType.SYMBOLS, Settings.Instance.CommSettings.DisplayUnits);
                // The "6" typed into the recent-workspaces box is kept as the list's capacity.
                Assert.Equal(6, Settings.Instance.RecentWorkspaces.Capacity);
                Assert.Equal(15, Settings.Instance.EnvironmentSettings.GridOptions.Spacing);
                // "1280x1024" is split at the x into the two resolutions.
                Assert.Equal(1280, Settings.Instance.EnvironmentSettings.ScreenOptions.XResolution);
                Assert.Equal(1024, Settings.Instance.EnvironmentSettings.ScreenOptions.YResolution);
                Assert.Equal(ByteOrder.BigEndian, Settings.Instance.TargetSettings.ByteOrder);
            });
        }

        [Fact]
        public void BadValuesAreRefusedWithAMessageAndTheOldValueComesBack()
        {
            // Each row holds the page field, the control's field, the bad text and a fragment of
            // the expected message; several sit just past a limit, e.g. 501 and -1 for the write
            // delays, 11 against 1-10 workspaces and 4 against 5-25 spacing.
            string[][] cases =
            {
                new[] { "commOptions", "tbRemoteHost", "300.1.1.1", "Invalid ip address format" },
                new[] { "commOptions", "tbRemotePort", "port", "Invalid port number format" },
                new[] { "commOptions", "tbDelay", "501", "Invalid write delay" },
                new[] { "commOptions", "tbUSBDelay", "-1", "Invalid write delay" },
                new[] { "commOptions", "tbWaitTime", "3001", "The wait time must be" },
                new[] { "commOptions", "cbJlinkSpeed", "-5", "The speed must be greater than 0" },
                new[] { "envOptions", "tbWorkspacesShown", "11", "Recent workspaces shown must be between 1-10" },
                new[] { "envOptions", "tbSpacing", "4", "Grid spacing must be between 5-25" },
                new[] { "envOptions", "cbResolution", "1024-768", "Screen resolution must have the following format ####x####" },
            };
            Ui.Run(delegate
            {
                MainWindow mainWindow = Ui.Start();
                foreach (string[] badValue in cases)
                {
                    // A fresh dialog for each case, so a refused value cannot stay behind for the
                    // next one; one started application serves all cases.
                    OptionsDialog optionsDialog = OpenOptions(mainWindow);
                    Control field = Page(optionsDialog, badValue[0], badValue[1]);
                    string oldValue = field.Text;
                    field.Text = badValue[2];
                    // Cleared after the text is set, so only messages from this OK press count.
                    Ui.Messages.Clear();

                    Ui.Field<Button>(optionsDialog, "btnOK").PerformClick();

                    // No pump is needed here: the Ui timer answers the message box while it is up,
                    // so its text is recorded by the time PerformClick returns.
                    Assert.Contains(Ui.Messages, message => message.Contains(badValue[3]));
                    Assert.Equal(oldValue, field.Text);
                    Assert.True(optionsDialog.Visible, badValue[1]);
                    optionsDialog.Close();
                }
            });
        }
    }
}
