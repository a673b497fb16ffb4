/*
 * Builds a communication options page whose five panels (general, RS-232, J-Link, TCP/IP, USB) are
 * stacked at one spot and switched by tree node keys. The constructor copies every saved value
 * from Settings.Instance.CommSettings into the controls, and Leave handlers check each edited
 * field at once, restoring the saved value when it is rejected. GenerateNodes supplies the tree
 * whose keys SetNodePanel expects, and lastVisiblePanel tracks which panel is shown.
 * UpdateSettings runs the checks again, writes all fields back to the shared settings, then
 * updates the main window's status bar, so MainWindowReference must be set before it is called.
 */
namespace Caltalix.Windows.UI.Support.Options
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.IO.Ports;
    using System.Text.RegularExpressions;
    using System.Windows.Forms;
    
    using Crownwood.DotNetMagic.Controls;

    using Caltalix.Windows.Communication;
    using Caltalix.Windows.UCProbe.SharedData;
    using Caltalix.Windows.UCProbe.SharedData.Communication;
    
    /// <summary>
    /// Communication Options Panel
    /// </summary>
    public partial class CommOptions : UserControl
    {
        public const string CommPrefix = "GL";
        /// <summary>
        /// Matches the 290 x 340 size that each panel has in the designer, so the control is
        /// exactly one panel in size.
        /// </summary>
        private const int DefaultWidth = 290;
        private const int DefaultHeight = 340;
        /// <summary>
        /// Node keys shared by GenerateNodes and SetNodePanel; each begins with CommPrefix, and
        /// changing one here changes both sides together.
        /// </summary>
        private const string CommNodeKey = "GL-0";
        private const string RS232NodeKey = "GL-1";
        private const string JLINKNodeKey = "GL-2";
        private const string TCPNodeKey = "GL-3";
        private const string USBNodeKey = "GL-4";
        /// <summary>
        /// Upper bound, in milliseconds, accepted for the wait time; 3000 is allowed and 3001 is
        /// rejected.
        /// </summary>
        private const int MaxUpdateWait = 3000;
        private const int PanelXLocation = 0;
        private const int PanelYLocation = 0;
        /// <summary>
        /// Upper bound for both the TCP and the USB request delay, checked inclusively, so 0
        /// through 500 are accepted.
        /// </summary>
        private const short MaxDelay = 500;
        /// <summary>
        /// Column positions in dgDevices; they follow the order VendorId, ProductId, Device,
        /// PhysicalLocation in which the designer adds the columns.
        /// </summary>
        private const int VendorIdColIx = 0;
        private const int ProductIdColIx = 1;
        private const int DeviceColIx = 2;
        private const int PhysicalLocColIx = 3;

        /// <summary>
        /// The panel currently shown; SetNodePanel hides it before showing another, so it must
        /// never be null once construction ends.
        /// </summary>
        public Panel lastVisiblePanel;
        private MainWindow mainWindowReference;
        /// <summary>
        /// Written by GetCommType with the Global name of the selected link type.
        /// </summary>
        private string currentCommType;
        /// <summary>
        /// Grid row last entered, set by dgDevices_RowEnter and read by btnUpdate_Click.
        /// </summary>
        private int rowSelected;

        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public CommOptions()
        {
            // Controls must exist before anything below reads or writes them.
            InitializeComponent();
            Location = new Point(Global.PanelXLocation, Global.PanelYLocation);
            // Shrinks the control from the designer's 1036 x 707 work area down to a single panel;
            // LocatePanels then moves every panel into that area.
            Size = new Size(DefaultWidth, DefaultHeight);
            
            // Populate Comm Ports
            this.PopulateComPorts();
            
            // Populate TCP Settings
            this.PopulateTCPSettings();
            
            // Populate USB Settings
            this.PopulateUSBSettings();

            // Set default baud rate
            this.SetDefaultBaudRate();

           // Set Comm Type
            SetCommType();

            // Set Slow Queue Update Rate
            SetSlowUpdateRate();

            // Set Update Settings
            SetUpdateSettings();

            // Set Display Units
            SetUpdateUnitsType();

            // Set JLink Settings
            SetJLinkSettings();

            // Locate Panels
            LocatePanels();

            // Initially show the general panel
            lastVisiblePanel = pnlGeneral;
        }
        #endregion
        
        #region Event Handling Functions

        /// <summary>
        /// Hand entry of the wait time is enabled only while automatic calculation is off.
        /// </summary>
        private void cbAutomatic_CheckedChanged(object sender, EventArgs e)
        {
            this.tbWaitTime.Enabled = !this.cbAutomatic.Checked;
        }
        
        // Get Devices
        private void btnGetDevices_Click(object sender, EventArgs e)
        {
            // Clear the data grid
            this.dgDevices.Rows.Clear();
            
            List<USBTarget.UsbDeviceInfo> rawDevices;
            
            // Builds a fresh USBTarget on each click and takes its current device list.
            USBTarget usbTarget = new USBTarget();
            
            rawDevices = usbTarget.GetUsbDeviceInfo();
            
            // Removing before adding keeps exactly one RowEnter subscription no matter how often
            // the button is clicked.
            dgDevices.RowEnter -= new DataGridViewCellEventHandler(this.dgDevices_RowEnter);
            dgDevices.RowEnter += new DataGridViewCellEventHandler(this.dgDevices_RowEnter);
            
            this.PopulateGrid(rawDevices);
        }

        /// <summary>
        /// Records the entered row index so Update copies that row's ids.
        /// </summary>
        private void dgDevices_RowEnter(object sender, DataGridViewCellEventArgs e)
        {
            rowSelected = e.RowIndex;
        }
        
        // Update
        private void btnUpdate_Click(object sender, EventArgs e)
        {
            // Make sure something was selected
            if (dgDevices.SelectedCells.Count > 0)
            {
                // Update VID & PID
                tbProductId.Text = dgDevices.Rows[this.rowSelected].Cells[ProductIdColIx].Value.ToString();
                // The grid is read-only and has no new-row line, so any recorded row holds the
                // strings PopulateGrid stored.
                tbVendorId.Text = dgDevices.Rows[this.rowSelected].Cells[VendorIdColIx].Value.ToString();
            }
        }

        /// <summary>
        /// The grid is cleared before this runs, so row i holds devices[i]; for three devices, rows
        /// 0 to 2 are added and filled in order.
        /// </summary>
        private void PopulateGrid(List<USBTarget.UsbDeviceInfo> devices)
        {
            for (int i = 0; i < devices.Count; i++)
            {
                dgDevices.Rows.Add();
                dgDevices.Rows[i].Cells[ProductIdColIx].Value = devices[i].ProductID.ToString();
                dgDevices.Rows[i].Cells[VendorIdColIx].Value = devices[i].VendorID.ToString();
                dgDevices.Rows[i].Cells[DeviceColIx].Value = devices[i].FriendlyName;
                dgDevices.Rows[i].Cells[PhysicalLocColIx].Value = devices[i].PhysicalDeviceObjectName;
            }
        }
        
        /// <summary>
        /// The result is ignored here; the field already holds the saved speed again if it was
        /// rejected.
        /// </summary>
        private void cbJlinkSpeed_Leave(object sender, System.EventArgs e)
        {
            this.VerifyJLinkSettings();
        }
        
        /// <summary>
        /// All three TCP handlers run the full TCP check, so leaving any one field can also report
        /// and reset errors in the other two.
        /// </summary>
        private void tbRemoteHost_Leave(object sender, EventArgs e)
        {
            VerifyTCPSettings();
        }
        
        // Delay
        private void tbDelay_Leave(object sender, System.EventArgs e)
        {
            VerifyTCPSettings();
        }
        
        // Remote Port
        private void tbRemotePort_Leave(object sender, System.EventArgs e)
        {
            VerifyTCPSettings();
        }
        
        private void tbWaitTime_Leave(object sender, System.EventArgs e)
        {
            VerifyUpdateSettings();
        }
        #endregion
        
        #region Private Methods
        /// <summary>
        /// Shows the saved J-Link speed as text and the reset-on-connect flag.
        /// </summary>
        private void SetJLinkSettings()
        {
            cbJlinkSpeed.Text = Settings.Instance.CommSettings.CurrentJLinkSettings.Speed.ToString();
            cbxResetTarget.Checked = Settings.Instance.CommSettings.CurrentJLinkSettings.ResetUponConnection;
        }
        
        /// <summary>
        /// Loads host and port only; PopulateTCPSettings also loads the request delay.
        /// </summary>
        private void SetTCPSettings()
        {
            tbRemoteHost.Text = Settings.Instance.CommSettings.CurrentTCPSettings.RemoteHost;
            tbRemotePort.Text = Settings.Instance.CommSettings.CurrentTCPSettings.RemotePort;
        }
        
        private void SetUSBSettings()
        {
            tbVendorId.Text = Settings.Instance.CommSettings.CurrentUSBSettings.VendorId;
            tbProductId.Text = Settings.Instance.CommSettings.CurrentUSBSettings.ProductId;
        }
        
        // Locate all panels
        private void LocatePanels()
        {
            // The designer spreads the panels across a large area; moving all of them to the same
            // origin stacks them so only the visible one appears.
            pnlGeneral.Location = new Point(PanelXLocation, PanelYLocation);
            pnlRS232.Location = new Point(PanelXLocation, PanelYLocation);
            pnlJLink.Location = new Point(PanelXLocation, PanelYLocation);
            pnlTCP.Location = new Point(PanelXLocation, PanelYLocation);
            pnlUSB.Location = new Point(PanelXLocation, PanelYLocation);
        }
        
        // Get Available Ports
        private string[] GetPortNames()
        {
            // An empty array stands in for a null result so AddRange below always receives an
            // array.
            string[] portNames = SerialPort.GetPortNames();
            if (portNames == null)
                portNames = new string[0];
            return portNames;
        }
        
        private void PopulateComPorts()
        {
            // If the saved port is no longer present IndexOf gives -1, which leaves no port
            // selected; any exception is swallowed so construction continues with the list as
            // filled so far.
            try
            {
                cbComPort.Items.AddRange(this.GetPortNames());
                int defaultComPortIndex = cbComPort.Items.IndexOf(Settings.Instance.CommSettings.CurrentRS232Settings.ComPort);
                cbComPort.SelectedIndex = defaultComPortIndex;
            }
            catch
            {
            }
        }
        
        private void PopulateUSBSettings()
        {
            tbVendorId.Text = Settings.Instance.CommSettings.CurrentUSBSettings.VendorId;
            tbProductId.Text = Settings.Instance.CommSettings.CurrentUSBSettings.ProductId;
            tbUSBDelay.Text = Settings.Instance.CommSettings.CurrentUSBSettings.WriteDelay.ToString();
        }
        
        private void PopulateTCPSettings()
        {
            tbRemoteHost.Text = Settings.Instance.CommSettings.CurrentTCPSettings.RemoteHost;
            tbRemotePort.Text = Settings.Instance.CommSettings.CurrentTCPSettings.RemotePort;
            tbDelay.Text = Settings.Instance.CommSettings.CurrentTCPSettings.WriteDelay.ToString();
        }
        
        private void SetDefaultBaudRate()
        {
            // Items are strings such as "9600", so a saved rate that is not in the list gives -1
            // and leaves nothing selected; UpdateSettings would then store null.
            int defaultBaudIndex = cbBaudRate.Items.IndexOf(Settings.Instance.CommSettings.CurrentRS232Settings.BaudRate);
            cbBaudRate.SelectedIndex = defaultBaudIndex;
        }
        
        // Set Comm Type
        private void SetCommType()
        {
            // A comm type not listed here leaves every radio button unchecked.
            switch (Settings.Instance.CommSettings.CurrentCommType)
            {
                case CommType.RS232:
                    rbSerial.Checked = true;
                    break;
                case CommType.JLINK:
                    rbJlink.Checked = true;
                    break;
                case CommType.TCP:
                    rbTCP.Checked = true;
                    break;
                case CommType.USB:
                    rbUSB.Checked = true;
                    break;
                case CommType.HEW:
                    rbHew.Checked = true;
                    break;
            }
        }
        
        // Set Update Settings
        private void SetUpdateSettings()
        {
            // Setting Checked raises CheckedChanged only when the value changes, so Enabled is
            // also set directly to cover the unchanged case.
            cbAutomatic.Checked = Settings.Instance.CommSettings.AutomaticWaitTime;
            tbWaitTime.Enabled = !this.cbAutomatic.Checked;
            tbWaitTime.Text = Settings.Instance.CommSettings.WaitTime.ToString();
        }
        
        private void SetSlowUpdateRate()
        {
            // Maps the saved period in seconds to its list position; 30 selects index 1, while any
            // other value such as 45 falls back to index 0, the 10-second entry.
            switch (Settings.Instance.CommSettings.SlowQueueUpdateRate)
            {
                case 10:
                    cbUpdateRate.SelectedIndex = 0;
                    break;
                case 30:
                    cbUpdateRate.SelectedIndex = 1;
                    break;
                case 60:
                    cbUpdateRate.SelectedIndex = 2;
                    break;
                default:
                    cbUpdateRate.SelectedIndex = 0;
                    break;
            }
        }
        
        // Set Bytes/Symbols data
        private void SetUpdateUnitsType()
        {
            // An unrecognised unit leaves both unit radio buttons unchecked.
            switch (Settings.Instance.CommSettings.DisplayUnits)
            {
                case UnitType.BYTES:
                    rbBytesSec.Checked = true;
                    break;
                case UnitType.SYMBOLS:
                    rbSymbolsSec.Checked = true;
                    break;
            }
        }
        
        // Helpers to simplify:
        private CommType GetCommType()
        {
            // RS-232 is returned when no radio button is checked; as a side effect the matching
            // Global type name is stored in currentCommType.
            CommType newCommType = CommType.RS232;
            if (rbJlink.Checked)
            {
                newCommType = CommType.JLINK;
                currentCommType = Global.JLinkType;
            }
            else if (rbSerial.Checked)
            {
                newCommType = CommType.RS232;
                currentCommType = Global.RS232Type;
            }
            else if (rbTCP.Checked)
            {
                newCommType = CommType.TCP;
                currentCommType = Global.TCPType;
            }
            else if (rbUSB.Checked)
            {
                newCommType = CommType.USB;
                currentCommType = Global.USBType;
            }
            else if (rbHew.Checked)
            {
                newCommType = CommType.HEW;
                currentCommType = Global.HEWType;
            }
            return newCommType;
        }
        
        private UnitType GetUnitType()
        {
            // Bytes is returned when neither unit button is checked.
            UnitType unitType = UnitType.BYTES;
            if (rbBytesSec.Checked)
            {
                unitType = UnitType.BYTES;
            }
            else if (rbSymbolsSec.Checked)
            {
                unitType = UnitType.SYMBOLS;
            }
            return unitType;
        }

        /// <summary>
        /// Returns true on failure. Only the request delay is checked; a value that is not an
        /// integer, or lies outside 0 to 500, shows a message and restores the saved delay.
        /// </summary>
        private bool VerifyUSBSettings()
        {
            bool verifyFailure = false;
            try
            {
                Int32 writeDelay = Convert.ToInt32(tbUSBDelay.Text);
                if (writeDelay < 0 || writeDelay > MaxDelay)
                    throw new FormatException();
            }
            catch
            {
                MessageBox.Show("Invalid write delay.  Must be a number between 0 and " + MaxDelay + ".", "Invalid write delay", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                verifyFailure = true;
                tbUSBDelay.Text = Settings.Instance.CommSettings.CurrentUSBSettings.WriteDelay.ToString();
            }
            return verifyFailure;
        }
        
        /// <summary>
        /// Returns true on failure. Non-numeric or negative text shows a message and restores the
        /// saved speed; zero is accepted.
        /// </summary>
        private bool VerifyJLinkSettings()
        {
            bool verifyFailure = false;
            try
            {
                Int32 speed = Convert.ToInt32(cbJlinkSpeed.Text);
                if (speed < 0)
                    throw new FormatException();
            }
            catch
            {
                verifyFailure = true;
                MessageBox.Show("The speed must be greater than 0.", "Invalid speed", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                cbJlinkSpeed.Text = Settings.Instance.CommSettings.CurrentJLinkSettings.Speed.ToString();
            }
            return verifyFailure;
        }
        
        private bool VerifyUpdateSettings()
        {
            bool verifyFailure = false;
            try
            {
                Int32 waitTime = Convert.ToInt32(tbWaitTime.Text);
                // Accepts 0 to 3000 inclusive; any other value, or text that does not parse, takes
                // the catch branch and restores the saved wait time.
                if (waitTime < 0 || waitTime > MaxUpdateWait)
                    throw new FormatException();
            }
            catch
            {
                verifyFailure = true;
                MessageBox.Show("The wait time must be greater than 0 and less than "+ MaxUpdateWait.ToString() + ".", "Invalid wait time", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                tbWaitTime.Text = Settings.Instance.CommSettings.WaitTime.ToString();
            }
            return verifyFailure;
        }
        
        /// <summary>
        /// Checks host, port and delay in turn, showing a message for each failing field and
        /// restoring its saved value; the result is true if any of the three failed.
        /// </summary>
        private bool VerifyTCPSettings()
        {
            bool verifyFailure = false;
            
            // Remote Host verification
            bool address = Regex.IsMatch(tbRemoteHost.Text, @"\A(?:\b(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\.(25[0-5]|2[0-4][0-9]|[01]?[0-9][0-9]?)\b)\z");
            // The pattern accepts only four dot-separated numbers each from 0 to 255 covering the
            // whole text, so a host name or an octet of 300 is rejected.
            if (!address)
            {
                MessageBox.Show("Invalid ip address format.", "Invalid ip address", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                tbRemoteHost.Text = "";
                verifyFailure = true;
                tbRemoteHost.Text = Settings.Instance.CommSettings.CurrentTCPSettings.RemoteHost;
            }
            
            // Remote Port verification
            try
            {
                Int32 rPort = Convert.ToInt32(tbRemotePort.Text);
                // Valid ports run from 0 to IPEndPoint.MaxPort; text that does not parse as an
                // Int32 also lands in the catch.
                if ((rPort < 0) || (rPort > System.Net.IPEndPoint.MaxPort)) throw new FormatException();
            }
            catch
            {
                MessageBox.Show("Invalid port number format.", "Invalid port number", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                verifyFailure = true;
                tbRemotePort.Text = Settings.Instance.CommSettings.CurrentTCPSettings.RemotePort;
            }
            
            // Delay verification
            try
            {
                // Parsed as Int16 to match the stored type, so text above 32767 overflows and
                // falls into the same catch as values over 500.
                Int16 delay = Convert.ToInt16(tbDelay.Text);
                if (delay < 0 || delay > MaxDelay)
                    throw new FormatException();
            }
            catch
            {
                MessageBox.Show("Invalid write delay.  Must be a number between 0 and " + MaxDelay + ".", "Invalid write delay", MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                verifyFailure = true;
                tbDelay.Text = Settings.Instance.CommSettings.CurrentTCPSettings.WriteDelay.ToString();
            }
            return verifyFailure;
        }
        #endregion
        
        #region Public Functions
        
        public MainWindow MainWindowReference
        {
            get
            {
                return mainWindowReference;
            }
            set
            {
                mainWindowReference = value;
            }
        }
        
        /// <summary>
        /// Hides the previous panel and shows the one for the key; an unknown key changes nothing.
        /// </summary>
        public void SetNodePanel(string nodeKey)
        {
            switch (nodeKey)
            {
                case RS232NodeKey:
                    this.lastVisiblePanel.Visible = false;
                    this.pnlRS232.Visible = true;
                    lastVisiblePanel = pnlRS232;
                    break;
                case CommNodeKey:
                    this.lastVisiblePanel.Visible = false;
                    this.pnlGeneral.Visible = true;
                    lastVisiblePanel = pnlGeneral;
                    break;
                case JLINKNodeKey:
                    this.lastVisiblePanel.Visible = false;
                    this.pnlJLink.Visible = true;
                    lastVisiblePanel = pnlJLink;
                    break;
                case TCPNodeKey:
                    this.lastVisiblePanel.Visible = false;
                    this.pnlTCP.Visible = true;
                    lastVisiblePanel = pnlTCP;
                    break;
                case USBNodeKey:
                    this.lastVisiblePanel.Visible = false;
                    this.pnlUSB.Visible = true;
                    lastVisiblePanel = pnlUSB;
                    break;
            }
        }
        
        /// <summary>
        /// Builds a root node with the general key and four child nodes for RS-232, J-Link, TCP/IP
        /// and USB, whose keys select panels in SetNodePanel.
        /// </summary>
        public Node GenerateNodes()
        {
            Node commGroupNode = new Node("Communication");
            commGroupNode.Key = CommNodeKey;
            
            Node rs232Node = new Node("RS-232");
            rs232Node.Key = RS232NodeKey;
            
            
            Node jLinkNode = new Node("J-Link");
            jLinkNode.Key = JLINKNodeKey;
            
            Node tcpNode = new Node("TCP/IP");
            tcpNode.Key = TCPNodeKey;
            
            Node usbNode = new Node("USB");
            usbNode.Key = USBNodeKey;
            
            commGroupNode.Nodes.Add(rs232Node);
            commGroupNode.Nodes.Add(jLinkNode);
            commGroupNode.Nodes.Add(tcpNode);
            commGroupNode.Nodes.Add(usbNode);
            return commGroupNode;
        }
        
        /// <summary>
        /// Returns true when a check failed, in which case nothing is saved. Because the checks are
        /// joined with ||, those after the first failing one are not run, so at most one group's
        /// messages appear per call.
        /// </summary>
        public bool UpdateSettings()
        {
            bool verifyFailure = VerifyJLinkSettings()
                               || VerifyTCPSettings()
                               || VerifyUpdateSettings()
                               || VerifyUSBSettings();
            if (!verifyFailure)
            {
                Settings.Instance.CommSettings.CurrentCommType = GetCommType();
                Settings.Instance.CommSettings.CurrentRS232Settings.BaudRate = cbBaudRate.SelectedItem as string;
                Settings.Instance.CommSettings.CurrentRS232Settings.ComPort = cbComPort.SelectedItem as string;
                
                Settings.Instance.CommSettings.CurrentJLinkSettings.ResetUponConnection = cbxResetTarget.Checked;
                // Safe to parse here only because the checks above already accepted this text.
                Settings.Instance.CommSettings.CurrentJLinkSettings.Speed = Convert.ToInt32(cbJlinkSpeed.Text);
                
                // Parses the combo's text rather than its selected index, so a typed value is
                // stored as entered.
                Settings.Instance.CommSettings.SlowQueueUpdateRate = Convert.ToInt32(cbUpdateRate.Text);
                Settings.Instance.CommSettings.DisplayUnits = GetUnitType();
                
                Settings.Instance.CommSettings.CurrentTCPSettings.RemoteHost = tbRemoteHost.Text;
                Settings.Instance.CommSettings.CurrentTCPSettings.RemotePort = tbRemotePort.Text;
                Settings.Instance.CommSettings.CurrentTCPSettings.WriteDelay = Convert.ToInt16(tbDelay.Text);
                
                Settings.Instance.CommSettings.CurrentUSBSettings.ProductId = tbProductId.Text;
                Settings.Instance.CommSettings.CurrentUSBSettings.VendorId = tbVendorId.Text;
                Settings.Instance.CommSettings.CurrentUSBSettings.WriteDelay = Convert.ToInt16(tbUSBDelay.Text);
                
                Settings.Instance.CommSettings.WaitTime = Convert.ToInt32(tbWaitTime.Text);
                Settings.Instance.CommSettings.AutomaticWaitTime = cbAutomatic.Checked;
                
                // Requires MainWindowReference to have been set; the status bar shows the text
                // built from the just-saved settings.
                this.mainWindowReference.SetStatusBarCommMessage(Settings.Instance.CommSettings.GetCommSettings());
            }
            return verifyFailure;
        }
        
        /// <summary>
        /// Leaves only RS-232 and J-Link selectable.
        /// </summary>
        public void DisableProtocolsForDemo()
        {
            this.rbTCP.Enabled = false;
            this.rbUSB.Enabled = false;
            this.rbHew.Enabled = false;
        }
        #endregion
    }
}
