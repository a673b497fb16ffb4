// Stand-in for TD.SandDock (Divelements' docking windows): documents as tabs in the centre of the
// dock system container, docked windows in tabbed containers on the right. Called members only.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Xml;

namespace TD.SandDock
{
    public enum ContainerDockLocation { Right, Center }

    public enum WindowOpenMethod { OnScreen, OnScreenSelect, OnScreenActivate }

    public enum DockSituation { None, Docked, Document }

    // The default (0) hides the window and keeps it registered
    public enum DockControlCloseAction { RemoveControl = 1 }

    public class DockingRules
    {
        // Windows dock on the right or as documents in the centre whatever the rules say
        public DockingRules(bool allowDockSides, bool allowFloat, bool allowTab)
        {
        }
    }

    public delegate void DockControlClosingEventHandler(object sender, DockControlClosingEventArgs e);

    public class DockControlClosingEventArgs : CancelEventArgs
    {
    }

    public class DockControl : UserControl
    {
        private SandDockManager manager;
        private bool collapsed;
        internal DockContainer OwnerContainer;
        internal DockContainer LastContainer;

        public DockControl()
        {
            Guid = Guid.NewGuid();
            AllowClose = true;
        }

        public event DockControlClosingEventHandler Closing;

        public Guid Guid { get; set; }
        public bool AllowClose { get; set; }
        public bool ShowOptions { get; set; }
        public bool PersistState { get; set; }
        public DockingRules DockingRules { get; set; }
        public DockControlCloseAction CloseAction { get; set; }

        public SandDockManager Manager
        {
            get { return manager; }
            set
            {
                manager = value;
                if (manager != null)
                {
                    manager.Register(this);
                }
            }
        }

        public bool IsOpen { get { return OwnerContainer != null; } }

        public DockSituation DockSituation { get { return OwnerContainer == null ? DockSituation.None : OwnerContainer.Situation; } }

        public bool IsTabbedDocument { get { return DockSituation == DockSituation.Document; } }

        public bool Collapsed
        {
            get { return OwnerContainer != null ? OwnerContainer.Collapsed : collapsed; }
            set
            {
                collapsed = value;
                if (OwnerContainer != null)
                {
                    OwnerContainer.Collapsed = value;
                }
            }
        }

        public void OpenDocked(ContainerDockLocation location)
        {
            OpenDocked(location, WindowOpenMethod.OnScreenActivate);
        }

        public void OpenDocked(ContainerDockLocation location, WindowOpenMethod openMethod)
        {
            // This stub only decides whether the tab is selected and never gives it focus, so
            // OnScreenSelect and OnScreenActivate act the same, unlike SandDock, where only
            // OnScreenActivate also activates the window.
            manager.Open(this, location == ContainerDockLocation.Center ? manager.DocumentArea : manager.CreateDockedContainer(), openMethod != WindowOpenMethod.OnScreen);
        }

        public void OpenWith(DockControl dockControl)
        {
            manager.Open(this, dockControl.OwnerContainer ?? manager.CreateDockedContainer(), true);
        }

        public void Open()
        {
            DockContainer container = LastContainer != null && manager.IsAlive(LastContainer) ? LastContainer : null;
            manager.Open(this, container ?? (LastContainer != null && LastContainer.Situation == DockSituation.Document ? manager.DocumentArea : manager.CreateDockedContainer()), true);
        }

        public void Activate()
        {
            if (OwnerContainer == null)
            {
                Open();
            }
            else
            {
                OwnerContainer.Select(this);
            }
        }

        public void Close()
        {
            if (OwnerContainer != null)
            {
                DockControlClosingEventArgs closingEventArgs = new DockControlClosingEventArgs();
                if (Closing != null)
                {
                    Closing(this, closingEventArgs);
                }
                if (closingEventArgs.Cancel)
                {
                    return;
                }
                manager.Remove(this);
            }
            if (CloseAction == DockControlCloseAction.RemoveControl && manager != null)
            {
                manager.Unregister(this);
            }
        }

        protected override void OnTextChanged(EventArgs e)
        {
            base.OnTextChanged(e);
            if (OwnerContainer != null)
            {
                OwnerContainer.UpdateText(this);
            }
        }
    }

    public class UserDockableWindow : DockControl { }

    public class DockControlCollection
    {
        private readonly SandDockManager manager;

        internal DockControlCollection(SandDockManager manager)
        {
            this.manager = manager;
        }

        public void Add(DockControl dockControl)
        {
            manager.Open(dockControl, manager.DocumentArea, true);
        }
    }

    public class ControlLayoutSystem
    {
        internal ControlLayoutSystem(SandDockManager manager)
        {
            Controls = new DockControlCollection(manager);
        }

        public DockControlCollection Controls { get; private set; }
    }

    public class DocumentContainer
    {
        internal DocumentContainer(SandDockManager manager)
        {
            LayoutSystem = new ControlLayoutSystem(manager);
        }

        public ControlLayoutSystem LayoutSystem { get; private set; }
    }

