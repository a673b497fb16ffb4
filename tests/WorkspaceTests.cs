/*
 * Exercises the workspace features of the main window end to end: saving and reopening a
 * workspace, exporting a project node and importing it under another node, the recent-workspace
 * list, rejection of damaged or foreign workspace files, and starting and stopping the simulation.
 * Each test runs its body through Ui.Run on a window from Ui.Start and drives it much as the user
 * would, calling handlers and methods by name through Ui.Call. NewWorkspaceFile gives every saved
 * or copied workspace its own path. BuildAndSave builds one shared layout, and the two tests that
 * need a real workspace file both use it.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Runtime.Serialization.Formatters.Binary;
using System.Windows.Forms;
using Caltalix.Windows.UCProbe.SharedData;
using Caltalix.Windows.UI;
using Caltalix.Windows.UI.Support;
using Crownwood.DotNetMagic.Controls;
using PerpetuumSoft.Instrumentation.Windows.Forms;
using Xunit;

namespace Caltalix.Tests
{
    public class WorkspaceTests
    {
        private static string NewWorkspaceFile()
        {
            // A new folder named by a hyphen-free GUID is made on each call, so no two files from
            // a run or from earlier runs share a path, and File.Copy to the returned path never
            // finds an existing file.
            string folder = Path.Combine(Path.GetTempPath(), "uc-probe-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return Path.Combine(folder, "Workspace.wsp");
        }

        // Two data screens, the second closed, with components showing symbols of a symbol file
        private static string BuildAndSave(MainWindow mainWindow)
        {
            // Every CheckSymbol passes this same path, so each symbol is bound to the component
            // that was dropped just before it.
            string file = Screens.DataFile("target32be.elf");
            Screens.OpenSymbolFile(mainWindow, file);
            Screens.Drop(mainWindow, "rbbTank2", 40, 40);
            Screens.CheckSymbol(mainWindow, file, "Speed", true);
            Screens.Drop(mainWindow, "rbbAreaChart", 200, 40);
            Screens.CheckSymbol(mainWindow, file, "Level", true);
            Screens.CheckSymbol(mainWindow, file, "Flag", true);
            Node project = Screens.ExplorerNode(mainWindow, "New Project (0)");
            Screens.ExplorerCommand(mainWindow, project, "tsmnuAddChildNode_Click");
            // The node is looked up again after the child node is added, because the add command
            // creates it and the earlier reference points only to the project.
            Screens.ExplorerCommand(mainWindow, Screens.ExplorerNode(mainWindow, "New Project (0)\\New Node (1)"), "tsmnuAddDataScreen_Click");
            Screens.Drop(mainWindow, "rbbWorkbook", 40, 40);
            Screens.CheckSymbol(mainWindow, file, "Total", true);
            // Closing the second screen before saving is what lets the load test check that a
            // closed screen is stored and reloads on demand.
            mainWindow.ActiveWindow.Close();
            // A grid spacing of 20 is saved with the workspace, and the load test first sets it to
            // 10, so reading 20 afterwards proves the setting came from the file.
            Settings.Instance.EnvironmentSettings.GridOptions.Spacing = 20;
            string workspace = NewWorkspaceFile();
            Ui.Call(mainWindow, "SaveLayout", workspace);
            return workspace;
        }

        [Fact]
        public void SaveNewAndOpenKeepScreensComponentsSymbolsTreeAndSettings()
        {
            Ui.Run(delegate
            {
                MainWindow mainWindow = Ui.Start();
                string workspace = BuildAndSave(mainWindow);

                // No is set as the answer for the dialog that the New command raises.
                Ui.Answer(DialogResult.No);
                Ui.Call(mainWindow, "mnuiNew_Activate", null, EventArgs.Empty);
                // After New, the active screen has no components and no symbol file is open, so
                // whatever the load restores must come from the workspace file.
                Assert.Empty(Screens.Components(mainWindow.ActiveWindow));
                Assert.Equal(0, mainWindow.GetSymbolFiles().Files.Count);
                Assert.Equal("Data Screen (0)", Screens.ExplorerNode(mainWindow, "New Project (0)").Nodes[0].Text);
                Settings.Instance.EnvironmentSettings.GridOptions.Spacing = 10;

                Ui.Call(mainWindow, "LoadLayout", workspace);
                Assert.Equal(20, Settings.Instance.EnvironmentSettings.GridOptions.Spacing);
                Assert.Equal(Screens.DataFile("target32be.elf"), mainWindow.GetSymbolFiles().Files.Single().Filepath);
                MdiWindow screen = mainWindow.ActiveWindow;
                Assert.Equal("Data Screen (0)", screen.Text);
                Assert.Equal(new[] { Global.Tank2Filename, Global.ChartAreaFilename }, screen.Controls.Cast<UCComponent>().Select(component => component.TemplateFilename));
                Assert.IsType<UCTank2>(screen.Controls[0]);
                // The components were dropped at (40,40) and (200,40), so their offset is (160,0)
                // if the positions are kept relative to each other.
                Assert.Equal(new Point(160, 0), screen.Controls[1].Location - new Size(screen.Controls[0].Location));
                Assert.Equal(new[] { "Level", "Flag" }, ((IComponent)screen.Controls[1]).Data.InternalData.Symbols.Select(symbol => symbol.Name));

                // The screen that was closed loads when its node is clicked
                Node closed = Screens.ExplorerNode(mainWindow, "New Project (0)\\New Node (1)\\Data Screen (0)");
                // The node is selected before switching by its key, matching what a click on the
                // node does.
                Screens.ExplorerTree(mainWindow).SelectedNode = closed;
                mainWindow.SwitchToUserWindow((string)closed.Key);
                Control workbook = Screens.Components(mainWindow.ActiveWindow).Cast<Control>().Single();
                Assert.Equal("Total", ((IComponent)workbook).Data.InternalData.Symbols.Single().Name);
            });
        }

        [Fact]
        public void AnExportedNodeIsImportedUnderAnotherNode()
        {
            Ui.Run(delegate
            {
                MainWindow mainWindow = Ui.Start();
                string file = Screens.DataFile("target32le.elf");
                Screens.OpenSymbolFile(mainWindow, file);
                Screens.Drop(mainWindow, "rbbLed2", 40, 40);
                Screens.CheckSymbol(mainWindow, file, "Flag", true);
                Node project = Screens.ExplorerNode(mainWindow, "New Project (0)");
                Screens.ExplorerCommand(mainWindow, project, "tsmnuAddChildNode_Click");
                Node folder = Screens.ExplorerNode(mainWindow, "New Project (0)\\New Node (1)");
                Screens.ExplorerTree(mainWindow).SelectedNode = Screens.ExplorerNode(mainWindow, "New Project (0)\\Data Screen (0)");
                // The menu item is kept so that its text can be read at the end, after the menu
                // has been refreshed.
                ToolStripMenuItem enableItem = Ui.Field<ToolStripMenuItem>(mainWindow.WorkspaceExplorerRef, "disableToolStripMenuItem");
                Ui.Call(mainWindow.WorkspaceExplorerRef, "tsmnuEnable_Click", enableItem, EventArgs.Empty);

                // Export the project, as its node menu's Export does once a file is chosen
                string exported = NewWorkspaceFile();
                Screens.ExplorerTree(mainWindow).SelectedNode = project;
                // The list is cleared first so that GetExportNodes collects only the project and
                // the nodes beneath it.
                mainWindow.WorkspaceExplorerRef.NodesToExport.Clear();
                Ui.Call(mainWindow.WorkspaceExplorerRef, "GetExportNodes", project);
                Ui.Call(mainWindow, "Export", exported);

                Screens.ExplorerTree(mainWindow).SelectedNode = folder;
                Ui.Call(mainWindow, "Import", exported);

                // The imported project becomes the first child of the folder that was selected
                // when Import ran.
                Node imported = folder.Nodes[0];
                Assert.Equal("New Project (0)", imported.Text);
                Assert.Equal(new[] { "Data Screen (0)", "New Node (1)" }, imported.Nodes.Cast<Node>().Select(node => node.Text));
                MdiWindow screen = mainWindow.GetMdiWindow((string)imported.Nodes[0].Key);
                Assert.True(screen.IsOpen);
                IComponent led = Screens.Components(screen).Single();
                Assert.IsType<UCLed2>(led);
                Assert.Equal("Flag", led.Data.InternalData.Symbols.Single().Name);

                // The screen was disabled when exported, and is still disabled
                Screens.ExplorerTree(mainWindow).SelectedNode = imported.Nodes[0];
                // Raising the Opening handler for the imported screen's node refreshes the item's
                // text, and "Enable" means the imported screen is still disabled.
                Ui.Call(mainWindow.WorkspaceExplorerRef, "cmnuWorkspaceExplorerNode_Opening", null, new System.ComponentModel.CancelEventArgs());
                Assert.Equal("Enable", enableItem.Text);
            });
        }

        [Fact]
        public void RecentWorkspacesAreListedMostRecentFirstWithoutDuplicatesUpToTheCapacity()
        {
            Ui.Run(delegate
            {
                MainWindow mainWindow = Ui.Start();
                RecentWorkspaceList recent = Settings.Instance.RecentWorkspaces;
                recent.Capacity = 3;
                foreach (string workspace in new[] { "/a.wsp", "/b.wsp", "/c.wsp", "/a.wsp", "/d.wsp" })
                {
                    recent.AddWorkspace(workspace);
                }
                // Trace with capacity 3: after a, b, c the list is a,b,c; adding a again moves it
                // to the end, giving b,c,a; adding d gives b,c,a,d, and dropping the oldest leaves
                // c,a,d.
                Assert.Equal(new[] { "/c.wsp", "/a.wsp", "/d.wsp" }, recent.RecentWorkspaces);
                recent.Capacity = 2;
                // Lowering the capacity to 2 drops the oldest entry, c, and keeps a,d.
                Assert.Equal(new[] { "/a.wsp", "/d.wsp" }, recent.RecentWorkspaces);

                TD.SandBar.MenuButtonItem menu = Ui.Field<TD.SandBar.MenuButtonItem>(mainWindow, "mnuRecentWorkspaces");
                Ui.Call(mainWindow, "mnuRecentWorkspaces_BeforePopup", menu, new TD.SandBar.MenuPopupEventArgs());
                // The menu shows the same list in reverse, newest first, with each entry numbered
                // from 1.
                Assert.Equal(new[] { "1  /d.wsp", "2  /a.wsp" }, menu.Items.Select(item => item.Text));
                Assert.Equal("/d.wsp", menu.Items[0].Tag);
            });
        }

        [Fact]
        public void ADamagedWorkspaceFileShowsAnError()
        {
            Ui.Run(delegate
            {
                MainWindow mainWindow = Ui.Start();
                string damaged = NewWorkspaceFile();
                File.WriteAllText(damaged, "not a zip archive");
                Ui.Call(mainWindow, "LoadLayout", damaged);
                Assert.Contains(Ui.Messages, message => message.StartsWith("Error opening layout"));
                // A failed load leaves the current screen in place.
                Assert.Equal("Data Screen (0)", mainWindow.ActiveWindow.Text);

                // A workspace whose layout, or whose data screen, holds an object of another kind is not read
                string saved = BuildAndSave(mainWindow);
                foreach (bool layout in new[] { true, false })
                {
                    string other = NewWorkspaceFile();
                    File.Copy(saved, other);
                    using (ZipArchive archive = ZipFile.Open(other, ZipArchiveMode.Update))
                    {
                        // On the first pass only the entry named Main26351 is replaced; on the
                        // second pass every other entry is replaced, so each case is rejected on
                        // its own.
                        foreach (ZipArchiveEntry entry in archive.Entries.Where(entry => (entry.Name == "Main26351") == layout).ToList())
                        {
                            using (Stream stream = entry.Open())
                            {
                                // The stream is truncated first, so the entry then holds only the
                                // serialized Version and none of its old bytes.
                                stream.SetLength(0);
                                new BinaryFormatter().Serialize(stream, new Version(1, 0));
                            }
                        }
                    }
                    Ui.Messages.Clear();
                    Ui.Call(mainWindow, "LoadLayout", other);
                    Assert.Contains(Ui.Messages, message => message.Contains("System.Version is not part of a workspace"));
                }
            });
        }

        [Fact]
        public void TheSimulationStartsItsTargetWhoseValuesMoveAndStopEndsIt()
        {
            Ui.Run(delegate
            {
                MainWindow mainWindow = Ui.Start();
                Ui.Call(mainWindow, "mnuLoadSimulation_Activate", null, EventArgs.Empty);
                Assert.Equal("Kernel and Application", mainWindow.ActiveWindow.Text);
                IndicatorWidget dial = mainWindow.ActiveWindow.Controls[0].Controls.OfType<IndicatorWidget>().Single();

                Ui.Call(mainWindow, "rbbStartStop_Click", Ui.Field<Divelements.SandRibbon.Button>(mainWindow, "rbbStartStop"), EventArgs.Empty);
                Process simulation = Ui.Field<Process>(mainWindow, "simulationProcess");
                Assert.False(simulation.HasExited);
                double first = double.NaN;
                // On the first nonzero reading, the assignment stores that value and the
                // comparison with itself is false, so the wait goes on; it succeeds only when a
                // later nonzero reading differs from it, which shows the values moving within 8000
                // ms.
                Assert.True(Ui.WaitFor(() => dial.Instrument.Value != 0 && (double.IsNaN(first) ? (first = dial.Instrument.Value) != first : dial.Instrument.Value != first), 8000));

                // The same handler that started the simulation stops it when called a second time.
                Ui.Call(mainWindow, "rbbStartStop_Click", Ui.Field<Divelements.SandRibbon.Button>(mainWindow, "rbbStartStop"), EventArgs.Empty);
                // WaitForExit returns true only if the process that was started exits within 3000
                // ms.
                Assert.True(simulation.WaitForExit(3000));
            });
        }
    }
}
