using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Caltalix.Windows.UCProbe.SharedData;
using Caltalix.Windows.UI;
using Caltalix.Windows.UI.Support;
using Crownwood.DotNetMagic.Controls;

namespace Caltalix.Tests
{
    // What a user does on data screens, the Symbol Browser and the Workspace Explorer
    public static class Screens
    {
        public static string DataFile(string name)
        {
            // The test files are copied into Data next to the test assembly.
            return Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Data", name);
        }

        // Drops the ribbon button's item at that point of the active data screen, as its drag hands it over
        public static Control Drop(MainWindow mainWindow, string ribbonButton, int x, int y)
        {
            // The ribbon button's Tag is what its drag carries.
            object item = Ui.Field<Divelements.SandRibbon.Button>(mainWindow, ribbonButton).Tag;
            MdiWindow screen = mainWindow.ActiveWindow;
            // Drag events carry screen coordinates, not the screen's own.
            Point point = screen.PointToScreen(new Point(x, y));
            Ui.Call(screen, "MdiWindow_DragDrop", screen, new DragEventArgs(new DataObject(item), 0, point.X, point.Y, DragDropEffects.Copy, DragDropEffects.Copy));
            // The dropped component is taken to be the screen's last child control.
            return screen.Controls[screen.Controls.Count - 1];
        }

        // Presses the left button on the component, moves the mouse by (dx, dy) and releases it
        public static void Drag(Control component, int dx, int dy)
        {
            Drag(component, dx, dy, false);
        }

        public static void Drag(Control component, int dx, int dy, bool copy)
        {
            // (Control and a press where the last drag ended is no copy: press elsewhere for a copy)
            Point start = copy ? new Point(component.Width / 2, component.Height / 2) : new Point(component.Width / 3, component.Height / 3);
            Cursor.Position = component.PointToScreen(start);
            // The cursor and the event carry the same position, in screen and client coordinates.
            Ui.Call(component, "OnMouseDown", new MouseEventArgs(MouseButtons.Left, 1, start.X, start.Y, 0));
            // The component must sit directly on a data screen.
            MdiWindow screen = (MdiWindow)component.Parent;
            if (copy)
            {
                // Control held down while pressing
                typeof(MdiWindow).GetField("copy", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(screen, true);
            }
            Cursor.Position = new Point(Cursor.Position.X + dx, Cursor.Position.Y + dy);
            Ui.Call(component, "OnMouseUp", new MouseEventArgs(MouseButtons.Left, 1, start.X + dx, start.Y + dy, 0));
            // Lets what the release started run before the caller looks.
            Ui.Pump(50);
        }

        public static void Click(Control component)
        {
            // A drag of zero, pressed a third of the way in.
            Drag(component, 0, 0);
        }

        // Draws a selection rectangle on the data screen
        public static void Select(MdiWindow screen, Rectangle area)
        {
            Ui.Call(screen, "MdiWindow_MouseDown", screen, new MouseEventArgs(MouseButtons.Left, 1, area.Left, area.Top, 0));
            // No clicks on the move: the button is held while the rectangle grows.
            Ui.Call(screen, "MdiWindow_MouseMove", screen, new MouseEventArgs(MouseButtons.Left, 0, area.Right, area.Bottom, 0));
            Ui.Call(screen, "MdiWindow_MouseUp", screen, new MouseEventArgs(MouseButtons.Left, 1, area.Right, area.Bottom, 0));
        }

        public static List<IComponent> Components(MdiWindow screen)
        {
            return screen.Controls.OfType<IComponent>().ToList();
        }

        // Opens a symbol file in the Symbol Browser
        public static void OpenSymbolFile(MainWindow mainWindow, string filepath)
        {
            Ui.Call(mainWindow.SymbolBrowserRef, "LoadSymbolFile", filepath);
        }

        public static TreeView SymbolTree(MainWindow mainWindow)
        {
            return Ui.Field<TreeView>(mainWindow.SymbolBrowserRef, "symbolTree");
        }

        // Checks or unchecks the symbol in the Symbol Browser
        public static void CheckSymbol(MainWindow mainWindow, string filepath, string name, bool check)
        {
            // The key joins file and name; the search covers all levels, and a missing symbol
            // throws.
            SymbolTree(mainWindow).Nodes.Find(BrowserSymbol.GetKey(filepath, name), true)[0].Checked = check;
        }

        public static TreeControl ExplorerTree(MainWindow mainWindow)
        {
            return Ui.Field<TreeControl>(mainWindow.WorkspaceExplorerRef, "projects");
        }

        public static Node ExplorerNode(MainWindow mainWindow, string path)
        {
            NodeCollection nodes = ExplorerTree(mainWindow).Nodes;
            Node found = null;
            // One level per part: "New Project (0)\Data Screen (0)" is a screen under its project.
            // A part that matches no node throws.
            foreach (string text in path.Split('\\'))
            {
                found = nodes.Cast<Node>().First(node => node.Text == text);
                nodes = found.Nodes;
            }
            return found;
        }

        // Right click on an explorer node and choose the menu item handled by that handler
        public static void ExplorerCommand(MainWindow mainWindow, Node node, string handler)
        {
            ExplorerTree(mainWindow).SelectedNode = node;
            // The menu handlers act on the selected node, so the sender is left null.
            Ui.Call(mainWindow.WorkspaceExplorerRef, handler, null, EventArgs.Empty);
            Ui.Pump(50);
        }

        public static void RenameExplorerNode(MainWindow mainWindow, Node node, string name)
        {
            TreeControl tree = ExplorerTree(mainWindow);
            tree.SelectedNode = node;
            Crownwood.DotNetMagic.Controls.LabelEditEventArgs edit = new Crownwood.DotNetMagic.Controls.LabelEditEventArgs(node, name);
            Ui.Call(mainWindow.WorkspaceExplorerRef, "projects_AfterLabelEdit", tree, edit);
            // The tree shows the label the handler left in the event, as the edit would.
            node.Text = edit.Label;
        }
    }
}
