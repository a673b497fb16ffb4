// Stand-in for PerpetuumSoft Instrumentation (Perpetuum Software's gauge renderer): an instrument
// model read and written as XML, a control that draws it plainly (its text, its value, a bar between
// minimum and maximum), and a designer dialog that edits it in a PropertyGrid.
using System;
using System.Drawing;
using System.Globalization;
using System.Windows.Forms;
using System.Xml;
using PerpetuumSoft.Instrumentation.Model;

namespace PerpetuumSoft.Instrumentation.Model
{
    public class Instrument
    {
        public Instrument()
        {
            Kind = "Gauge";
            Maximum = 100;
            Text = string.Empty;
            Size = new Size(120, 120);
        }

        public string Kind { get; set; }
        public double Minimum { get; set; }
        public double Maximum { get; set; }
        public double Value { get; set; }
        public string Text { get; set; }
        public Size Size { get; set; }

        public void Write(string filename)
        {
            XmlDocument document = new XmlDocument();
            XmlElement root = document.CreateElement(Framework.Serialization.XSerializationManager.RootName);
            root.SetAttribute("Kind", Kind);
            root.SetAttribute("Minimum", Minimum.ToString(CultureInfo.InvariantCulture));
            root.SetAttribute("Maximum", Maximum.ToString(CultureInfo.InvariantCulture));
            root.SetAttribute("Text", Text);
            root.SetAttribute("Width", Size.Width.ToString(CultureInfo.InvariantCulture));
            root.SetAttribute("Height", Size.Height.ToString(CultureInfo.InvariantCulture));
            document.AppendChild(root);
            document.Save(filename);
        }
    }
}

namespace PerpetuumSoft.Framework.Serialization
{
    public static class XSerializationManager
    {
        internal const string RootName = "Instrument";

        public static object Read(string filename)
        {
            XmlDocument document = new XmlDocument();
            document.Load(filename);
            XmlElement root = document.DocumentElement;
            if (root.Name != RootName)
            {
                throw new FormatException(filename + " is not an instrument template.");
            }
            Instrument instrument = new Instrument();
            instrument.Kind = root.GetAttribute("Kind");
            instrument.Minimum = double.Parse(root.GetAttribute("Minimum"), CultureInfo.InvariantCulture);
            instrument.Maximum = double.Parse(root.GetAttribute("Maximum"), CultureInfo.InvariantCulture);
            instrument.Text = root.GetAttribute("Text");
            instrument.Size = new Size(int.Parse(root.GetAttribute("Width"), CultureInfo.InvariantCulture), int.Parse(root.GetAttribute("Height"), CultureInfo.InvariantCulture));
            return instrument;
        }

        public static object Clone(object value)
        {
            Instrument source = (Instrument)value;
            Instrument copy = new Instrument();
            copy.Kind = source.Kind;
            copy.Minimum = source.Minimum;
            copy.Maximum = source.Maximum;
            copy.Value = source.Value;
            copy.Text = source.Text;
            copy.Size = source.Size;
            return copy;
        }
    }
}

namespace PerpetuumSoft.Instrumentation.Windows.Forms
{
    public class IndicatorWidget : Control
    {
        private Instrument instrument;

        public IndicatorWidget()
        {
            DoubleBuffered = true;
            BackColor = Color.White;
        }

        public Instrument Instrument
        {
            get { return instrument; }
            set
            {
                instrument = value;
                if (instrument != null)
                {
                    Size = instrument.Size;
                }
                Invalidate();
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            e.Graphics.DrawRectangle(Pens.Gray, 0, 0, Width - 1, Height - 1);
            if (instrument == null)
            {
                return;
            }
            int line = Font.Height + 2;
            TextRenderer.DrawText(e.Graphics, instrument.Text, Font, new Rectangle(2, 2, Width - 4, line), ForeColor);
            TextRenderer.DrawText(e.Graphics, instrument.Value.ToString(CultureInfo.CurrentCulture), Font, new Rectangle(2, 2 + line, Width - 4, line), ForeColor);
            Rectangle bar = new Rectangle(6, 4 + 2 * line, Width - 12, Height - 10 - 2 * line);
            if (bar.Width <= 0 || bar.Height <= 0)
            {
                return;
            }
            double range = instrument.Maximum - instrument.Minimum;
            double fraction = range > 0 ? Math.Max(0, Math.Min(1, (instrument.Value - instrument.Minimum) / range)) : 0;
            Rectangle filled = bar.Height > bar.Width
                ? new Rectangle(bar.X, bar.Bottom - (int)(bar.Height * fraction), bar.Width, (int)(bar.Height * fraction))
                : new Rectangle(bar.X, bar.Y, (int)(bar.Width * fraction), bar.Height);
            e.Graphics.FillRectangle(Brushes.SteelBlue, filled);
            e.Graphics.DrawRectangle(Pens.Black, bar);
        }
    }
}

namespace PerpetuumSoft.Instrumentation.Windows.Forms.Design
{
    public class DesignerForm : Form
    {
        private readonly PropertyGrid grid = new PropertyGrid();

        public DesignerForm()
        {
            Text = "Instrument Designer";
            ClientSize = new Size(320, 360);
            System.Windows.Forms.Button ok = new System.Windows.Forms.Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(150, 328, 75, 25);
            System.Windows.Forms.Button cancel = new System.Windows.Forms.Button();
            cancel.Text = "Cancel";
            cancel.DialogResult = DialogResult.Cancel;
            cancel.SetBounds(235, 328, 75, 25);
            grid.SetBounds(5, 5, 310, 315);
            Controls.AddRange(new Control[] { grid, ok, cancel });
            AcceptButton = ok;
            CancelButton = cancel;
        }

        public Instrument Instrument
        {
            get { return (Instrument)grid.SelectedObject; }
            set { grid.SelectedObject = value; }
        }
    }
}
