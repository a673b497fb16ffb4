// Stand-in for Divelements.SandRibbon (Divelements' Office 2007 style ribbon, application menu,
// quick access toolbar and status bar). Called members only, drawn plainly on System.Windows.Forms.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

namespace Divelements.SandRibbon
{
    /// <summary>
    /// Draws a ribbon, its tabs, quick access toolbar, application menu and status bar with plain
    /// Windows Forms painting, laying widgets out afresh on each paint. Arrange sizes each widget
    /// and records its host control and bounds: a leaf takes its image plus 6 pixels, or its
    /// measured text; a parent places its visible children in a row or column 2 pixels apart.
    /// HitTest and Draw then walk the same tree using those bounds, and setting a widget's text,
    /// image, flags or progress asks that recorded host to repaint. RibbonTab and the ribbon's
    /// toolbar activate an item when the press and the release land on the same leaf. LayoutTabs
    /// falls back to the first visible tab when the selection is gone, and shows the selected tab
    /// only while the ribbon is not minimized. RibbonManager saves the selected tab's name and the
    /// minimized flag as "name;flag" and restores them with SetState.
    /// </summary>
    public enum LayoutDirection { Horizontal, Vertical }

    public enum PopupAnimation { System }

    public class WidgetCollection : List<WidgetBase> { }

    public class WidgetBase : Component
    {
        private string text;
        private Image image;
        private bool visible = true;
        private bool enabled = true;
        private bool isChecked;
        private readonly WidgetCollection items = new WidgetCollection();

        internal Control Host;
        internal Rectangle Bounds { get; set; }

        public event EventHandler Activate;

        public object Tag { get; set; }
        public bool BeginGroup { get; set; }
        public string Text { get { return text; } set { text = value; Changed(); } }
        public Image Image { get { return image; } set { image = value; Changed(); } }
        public bool Visible { get { return visible; } set { visible = value; Changed(); } }
        public bool Enabled { get { return enabled; } set { enabled = value; Changed(); } }
        public bool Checked { get { return isChecked; } set { isChecked = value; Changed(); } }
        public WidgetCollection Items { get { return items; } }

        internal void Changed()
        {
            Control host = Host;
            if (host != null && host.IsHandleCreated && !host.IsDisposed)
            {
                host.Invalidate();
            }
        }

        internal void OnActivate()
        {
            if (enabled && Activate != null)
            {
                Activate(this, EventArgs.Empty);
            }
        }

        // Lays the item (and its children) out from 'origin'; returns its size.
        internal Size Arrange(Control host, Point origin, LayoutDirection direction)
        {
            Host = host;
            Size size;
            if (items.Count == 0)
            {
                size = image != null ? new Size(image.Width + 6, image.Height + 6) : new Size(TextRenderer.MeasureText(text ?? "", SystemFonts.MenuFont).Width + 8, 22);
            }
            else
            {
                int x = origin.X, y = origin.Y, width = 0, height = 0;
                LayoutDirection childDirection = this is ButtonGroup ? LayoutDirection.Horizontal : direction;
                foreach (WidgetBase item in items)
                {
                    if (!item.Visible)
                    {
                        item.Bounds = Rectangle.Empty;
                        continue;
                    }
                    Size itemSize = item.Arrange(host, new Point(x, y), LayoutDirection.Horizontal);
                    if (childDirection == LayoutDirection.Horizontal)
                    {
                        x += itemSize.Width + 2;
                        width = x - origin.X;
                        height = Math.Max(height, itemSize.Height);
                    }
                    else
                    {
                        y += itemSize.Height + 2;
                        height = y - origin.Y;
                        width = Math.Max(width, itemSize.Width);
                    }
                }
                size = new Size(width, height);
            }
            Bounds = new Rectangle(origin, size);
            return size;
        }