    // A group of dock controls shown as tabs: the documents in the centre, or one container on the right.
    internal class DockContainer
    {
        private bool collapsed;

        public DockContainer(DockSituation situation)
        {
            Situation = situation;
            Tabs = new TabControl();
            Tabs.Dock = situation == DockSituation.Document ? DockStyle.Fill : DockStyle.None;
        }

        public DockSituation Situation { get; private set; }
        public TabControl Tabs { get; private set; }

        /// <summary>
        /// Collapsing hides the whole tab group and leaves no strip to bring it back, unlike
        /// SandDock, where a collapsed container stays as auto-hide tabs along the edge of the
        /// window.
        /// </summary>
        public bool Collapsed
        {
            get { return collapsed; }
            set
            {
                collapsed = value;
                Tabs.Visible = !value;
                if (Tabs.Parent != null)
                {
                    Tabs.Parent.PerformLayout();
                }
            }
        }

        public DockControl Selected
        {
            get { return Tabs.SelectedTab == null ? null : (DockControl)Tabs.SelectedTab.Tag; }
        }

        public void Add(DockControl dockControl, bool select)
        {
            TabPage page = new TabPage(dockControl.Text);
            page.Tag = dockControl;
            dockControl.Dock = DockStyle.Fill;
            page.Controls.Add(dockControl);
            Tabs.TabPages.Add(page);
            dockControl.OwnerContainer = dockControl.LastContainer = this;
            dockControl.Visible = true;
            if (select)
            {
                Tabs.SelectedTab = page;
            }
        }

        public void Remove(DockControl dockControl)
        {
            TabPage page = FindPage(dockControl);
            dockControl.OwnerContainer = null;
            if (page != null)
            {
                page.Controls.Remove(dockControl);
                Tabs.TabPages.Remove(page);
                page.Dispose();
            }
        }

        public void Select(DockControl dockControl)
        {
            TabPage page = FindPage(dockControl);
            if (page != null)
            {
                Tabs.SelectedTab = page;
                dockControl.Focus();
            }
        }

        public void UpdateText(DockControl dockControl)
        {
            TabPage page = FindPage(dockControl);
            if (page != null)
            {
                page.Text = dockControl.Text;
            }
        }

        private TabPage FindPage(DockControl dockControl)
        {
            foreach (TabPage page in Tabs.TabPages)
            {
                if (page.Tag == dockControl)
                {
                    return page;
                }
            }
            return null;
        }
    }

    public class SandDockManager : Component
    {
        private const int DockedWidth = 260;

        private readonly List<DockControl> dockControls = new List<DockControl>();
        private readonly List<DockContainer> dockedContainers = new List<DockContainer>();
        private readonly Panel rightPanel = new Panel();
        private readonly Splitter splitter = new Splitter();
        private Control dockSystemContainer;
        private DockControl lastActiveDocument;
        internal readonly DockContainer DocumentArea = new DockContainer(DockSituation.Document);

        public SandDockManager()
        {
            rightPanel.Dock = DockStyle.Right;
            rightPanel.Width = DockedWidth;
            rightPanel.Layout += delegate { ArrangeDockedContainers(); };
            splitter.Dock = DockStyle.Right;
            DocumentArea.Tabs.SelectedIndexChanged += delegate { CheckActiveTabbedDocument(); };
            DocumentArea.Tabs.MouseUp += DocumentTabs_MouseUp;
        }

        public event EventHandler ActiveTabbedDocumentChanged;

        public Form OwnerForm { get; set; }
        /// <summary>
        /// This stub stores the renderer and never reads it, so docked windows keep the plain
        /// TabControl look, unlike SandDock, whose renderer draws the dock windows and their tabs.
        /// </summary>
        public object Renderer { get; set; }
        public bool SerializeTabbedDocuments { get; set; }

        public Control DockSystemContainer
        {
            get { return dockSystemContainer; }
            set
            {
                dockSystemContainer = value;
                dockSystemContainer.Controls.Add(DocumentArea.Tabs);
                dockSystemContainer.Controls.Add(splitter);
                dockSystemContainer.Controls.Add(rightPanel);
            }
        }

        public DockControl ActiveTabbedDocument { get { return DocumentArea.Selected; } }

        public DocumentContainer[] Documents
        {
            get { return DocumentArea.Tabs.TabCount == 0 ? new DocumentContainer[0] : new DocumentContainer[] { new DocumentContainer(this) }; }
        }

        public DockControl[] GetDockControls()
        {
            return dockControls.ToArray();
        }

        public DockControl[] GetDockControls(DockSituation situation)
        {
            return dockControls.FindAll(delegate(DockControl control) { return control.DockSituation == situation; }).ToArray();
        }

        public DockControl FindControl(Guid guid)
        {
            return dockControls.Find(delegate(DockControl control) { return control.Guid == guid; });
        }

