/*
 * Holds application-wide enumerations and constants: editor and component kinds, the offset of
 * Options pages, selectable screen resolutions, the protocol names of the status bar, an image
 * file-dialog filter, and the file names of instrument templates and chart styles. Because these
 * are const, each value is copied into the code that uses it when that code is compiled, so an
 * assembly built against an older value keeps that value until it is rebuilt.
 */
namespace Caltalix.Windows.UCProbe.SharedData
{
    /// <summary>
    /// Constants and enumerations shared by the whole application.
    /// </summary>
    public static class Global
    {
        public enum WindowState { Edit, Run }

        public enum Component { NonComponent, Workbook, Instrument, Graph }

        // Location of an options page in the Options dialog (right of its tree)
        public const int PanelXLocation = 180;
        public const int PanelYLocation = 5;

        // Screen resolutions offered by the Environment options
        public const int Res1X = 1024;
        public const int Res1Y = 768;
        /// <summary>
        /// Res2 has Res3's width and Res1's height, so a resolution is known only by its X and Y
        /// together. The five pairs have aspect ratios of 4:3, 5:3, 5:4, 4:3 and 16:10.
        /// </summary>
        public const int Res2X = 1280;
        public const int Res2Y = 768;
        public const int Res3X = 1280;
        public const int Res3Y = 1024;
        public const int Res4X = 1600;
        public const int Res4Y = 1200;
        public const int Res5X = 1920;
        public const int Res5Y = 1200;

        // Communication protocols as the status bar names them
        public const string RS232Type = "RS-232";
        /// <summary>
        /// There is one string for each of the five CommType members, in the same order. The texts
        /// differ from the member names: TCPType is TCP/IP for TCP, and JLinkType is J-Link for
        /// JLINK.
        /// </summary>
        public const string JLinkType = "J-Link";
        public const string TCPType = "TCP/IP";
        public const string USBType = "USB";
        public const string HEWType = "HEW";

        /// <summary>
        /// Alternates a description and its patterns, separated by '|', as FileDialog.Filter
        /// expects. The first entry matches five image extensions joined by ';', and the second
        /// matches every file.
        /// </summary>
        public const string DialogFilter = "Image Files|*.bmp;*.gif;*.jpg;*.jpeg;*.png|All Files|*.*";

        // Instrument templates (Templates folder beside the executable) and chart styles
        public const string Tank1Filename = "Tank1.xml";
        /// <summary>
        /// Each instrument template's file name is its constant's name without Filename, plus .xml;
        /// for example, Tank2Filename gives Tank2.xml. The numbered series run Tank 1-3, Level 1-7,
        /// Slider 1-6, Switch 1-6, Dial 1-6, Meter 1-4, Led 1-7 and NumericControl 1-5.
        /// </summary>
        public const string Tank2Filename = "Tank2.xml";
        public const string Tank3Filename = "Tank3.xml";
        public const string Level1Filename = "Level1.xml";
        public const string Level2Filename = "Level2.xml";
        public const string Level3Filename = "Level3.xml";
        public const string Level4Filename = "Level4.xml";
        public const string Level5Filename = "Level5.xml";
        public const string Level6Filename = "Level6.xml";
        public const string Level7Filename = "Level7.xml";
        public const string Slider1Filename = "Slider1.xml";
        public const string Slider2Filename = "Slider2.xml";
        public const string Slider3Filename = "Slider3.xml";
        public const string Slider4Filename = "Slider4.xml";
        public const string Slider5Filename = "Slider5.xml";
        public const string Slider6Filename = "Slider6.xml";
        public const string Switch1Filename = "Switch1.xml";
        public const string Switch2Filename = "Switch2.xml";
        public const string Switch3Filename = "Switch3.xml";
        public const string Switch4Filename = "Switch4.xml";
        public const string Switch5Filename = "Switch5.xml";
        public const string Switch6Filename = "Switch6.xml";
        public const string Dial1Filename = "Dial1.xml";
        public const string Dial2Filename = "Dial2.xml";
        public const string Dial3Filename = "Dial3.xml";
        public const string Dial4Filename = "Dial4.xml";
        public const string Dial5Filename = "Dial5.xml";
        public const string Dial6Filename = "Dial6.xml";
        public const string Meter1Filename = "Meter1.xml";
        public const string Meter2Filename = "Meter2.xml";
        public const string Meter3Filename = "Meter3.xml";
        public const string Meter4Filename = "Meter4.xml";
        public const string Led1Filename = "Led1.xml";
        public const string Led2Filename = "Led2.xml";
        public const string Led3Filename = "Led3.xml";
        public const string Led4Filename = "Led4.xml";
        public const string Led5Filename = "Led5.xml";
        public const string Led6Filename = "Led6.xml";
        public const string Led7Filename = "Led7.xml";
        public const string NumericControl1Filename = "NumericControl1.xml";
        public const string NumericControl2Filename = "NumericControl2.xml";
        public const string NumericControl3Filename = "NumericControl3.xml";
        public const string NumericControl4Filename = "NumericControl4.xml";
        public const string NumericControl5Filename = "NumericControl5.xml";
        public const string Bitmap1Filename = "Bitmap1.xml";
        public const string Compass1Filename = "Compass1.xml";
        public const string Label1Filename = "Label1.xml";
        public const string ArtificialHorizonFilename = "ArtificialHorizon.xml";
        /// <summary>
        /// Unlike the instrument templates above, the chart style names carry no .xml extension, so
        /// code that builds a file name from them has to add any extension itself.
        /// </summary>
        public const string ChartAreaFilename = "ChartArea";
        public const string ChartLineFilename = "ChartLine";
        public const string ChartBarFilename = "ChartBar";
        public const string ChartTankFilename = "ChartTank";
        public const string ChartSplineFilename = "ChartSpline";
    }
}
