/*
 * Holds the program's settings as one serializable object graph reached through Settings.Instance:
 * connection settings per link type, display and grid options, the recent-workspace list and the
 * target's byte order. Save writes the whole graph with BinaryFormatter to Settings.dat in
 * DataFolder, and Load reads it back and moves the saved parts into the current object. The target
 * classes read Settings.Instance.CommSettings when they open, so changes apply from the next
 * connection. Grid passes changes on through a static callback list, ScreenOptions through a flag
 * that is cleared when read.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Caltalix.Windows.UCProbe.SharedData.Communication;

namespace Caltalix.Windows.UCProbe.SharedData
{
    /// <summary>
    /// The application's settings; kept in the user's application-data folder and in each workspace.
    /// </summary>
    [Serializable]
    public class Settings
    {
        private const string SettingsFilename = "Settings.dat";

        /// <summary>
        /// Starts with defaults; the setter lets other code swap in a whole settings object, and
        /// each target picks it up at its next Open.
        /// </summary>
        private static Settings instance = new Settings();

        private CommSettings commSettings = new CommSettings();
        private EnvironmentSettings environmentSettings = new EnvironmentSettings();
        private RecentWorkspaceList recentWorkspaces = new RecentWorkspaceList();
        private TargetSettings targetSettings = new TargetSettings();
        /// <summary>
        /// Not serialized, so an object produced by Load's deserialization has it false; Load
        /// itself leaves this object's flag as it was.
        /// </summary>
        [NonSerialized]
        private bool changed;

        public static Settings Instance
        {
            get { return instance; }
            set { instance = value; }
        }

        // The folder of the user's own application data for this program
        public static string DataFolder
        {
            get { return Path.Combine(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "Caltalix"), "uC-Probe"); }
        }

        public CommSettings CommSettings { get { return commSettings; } }
        public EnvironmentSettings EnvironmentSettings { get { return environmentSettings; } }
        public RecentWorkspaceList RecentWorkspaces { get { return recentWorkspaces; } }
        public TargetSettings TargetSettings { get { return targetSettings; } }

        public bool Changed
        {
            get { return changed; }
            set { changed = value; }
        }

        public void Save()
        {
            // CreateDirectory does nothing when the folder exists and creates both levels on a
            // first save.
            Directory.CreateDirectory(DataFolder);
            using (Stream stream = File.Create(Path.Combine(DataFolder, SettingsFilename)))
            {
                // Writes every instance field of the graph, including the private ones of the
                // nested settings classes; NonSerialized fields such as changed and
                // TCPSettings.simulation are left out, and so is Grid's static callback list.
                new BinaryFormatter().Serialize(stream, this);
            }
        }

        // Takes the settings saved by the last Save, if there are any.
        public void Load()
        {
            string filepath = Path.Combine(DataFolder, SettingsFilename);
            if (File.Exists(filepath))
            {
                Settings saved;
                using (Stream stream = File.OpenRead(filepath))
                {
                    // Deserialization fills the fields straight from the file without running
                    // field initializers or constructors, so the defaults written in these classes
                    // apply only to settings built new; renaming a field in any of them changes
                    // what Load can read from a file written before.
                    saved = (Settings)new BinaryFormatter().Deserialize(stream);
                }
                // Copies the four parts into this object rather than replacing it, so references
                // to this Settings stay valid; code that kept one of the old parts, such as a
                // CommSettings, still holds the old values.
                commSettings = saved.commSettings;
                environmentSettings = saved.environmentSettings;
                recentWorkspaces = saved.recentWorkspaces;
                targetSettings = saved.targetSettings;
            }
        }
    }

    [Serializable]
    public class CommSettings
    {
        private const string Separator = "   ";

        /// <summary>
        /// A fresh settings object connects over TCP.
        /// </summary>
        private CommType currentCommType = CommType.TCP;
        private RS232Settings rs232Settings = new RS232Settings();
        private JLinkSettings jLinkSettings = new JLinkSettings();
        private TCPSettings tcpSettings = new TCPSettings();
        private USBSettings usbSettings = new USBSettings();
        private int slowQueueUpdateRate = 10;
        private UnitType displayUnits = UnitType.BYTES;
        private int waitTime = 500;
        private bool automaticWaitTime = true;

        public CommType CurrentCommType { get { return currentCommType; } set { currentCommType = value; } }
        public RS232Settings CurrentRS232Settings { get { return rs232Settings; } }
        public JLinkSettings CurrentJLinkSettings { get { return jLinkSettings; } }
        public TCPSettings CurrentTCPSettings { get { return tcpSettings; } }
        public USBSettings CurrentUSBSettings { get { return usbSettings; } }

        // Seconds between two reads of the symbols of the screens that are not shown
        public int SlowQueueUpdateRate { get { return slowQueueUpdateRate; } set { slowQueueUpdateRate = value; } }
        public UnitType DisplayUnits { get { return displayUnits; } set { displayUnits = value; } }

        // Milliseconds to wait for the target's answer
        public int WaitTime { get { return waitTime; } set { waitTime = value; } }
        public bool AutomaticWaitTime { get { return automaticWaitTime; } set { automaticWaitTime = value; } }

        // The connection as the status bar shows it
        public string GetCommSettings()
        {
            // The parts are joined with three-space separators, e.g. RS-232 on port COM3 at 115200
            // gives Global.RS232Type followed by "   COM3   115200".
            switch (currentCommType)
            {
                case CommType.RS232:
                    return Global.RS232Type + Separator + rs232Settings.ComPort + Separator + rs232Settings.BaudRate;
                case CommType.JLINK:
                    return Global.JLinkType + Separator + jLinkSettings.Speed + " kHz";
                case CommType.USB:
                    return Global.USBType + Separator + usbSettings.VendorId + Separator + usbSettings.ProductId;
                case CommType.HEW:
                    return Global.HEWType;
                // TCP and any value not listed above fall here.
                default:
                    return Global.TCPType + Separator + tcpSettings.RemoteHost + Separator + tcpSettings.RemotePort;
            }
        }
    }

    [Serializable]
    public class RS232Settings
    {
        private string comPort = string.Empty;
        /// <summary>
        /// Kept as text; SerialTarget turns it into a number with int.Parse when it opens the port.
        /// </summary>
        private string baudRate = "115200";

        public string ComPort
        {
            get { return comPort; }
            set { comPort = value; }
        }

        public string BaudRate
        {
            get { return baudRate; }
            set { baudRate = value; }
        }
    }

    [Serializable]
    public class JLinkSettings
    {
        /// <summary>
        /// Starts at 4000, handed to JLinkArm.SetSpeed on Open.
        /// </summary>
        private int speed = 4000;
        private bool resetUponConnection;

        // kHz
        public int Speed
        {
            get { return speed; }
            set { speed = value; }
        }

        public bool ResetUponConnection
        {
            get { return resetUponConnection; }
            set { resetUponConnection = value; }
        }
    }

    [Serializable]
    public class TCPSettings
    {
        /// <summary>
        /// These defaults match the host and port TCPTarget uses for the simulation.
        /// </summary>
        private string remoteHost = "127.0.0.1";
        private string remotePort = "9930";
        private short writeDelay;
        [NonSerialized]
        private bool simulation;

        public string RemoteHost
        {
            get { return remoteHost; }
            set { remoteHost = value; }
        }

        public string RemotePort
        {
            get { return remotePort; }
            set { remotePort = value; }
        }

        // Milliseconds between two requests
        public short WriteDelay
        {
            get { return writeDelay; }
            set { writeDelay = value; }
        }

        // Whether the target is the simulation (not kept between runs)
        public bool Simulation { get { return simulation; } set { simulation = value; } }
    }

    [Serializable]
    public class USBSettings
    {
        /// <summary>
        /// USBTarget parses both IDs as bare hex, so these empty defaults make its Open throw until
        /// they are set.
        /// </summary>
        private string vendorId = string.Empty;
        private string productId = string.Empty;
        private short writeDelay;

        public string VendorId
        {
            get { return vendorId; }
            set { vendorId = value; }
        }

        public string ProductId
        {
            get { return productId; }
            set { productId = value; }
        }

        public short WriteDelay
        {
            get { return writeDelay; }
            set { writeDelay = value; }
        }
    }

    [Serializable]
    public class TargetSettings
    {
        private ByteOrder byteOrder;

        // Byte order of the target's memory, used to decode the values read from it
        public ByteOrder ByteOrder
        {
            get { return byteOrder; }
            set { byteOrder = value; }
        }
    }

    [Serializable]
    public class EnvironmentSettings
    {
        private Grid gridOptions = new Grid();
        private ScreenOptions screenOptions = new ScreenOptions();

        public Grid GridOptions { get { return gridOptions; } }
        public ScreenOptions ScreenOptions { get { return screenOptions; } }
    }

    [Serializable]
    public class Grid
    {
        public delegate void GridUpdate();

        // The data screens that follow the grid settings (not kept with the settings)
        private static readonly List<GridUpdate> gridUpdates = new List<GridUpdate>();

        private int spacing = 10;
        private Color gridColor = Color.LightGray;
        private bool snapToGrid = true;
        private DashStyle dashStyle = DashStyle.Solid;

        public int Spacing
        {
            get { return spacing; }
            set { spacing = value; }
        }

        public Color GridColor
        {
            get { return gridColor; }
            set { gridColor = value; }
        }

        public bool SnapToGrid
        {
            get { return snapToGrid; }
            set { snapToGrid = value; }
        }

        public DashStyle DashStyle
        {
            get { return dashStyle; }
            set { dashStyle = value; }
        }

        public void OnGridUpdate(GridUpdate gridUpdate)
        {
            // Registers in a static list, so a callback added through any Grid object, including
            // one that Load puts in place, is called by UpdateGrid on every Grid.
            gridUpdates.Add(gridUpdate);
        }

        public void UpdateGrid()
        {
            // Iterates a copy so a callback may register another without breaking the loop.
            foreach (GridUpdate gridUpdate in gridUpdates.ToArray())
            {
                gridUpdate();
            }
        }
    }

    [Serializable]
    public class ScreenOptions
    {
        private int xResolution = Global.Res1X;
        private int yResolution = Global.Res1Y;
        private Color penColor = Color.Red;
        private DashStyle dashStyle = DashStyle.Dash;
        private bool showBoundaries;
        private bool updated;

        /// <summary>
        /// Each setter raises the flag only when the value differs; setting XResolution to its
        /// current value leaves Updated as it was.
        /// </summary>
        public int XResolution { get { return xResolution; } set { updated |= xResolution != value; xResolution = value; } }
        public int YResolution { get { return yResolution; } set { updated |= yResolution != value; yResolution = value; } }
        public Color PenColor { get { return penColor; } set { updated |= penColor != value; penColor = value; } }
        public DashStyle DashStyle { get { return dashStyle; } set { updated |= dashStyle != value; dashStyle = value; } }
        public bool ShowBoundaries { get { return showBoundaries; } set { updated |= showBoundaries != value; showBoundaries = value; } }

        // Whether a value changed since this was last asked
        public bool Updated
        {
            get
            {
                // Read-and-reset: the first read after a change returns true and the next returns
                // false, so only one caller sees each change.
                bool wasUpdated = updated;
                updated = false;
                return wasUpdated;
            }
        }
    }

    [Serializable]
    public class RecentWorkspaceList
    {
        /// <summary>
        /// Four workspaces are remembered unless Capacity is changed.
        /// </summary>
        private int capacity = 4;
        private readonly List<string> recentWorkspaces = new List<string>();

        // How many workspaces are remembered
        public int Capacity
        {
            get { return capacity; }
            set
            {
                // Lowering the capacity drops the oldest at once, e.g. capacity 2 on [a, b, c]
                // leaves [b, c]; 0 empties the list.
                capacity = value;
                Trim();
            }
        }

        // The remembered workspaces, the most recent last
        public List<string> RecentWorkspaces { get { return recentWorkspaces; } }

        public void AddWorkspace(string filepath)
        {
            // A path already present is moved to the end rather than added twice: [a, b, c, d]
            // plus b gives [a, c, d, b], and then adding e at capacity 4 gives [c, d, b, e].
            recentWorkspaces.Remove(filepath);
            recentWorkspaces.Add(filepath);
            Trim();
            // Marks the global settings as changed, whichever settings object owns this list.
            Settings.Instance.Changed = true;
        }

        private void Trim()
        {
            while (recentWorkspaces.Count > capacity)
            {
                // Index 0 holds the oldest path.
                recentWorkspaces.RemoveAt(0);
            }
        }
    }
}
