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
        private const int InstrumentComponentId = 8;

        private readonly IndicatorWidget widget = new IndicatorWidget();

        public UCInstrument(string templateFilename, MdiWindow dataScreen) : base(InstrumentComponentId, templateFilename, dataScreen)
        {
            LoadTemplate();
            Caption = Instrument.Text;
        }

        public UCInstrument(SerializableComponent serializableComponent, MdiWindow dataScreen) : base(InstrumentComponentId, serializableComponent.TemplateFilename, dataScreen)
        {
            LoadTemplate();
            Restore(serializableComponent);
            Minimum = serializableComponent.Minimum;
            Maximum = serializableComponent.Maximum;
        }

        private Instrument Instrument { get { return widget.Instrument; } }

        public override string Caption
        {
            get { return base.Caption; }
            set
            {
                base.Caption = value;
                Instrument.Text = Caption;
            }
        }

        public double Minimum
        {
            get { return Instrument.Minimum; }
            set { Instrument.Minimum = value; widget.Invalidate(); }
        }

        public double Maximum
        {
            get { return Instrument.Maximum; }
            set { Instrument.Maximum = value; widget.Invalidate(); }
        }

        private void LoadTemplate()
        {
            widget.Instrument = (Instrument)XSerializationManager.Read(Path.Combine(TemplatesFolder, TemplateFilename));
            widget.Location = new Point(Border, Border);
            Size = new Size(widget.Width + 2 * Border, widget.Height + 2 * Border);
            Controls.Add(widget);
            HookChild(widget);
        }

        protected override void OnResize(System.EventArgs e)
        {
            base.OnResize(e);
            widget.Size = new Size(Width - 2 * Border, Height - 2 * Border);
        }

        public override void SaveProperties(SerializableComponent serializableComponent)
        {
            base.SaveProperties(serializableComponent);
            serializableComponent.Minimum = Minimum;
            serializableComponent.Maximum = Maximum;
        }

        public override int GetNumAcceptedSymbols()
        {
            return 1;
        }

        public override void UpdateData()
        {
            if (Data.InternalData.Symbols.Count > 0 && Data.InternalData.Symbols[0].Value.HasValue)
            {
                Instrument.Value = Data.InternalData.Symbols[0].Value.Value;
                widget.Invalidate();
            }
        }
    }

    public class UCTank1 : UCInstrument { public UCTank1(string t, MdiWindow w) : base(t, w) { } public UCTank1(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCTank2 : UCInstrument { public UCTank2(string t, MdiWindow w) : base(t, w) { } public UCTank2(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCTank3 : UCInstrument { public UCTank3(string t, MdiWindow w) : base(t, w) { } public UCTank3(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCNumericControl1 : UCInstrument { public UCNumericControl1(string t, MdiWindow w) : base(t, w) { } public UCNumericControl1(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCNumericControl2 : UCInstrument { public UCNumericControl2(string t, MdiWindow w) : base(t, w) { } public UCNumericControl2(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCNumericControl3 : UCInstrument { public UCNumericControl3(string t, MdiWindow w) : base(t, w) { } public UCNumericControl3(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCNumericControl4 : UCInstrument { public UCNumericControl4(string t, MdiWindow w) : base(t, w) { } public UCNumericControl4(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCNumericControl5 : UCInstrument { public UCNumericControl5(string t, MdiWindow w) : base(t, w) { } public UCNumericControl5(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCSlider1 : UCInstrument { public UCSlider1(string t, MdiWindow w) : base(t, w) { } public UCSlider1(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCSlider2 : UCInstrument { public UCSlider2(string t, MdiWindow w) : base(t, w) { } public UCSlider2(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCSlider3 : UCInstrument { public UCSlider3(string t, MdiWindow w) : base(t, w) { } public UCSlider3(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCSlider4 : UCInstrument { public UCSlider4(string t, MdiWindow w) : base(t, w) { } public UCSlider4(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCSlider5 : UCInstrument { public UCSlider5(string t, MdiWindow w) : base(t, w) { } public UCSlider5(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCSlider6 : UCInstrument { public UCSlider6(string t, MdiWindow w) : base(t, w) { } public UCSlider6(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCMeter1 : UCInstrument { public UCMeter1(string t, MdiWindow w) : base(t, w) { } public UCMeter1(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCMeter2 : UCInstrument { public UCMeter2(string t, MdiWindow w) : base(t, w) { } public UCMeter2(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCMeter3 : UCInstrument { public UCMeter3(string t, MdiWindow w) : base(t, w) { } public UCMeter3(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCMeter4 : UCInstrument { public UCMeter4(string t, MdiWindow w) : base(t, w) { } public UCMeter4(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCCompass : UCInstrument { public UCCompass(string t, MdiWindow w) : base(t, w) { } public UCCompass(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCArtificialHorizon : UCInstrument { public UCArtificialHorizon(string t, MdiWindow w) : base(t, w) { } public UCArtificialHorizon(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCLabel : UCInstrument { public UCLabel(string t, MdiWindow w) : base(t, w) { } public UCLabel(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCBitmap : UCInstrument { public UCBitmap(string t, MdiWindow w) : base(t, w) { } public UCBitmap(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCSwitch1 : UCInstrument { public UCSwitch1(string t, MdiWindow w) : base(t, w) { } public UCSwitch1(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCSwitch2 : UCInstrument { public UCSwitch2(string t, MdiWindow w) : base(t, w) { } public UCSwitch2(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCSwitch3 : UCInstrument { public UCSwitch3(string t, MdiWindow w) : base(t, w) { } public UCSwitch3(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCSwitch4 : UCInstrument { public UCSwitch4(string t, MdiWindow w) : base(t, w) { } public UCSwitch4(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCSwitch5 : UCInstrument { public UCSwitch5(string t, MdiWindow w) : base(t, w) { } public UCSwitch5(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCSwitch6 : UCInstrument { public UCSwitch6(string t, MdiWindow w) : base(t, w) { } public UCSwitch6(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCLed1 : UCInstrument { public UCLed1(string t, MdiWindow w) : base(t, w) { } public UCLed1(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCLed2 : UCInstrument { public UCLed2(string t, MdiWindow w) : base(t, w) { } public UCLed2(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCLed3 : UCInstrument { public UCLed3(string t, MdiWindow w) : base(t, w) { } public UCLed3(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCLed4 : UCInstrument { public UCLed4(string t, MdiWindow w) : base(t, w) { } public UCLed4(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCLed5 : UCInstrument { public UCLed5(string t, MdiWindow w) : base(t, w) { } public UCLed5(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCLed6 : UCInstrument { public UCLed6(string t, MdiWindow w) : base(t, w) { } public UCLed6(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCLed7 : UCInstrument { public UCLed7(string t, MdiWindow w) : base(t, w) { } public UCLed7(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCDial1 : UCInstrument { public UCDial1(string t, MdiWindow w) : base(t, w) { } public UCDial1(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCDial2 : UCInstrument { public UCDial2(string t, MdiWindow w) : base(t, w) { } public UCDial2(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCDial3 : UCInstrument { public UCDial3(string t, MdiWindow w) : base(t, w) { } public UCDial3(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCDial4 : UCInstrument { public UCDial4(string t, MdiWindow w) : base(t, w) { } public UCDial4(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCDial5 : UCInstrument { public UCDial5(string t, MdiWindow w) : base(t, w) { } public UCDial5(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCDial6 : UCInstrument { public UCDial6(string t, MdiWindow w) : base(t, w) { } public UCDial6(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCLevel1 : UCInstrument { public UCLevel1(string t, MdiWindow w) : base(t, w) { } public UCLevel1(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCLevel2 : UCInstrument { public UCLevel2(string t, MdiWindow w) : base(t, w) { } public UCLevel2(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCLevel3 : UCInstrument { public UCLevel3(string t, MdiWindow w) : base(t, w) { } public UCLevel3(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCLevel4 : UCInstrument { public UCLevel4(string t, MdiWindow w) : base(t, w) { } public UCLevel4(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCLevel5 : UCInstrument { public UCLevel5(string t, MdiWindow w) : base(t, w) { } public UCLevel5(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCLevel6 : UCInstrument { public UCLevel6(string t, MdiWindow w) : base(t, w) { } public UCLevel6(SerializableComponent s, MdiWindow w) : base(s, w) { } }
    public class UCLevel7 : UCInstrument { public UCLevel7(string t, MdiWindow w) : base(t, w) { } public UCLevel7(SerializableComponent s, MdiWindow w) : base(s, w) { } }
}
