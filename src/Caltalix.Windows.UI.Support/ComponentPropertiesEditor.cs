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
        private IComponent selectedComponent;

        public ComponentPropertiesEditor()
        {
            Name = WindowTitle;
            Text = WindowTitle;
            AllowClose = false;
            propertyGrid.Dock = DockStyle.Fill;
            propertyGrid.ToolbarVisible = false;
            Controls.Add(propertyGrid);
        }

        public ResourceManager LocalRes { get; set; }
        public Workspace DataWorkspace { get; set; }

        public IComponent SelectedComponent
        {
            get { return selectedComponent; }
        }

        public void LoadProperty(IComponent component)
        {
            selectedComponent = component;
            propertyGrid.SelectedObject = component == null ? null : new ComponentProperties(component);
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
                Guid = new Guid(layout.PropertyEditorGuid);
            }
            LoadProperty(null);
            Manager = manager;
        }

        // The component's own settings: its properties of the category "Component"
        private class ComponentProperties : CustomTypeDescriptor
        {
            private readonly object component;

            public ComponentProperties(object component) : base(TypeDescriptor.GetProvider(component).GetTypeDescriptor(component))
            {
                this.component = component;
            }

            public override PropertyDescriptorCollection GetProperties()
            {
                return GetProperties(null);
            }

            public override PropertyDescriptorCollection GetProperties(Attribute[] attributes)
            {
                return TypeDescriptor.GetProperties(component, new Attribute[] { new CategoryAttribute(UCComponent.PropertyCategory) });
            }

            public override object GetPropertyOwner(PropertyDescriptor pd)
            {
                return component;
            }
        }
    }
}