        internal WidgetBase HitTest(Point point)
        {
            if (!visible || !Bounds.Contains(point))
            {
                return null;
            }
            foreach (WidgetBase item in items)
            {
                WidgetBase hit = item.HitTest(point);
                if (hit != null)
                {
                    return hit;
                }
            }
            return items.Count == 0 ? this : null;
        }

        internal void Draw(Graphics graphics, bool enabledHost)
        {
            if (!visible)
            {
                return;
            }
            if (items.Count > 0)
            {
                foreach (WidgetBase item in items)
                {
                    item.Draw(graphics, enabledHost);
                }
                return;
            }
            if (isChecked)
            {
                graphics.FillRectangle(Brushes.LightSteelBlue, Bounds);
            }
            graphics.DrawRectangle(isChecked ? Pens.SteelBlue : SystemPens.ControlLight, Bounds.X, Bounds.Y, Bounds.Width - 1, Bounds.Height - 1);
            if (image != null)
            {
                if (enabled && enabledHost)
                {
                    graphics.DrawImage(image, Bounds.X + 3, Bounds.Y + 3, image.Width, image.Height);
                }
                else
                {
                    ControlPaint.DrawImageDisabled(graphics, image, Bounds.X + 3, Bounds.Y + 3, Color.Transparent);
                }
            }
            else
            {
                TextRenderer.DrawText(graphics, text ?? "", SystemFonts.MenuFont, Bounds, enabled && enabledHost ? SystemColors.ControlText : SystemColors.GrayText);
            }
        }
    }

    public class Button : WidgetBase { }

    public class ButtonGroup : WidgetBase { }

    public class MainMenuItem : WidgetBase { }

    public class QuickAccessToolBar : WidgetBase { }

    public class StatusBarStrip : WidgetBase { }

    public class RibbonChunk : WidgetBase
    {
        public LayoutDirection LayoutDirection { get; set; }
    }

    public class Label : WidgetBase
    {
        public int TextSpace { get; set; }
    }

    public class ProgressBar : WidgetBase
    {
        private int maximum = 100;
        private int value;

        public int Maximum { get { return maximum; } set { maximum = value; Changed(); } }
        public int Value { get { return value; } set { this.value = value; Changed(); } }
    }

    public class ApplicationMenu : WidgetBase
    {
        public event EventHandler ShowOptions;
        public event EventHandler Exit;

        public Image ExitButtonImage { get; set; }
        public Image OptionsButtonImage { get; set; }
        public PopupAnimation PopupAnimation { get; set; }

        // The menu shown by the application button: its items, then Options and Exit.
        internal ContextMenuStrip CreateMenu()
        {
            ContextMenuStrip menu = new ContextMenuStrip();
            foreach (WidgetBase item in Items)
            {
                if (!item.Visible)
                {
                    continue;
                }
                if (item.BeginGroup)
                {
                    menu.Items.Add(new ToolStripSeparator());
                }
                menu.Items.Add(CreateMenuItem(item));
            }
            menu.Items.Add(new ToolStripSeparator());
            menu.Items.Add("Options", OptionsButtonImage, delegate { if (ShowOptions != null) ShowOptions(this, EventArgs.Empty); });
            menu.Items.Add("Exit", ExitButtonImage, delegate { if (Exit != null) Exit(this, EventArgs.Empty); });
            return menu;
        }

        private static ToolStripMenuItem CreateMenuItem(WidgetBase item)
        {
            ToolStripMenuItem menuItem = new ToolStripMenuItem(item.Text, item.Image);
            menuItem.Enabled = item.Enabled;
            TD.SandBar.MenuButtonItem popupItem = item as TD.SandBar.MenuButtonItem;
            if (popupItem == null || !popupItem.IsPopup)
            {
                menuItem.Click += delegate { item.OnActivate(); };
                return menuItem;
            }
            menuItem.DropDownItems.Add(new ToolStripMenuItem());
            menuItem.DropDownOpening += delegate
            {
                popupItem.OnBeforePopup();
                menuItem.DropDownItems.Clear();
                foreach (WidgetBase child in popupItem.Items)
                {
                    menuItem.DropDownItems.Add(CreateMenuItem(child));
                }
            };
            return menuItem;
        }
    }

