/*
 * Wraps one instrument, defined in a template file, in a component: the file is read into an
 * Instrument object and shown by a single IndicatorWidget that fills the component inside its
 * border. The caption and the scale are stored in that Instrument, so the Caption override and the
 * Minimum and Maximum properties read and write it. SaveProperties copies the scale out, and the
 * restoring constructor puts it back. UpdateData writes the first symbol's value into the
 * instrument. Both constructors call LoadTemplate before touching the Instrument, and every
 * subclass below only forwards those two constructors.
 */
using System.Drawing;
using System.IO;
using Caltalix.Windows.UCProbe.SharedData;
using PerpetuumSoft.Framework.Serialization;
using PerpetuumSoft.Instrumentation.Model;
using PerpetuumSoft.Instrumentation.Windows.Forms;

namespace Caltalix.Windows.UI.Support
{
    /// <summary>
    /// An instrument (gauge, tank, LED, ...): its template from the Templates folder shown in an
    /// IndicatorWidget, showing the value of its one symbol.
    /// </summary>
    public class UCInstrument : UCComponent, IScale
    {
        /// <summary>
        /// Given to the base constructor by every class in this file.
        /// </summary>
        private const int InstrumentComponentId = 8;

        /// <summary>
        /// The one display control; LoadTemplate sets its Instrument, places it and adds it to
        /// Controls.
        /// </summary>
        private readonly IndicatorWidget widget = new IndicatorWidget();

        public UCInstrument(string templateFilename, MdiWindow dataScreen) : base(InstrumentComponentId, templateFilename, dataScreen)
        {
            LoadTemplate();
            // The new component's caption starts as the Text stored in the template, which the
            // override below writes straight back to the same Instrument.
            Caption = Instrument.Text;
        }

        public UCInstrument(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(InstrumentComponentId, serializableComponent.TemplateFilename, dataScreen)
        {
            LoadTemplate();
            Restore(serializableComponent);
            // The scale is applied after LoadTemplate and Restore, through the properties, so it
            // lands in the loaded Instrument and replaces the template's own range.
            Minimum = serializableComponent.Minimum;
            Maximum = serializableComponent.Maximum;
        }

        /// <summary>
        /// The widget's current instrument, with no separate field, so whatever widget.Instrument
        /// holds is what every member here uses.
        /// </summary>
        private Instrument Instrument
        {
            get { return widget.Instrument; }
        }

        public override string Caption
        {
            get { return base.Caption; }
            set
            {
                base.Caption = value;
                // Reads back base.Caption rather than value, so the instrument shows exactly what
                // the base class keeps.
                Instrument.Text = Caption;
            }
        }

        public double Minimum
        {
            // The scale lives in the Instrument, not in a field, so until it is set it is the
            // range stored in the template file; only the widget is invalidated, since it draws
            // the instrument.
            get { return Instrument.Minimum; }
            set
            {
                Instrument.Minimum = value;
                widget.Invalidate();
            }
        }

        public double Maximum
        {
            get { return Instrument.Maximum; }
            set
            {
                Instrument.Maximum = value;
                widget.Invalidate();
            }
        }

        private void LoadTemplate()
        {
            // The path is TemplatesFolder joined with TemplateFilename; the cast throws
            // InvalidCastException if the file holds any other kind of object.
            widget.Instrument = (Instrument)XSerializationManager.Read(Path.Combine(TemplatesFolder, TemplateFilename));
            widget.Location = new Point(Border, Border);
            // Makes the component the widget's size plus Border on each side, so a 150x150 widget
            // with Border 3 gives 156x156; if that changes the size, OnResize sets the widget back
            // to the same 150x150.
            Size = new Size(widget.Width + 2 * Border, widget.Height + 2 * Border);
            Controls.Add(widget);
            HookChild(widget);
        }

        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            // Keeps the widget filling the area inside the border whenever the component is
            // resized.
            widget.Size = new Size(Width - 2 * Border, Height - 2 * Border);
        }

