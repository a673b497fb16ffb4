/*
 * Exercises run mode end to end and the byte-order decoding beneath it. Through Screens, a data
 * screen gets a gauge bound to Speed and a workbook bound to Speed and Total, with the connection
 * pointed at a loopback port. Start/Stop is pressed by calling the ribbon handler directly. One
 * test launches the bundled simulation as the target on that port, watches the values change and
 * then checks that they freeze after stopping. Another points at a port where nothing answers and
 * reads the timeout from the status bar; the decoding test needs no UI.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using Caltalix.Windows.Communication;
using Caltalix.Windows.UCProbe.SharedData;
using Caltalix.Windows.UCProbe.SharedData.Communication;
using Caltalix.Windows.UI;
using Caltalix.Windows.UI.Support;
using PerpetuumSoft.Instrumentation.Windows.Forms;
using Xunit;

namespace Caltalix.Tests
{
    public class RunTests
    {
        /// <summary>
        /// Binding to port 0 lets the system pick a free loopback port; the socket is closed on
        /// return, so the port is free but not reserved when it is used.
        /// </summary>
        private static int FreeUdpPort()
        {
            using (UdpClient client = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
            {
                return ((IPEndPoint)client.Client.LocalEndPoint).Port;
            }
        }

        // A data screen with a gauge and a workbook showing symbols of the test symbol file, to be read from that port
        private static MainWindow StartWithGaugeAndWorkbook(int port, out Control gauge, out Control workbook)
        {
            MainWindow mainWindow = Ui.Start();
            // Ui.Start has already reset the settings for a new user, so the connection changes
            // below are the ones the run uses.
            TCPSettings tcp = Settings.Instance.CommSettings.CurrentTCPSettings;
            Settings.Instance.CommSettings.CurrentCommType = CommType.TCP;
            tcp.RemoteHost = "127.0.0.1";
            tcp.RemotePort = port.ToString();
            string file = Screens.DataFile("target32le.elf");
            Screens.OpenSymbolFile(mainWindow, file);
            gauge = Screens.Drop(mainWindow, "rbbDial1", 40, 40);
            // The last dropped component has the focus, so checking Speed here binds it to the
            // gauge; after the workbook drop the next two checks bind Speed and Total to the
            // workbook.
            Screens.CheckSymbol(mainWindow, file, "Speed", true);
            workbook = Screens.Drop(mainWindow, "rbbWorkbook", 300, 40);
            Screens.CheckSymbol(mainWindow, file, "Speed", true);
            Screens.CheckSymbol(mainWindow, file, "Total", true);
            return mainWindow;
        }

        private static void PressStartStop(MainWindow mainWindow)
        {
            // Invokes the click handler with the button as sender, as a ribbon click would,
            // without going through the ribbon's mouse handling.
            Ui.Call(mainWindow, "rbbStartStop_Click", Ui.Field<Divelements.SandRibbon.Button>(mainWindow, "rbbStartStop"), EventArgs.Empty);
        }

        private static string StatusText(MainWindow mainWindow)
        {
            return Ui.Field<Divelements.SandRibbon.Label>(mainWindow, "sbSpecificMessage").Text;
        }

        [Fact]
        public void StartShowsTheTargetsChangingValuesAndStopReturnsToEditing()
        {
            int port = FreeUdpPort();
            string demo = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Simulation", "uC-Probe_WindowsDemo.exe");
            // The simulation is told which free port to serve; its standard output is redirected
            // so it does not write to the test's console.
            ProcessStartInfo target = new ProcessStartInfo(demo, "--port " + port);
            target.UseShellExecute = false;
            target.RedirectStandardOutput = true;
            using (Process demoTarget = Process.Start(target))
            {
                try
                {
                    Ui.Run(delegate
                    {
                        Control gauge, workbook;
                        MainWindow mainWindow = StartWithGaugeAndWorkbook(port, out gauge, out workbook);
                        IndicatorWidget widget = gauge.Controls.OfType<IndicatorWidget>().Single();
                        DataGridView grid = workbook.Controls.OfType<DataGridView>().Single();

                        PressStartStop(mainWindow);
                        Assert.Equal(Global.WindowState.Run, mainWindow.GetCurrentState());
                        // Column 3 of the workbook's first row shows a read value; waiting until
                        // it is no longer empty shows that data has arrived.
                        Assert.True(Ui.WaitFor(() => grid.Rows[0].Cells[3].Value as string != string.Empty, 5000));
                        // The gauge's first value is a reference; the next waits pass only once
                        // both the gauge and the workbook show something else, i.e. the target
                        // keeps sending.
                        double first = widget.Instrument.Value;
                        Assert.True(Ui.WaitFor(() => widget.Instrument.Value != first, 5000));
                        Assert.True(Ui.WaitFor(() => grid.Rows[0].Cells[3].Value as string != first.ToString(), 5000));
                        // While data flows the specific status message ends in a byte rate.
                        Assert.True(Ui.WaitFor(() => StatusText(mainWindow).EndsWith("bytes/sec"), 3000));

                        PressStartStop(mainWindow);
                        Assert.Equal(Global.WindowState.Edit, mainWindow.GetCurrentState());
                        Assert.True(mainWindow.SymbolBrowserRef.IsOpen && !mainWindow.SymbolBrowserRef.Collapsed);
                        double stopped = widget.Instrument.Value;
                        // After Stop, 300 ms of pumping must leave the gauge where it was, so no
                        // reads arrive after stopping.
                        Ui.Pump(300);
                        Assert.Equal(stopped, widget.Instrument.Value);
                    });
                }
                finally
                {
                    // Killed in finally so a failed assertion does not leave the simulation
                    // running.
                    demoTarget.Kill();
                }
            }
        }

        [Fact]
        public void ATargetThatDoesNotAnswerWithinTheWaitTimeIsShownInTheStatusBar()
        {
            Ui.Run(delegate
            {
                Control gauge, workbook;
                MainWindow mainWindow = StartWithGaugeAndWorkbook(FreeUdpPort(), out gauge, out workbook);
                // Set after Start so the fixed 200 ms wait applies instead of the automatic one.
                Settings.Instance.CommSettings.AutomaticWaitTime = false;
                Settings.Instance.CommSettings.WaitTime = 200;

                PressStartStop(mainWindow);
                // Nothing listens on the fresh port, so the status bar reports the fixed wait and
                // the gauge keeps its value of 0.
                Assert.True(Ui.WaitFor(() => StatusText(mainWindow) == "No answer from the target within 200 ms", 3000));
                Assert.Equal(0, gauge.Controls.OfType<IndicatorWidget>().Single().Instrument.Value);
                PressStartStop(mainWindow);

                // A target that takes longer than the automatic wait time: the wait grows, past the fixed one above
                using (UdpClient silentTarget = new UdpClient(new IPEndPoint(IPAddress.Loopback, 0)))
                {
                    // The bound but silent client holds the port for the rest of the block and
                    // never answers.
                    Settings.Instance.CommSettings.CurrentTCPSettings.RemotePort = ((IPEndPoint)silentTarget.Client.LocalEndPoint).Port.ToString();
                    Settings.Instance.CommSettings.AutomaticWaitTime = true;
                    PressStartStop(mainWindow);
                    // Word 6 of the message is the wait in ms: in "No answer from the target
                    // within 200 ms" it is 200, so this passes only once the automatic wait has
                    // grown past 200.
                    Assert.True(Ui.WaitFor(() => StatusText(mainWindow).StartsWith("No answer") && int.Parse(StatusText(mainWindow).Split(' ')[6]) > 200, 3000));
                    PressStartStop(mainWindow);
                }
            });
        }

        [Fact]
        public void ValuesAreDecodedInTheTargetsByteOrder()
        {
            // A single byte reads the same in either order; for more bytes little endian puts the
            // first byte lowest, so {0x12, 0x34} gives 0x3412 and big endian gives 0x1234; eight
            // bytes fill the whole ulong.
            Assert.Equal(0xA5UL, Target.Decode(new byte[] { 0xA5 }, ByteOrder.LittleEndian));
            Assert.Equal(0xA5UL, Target.Decode(new byte[] { 0xA5 }, ByteOrder.BigEndian));
            Assert.Equal(0x3412UL, Target.Decode(new byte[] { 0x12, 0x34 }, ByteOrder.LittleEndian));
            Assert.Equal(0x1234UL, Target.Decode(new byte[] { 0x12, 0x34 }, ByteOrder.BigEndian));
            Assert.Equal(0x78563412UL, Target.Decode(new byte[] { 0x12, 0x34, 0x56, 0x78 }, ByteOrder.LittleEndian));
            Assert.Equal(0x12345678UL, Target.Decode(new byte[] { 0x12, 0x34, 0x56, 0x78 }, ByteOrder.BigEndian));
            byte[] eight = { 0x01, 0x23, 0x45, 0x67, 0x89, 0xAB, 0xCD, 0xEF };
            Assert.Equal(0xEFCDAB8967452301UL, Target.Decode(eight, ByteOrder.LittleEndian));
            Assert.Equal(0x0123456789ABCDEFUL, Target.Decode(eight, ByteOrder.BigEndian));
        }
    }
}
