/*
 * Keeps a rolling history of up to 100 values for each of the component's symbols and paints them
 * as one chart. UpdateData appends the newest value of each symbol that has one, then invalidates.
 * OnPaint lays out the caption, a plot rectangle, the scale labels and a legend, and hands each
 * symbol's history to DrawSeries. DrawSeries maps values to pixels through Scale, using the shared
 * minimum and maximum. The style is picked from TemplateFilename at paint time, and
 * OnSymbolsChanged drops the history of symbols that were removed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using Caltalix.Windows.UCProbe.SharedData;

namespace Caltalix.Windows.UI.Support
{
    /// <summary>
    /// A chart of its symbols' values over time, drawn in the style that its template names
    /// (area, spline, line, bar or tank).
    /// </summary>
    public class UCGraph : UCComponent, IScale
    {
        /// <summary>
        /// Passed to the base constructor by both constructors, so every chart subclass shares this
        /// one id.
        /// </summary>
        private const int GraphComponentId = 9;
        /// <summary>
        /// Caps each symbol's stored history and also sets the horizontal step: points sit
        /// plot.Width / 99 pixels apart, so a full history of 100 values spans exactly the plot
        /// width.
        /// </summary>
        private const int HistoryLength = 100;
        /// <summary>
        /// Series colours by symbol position, reused in turn: the seventh symbol (index 6) gets
        /// SteelBlue again, since 6 % 6 is 0.
        /// </summary>
        private static readonly Color[] SeriesColors = { Color.SteelBlue, Color.OrangeRed, Color.ForestGreen, Color.DarkViolet, Color.Goldenrod, Color.Teal };

        /// <summary>
        /// Value lists per symbol, oldest first; a symbol gets an entry only after it has first had
        /// a value.
        /// </summary>
        private readonly Dictionary<ComponentSymbol, List<double>> history = new Dictionary<ComponentSymbol, List<double>>();
        private double minimum;
        private double maximum = 100;

        public UCGraph(string templateFilename, MdiWindow dataScreen) : base(GraphComponentId, templateFilename, dataScreen)
        {
            Size = new Size(320, 200);
        }

        public UCGraph(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(GraphComponentId, serializableComponent.TemplateFilename, dataScreen)
        {
            Restore(serializableComponent);
            minimum = serializableComponent.Minimum;
            maximum = serializableComponent.Maximum;
        }

        public double Minimum
        {
            get { return minimum; }
            set
            {
                // Not checked against Maximum, so a zero or negative range makes Scale put every
                // value on the bottom edge; Invalidate redraws the labels and series with the new
                // scale.
                minimum = value;
                Invalidate();
            }
        }

        public double Maximum
        {
            get { return maximum; }
            set
            {
                maximum = value;
                Invalidate();
            }
        }

        public override void SaveProperties(SerializableComponent serializableComponent)
        {
            base.SaveProperties(serializableComponent);
            serializableComponent.Minimum = minimum;
            serializableComponent.Maximum = maximum;
        }

        // Adds each symbol's latest value to its history.
        public override void UpdateData()
        {
            foreach (ComponentSymbol symbol in Data.InternalData.Symbols)
            {
                if (symbol.Value.HasValue)
                {
                    List<double> values;
                    if (!history.TryGetValue(symbol, out values))
                    {
                        values = history[symbol] = new List<double>();
                    }
                    values.Add(symbol.Value.Value);
                    // Drops the oldest value once the list passes 100, so no list ever holds more
                    // than HistoryLength values.
                    if (values.Count > HistoryLength)
                    {
                        values.RemoveAt(0);
                    }
                }
            }
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            Graphics graphics = e.Graphics;
            graphics.SmoothingMode = SmoothingMode.AntiAlias;
            TextRenderer.DrawText(graphics, Caption, Font, new Point(Border + 2, Border), ForeColor);
            // Leaves a 40 px left margin for the scale labels, a caption line on top and a legend
            // row below; for example, with Border 3 and Font.Height 13, a 320x200 control gets a
            // plot at (43, 20) sized 268x158.
            Rectangle plot = new Rectangle(Border + 40, Border + Font.Height + 4, Width - 2 * Border - 46, Height - 2 * Border - 2 * Font.Height - 10);
            // On a control too small for a plot, only the caption is drawn; the frame, labels,
            // series and legend are skipped.
            if (plot.Width <= 0 || plot.Height <= 0)
            {
                return;
            }
            graphics.DrawRectangle(Pens.Gray, plot);
            TextRenderer.DrawText(graphics, maximum.ToString(), Font, new Point(Border, plot.Top), ForeColor);
            TextRenderer.DrawText(graphics, minimum.ToString(), Font, new Point(Border, plot.Bottom - Font.Height), ForeColor);
            List<ComponentSymbol> symbols = Data.InternalData.Symbols;
            int legendX = plot.Left;
            for (int ii = 0; ii < symbols.Count; ii++)
            {
                Color color = SeriesColors[ii % SeriesColors.Length];
                List<double> values;
                // A symbol with no history yet gets an empty list, which DrawSeries ignores, but
                // its legend entry is still drawn.
                history.TryGetValue(symbols[ii], out values);
                DrawSeries(graphics, plot, values ?? new List<double>(), color, ii, symbols.Count);
                TextRenderer.DrawText(graphics, symbols[ii].Name, Font, new Point(legendX, plot.Bottom + 3), color);
                // Legend entries run left to right on one line, each moved on by its measured text
                // width plus 8 px, with no wrapping.
                legendX += TextRenderer.MeasureText(symbols[ii].Name, Font).Width + 8;
            }
        }

        /// <summary>
        /// Takes the value's fraction of the range, clamped to 0..1 so values out of range sit on
        /// an edge; with range 0 to 100, value 25, Bottom 178 and Height 158, the fraction is 0.25
        /// and y is 178 - 39.5 = 138.5.
        /// </summary>
        private float Scale(Rectangle plot, double value)
        {
            double range = maximum - minimum;
            double fraction = range > 0 ? Math.Max(0, Math.Min(1, (value - minimum) / range)) : 0;
            return (float)(plot.Bottom - fraction * plot.Height);
        }

        private void DrawSeries(Graphics graphics, Rectangle plot, List<double> values, Color color, int index, int count)
        {
            if (values.Count == 0)
            {
                return;
            }
            double latest = values[values.Count - 1];
            using (Pen pen = new Pen(color, 2))
            using (SolidBrush brush = new SolidBrush(Color.FromArgb(96, color)))
            {
                // Compares TemplateFilename with the Global names; a template that matches none of
                // bar, tank, spline or line is drawn as a filled area.
                if (TemplateFilename == Global.ChartBarFilename || TemplateFilename == Global.ChartTankFilename)
                {
                    // One bar (or tank) per symbol holding its latest value
                    float slot = (float)plot.Width / count;
                    float top = Scale(plot, latest);
                    // The bar is half a slot wide and centred in its slot; plot width 268 and 2
                    // symbols give 134 px slots, so symbol 1 starts at plot.Left + 167.5 and is 67
                    // px wide.
                    RectangleF bar = new RectangleF(plot.Left + slot * index + slot / 4, top, slot / 2, plot.Bottom - top);
                    graphics.FillRectangle(brush, bar);
                    if (TemplateFilename == Global.ChartTankFilename)
                    {
                        graphics.DrawRectangle(pen, plot.Left + slot * index + slot / 4, plot.Top, slot / 2, plot.Height);
                    }
                    return;
                }
                PointF[] points = new PointF[values.Count];
                for (int ii = 0; ii < values.Count; ii++)
                {
                    // The newest value sits on the right edge and each older one steps left by
                    // plot.Width / 99; at width 268 that is about 2.71 px, so 3 values span about
                    // 5.4 px.
                    points[ii] = new PointF(plot.Right - (float)(values.Count - 1 - ii) * plot.Width / (HistoryLength - 1), Scale(plot, values[ii]));
                }
                // A lone value is shown as a 4 px dot, since the line and curve calls need at
                // least two points.
                if (points.Length < 2)
                {
                    graphics.FillEllipse(brush, points[0].X - 2, points[0].Y - 2, 4, 4);
                }
                else if (TemplateFilename == Global.ChartSplineFilename)
                {
                    graphics.DrawCurve(pen, points);
                }
                else if (TemplateFilename == Global.ChartLineFilename)
                {
                    graphics.DrawLines(pen, points);
                }
                else
                {
                    // Closes the series down to the bottom edge under its last and first points,
                    // fills that polygon with the translucent brush, then draws the line over it.
                    List<PointF> area = new List<PointF>(points);
                    area.Add(new PointF(points[points.Length - 1].X, plot.Bottom));
                    area.Add(new PointF(points[0].X, plot.Bottom));
                    graphics.FillPolygon(brush, area.ToArray());
                    graphics.DrawLines(pen, points);
                }
            }
        }

        protected override void OnSymbolsChanged()
        {
            // The keys are copied first because removing from the dictionary while enumerating its
            // Keys would throw; histories of symbols still present are kept.
            foreach (ComponentSymbol symbol in new List<ComponentSymbol>(history.Keys))
            {
                if (!Data.InternalData.Symbols.Contains(symbol))
                {
                    history.Remove(symbol);
                }
            }
            base.OnSymbolsChanged();
        }
    }

    /// <summary>
    /// Adds nothing: the style DrawSeries draws follows TemplateFilename, not which of these five
    /// classes was created.
    /// </summary>
    public class UCAreaChart : UCGraph
    {
        public UCAreaChart(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCAreaChart(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCSplineChart : UCGraph
    {
        public UCSplineChart(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCSplineChart(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCLineChart : UCGraph
    {
        public UCLineChart(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCLineChart(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCBarChart : UCGraph
    {
        public UCBarChart(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCBarChart(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCTankChart : UCGraph
    {
        public UCTankChart(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCTankChart(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }
}