        public override void SaveProperties(SerializableComponent serializableComponent)
        {
            base.SaveProperties(serializableComponent);
            // Saves the Instrument's current range, even one left unchanged from the template.
            serializableComponent.Minimum = Minimum;
            serializableComponent.Maximum = Maximum;
        }

        public override int GetNumAcceptedSymbols()
        {
            // Exactly one symbol, matching UpdateData, which reads only index 0.
            return 1;
        }

        public override void UpdateData()
        {
            // Does nothing when there are no symbols or the first has no value, so the instrument
            // keeps showing its last value; the ulong reading is converted implicitly to double
            // for Instrument.Value.
            if (Data.InternalData.Symbols.Count > 0 && Data.InternalData.Symbols[0].Value.HasValue)
            {
                Instrument.Value = Data.InternalData.Symbols[0].Value.Value;
                widget.Invalidate();
            }
        }
    }

    /// <summary>
    /// Adds no members: both constructors pass their arguments straight to UCInstrument, so its
    /// look comes only from the template file named by templateFilename or by the saved component.
    /// </summary>
    public class UCTank1 : UCInstrument
    {
        public UCTank1(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCTank1(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCTank2 : UCInstrument
    {
        public UCTank2(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCTank2(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    /// <summary>
    /// The saved form carries what SaveProperties and the base write, including Minimum and
    /// Maximum, while the template itself is read again from its file.
    /// </summary>
    public class UCTank3 : UCInstrument
    {
        public UCTank3(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCTank3(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    /// <summary>
    /// Keeps the shared InstrumentComponentId rather than an id of its own, and takes the single
    /// symbol that UCInstrument accepts.
    /// </summary>
    public class UCNumericControl1 : UCInstrument
    {
        public UCNumericControl1(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCNumericControl1(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCNumericControl2 : UCInstrument
    {
        public UCNumericControl2(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCNumericControl2(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCNumericControl3 : UCInstrument
    {
        public UCNumericControl3(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCNumericControl3(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCNumericControl4 : UCInstrument
    {
        public UCNumericControl4(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCNumericControl4(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCNumericControl5 : UCInstrument
    {
        public UCNumericControl5(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCNumericControl5(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    /// <summary>
    /// UpdateData pushes the first symbol's value into the slider; UCInstrument holds no code that
    /// reads a moved slider back into the symbol.
    /// </summary>
    public class UCSlider1 : UCInstrument
    {
        public UCSlider1(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCSlider1(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCSlider2 : UCInstrument
    {
        public UCSlider2(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCSlider2(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCSlider3 : UCInstrument
    {
        public UCSlider3(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCSlider3(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCSlider4 : UCInstrument
    {
        public UCSlider4(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCSlider4(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCSlider5 : UCInstrument
    {
        public UCSlider5(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCSlider5(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCSlider6 : UCInstrument
    {
        public UCSlider6(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCSlider6(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    /// <summary>
    /// Its scale is the Instrument's Minimum and Maximum, taken from the template when new and from
    /// the saved component when restored.
    /// </summary>
    public class UCMeter1 : UCInstrument
    {
        public UCMeter1(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCMeter1(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCMeter2 : UCInstrument
    {
        public UCMeter2(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCMeter2(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCMeter3 : UCInstrument
    {
        public UCMeter3(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCMeter3(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCMeter4 : UCInstrument
    {
        public UCMeter4(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCMeter4(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    /// <summary>
    /// Shown values are the first symbol's unsigned readings converted to double, so they are never
    /// negative, whatever range the template sets.
    /// </summary>
    public class UCCompass : UCInstrument
    {
        public UCCompass(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCCompass(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    /// <summary>
    /// Gets one value per update, the first symbol's, through the inherited UpdateData.
    /// </summary>
    public class UCArtificialHorizon : UCInstrument
    {
        public UCArtificialHorizon(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCArtificialHorizon(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    /// <summary>
    /// Its caption and the template's Instrument.Text stay in step through the inherited Caption
    /// override.
    /// </summary>
    public class UCLabel : UCInstrument
    {
        public UCLabel(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCLabel(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    /// <summary>
    /// Sized from its widget when the template loads, then resizable, with OnResize resizing the
    /// widget to fit inside the border.
    /// </summary>
    public class UCBitmap : UCInstrument
    {
        public UCBitmap(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCBitmap(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    /// <summary>
    /// UpdateData reads only the first symbol, so at most one symbol drives it; UCSwitch2 to
    /// UCSwitch6 differ from it only in name.
    /// </summary>
    public class UCSwitch1 : UCInstrument
    {
        public UCSwitch1(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCSwitch1(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCSwitch2 : UCInstrument
    {
        public UCSwitch2(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCSwitch2(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCSwitch3 : UCInstrument
    {
        public UCSwitch3(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCSwitch3(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCSwitch4 : UCInstrument
    {
        public UCSwitch4(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCSwitch4(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCSwitch5 : UCInstrument
    {
        public UCSwitch5(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCSwitch5(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCSwitch6 : UCInstrument
    {
        public UCSwitch6(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCSwitch6(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    /// <summary>
    /// A symbol without a current value leaves the LED as last set, since UpdateData skips it;
    /// UCLed2 to UCLed7 are declared the same way.
    /// </summary>
    public class UCLed1 : UCInstrument
    {
        public UCLed1(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCLed1(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCLed2 : UCInstrument
    {
        public UCLed2(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCLed2(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCLed3 : UCInstrument
    {
        public UCLed3(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCLed3(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCLed4 : UCInstrument
    {
        public UCLed4(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCLed4(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCLed5 : UCInstrument
    {
        public UCLed5(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCLed5(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCLed6 : UCInstrument
    {
        public UCLed6(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCLed6(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCLed7 : UCInstrument
    {
        public UCLed7(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCLed7(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    /// <summary>
    /// Restoring goes through the second constructor: the template is reloaded from
    /// TemplateFilename, then Restore runs, then the saved Minimum and Maximum are applied.
    /// </summary>
    public class UCDial1 : UCInstrument
    {
        public UCDial1(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCDial1(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCDial2 : UCInstrument
    {
        public UCDial2(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCDial2(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCDial3 : UCInstrument
    {
        public UCDial3(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCDial3(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCDial4 : UCInstrument
    {
        public UCDial4(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCDial4(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCDial5 : UCInstrument
    {
        public UCDial5(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCDial5(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCDial6 : UCInstrument
    {
        public UCDial6(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCDial6(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    /// <summary>
    /// Its widget sits at (Border, Border) and fills the component less 2 * Border each way;
    /// UCLevel2 to UCLevel7 repeat this class under other names.
    /// </summary>
    public class UCLevel1 : UCInstrument
    {
        public UCLevel1(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCLevel1(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCLevel2 : UCInstrument
    {
        public UCLevel2(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCLevel2(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCLevel3 : UCInstrument
    {
        public UCLevel3(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCLevel3(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCLevel4 : UCInstrument
    {
        public UCLevel4(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCLevel4(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCLevel5 : UCInstrument
    {
        public UCLevel5(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCLevel5(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    public class UCLevel6 : UCInstrument
    {
        public UCLevel6(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCLevel6(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }

    /// <summary>
    /// Like every instrument class, it needs TemplateFilename to name a readable file in
    /// TemplatesFolder, since LoadTemplate reads it during construction.
    /// </summary>
    public class UCLevel7 : UCInstrument
    {
        public UCLevel7(string templateFilename, MdiWindow dataScreen) : base(templateFilename, dataScreen)
        {
        }

        public UCLevel7(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(serializableComponent, dataScreen)
        {
        }
    }
}