    public class RibbonManager : Component
    {
        internal Ribbon Ribbon;

        public RibbonManager(IContainer container)
        {
            if (container != null)
            {
                container.Add(this);
            }
            Renderer = new Rendering.RibbonRenderer();
        }

        public Form OwnerForm { get; set; }
        public Rendering.RibbonRenderer Renderer { get; set; }

        // The ribbon's state: its selected tab and whether it is minimized.
        public string GetState()
        {
            if (Ribbon == null || Ribbon.SelectedTab == null)
            {
                return string.Empty;
            }
            return Ribbon.SelectedTab.Name + ";" + Ribbon.Minimized;
        }

        public void SetState(string state)
        {
            if (Ribbon == null || string.IsNullOrEmpty(state))
            {
                return;
            }
            string[] parts = state.Split(';');
            foreach (Control control in Ribbon.Controls)
            {
                RibbonTab tab = control as RibbonTab;
                if (tab != null && tab.Name == parts[0] && tab.Visible)
                {
                    Ribbon.SelectedTab = tab;
                }
            }
            if (parts.Length > 1)
            {
                Ribbon.Minimized = bool.Parse(parts[1]);
            }
        }
    }

    public class RibbonTab : Control
    {
        private readonly WidgetCollection chunks = new WidgetCollection();
        private bool shown = true;
        private WidgetBase pressedItem;

        public RibbonTab()
        {
            DoubleBuffered = true;
            BackColor = Color.FromArgb(223, 233, 245);
        }

        public WidgetCollection Chunks { get { return chunks; } }
        public RibbonManager Manager { get; set; }

        // Whether the tab is offered on the ribbon (hidden tabs are not shown).
        public new bool Visible
        {
            get { return shown; }
            set
            {
                shown = value;
                Ribbon ribbon = Parent as Ribbon;
                if (ribbon != null)
                {
                    ribbon.LayoutTabs();
                }
            }
        }

        public WidgetBase GetItemAt(Point point)
        {
            ArrangeChunks();
            foreach (WidgetBase chunk in chunks)
            {
                WidgetBase hit = chunk.HitTest(point);
                if (hit != null)
                {
                    return hit;
                }
            }
            return null;
        }

