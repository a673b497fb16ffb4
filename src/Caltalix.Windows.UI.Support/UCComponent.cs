/*
 * Base for controls placed on a data screen. Each instance owns a ComponentData, also stored in
 * Tag, and a VisualData, both built on the control itself, and passes symbol, run and copy
 * requests to them. Mouse and key input from the control, and from children passed to HookChild,
 * is handled here first and then handed to a single handler per event, set from outside through
 * the OnMouseDown, OnMouseUp and OnKeyUpHandler setters. Copy recreates a component by reflection,
 * so every derived class needs a constructor taking a SerializableComponent and an MdiWindow.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Caltalix.Windows.UCProbe.SharedData;

namespace Caltalix.Windows.UI.Support
{
    /// <summary>
    /// What the workbook, the instruments and the graphs share: placing and selecting them on a data
    /// screen, their symbols, and their properties in the Properties window (category "Component").
    /// </summary>
    public abstract class UCComponent : UserControl, IComponent, IDesignable, IRunnable, IMousable, IKeyboardable
    {
        /// <summary>
        /// Padding of this many pixels keeps docked children off the edge where OnPaint draws the
        /// frame and size marks.
        /// </summary>
        protected const int Border = 4;
        private const int MarkSize = 5;

        private readonly int componentId;
        private readonly string templateFilename;
        private readonly ComponentData data;
        private readonly VisualData visualData;
        private readonly MdiWindow dataScreen;
        private bool runtimeUpdate;
        private bool showSizeMarks;
        private string caption = string.Empty;
        private MouseEventHandler mouseDown;
        private MouseEventHandler mouseUp;
        private KeyEventHandler keyUp;
        /// <summary>
        /// True between a left press and the next release; SetVisibleCore reads it.
        /// </summary>
        private bool pressed;

        protected UCComponent(int componentId, string templateFilename, MdiWindow dataScreen)
        {
            this.componentId = componentId;
            this.templateFilename = templateFilename;
            this.dataScreen = dataScreen;
            data = new ComponentData(this);
            visualData = new VisualData(this);
            // Tag holds the data as well, so code that only has the Control can reach it.
            Tag = data;
            DoubleBuffered = true;
            Padding = new Padding(Border);
            BackColor = Color.White;
        }

        public int ComponentId
        {
            get { return componentId; }
        }

        public string TemplateFilename
        {
            get { return templateFilename; }
        }

        public ComponentData Data { get { return data; } }

        public VisualData VisualData { get { return visualData; } }

        public bool RuntimeUpdate
        {
            get { return runtimeUpdate; }
            set { runtimeUpdate = value; }
        }

        public bool ShowSizeMarks
        {
            get { return showSizeMarks; }
            set
            {
                showSizeMarks = value;
                Invalidate();
            }
        }

        public virtual string Caption
        {
            get { return caption; }
            set
            {
                // Null is stored as empty, and Invalidate(true) repaints the child controls too.
                caption = value ?? string.Empty;
                Invalidate(true);
            }
        }

        public string Symbols
        {
            // Symbol names joined by comma and space, such as "a, b", or empty when there are
            // none.
            get { return string.Join(", ", data.InternalData.Symbols.ConvertAll(delegate(ComponentSymbol symbol) { return symbol.Name; }).ToArray()); }
        }

        // The folder of the instrument templates, beside the executable
        protected static string TemplatesFolder
        {
            get { return Path.Combine(Path.GetDirectoryName(Assembly.GetEntryAssembly().Location), "Templates"); }
        }

        // Takes the location, size, caption and symbols of a saved (or copied) component.
        protected void Restore(SerializableComponent serializableComponent)
        {
            Location = serializableComponent.Location;
            Size = serializableComponent.Size;
            Caption = serializableComponent.Caption;
            // Each symbol goes through Copy with this component's identifier, and the flag set
            // next marks the list for relinking.
            data.InternalData.Symbols = serializableComponent.Symbols.ConvertAll(delegate(ComponentSymbol symbol) { return symbol.Copy(data.Identifier); });
            data.NeedsSymbolRelinking = true;
        }

        // Saves what the component's own properties hold.
        public virtual void SaveProperties(SerializableComponent serializableComponent)
        {
            // Only the caption is saved here; overrides that keep the caption must call this base.
            serializableComponent.Caption = caption;
        }

        // Passes the mouse and keys of a child control on as the component's own.
        protected void HookChild(Control child)
        {
            // Hook each child only once: every call adds another subscription, so a second call
            // forwards each event twice.
            child.MouseDown += new MouseEventHandler(this.child_MouseDown);
            child.MouseUp += new MouseEventHandler(this.child_MouseUp);
            child.KeyUp += new KeyEventHandler(this.child_KeyUp);
        }

        private void child_MouseDown(object sender, MouseEventArgs e)
        {
            OnMouseDown(Translate((Control)sender, e));
        }

        private void child_MouseUp(object sender, MouseEventArgs e)
        {
            OnMouseUp(Translate((Control)sender, e));
        }

        private void child_KeyUp(object sender, KeyEventArgs e)
        {
            OnKeyUp(e);
        }

        private static MouseEventArgs Translate(Control child, MouseEventArgs childMouseEventArgs)
        {
            // Adds the child's Left and Top, which are relative to its parent, so the result is
            // exact for direct children: a click at (3, 4) in a child at (10, 20) becomes (13,
            // 24).
            return new MouseEventArgs(childMouseEventArgs.Button, childMouseEventArgs.Clicks, childMouseEventArgs.X + child.Left, childMouseEventArgs.Y + child.Top, childMouseEventArgs.Delta);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            // Set before the base call, so SetVisibleCore already sees the press while the
            // handlers run.
            pressed = e.Button == MouseButtons.Left;
            base.OnMouseDown(e);
            // For a left press, ClearLastFocusedComponentSymbols runs before the external handler
            // and CheckSymbolsInBrowser(true) runs after it.
            if (e.Button == MouseButtons.Left)
            {
                data.ClearLastFocusedComponentSymbols();
            }
            if (mouseDown != null)
            {
                mouseDown(this, e);
            }
            if (e.Button == MouseButtons.Left)
            {
                data.CheckSymbolsInBrowser(true);
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // Cleared first, so a hide requested during the release is no longer held back.
            pressed = false;
            base.OnMouseUp(e);
            if (mouseUp != null)
            {
                mouseUp(this, e);
            }
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            base.OnKeyUp(e);
            if (keyUp != null)
            {
                keyUp(this, e);
            }
        }

        // The pressed component keeps the mouse until the button is released, so it stays shown while it is
        // dragged (under X a hidden window loses the pointer and would never see the release).
        protected override void SetVisibleCore(bool value)
        {
            // While pressed, a request to hide is turned into true and dropped rather than
            // deferred; hiding must be requested again after the release.
            base.SetVisibleCore(value || pressed);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (showSizeMarks)
            {
                using (Pen pen = new Pen(Color.Black))
                {
                    pen.DashStyle = DashStyle.Dot;
                    // With a one-pixel pen, a width of Width - 3 covers pixels 1 through Width -
                    // 2, leaving a one-pixel margin on every side.
                    e.Graphics.DrawRectangle(pen, 1, 1, Width - 3, Height - 3);
                }
                // Nine 5-pixel squares on a three-by-three grid, including the centre: for a 100
                // by 60 control, x is 0, 47 and 95 and y is 0, 27 and 55.
                foreach (int x in new int[] { 0, (Width - MarkSize) / 2, Width - MarkSize })
                {
                    foreach (int y in new int[] { 0, (Height - MarkSize) / 2, Height - MarkSize })
                    {
                        e.Graphics.FillRectangle(Brushes.Black, x, y, MarkSize, MarkSize);
                    }
                }
            }
        }

        #region IComponent

        public void RelinkSymbols()
        {
            data.RelinkSymbols();
        }

        public void AddSymbols(List<BrowserSymbol> symbols)
        {
            data.AddSymbols(symbols);
            // Both adding and removing refresh the display through OnSymbolsChanged after the data
            // has changed.
            OnSymbolsChanged();
        }

        public void RemoveSymbols(List<BrowserSymbol> symbols)
        {
            data.RemoveSymbols(symbols);
            OnSymbolsChanged();
        }

        public void CheckSymbols(bool check)
        {
            data.CheckSymbolsInBrowser(check);
        }

        // A copy of the component, with copies of its symbols unless shallow.
        public Control Copy(bool shallowCopy)
        {
            // NormalizeCoordinates runs before GetSerializableComponent reads the visual data.
            visualData.NormalizeCoordinates(Point.Empty);
            SerializableComponent serializableComponent = data.GetSerializableComponent(visualData);
            if (shallowCopy)
            {
                // A shallow copy keeps the other saved properties but has its symbol list emptied.
                serializableComponent.Symbols.Clear();
            }
            // Creates the same derived type on the same data screen; a type without a
            // (SerializableComponent, MdiWindow) constructor makes CreateInstance throw
            // MissingMethodException.
            return (Control)Activator.CreateInstance(GetType(), new object[] { serializableComponent, dataScreen });
        }

        #endregion

        #region IDesignable

        public void SetFocus()
        {
            // The size marks shown here stay until ShowSizeMarks is cleared; calling Focus alone
            // does not show them.
            ShowSizeMarks = true;
            Focus();
        }

        public void Delete(int selectedCount)
        {
            // The data is detached from the screen first, then the control leaves its parent and
            // is disposed, so it must not be used afterwards.
            data.RemoveFromDataScreen();
            if (Parent != null)
            {
                Parent.Controls.Remove(this);
            }
            Dispose();
        }

        public virtual int GetNumAcceptedSymbols()
        {
            // No limit by default; a derived type can override this to cap how many symbols it
            // accepts.
            return int.MaxValue;
        }

        public void AfterDrop()
        {
            Focus();
        }

        public bool CanDrag(Point point)
        {
            // Any point inside the client area starts a drag.
            return ClientRectangle.Contains(point);
        }

        #endregion

        #region IRunnable

        public void StartUpdate()
        {
            data.SetSymbolsActive(true);
        }

        public void StopUpdate()
        {
            data.SetSymbolsActive(false);
        }

        public abstract void UpdateData();

        #endregion

        #region IMousable, IKeyboardable

        public void OnMouseDown(MouseEventHandler handler)
        {
            // Each setter keeps a single handler and replaces any earlier one; passing null stops
            // forwarding.
            mouseDown = handler;
        }

        public void OnMouseUp(MouseEventHandler handler)
        {
            mouseUp = handler;
        }

        public void OnKeyUpHandler(KeyEventHandler handler)
        {
            keyUp = handler;
        }

        #endregion

        // Called when symbols were attached or detached: the Properties window shows them.
        protected virtual void OnSymbolsChanged()
        {
            Invalidate(true);
            ComponentPropertiesEditor propertiesEditor = MainWindow.SelfReference.PropertiesEditorRef;
            // The Properties window is reloaded only when it is showing this component.
            if (propertiesEditor.SelectedComponent == this)
            {
                propertiesEditor.LoadProperty(this);
            }
        }
    }
}
