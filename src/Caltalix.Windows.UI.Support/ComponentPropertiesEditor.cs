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

        private readonly PropertyGrid propertyGrid = new PropertyGrid();

        public ComponentPropertiesEditor()
        {
            Name = WindowTitle;
            Text = WindowTitle;
            AllowClose = false;
            propertyGrid.Dock = DockStyle.Fill;
            propertyGrid.ToolbarVisible = false;
            propertyGrid.BrowsableAttributes = new AttributeCollection(new CategoryAttribute(UCComponent.PropertyCategory));
            Controls.Add(propertyGrid);
        }

        public ResourceManager LocalRes { get; set; }
        public Workspace DataWorkspace { get; set; }

        public object SelectedComponent
        {
            get { return propertyGrid.SelectedObject; }
        }

        public void LoadProperty(IComponent component)
        {
            propertyGrid.SelectedObject = component;
        }

        public void DeletePropertyEditor(IComponent component)
        {
            if (propertyGrid.SelectedObject == component)
            {
                propertyGrid.SelectedObject = null;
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
                Guid = new Guid(layout.PropertyEditorGuid);
            }
            propertyGrid.SelectedObject = null;
            Manager = manager;
        }
    }
}
