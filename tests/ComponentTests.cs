/*
 * Drives the main window through ribbon drops, screen event handlers and the workspace explorer,
 * and asserts the controls, selection and tree that result. Each test runs inside Ui.Run on a
 * window from Ui.Start. The first test follows a tank through selection, a drag, a copying drag
 * and deletion. The second builds and deletes explorer nodes, and the third checks alignment, grid
 * snapping, sibling name clashes and how many symbols a component takes. Handlers are named as
 * strings in Ui.Call and ExplorerCommand, so the compiler does not catch a renamed handler.
 */
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using Caltalix.Windows.UCProbe.SharedData;
using Caltalix.Windows.UI;
using Caltalix.Windows.UI.Support;
using Crownwood.DotNetMagic.Controls;
using Xunit;

namespace Caltalix.Tests
{
    public class ComponentTests
    {
        [Fact]
        public void ItemsDroppedFromTheRibbonAreSelectedMovedCopiedAndDeleted()
        {
            Ui.Run(delegate
            {
                MainWindow mainWindow = Ui.Start();
                MdiWindow screen = mainWindow.ActiveWindow;
                Control tank = Screens.Drop(mainWindow, "rbbTank1", 40, 40);
                Control chart = Screens.Drop(mainWindow, "rbbLineChart", 200, 40);
                Control workbook = Screens.Drop(mainWindow, "rbbWorkbook", 40, 260);
                Assert.IsType<UCTank1>(tank);
                Assert.IsType<UCLineChart>(chart);
                Assert.IsType<UCWorkbook>(workbook);
                Assert.Equal(new Point(40, 40), tank.Location);
                // The workbook, dropped last, is the component the properties editor shows.
                Assert.Same(workbook, mainWindow.PropertiesEditorRef.SelectedComponent);

                // A file dragged onto the screen is no ribbon item: nothing is added
                Ui.Call(screen, "MdiWindow_DragDrop", screen, new DragEventArgs(new DataObject(DataFormats.FileDrop, new[] { "/tmp/a.txt" }), 0, 0, 0, DragDropEffects.Copy, DragDropEffects.Copy));
                // Three is the count the three drops gave, so the file drop added no control.
                Assert.Equal(3, screen.Controls.Count);

                Screens.Click(tank);
                // Clicking the tank turns its size marks on and leaves the workbook's off.
                Assert.True(((IComponent)tank).ShowSizeMarks);
                Assert.False(((IComponent)workbook).ShowSizeMarks);
                Assert.Same(tank, mainWindow.PropertiesEditorRef.SelectedComponent);

                Screens.Drag(tank, 30, 20);
                // A drag moves by its offset: (40, 40) plus (30, 20) gives (70, 60).
                Assert.Equal(new Point(70, 60), tank.Location);

                // With true the drag leaves the tank where it was and adds a copy as the screen's
                // last control, at 70 + 300 = 370.
                Screens.Drag(tank, 300, 0, true);
                UCTank1 copy = Assert.IsType<UCTank1>(screen.Controls[screen.Controls.Count - 1]);
                Assert.NotSame(tank, copy);
                Assert.Equal(new Point(370, 60), copy.Location);
                Assert.Equal(new Point(70, 60), tank.Location);

                // The rectangle reaches down to y = 250. It takes in the tank at (70, 60), its
                // copy at (370, 60) and the chart at (200, 40), but not the workbook, whose top is
                // at 260, so three components show size marks.
                Screens.Select(screen, new Rectangle(0, 0, 600, 250));
                Assert.Equal(3, Screens.Components(screen).Count(component => component.ShowSizeMarks));
                // Delete removes the three selected components, which leaves the workbook alone on
                // the screen.
                Ui.Call(screen, "MdiWindow_KeyUp", screen, new KeyEventArgs(Keys.Delete));
                Assert.Same(workbook, Assert.Single(Screens.Components(screen)));
            });
        }

        [Fact]
        public void WorkspaceExplorerAddsRenamesAndDeletesDataScreensAndNodes()
        {
            Ui.Run(delegate
            {
                MainWindow mainWindow = Ui.Start();
                // Explorer paths join node texts with a backslash, and the bracketed number is
                // part of each text.
                Node project = Screens.ExplorerNode(mainWindow, "New Project (0)");

                Screens.ExplorerCommand(mainWindow, project, "tsmnuAddDataScreen_Click");
                Node screenNode = Screens.ExplorerNode(mainWindow, "New Project (0)\\Data Screen (1)");
                // Adding a data screen opens it as the active window, titled with its node's text.
                Assert.Equal("Data Screen (1)", mainWindow.ActiveWindow.Text);
                Screens.RenameExplorerNode(mainWindow, screenNode, "Motors");
                // Renaming the node also retitles its open window.
                Assert.Equal("Motors", mainWindow.ActiveWindow.Text);

                Screens.ExplorerCommand(mainWindow, project, "tsmnuAddChildNode_Click");
                Node folder = Screens.ExplorerNode(mainWindow, "New Project (0)\\New Node (2)");
                Screens.ExplorerCommand(mainWindow, folder, "tsmnuAddDataScreen_Click");
                MdiWindow nested = mainWindow.ActiveWindow;
                Assert.Equal("Data Screen (0)", nested.Text);

                // Yes is set before the delete command because that command asks for confirmation.
                // The question names the node in quotes.
                Ui.Answer(DialogResult.Yes);
                Screens.ExplorerCommand(mainWindow, folder, "tsmnuDeleteNode_Click");
                Assert.Contains(Ui.Messages, message => message.Contains("'New Node (2)'"));
                // The project keeps its two data screens. The deleted node took its nested screen
                // with it, whose window is closed and no longer found by its key.
                Assert.Equal(2, project.Nodes.Count);
                Assert.False(nested.IsOpen);
                Assert.Null(mainWindow.GetMdiWindow(nested.DataScreenKey));
            });
        }

