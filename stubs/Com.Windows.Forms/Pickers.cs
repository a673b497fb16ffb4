// Stand-in for Com.Windows.Forms' ColorPicker and DashStylePicker: drop-down lists that show each
// colour or dash style and hold the chosen one in Value.
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Com.Windows.Forms
{
    public abstract class PickerBase : ComboBox
    {
        protected PickerBase()
        {
            DropDownStyle = ComboBoxStyle.DropDownList;
            DrawMode = DrawMode.OwnerDrawFixed;
        }

        public object Context { get; set; }

        public bool ReadOnly
        {
            get { return !Enabled; }
            set { Enabled = !value; }
        }

        protected abstract void DrawValue(Graphics graphics, object item, Rectangle swatch);

        protected override void OnDrawItem(DrawItemEventArgs e)
        {
            e.DrawBackground();
            if (e.Index >= 0)
            {
                Rectangle swatch = new Rectangle(e.Bounds.X + 2, e.Bounds.Y + 2, 30, e.Bounds.Height - 4);
                DrawValue(e.Graphics, Items[e.Index], swatch);
                TextRenderer.DrawText(e.Graphics, ItemName(Items[e.Index]), e.Font, new Point(swatch.Right + 4, e.Bounds.Y + 1), e.ForeColor);
            }
            e.DrawFocusRectangle();
        }

        protected abstract string ItemName(object item);

        protected void Choose(object value)
        {
            if (!Items.Contains(value))
            {
                Items.Add(value);
            }
            SelectedItem = value;
        }
    }

    public class ColorPicker : PickerBase
    {
        public ColorPicker()
        {
            foreach (KnownColor known in Enum.GetValues(typeof(KnownColor)))
            {
                Color color = Color.FromKnownColor(known);
                if (!color.IsSystemColor)
                {
                    Items.Add(color);
                }
            }
        }

        public Color Value
        {
            get { return SelectedItem is Color ? (Color)SelectedItem : Color.Empty; }
            set { Choose(FindColor(value)); }
        }

        // The listed colour with the same ARGB value, so that equal colours read from settings match.
        private object FindColor(Color value)
        {
            foreach (object item in Items)
            {
                if (((Color)item).ToArgb() == value.ToArgb())
                {
                    return item;
                }
            }
            return value;
        }

        protected override void DrawValue(Graphics graphics, object item, Rectangle swatch)
        {
            using (SolidBrush brush = new SolidBrush((Color)item))
            {
                graphics.FillRectangle(brush, swatch);
            }
            graphics.DrawRectangle(Pens.Black, swatch);
        }

        protected override string ItemName(object item)
        {
            return ((Color)item).IsNamedColor ? ((Color)item).Name : "#" + ((Color)item).ToArgb().ToString("X8");
        }
    }

    public class DashStylePicker : PickerBase
    {
        public DashStylePicker()
        {
            foreach (DashStyle style in new DashStyle[] { DashStyle.Solid, DashStyle.Dash, DashStyle.Dot, DashStyle.DashDot, DashStyle.DashDotDot })
            {
                Items.Add(style);
            }
        }

        public DashStyle Value
        {
            get { return SelectedItem is DashStyle ? (DashStyle)SelectedItem : DashStyle.Solid; }
            set { Choose(value); }
        }

        protected override void DrawValue(Graphics graphics, object item, Rectangle swatch)
        {
            using (Pen pen = new Pen(Color.Black, 2))
            {
                pen.DashStyle = (DashStyle)item;
                graphics.DrawLine(pen, swatch.Left, swatch.Top + swatch.Height / 2, swatch.Right, swatch.Top + swatch.Height / 2);
            }
        }

        protected override string ItemName(object item)
        {
            return item.ToString();
        }
    }
}
