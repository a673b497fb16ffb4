/*
 * Checks what a new user sees on start: ten visible ribbon tabs, one data screen docked as a
 * document, the project tree holding that screen, the three tool windows open and the default
 * TCP/IP connection in the status bar. A second test answers the registration dialog first with a
 * key that is refused, then with a trial that has run out. In both cases it expects the
 * application to be told to close.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Caltalix.Windows.UCProbe.SharedData;
using Caltalix.Windows.UI;
using Caltalix.Windows.UI.Support;
using Divelements.SandRibbon;
using TD.SandDock;
using Xunit;

namespace Caltalix.Tests
{
    public class StartTests
    {
        [Fact]
        public void StartShowsTheRibbonTheDefaultDataScreenAndTheDockedWindows()
        {
            Ui.Run(delegate
            {
                MainWindow mainWindow = Ui.Start();

                Ribbon ribbon = Ui.Field<Ribbon>(mainWindow, "rbMainRibbon");
                Assert.Equal(10, ribbon.Controls.OfType<RibbonTab>().Count(tab => tab.Visible));
                DockControl[] documents = Ui.Field<SandDockManager>(mainWindow, "sdmDockManager").GetDockControls(DockSituation.Document);
                Assert.IsType<MdiWindow>(Assert.Single(documents));
                Assert.Equal("Data Screen (0)", documents[0].Text);
                Crownwood.DotNetMagic.Controls.TreeControl projects = Ui.Field<Crownwood.DotNetMagic.Controls.TreeControl>(mainWindow.WorkspaceExplorerRef, "projects");
                Assert.Equal("New Project (0)", projects.Nodes[0].Text);
                Assert.Equal("Data Screen (0)", Assert.Single(projects.Nodes[0].Nodes.Cast<Crownwood.DotNetMagic.Controls.Node>()).Text);
                Assert.True(mainWindow.WorkspaceExplorerRef.IsOpen && mainWindow.SymbolBrowserRef.IsOpen && mainWindow.PropertiesEditorRef.IsOpen);
                Assert.Equal("TCP/IP   127.0.0.1   9930", Ui.Field<Divelements.SandRibbon.Label>(mainWindow, "sbCommMessage").Text);
            });
        }

        [Fact]
        public void LicenceKeyIsRefusedAndOutsideTheTrialTheApplicationCloses()
        {
            Ui.Run(delegate
            {
                Ui.NewUser();
                Ui.LicenceKey = "1234-5678-9ABC";
                Ui.PressEvaluate = false;
                // Constructed but never shown: the Ui timer answers the registration dialog during
                // construction, using the key set above and not pressing Evaluate.
                new MainWindow();
                Assert.Contains(Ui.Messages, message => message.Contains("could not be verified"));
                Assert.True(Registration.CloseApplication);
            });
            // A separate Run, so the windows of the first case are closed before this one starts.
            Ui.Run(delegate
            {
                Ui.NewUser();
                Directory.CreateDirectory(Settings.DataFolder);
                // A trial start stored 31 days back, written in round-trip format with the
                // invariant culture.
                File.WriteAllText(Path.Combine(Settings.DataFolder, "Trial.dat"), DateTime.UtcNow.AddDays(-31).ToString("o", CultureInfo.InvariantCulture));
                new MainWindow();
                // NewUser set PressEvaluate back to true, so Close is pressed here only because
                // Evaluate is disabled.
                Assert.False(Ui.EvaluateWasOffered);
                Assert.True(Registration.CloseApplication);
            });
        }
    }
}