        [Fact]
        public void AlignmentSnapToGridDuplicateNamesAndTheOneSymbolOfAnInstrument()
        {
            Ui.Run(delegate
            {
                MainWindow mainWindow = Ui.Start();
                MdiWindow screen = mainWindow.ActiveWindow;

                // Snapped to the grid (10 pixels) where dropped
                Control led = Screens.Drop(mainWindow, "rbbLed1", 23, 37);
                // (23, 37) goes to the nearest multiple of 10 on each axis, giving (20, 40).
                Assert.Equal(new Point(20, 40), led.Location);
                Control tank = Screens.Drop(mainWindow, "rbbTank1", 150, 100);
                Control meter = Screens.Drop(mainWindow, "rbbMeter1", 300, 200);
                Screens.Select(screen, new Rectangle(0, 0, 700, 500));
                // The lefts and tops end at the LED's 20 and 40. The rights end at the meter's
                // right with the meter still at left 20, and the bottoms end at the tank's bottom.
                // The centres and middles match the tank's, and the tank is set here as the last
                // component with focus.
                MdiWindow.LastComponentWithFocus = (IComponent)tank;
                screen.AlignLefts();
                Assert.True(new[] { led, tank, meter }.All(component => component.Left == 20));
                screen.AlignRights();
                Assert.True(new[] { led, tank, meter }.All(component => component.Right == meter.Right) && meter.Left == 20);
                screen.AlignTops();
                Assert.True(new[] { led, tank, meter }.All(component => component.Top == 40));
                screen.AlignBottoms();
                Assert.True(new[] { led, tank, meter }.All(component => component.Bottom == tank.Bottom));
                screen.AlignCenters();
                Assert.True(new[] { led, meter }.All(component => component.Left + component.Width / 2 == tank.Left + tank.Width / 2));
                screen.AlignMiddles();
                Assert.True(new[] { led, meter }.All(component => component.Top + component.Height / 2 == tank.Top + tank.Height / 2));
                led.Location = new Point(33, 47);
                screen.AlignToGrid();
                // Grid alignment rounds each coordinate to 10: (33, 47) becomes (30, 50).
                Assert.Equal(new Point(30, 50), led.Location);

                // A data screen cannot take a name that its sibling has
                Node project = Screens.ExplorerNode(mainWindow, "New Project (0)");
                Screens.ExplorerCommand(mainWindow, project, "tsmnuAddDataScreen_Click");
                Node second = Screens.ExplorerNode(mainWindow, "New Project (0)\\Data Screen (1)");
                Screens.RenameExplorerNode(mainWindow, second, "Data Screen (0)");
                // The clash is refused with a message, and both the node and its window keep the
                // old name.
                Assert.Contains(Ui.Messages, message => message.Contains("Cannot rename Data Screen (1)"));
                Assert.Equal("Data Screen (1)", second.Text);
                Assert.Equal("Data Screen (1)", mainWindow.ActiveWindow.Text);

                // An instrument shows one symbol, a chart several
                mainWindow.SwitchToUserWindow((string)Screens.ExplorerNode(mainWindow, "New Project (0)\\Data Screen (0)").Key);
                string file = Screens.DataFile("target32le.elf");
                Screens.OpenSymbolFile(mainWindow, file);
                Screens.Click(tank);
                Screens.CheckSymbol(mainWindow, file, "Speed", true);
                Screens.CheckSymbol(mainWindow, file, "Level", true);
                // The second symbol checked on the tank is refused with a message, so only the
                // first, Speed, stays bound.
                Assert.Contains(Ui.Messages, message => message.Contains("shows one symbol only"));
                Assert.Equal(new[] { "Speed" }, ((IComponent)tank).Data.InternalData.Symbols.Select(symbol => symbol.Name));
                // The bar chart is selected by its drop and takes both symbols in the order they
                // were checked.
                Control chart = Screens.Drop(mainWindow, "rbbBarChart", 400, 300);
                Screens.CheckSymbol(mainWindow, file, "Speed", true);
                Screens.CheckSymbol(mainWindow, file, "Level", true);
                Assert.Equal(new[] { "Speed", "Level" }, ((IComponent)chart).Data.InternalData.Symbols.Select(symbol => symbol.Name));
            });
        }
    }
}