        private void ArrangeChunks()
        {
            int x = 4;
            foreach (WidgetBase chunk in chunks)
            {
                if (chunk.Visible)
                {
                    Size size = chunk.Arrange(this, new Point(x, 4), ((RibbonChunk)chunk).LayoutDirection);
                    x += Math.Max(size.Width, TextRenderer.MeasureText(chunk.Text ?? "", Font).Width) + 12;
                }
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            ArrangeChunks();
            foreach (WidgetBase chunk in chunks)
            {
                if (!chunk.Visible)
                {
                    continue;
                }
                int width = Math.Max(chunk.Bounds.Width, TextRenderer.MeasureText(chunk.Text ?? "", Font).Width) + 8;
                Rectangle frame = new Rectangle(chunk.Bounds.X - 3, 1, width, Height - 3);
                e.Graphics.DrawRectangle(SystemPens.ControlDark, frame);
                TextRenderer.DrawText(e.Graphics, chunk.Text ?? "", Font, new Rectangle(frame.X, frame.Bottom - 16, frame.Width, 15), SystemColors.ControlText);
                chunk.Draw(e.Graphics, Enabled);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            pressedItem = e.Button == MouseButtons.Left && Enabled ? GetItemAt(e.Location) : null;
            base.OnMouseDown(e);
            // A drag started by a MouseDown handler ends with the button released: that press was a click.
            if (pressedItem != null && Control.MouseButtons == MouseButtons.None)
            {
                OnMouseUp(e);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            WidgetBase item = pressedItem;
            pressedItem = null;
            if (item != null && item == GetItemAt(e.Location))
            {
                item.OnActivate();
            }
        }
    }

    public class Ribbon : Control
    {
        private const int TabRowTop = 26;
        private const int TabRowHeight = 22;
        private const int PageTop = 50;
        private const int ExpandedHeight = 143;

        private RibbonTab selectedTab;
        private bool minimized;
        private RibbonManager manager;
        private QuickAccessToolBar toolBar;
        private WidgetBase pressedItem;
        private readonly Rectangle applicationButton = new Rectangle(2, 2, 22, 22);

        public Ribbon()
        {
            Dock = DockStyle.Top;
            Height = ExpandedHeight;
            DoubleBuffered = true;
            BackColor = Color.FromArgb(191, 219, 255);
        }

        public Image ApplicationImage { get; set; }
        public ApplicationMenu ApplicationMenu { get; set; }

        public QuickAccessToolBar ToolBar
        {
            get { return toolBar; }
            set { toolBar = value; Invalidate(); }
        }

        public RibbonManager Manager
        {
            get { return manager; }
            set { manager = value; manager.Ribbon = this; }
        }

        public bool Minimized
        {
            get { return minimized; }
            set
            {
                minimized = value;
                Height = minimized ? PageTop : ExpandedHeight;
                LayoutTabs();
            }
        }

        public RibbonTab SelectedTab
        {
            get { return selectedTab; }
            set { selectedTab = value; LayoutTabs(); }
        }

        internal void LayoutTabs()
        {
            if (selectedTab != null && (!selectedTab.Visible || selectedTab.Parent != this))
            {
                selectedTab = null;
            }
            foreach (Control control in Controls)
            {
                RibbonTab tab = control as RibbonTab;
                if (tab != null)
                {
                    if (selectedTab == null && tab.Visible)
                    {
                        selectedTab = tab;
                    }
                    tab.SetBounds(1, PageTop, Width - 2, ExpandedHeight - PageTop - 3);
                }
            }
            foreach (Control control in Controls)
            {
                ((Control)control).Visible = control == selectedTab && !minimized;
            }
            Invalidate();
        }

        private List<KeyValuePair<Rectangle, RibbonTab>> GetTabHeaders()
        {
            List<KeyValuePair<Rectangle, RibbonTab>> headers = new List<KeyValuePair<Rectangle, RibbonTab>>();
            int x = 4;
            foreach (Control control in Controls)
            {
                RibbonTab tab = control as RibbonTab;
                if (tab != null && tab.Visible)
                {
                    int width = TextRenderer.MeasureText(tab.Text ?? "", Font).Width + 16;
                    headers.Add(new KeyValuePair<Rectangle, RibbonTab>(new Rectangle(x, TabRowTop, width, TabRowHeight), tab));
                    x += width + 2;
                }
            }
            return headers;
        }

        protected override void OnControlAdded(ControlEventArgs e)
        {
            base.OnControlAdded(e);
            LayoutTabs();
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            LayoutTabs();
        }

        protected override void OnParentChanged(EventArgs e)
        {
            base.OnParentChanged(e);
            Form form = Parent as Form;
            if (form != null)
            {
                // F1 anywhere in the window asks the ribbon for help.
                form.KeyPreview = true;
                form.KeyDown += delegate(object sender, KeyEventArgs args)
                {
                    if (args.KeyCode == Keys.F1)
                    {
                        args.Handled = true;
                        OnHelpRequested(new HelpEventArgs(Cursor.Position));
                    }
                };
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (ApplicationImage != null)
            {
                e.Graphics.DrawImage(ApplicationImage, applicationButton);
            }
            e.Graphics.DrawRectangle(SystemPens.ControlDark, applicationButton);
            if (toolBar != null)
            {
                toolBar.Arrange(this, new Point(applicationButton.Right + 8, 0), LayoutDirection.Horizontal);
                toolBar.Draw(e.Graphics, Enabled);
            }
            foreach (KeyValuePair<Rectangle, RibbonTab> header in GetTabHeaders())
            {
                if (header.Value == selectedTab)
                {
                    e.Graphics.FillRectangle(Brushes.White, header.Key);
                }
                e.Graphics.DrawRectangle(SystemPens.ControlDark, header.Key);
                TextRenderer.DrawText(e.Graphics, header.Value.Text, Font, header.Key, header.Value.Enabled ? SystemColors.ControlText : SystemColors.GrayText);
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            pressedItem = null;
            if (applicationButton.Contains(e.Location) && ApplicationMenu != null)
            {
                ApplicationMenu.CreateMenu().Show(this, new Point(applicationButton.Left, applicationButton.Bottom));
                return;
            }
            if (toolBar != null)
            {
                pressedItem = toolBar.HitTest(e.Location);
            }
            foreach (KeyValuePair<Rectangle, RibbonTab> header in GetTabHeaders())
            {
                if (header.Key.Contains(e.Location))
                {
                    SelectedTab = header.Value;
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (pressedItem != null && toolBar != null && pressedItem == toolBar.HitTest(e.Location))
            {
                pressedItem.OnActivate();
            }
            pressedItem = null;
        }
    }

    public class StatusBar : Control
    {
        private StatusBarStrip mainStrip;

        public StatusBar()
        {
            Dock = DockStyle.Bottom;
            Height = 22;
            DoubleBuffered = true;
        }

        public RibbonManager Manager { get; set; }
        public StatusBarStrip ExtendedStrip { get; set; }

        public StatusBarStrip MainStrip
        {
            get { return mainStrip; }
            set { mainStrip = value; Invalidate(); }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (mainStrip == null)
            {
                return;
            }
            int x = 2;
            foreach (WidgetBase item in mainStrip.Items)
            {
                item.Host = this;
                if (!item.Visible)
                {
                    continue;
                }
                ProgressBar progress = item as ProgressBar;
                if (progress != null)
                {
                    Rectangle bar = new Rectangle(x, 4, 100, Height - 8);
                    e.Graphics.DrawRectangle(SystemPens.ControlDark, bar);
                    int filled = progress.Maximum > 0 ? (bar.Width - 1) * Math.Min(progress.Value, progress.Maximum) / progress.Maximum : 0;
                    e.Graphics.FillRectangle(Brushes.SteelBlue, bar.X + 1, bar.Y + 1, filled, bar.Height - 1);
                    x = bar.Right + 6;
                    continue;
                }
                int start = x;
                if (item.Image != null)
                {
                    e.Graphics.DrawImage(item.Image, x, (Height - 16) / 2, 16, 16);
                    x += 18;
                }
                int textWidth = TextRenderer.MeasureText(item.Text ?? "", Font).Width;
                TextRenderer.DrawText(e.Graphics, item.Text ?? "", Font, new Point(x, (Height - Font.Height) / 2), SystemColors.ControlText);
                Label label = item as Label;
                x = Math.Max(x + textWidth, start + (label != null ? label.TextSpace : 0)) + 6;
                e.Graphics.DrawLine(SystemPens.ControlDark, x - 3, 3, x - 3, Height - 3);
            }
        }
    }
}

namespace Divelements.SandRibbon.Rendering
{
    public enum Office2007ColorScheme { Blue }

    public class RibbonColorTable
    {
        // In the blue scheme, the one the program sets
        public Color ButtonGroupBackground
        {
            get { return Color.FromArgb(218, 231, 245); }
        }
    }

    public class RibbonRenderer
    {
        private readonly RibbonColorTable colorTable = new RibbonColorTable();

        public Office2007ColorScheme ColorScheme { get; set; }

        public RibbonColorTable ColorTable { get { return colorTable; } }
    }
}