        // The layout: which windows are open, where, and which are selected.
        public string GetLayout()
        {
            XmlDocument document = new XmlDocument();
            XmlElement root = document.CreateElement("Layout");
            document.AppendChild(root);
            foreach (DockControl control in dockControls)
            {
                if (control.IsOpen)
                {
                    XmlElement window = document.CreateElement("Window");
                    window.SetAttribute("Guid", control.Guid.ToString());
                    window.SetAttribute("Container", control.IsTabbedDocument ? "-1" : dockedContainers.IndexOf(control.OwnerContainer).ToString());
                    window.SetAttribute("Selected", (control.OwnerContainer.Selected == control).ToString());
                    window.SetAttribute("Collapsed", control.Collapsed.ToString());
                    root.AppendChild(window);
                }
            }
            return document.OuterXml;
        }

        public void SetLayout(string layout)
        {
            XmlDocument document = new XmlDocument();
            document.LoadXml(layout);
            foreach (DockControl control in dockControls.ToArray())
            {
                if (control.IsOpen)
                {
                    Remove(control);
                }
            }
            Dictionary<string, DockContainer> containers = new Dictionary<string, DockContainer>();
            List<DockControl> selected = new List<DockControl>();
            foreach (XmlElement window in document.DocumentElement.ChildNodes)
            {
                DockControl control = FindControl(new Guid(window.GetAttribute("Guid")));
                if (control == null)
                {
                    continue;
                }
                string key = window.GetAttribute("Container");
                DockContainer container;
                if (!containers.TryGetValue(key, out container))
                {
                    container = key == "-1" ? DocumentArea : CreateDockedContainer();
                    containers[key] = container;
                }
                Open(control, container, false);
                container.Collapsed = bool.Parse(window.GetAttribute("Collapsed"));
                if (bool.Parse(window.GetAttribute("Selected")))
                {
                    selected.Add(control);
                }
            }
            foreach (DockControl control in selected)
            {
                control.OwnerContainer.Select(control);
            }
            CheckActiveTabbedDocument();
        }

        internal void Register(DockControl control)
        {
            if (!dockControls.Contains(control))
            {
                dockControls.Add(control);
            }
        }

        internal void Unregister(DockControl control)
        {
            dockControls.Remove(control);
        }

        internal bool IsAlive(DockContainer container)
        {
            return container == DocumentArea || dockedContainers.Contains(container);
        }

        internal DockContainer CreateDockedContainer()
        {
            DockContainer container = new DockContainer(DockSituation.Docked);
            dockedContainers.Add(container);
            rightPanel.Controls.Add(container.Tabs);
            ArrangeDockedContainers();
            return container;
        }

        internal void Open(DockControl control, DockContainer container, bool select)
        {
            Register(control);
            if (control.OwnerContainer != null)
            {
                Remove(control);
            }
            container.Add(control, select || container.Tabs.TabCount == 0);
            ArrangeDockedContainers();
            CheckActiveTabbedDocument();
        }

        internal void Remove(DockControl control)
        {
            DockContainer container = control.OwnerContainer;
            container.Remove(control);
            if (container != DocumentArea && container.Tabs.TabCount == 0)
            {
                dockedContainers.Remove(container);
                rightPanel.Controls.Remove(container.Tabs);
            }
            ArrangeDockedContainers();
            CheckActiveTabbedDocument();
        }

        private void ArrangeDockedContainers()
        {
            List<DockContainer> shown = dockedContainers.FindAll(delegate(DockContainer container) { return !container.Collapsed; });
            rightPanel.Visible = splitter.Visible = shown.Count > 0;
            int top = 0;
            for (int ii = 0; ii < shown.Count; ii++)
            {
                int height = (rightPanel.ClientSize.Height - top) / (shown.Count - ii);
                shown[ii].Tabs.SetBounds(0, top, rightPanel.ClientSize.Width, height);
                top += height;
            }
        }

        private void CheckActiveTabbedDocument()
        {
            DockControl active = DocumentArea.Selected;
            if (active != lastActiveDocument)
            {
                lastActiveDocument = active;
                if (ActiveTabbedDocumentChanged != null)
                {
                    ActiveTabbedDocumentChanged(this, EventArgs.Empty);
                }
            }
        }

        // A right click on a document's tab offers to close it, when the document allows it.
        private void DocumentTabs_MouseUp(object sender, MouseEventArgs e)
        {
            TabControl tabs = DocumentArea.Tabs;
            for (int ii = 0; e.Button == MouseButtons.Right && ii < tabs.TabCount; ii++)
            {
                DockControl control = (DockControl)tabs.TabPages[ii].Tag;
                if (tabs.GetTabRect(ii).Contains(e.Location) && control.AllowClose)
                {
                    ContextMenuStrip menu = new ContextMenuStrip();
                    menu.Items.Add("Close", null, delegate { control.Close(); });
                    menu.Show(tabs, e.Location);
                }
            }
        }
    }
}

namespace TD.SandDock.Rendering
{
    /// <summary>
    /// This class is empty here and draws nothing, unlike SandDock's Office 2007 renderer.
    /// </summary>
    public class Office2007Renderer { }
}
