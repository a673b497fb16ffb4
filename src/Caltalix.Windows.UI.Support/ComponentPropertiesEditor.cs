/*
 * A dockable Properties window built around a PropertyGrid for the component that has the focus.
 * LoadProperty does not give the grid the component itself but a ComponentSettings wrapper, so the
 * grid shows only Caption and Symbols, plus Minimum and Maximum when the component implements
 * IScale. Edits made in the grid go straight through the wrapper's setters to the component.
 * DeletePropertyEditor clears the grid only when the deleted component is the one shown.
 * LoadPropertyEditor restores the window's Guid from a saved layout before attaching it to the
 * dock manager.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Windows.Forms;
using TD.SandDock;

namespace Caltalix.Windows.UI.Support
{
    /// <summary>
    /// The docked Properties window: the settings of the component that has the focus.
    /// </summary>
    public class ComponentPropertiesEditor : UserDockableWindow
    {
        private const string WindowTitle = "Properties";

        private IComponent selectedComponent;
        private ResourceManager localRes;
        private Workspace dataWorkspace;

        private System.Windows.Forms.PropertyGrid propertyGrid;

        public ComponentPropertiesEditor()
        {
            InitializeComponent();
            AllowClose = false;
        }

        public ResourceManager LocalRes
        {
            get { return localRes; }
            set { localRes = value; }
        }

        public Workspace DataWorkspace
        {
            get { return dataWorkspace; }
            set { dataWorkspace = value; }
        }

        public IComponent SelectedComponent
        {
            get { return selectedComponent; }
        }

        public void LoadProperty(IComponent component)
        {
            selectedComponent = component;
            // A non-null component that is not a UCComponent makes the cast throw
            // InvalidCastException.
            propertyGrid.SelectedObject = component == null ? null : ComponentSettings.Create((UCComponent)component);
        }

        public void DeletePropertyEditor(IComponent component)
        {
            if (selectedComponent == component)
            {
                LoadProperty(null);
            }
        }

        // Editable in edit mode, read-only in run mode
        public void SetState(bool enabled)
        {
            propertyGrid.Enabled = enabled;
        }

        public void LoadPropertyEditor(SerializableLayout layout, SandDockManager manager)
        {
            if (layout.PropertyEditorGuid != null)
            {
                // A null saved Guid keeps the current one; a malformed string throws
                // FormatException.
                Guid = new Guid(layout.PropertyEditorGuid);
            }
            // Clears the grid before the window is attached to the manager, so no component from
            // an earlier layout stays shown.
            LoadProperty(null);
            Manager = manager;
        }

        private void InitializeComponent()
        {
            this.propertyGrid = new System.Windows.Forms.PropertyGrid();
            this.SuspendLayout();
            // 
            // propertyGrid
            // 
            this.propertyGrid.Dock = System.Windows.Forms.DockStyle.Fill;
            this.propertyGrid.ToolbarVisible = false;
            // 
            // ComponentPropertiesEditor
            // 
            this.Controls.Add(this.propertyGrid);
            this.Name = WindowTitle;
            this.Text = WindowTitle;
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// A component's own settings, as the Properties window shows and edits them.
    /// </summary>
    public class ComponentSettings
    {
        private const string CategoryName = "Component";

        private readonly UCComponent component;

        protected ComponentSettings(UCComponent component)
        {
            this.component = component;
        }

        /// <summary>
        /// Picks the wrapper by type, so the grid shows Minimum and Maximum only for scale
        /// components.
        /// </summary>
        public static ComponentSettings Create(UCComponent component)
        {
            return component is IScale ? new ScaleSettings(component) : new ComponentSettings(component);
        }

        [Category(CategoryName), Description("The text that the component shows.")]
        public string Caption
        {
            get { return component.Caption; }
            set { component.Caption = value; }
        }

        [Category(CategoryName), Description("The symbols that the component shows.")]
        public string Symbols
        {
            // There is no setter, so the grid shows the symbols read-only.
            get { return component.Symbols; }
        }

        private class ScaleSettings : ComponentSettings
        {
            private readonly IScale scale;

            /// <summary>
            /// Create builds this class only for IScale components, so the cast succeeds.
            /// </summary>
            public ScaleSettings(UCComponent component) : base(component)
            {
                scale = (IScale)component;
            }

            [Category(CategoryName), Description("The value at the start of the scale.")]
            public double Minimum
            {
                get { return scale.Minimum; }
                set { scale.Minimum = value; }
            }

            [Category(CategoryName), Description("The value at the end of the scale.")]
            public double Maximum
            {
                get { return scale.Maximum; }
                set { scale.Maximum = value; }
            }
        }
    }
}
