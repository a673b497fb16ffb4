namespace Caltalix.Windows.UI.Support.Options
{
    partial class CommOptions
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary>
        /// Required method for Designer support.
        /// </summary>
        private void InitializeComponent()
        {
            this.pnlRS232 = new System.Windows.Forms.Panel();
            this.gbRS232Settings = new System.Windows.Forms.GroupBox();
            this.cbComPort = new System.Windows.Forms.ComboBox();
            this.cbBaudRate = new System.Windows.Forms.ComboBox();
            this.lblBaudRate = new System.Windows.Forms.Label();
            this.lblComPort = new System.Windows.Forms.Label();
            this.pnlGeneral = new System.Windows.Forms.Panel();
            this.grbUpdateInfo = new System.Windows.Forms.GroupBox();
            this.cbAutomatic = new System.Windows.Forms.CheckBox();
            this.lblWaitTimeMs = new System.Windows.Forms.Label();
            this.tbWaitTime = new System.Windows.Forms.TextBox();
            this.lblWaitTime = new System.Windows.Forms.Label();
            this.rbBytesSec = new System.Windows.Forms.RadioButton();
            this.rbSymbolsSec = new System.Windows.Forms.RadioButton();
            this.lblUnits = new System.Windows.Forms.Label();
            this.cbUpdateRate = new System.Windows.Forms.ComboBox();
            this.lblSlowUpdateRate = new System.Windows.Forms.Label();
            this.gbSettings = new System.Windows.Forms.GroupBox();
            this.rbHew = new System.Windows.Forms.RadioButton();
            this.rbUSB = new System.Windows.Forms.RadioButton();
            this.rbTCP = new System.Windows.Forms.RadioButton();
            this.rbSerial = new System.Windows.Forms.RadioButton();
            this.rbJlink = new System.Windows.Forms.RadioButton();
            this.pnlJLink = new System.Windows.Forms.Panel();
            this.gbJLinkSettings = new System.Windows.Forms.GroupBox();
            this.lblSpeedUnits = new System.Windows.Forms.Label();
            this.cbxResetTarget = new System.Windows.Forms.CheckBox();
            this.cbJlinkSpeed = new System.Windows.Forms.ComboBox();
            this.lblJlinkSpeed = new System.Windows.Forms.Label();
            this.pnlTCP = new System.Windows.Forms.Panel();
            this.gbUpdate = new System.Windows.Forms.GroupBox();
            this.lblMilliSeconds = new System.Windows.Forms.Label();
            this.lblDelay = new System.Windows.Forms.Label();
            this.tbDelay = new System.Windows.Forms.TextBox();
            this.gbTCPSettings = new System.Windows.Forms.GroupBox();
            this.tbRemotePort = new System.Windows.Forms.TextBox();
            this.lblRemotePort = new System.Windows.Forms.Label();
            this.tbRemoteHost = new System.Windows.Forms.TextBox();
            this.lblHost = new System.Windows.Forms.Label();
            this.pnlUSB = new System.Windows.Forms.Panel();
            this.gbDevices = new System.Windows.Forms.GroupBox();
            this.btnUpdate = new System.Windows.Forms.Button();
            this.btnGetDevices = new System.Windows.Forms.Button();
            this.dgDevices = new System.Windows.Forms.DataGridView();
            this.VendorId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.ProductId = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.Device = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.PhysicalLocation = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this.gbUSBSettings = new System.Windows.Forms.GroupBox();
            this.lblDelayUnits = new System.Windows.Forms.Label();
            this.lblUSBDelay = new System.Windows.Forms.Label();
            this.tbUSBDelay = new System.Windows.Forms.TextBox();
            this.tbProductId = new System.Windows.Forms.TextBox();
            this.lblProductId = new System.Windows.Forms.Label();
            this.lblVendorId = new System.Windows.Forms.Label();
            this.tbVendorId = new System.Windows.Forms.TextBox();
            this.pnlRS232.SuspendLayout();
            this.gbRS232Settings.SuspendLayout();
            this.pnlGeneral.SuspendLayout();
            this.grbUpdateInfo.SuspendLayout();
            this.gbSettings.SuspendLayout();
            this.pnlJLink.SuspendLayout();
            this.gbJLinkSettings.SuspendLayout();
            this.pnlTCP.SuspendLayout();
            this.gbUpdate.SuspendLayout();
            this.gbTCPSettings.SuspendLayout();
            this.pnlUSB.SuspendLayout();
            this.gbDevices.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.dgDevices)).BeginInit();
            this.gbUSBSettings.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlRS232
            // 
            this.pnlRS232.BackColor = System.Drawing.SystemColors.Control;
            this.pnlRS232.Controls.Add(this.gbRS232Settings);
            this.pnlRS232.Location = new System.Drawing.Point(301, 0);
            this.pnlRS232.Name = "pnlRS232";
            this.pnlRS232.Size = new System.Drawing.Size(290, 340);
            this.pnlRS232.TabIndex = 1;
            this.pnlRS232.Visible = false;
            // 
            // gbRS232Settings
            // 
            this.gbRS232Settings.Controls.Add(this.cbComPort);
            this.gbRS232Settings.Controls.Add(this.cbBaudRate);
            this.gbRS232Settings.Controls.Add(this.lblBaudRate);
            this.gbRS232Settings.Controls.Add(this.lblComPort);
            this.gbRS232Settings.Location = new System.Drawing.Point(10, 5);
            this.gbRS232Settings.Name = "gbRS232Settings";
            this.gbRS232Settings.Size = new System.Drawing.Size(263, 103);
            this.gbRS232Settings.TabIndex = 0;
            this.gbRS232Settings.TabStop = false;
            this.gbRS232Settings.Text = "Settings";
            // 
            // cbComPort
            // 
            this.cbComPort.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbComPort.FormattingEnabled = true;
            this.cbComPort.Location = new System.Drawing.Point(118, 27);
            this.cbComPort.Name = "cbComPort";
            this.cbComPort.Size = new System.Drawing.Size(121, 21);
            this.cbComPort.TabIndex = 2;
            // 
            // cbBaudRate
            // 
            this.cbBaudRate.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbBaudRate.FormattingEnabled = true;
            this.cbBaudRate.Items.AddRange(new object[] {
            "1200",
            "2400",
            "4800",
            "9600",
            "19200",
            "38400",
            "57600",
            "115200"});
            this.cbBaudRate.Location = new System.Drawing.Point(118, 56);
            this.cbBaudRate.Name = "cbBaudRate";
            this.cbBaudRate.Size = new System.Drawing.Size(121, 21);
            this.cbBaudRate.TabIndex = 1;
            // 
            // lblBaudRate
            // 
            this.lblBaudRate.AutoSize = true;
            this.lblBaudRate.Location = new System.Drawing.Point(23, 60);
            this.lblBaudRate.Name = "lblBaudRate";
            this.lblBaudRate.Size = new System.Drawing.Size(61, 13);
            this.lblBaudRate.TabIndex = 0;
            this.lblBaudRate.Text = "Baud Rate:";
            // 
            // lblComPort
            // 
            this.lblComPort.AutoSize = true;
            this.lblComPort.Location = new System.Drawing.Point(23, 30);
            this.lblComPort.Name = "lblComPort";
            this.lblComPort.Size = new System.Drawing.Size(56, 13);
            this.lblComPort.TabIndex = 0;
            this.lblComPort.Text = "COM Port:";
            // 
            // pnlGeneral
            // 
            this.pnlGeneral.Controls.Add(this.grbUpdateInfo);
            this.pnlGeneral.Controls.Add(this.gbSettings);
            this.pnlGeneral.Location = new System.Drawing.Point(0, 0);
            this.pnlGeneral.Name = "pnlGeneral";
            this.pnlGeneral.Size = new System.Drawing.Size(290, 340);
            this.pnlGeneral.TabIndex = 2;
            this.pnlGeneral.Visible = false;
            // 
            // grbUpdateInfo
            // 
            this.grbUpdateInfo.Controls.Add(this.cbAutomatic);
            this.grbUpdateInfo.Controls.Add(this.lblWaitTimeMs);
            this.grbUpdateInfo.Controls.Add(this.tbWaitTime);
            this.grbUpdateInfo.Controls.Add(this.lblWaitTime);
            this.grbUpdateInfo.Controls.Add(this.rbBytesSec);
            this.grbUpdateInfo.Controls.Add(this.rbSymbolsSec);
            this.grbUpdateInfo.Controls.Add(this.lblUnits);
            this.grbUpdateInfo.Controls.Add(this.cbUpdateRate);
            this.grbUpdateInfo.Controls.Add(this.lblSlowUpdateRate);
            this.grbUpdateInfo.Location = new System.Drawing.Point(10, 120);
            this.grbUpdateInfo.Name = "grbUpdateInfo";
            this.grbUpdateInfo.Size = new System.Drawing.Size(263, 178);
            this.grbUpdateInfo.TabIndex = 4;
            this.grbUpdateInfo.TabStop = false;
            this.grbUpdateInfo.Text = "Update";
            // 
            // cbAutomatic
            // 
            this.cbAutomatic.AutoSize = true;
            this.cbAutomatic.Location = new System.Drawing.Point(9, 122);
            this.cbAutomatic.Name = "cbAutomatic";
            this.cbAutomatic.Size = new System.Drawing.Size(245, 17);
            this.cbAutomatic.TabIndex = 9;
            this.cbAutomatic.Text = "Calculate communication timeout automatically";
            this.cbAutomatic.UseVisualStyleBackColor = true;
            this.cbAutomatic.CheckedChanged += new System.EventHandler(this.cbAutomatic_CheckedChanged);
            // 
            // lblWaitTimeMs
            // 
            this.lblWaitTimeMs.AutoSize = true;
            this.lblWaitTimeMs.Location = new System.Drawing.Point(231, 145);
            this.lblWaitTimeMs.Name = "lblWaitTimeMs";
            this.lblWaitTimeMs.Size = new System.Drawing.Size(23, 13);
            this.lblWaitTimeMs.TabIndex = 8;
            this.lblWaitTimeMs.Text = "ms.";
            // 
            // tbWaitTime
            // 
            this.tbWaitTime.Location = new System.Drawing.Point(152, 145);
            this.tbWaitTime.Name = "tbWaitTime";
            this.tbWaitTime.Size = new System.Drawing.Size(73, 20);
            this.tbWaitTime.TabIndex = 7;
            this.tbWaitTime.Leave += new System.EventHandler(this.tbWaitTime_Leave);
            // 
            // lblWaitTime
            // 
            this.lblWaitTime.AutoSize = true;
            this.lblWaitTime.Location = new System.Drawing.Point(76, 148);
            this.lblWaitTime.Name = "lblWaitTime";
            this.lblWaitTime.Size = new System.Drawing.Size(64, 13);
            this.lblWaitTime.TabIndex = 6;
            this.lblWaitTime.Text = "Wait Time:  ";
            // 
            // rbBytesSec
            // 
            this.rbBytesSec.AutoSize = true;
            this.rbBytesSec.Location = new System.Drawing.Point(9, 52);
            this.rbBytesSec.Name = "rbBytesSec";
            this.rbBytesSec.Size = new System.Drawing.Size(72, 17);
            this.rbBytesSec.TabIndex = 5;
            this.rbBytesSec.TabStop = true;
            this.rbBytesSec.Text = "bytes/sec";
            this.rbBytesSec.UseVisualStyleBackColor = true;
            // 
            // rbSymbolsSec
            // 
            this.rbSymbolsSec.AutoSize = true;
            this.rbSymbolsSec.Location = new System.Drawing.Point(9, 29);
            this.rbSymbolsSec.Name = "rbSymbolsSec";
            this.rbSymbolsSec.Size = new System.Drawing.Size(84, 17);
            this.rbSymbolsSec.TabIndex = 4;
            this.rbSymbolsSec.TabStop = true;
            this.rbSymbolsSec.Text = "symbols/sec";
            this.rbSymbolsSec.UseVisualStyleBackColor = true;
            // 
            // lblUnits
            // 
            this.lblUnits.AutoSize = true;
            this.lblUnits.Location = new System.Drawing.Point(231, 91);
            this.lblUnits.Name = "lblUnits";
            this.lblUnits.Size = new System.Drawing.Size(27, 13);
            this.lblUnits.TabIndex = 3;
            this.lblUnits.Text = "sec.";
            // 
            // cbUpdateRate
            // 
            this.cbUpdateRate.FormattingEnabled = true;
            this.cbUpdateRate.Items.AddRange(new object[] {
            "10",
            "30",
            "60"});
            this.cbUpdateRate.Location = new System.Drawing.Point(152, 88);
            this.cbUpdateRate.Name = "cbUpdateRate";
            this.cbUpdateRate.Size = new System.Drawing.Size(73, 21);
            this.cbUpdateRate.TabIndex = 2;
            // 
            // lblSlowUpdateRate
            // 
            this.lblSlowUpdateRate.AutoSize = true;
            this.lblSlowUpdateRate.Location = new System.Drawing.Point(6, 91);
            this.lblSlowUpdateRate.Name = "lblSlowUpdateRate";
            this.lblSlowUpdateRate.Size = new System.Drawing.Size(134, 13);
            this.lblSlowUpdateRate.TabIndex = 3;
            this.lblSlowUpdateRate.Text = "Slow queue update period:";
            // 
            // gbSettings
            // 
            this.gbSettings.Controls.Add(this.rbHew);
            this.gbSettings.Controls.Add(this.rbUSB);
            this.gbSettings.Controls.Add(this.rbTCP);
            this.gbSettings.Controls.Add(this.rbSerial);
            this.gbSettings.Controls.Add(this.rbJlink);
            this.gbSettings.Location = new System.Drawing.Point(10, 5);
            this.gbSettings.Name = "gbSettings";
            this.gbSettings.Size = new System.Drawing.Size(263, 96);
            this.gbSettings.TabIndex = 1;
            this.gbSettings.TabStop = false;
            this.gbSettings.Text = "Settings";
            // 
            // rbHew
            // 
            this.rbHew.AutoSize = true;
            this.rbHew.Location = new System.Drawing.Point(129, 44);
            this.rbHew.Name = "rbHew";
            this.rbHew.Size = new System.Drawing.Size(115, 17);
            this.rbHew.TabIndex = 3;
            this.rbHew.TabStop = true;
            this.rbHew.Text = "Hew Target Server";
            this.rbHew.UseVisualStyleBackColor = true;
            // 
            // rbUSB
            // 
            this.rbUSB.AutoSize = true;
            this.rbUSB.Location = new System.Drawing.Point(129, 19);
            this.rbUSB.Name = "rbUSB";
            this.rbUSB.Size = new System.Drawing.Size(47, 17);
            this.rbUSB.TabIndex = 3;
            this.rbUSB.TabStop = true;
            this.rbUSB.Text = "USB";
            this.rbUSB.UseVisualStyleBackColor = true;
            // 
            // rbTCP
            // 
            this.rbTCP.AutoSize = true;
            this.rbTCP.Location = new System.Drawing.Point(16, 67);
            this.rbTCP.Name = "rbTCP";
            this.rbTCP.Size = new System.Drawing.Size(93, 17);
            this.rbTCP.TabIndex = 2;
            this.rbTCP.TabStop = true;
            this.rbTCP.Text = "TCP/IP (UDP)";
            this.rbTCP.UseVisualStyleBackColor = true;
            // 
            // rbSerial
            // 
            this.rbSerial.AutoSize = true;
            this.rbSerial.Location = new System.Drawing.Point(16, 19);
            this.rbSerial.Name = "rbSerial";
            this.rbSerial.Size = new System.Drawing.Size(61, 17);
            this.rbSerial.TabIndex = 1;
            this.rbSerial.TabStop = true;
            this.rbSerial.Text = "RS-232";
            this.rbSerial.UseVisualStyleBackColor = true;
            // 
            // rbJlink
            // 
            this.rbJlink.AutoSize = true;
            this.rbJlink.Location = new System.Drawing.Point(16, 44);
            this.rbJlink.Name = "rbJlink";
            this.rbJlink.Size = new System.Drawing.Size(53, 17);
            this.rbJlink.TabIndex = 0;
            this.rbJlink.TabStop = true;
            this.rbJlink.Text = "J-Link";
            this.rbJlink.UseVisualStyleBackColor = true;
            // 
            // pnlJLink
            // 
            this.pnlJLink.Controls.Add(this.gbJLinkSettings);
            this.pnlJLink.Location = new System.Drawing.Point(601, 0);
            this.pnlJLink.Name = "pnlJLink";
            this.pnlJLink.Size = new System.Drawing.Size(290, 340);
            this.pnlJLink.TabIndex = 2;
            this.pnlJLink.Visible = false;
            // 
            // gbJLinkSettings
            // 
            this.gbJLinkSettings.Controls.Add(this.lblSpeedUnits);
            this.gbJLinkSettings.Controls.Add(this.cbxResetTarget);
            this.gbJLinkSettings.Controls.Add(this.cbJlinkSpeed);
            this.gbJLinkSettings.Controls.Add(this.lblJlinkSpeed);
            this.gbJLinkSettings.Location = new System.Drawing.Point(10, 5);
            this.gbJLinkSettings.Name = "gbJLinkSettings";
            this.gbJLinkSettings.Size = new System.Drawing.Size(263, 103);
            this.gbJLinkSettings.TabIndex = 1;
            this.gbJLinkSettings.TabStop = false;
            this.gbJLinkSettings.Text = "Settings";
            // 
            // lblSpeedUnits
            // 
            this.lblSpeedUnits.AutoSize = true;
            this.lblSpeedUnits.Location = new System.Drawing.Point(172, 29);
            this.lblSpeedUnits.Name = "lblSpeedUnits";
            this.lblSpeedUnits.Size = new System.Drawing.Size(27, 13);
            this.lblSpeedUnits.TabIndex = 2;
            this.lblSpeedUnits.Text = "KHz";
            // 
            // cbxResetTarget
            // 
            this.cbxResetTarget.AutoSize = true;
            this.cbxResetTarget.Location = new System.Drawing.Point(26, 60);
            this.cbxResetTarget.Name = "cbxResetTarget";
            this.cbxResetTarget.Size = new System.Drawing.Size(167, 17);
            this.cbxResetTarget.TabIndex = 0;
            this.cbxResetTarget.Text = "Reset target upon connection";
            this.cbxResetTarget.UseVisualStyleBackColor = true;
            // 
            // cbJlinkSpeed
            // 
            this.cbJlinkSpeed.DropDownStyle = System.Windows.Forms.ComboBoxStyle.Simple;
            this.cbJlinkSpeed.FormattingEnabled = true;
            this.cbJlinkSpeed.Location = new System.Drawing.Point(83, 25);
            this.cbJlinkSpeed.Name = "cbJlinkSpeed";
            this.cbJlinkSpeed.Size = new System.Drawing.Size(75, 20);
            this.cbJlinkSpeed.TabIndex = 1;
            this.cbJlinkSpeed.Leave += new System.EventHandler(this.cbJlinkSpeed_Leave);
            // 
            // lblJlinkSpeed
            // 
            this.lblJlinkSpeed.AutoSize = true;
            this.lblJlinkSpeed.Location = new System.Drawing.Point(23, 29);
            this.lblJlinkSpeed.Name = "lblJlinkSpeed";
            this.lblJlinkSpeed.Size = new System.Drawing.Size(41, 13);
            this.lblJlinkSpeed.TabIndex = 0;
            this.lblJlinkSpeed.Text = "Speed:";
            // 
            // pnlTCP
            // 
            this.pnlTCP.Controls.Add(this.gbUpdate);
            this.pnlTCP.Controls.Add(this.gbTCPSettings);
            this.pnlTCP.Location = new System.Drawing.Point(3, 351);
            this.pnlTCP.Name = "pnlTCP";
            this.pnlTCP.Size = new System.Drawing.Size(290, 340);
            this.pnlTCP.TabIndex = 3;
            this.pnlTCP.Visible = false;
            // 
            // gbUpdate
            // 
            this.gbUpdate.Controls.Add(this.lblMilliSeconds);
            this.gbUpdate.Controls.Add(this.lblDelay);
            this.gbUpdate.Controls.Add(this.tbDelay);
            this.gbUpdate.Location = new System.Drawing.Point(10, 122);
            this.gbUpdate.Name = "gbUpdate";
            this.gbUpdate.Size = new System.Drawing.Size(260, 69);
            this.gbUpdate.TabIndex = 1;
            this.gbUpdate.TabStop = false;
            this.gbUpdate.Text = "Update";
            // 
            // lblMilliSeconds
            // 
            this.lblMilliSeconds.AutoSize = true;
            this.lblMilliSeconds.Location = new System.Drawing.Point(178, 31);
            this.lblMilliSeconds.Name = "lblMilliSeconds";
            this.lblMilliSeconds.Size = new System.Drawing.Size(63, 13);
            this.lblMilliSeconds.TabIndex = 3;
            this.lblMilliSeconds.Text = "milliseconds";
            // 
            // lblDelay
            // 
            this.lblDelay.AutoSize = true;
            this.lblDelay.Location = new System.Drawing.Point(10, 31);
            this.lblDelay.Name = "lblDelay";
            this.lblDelay.Size = new System.Drawing.Size(80, 13);
            this.lblDelay.TabIndex = 2;
            this.lblDelay.Text = "Request Delay:";
            // 
            // tbDelay
            // 
            this.tbDelay.Location = new System.Drawing.Point(111, 28);
            this.tbDelay.Name = "tbDelay";
            this.tbDelay.Size = new System.Drawing.Size(61, 20);
            this.tbDelay.TabIndex = 1;
            this.tbDelay.Leave += new System.EventHandler(this.tbDelay_Leave);
            // 
            // gbTCPSettings
            // 
            this.gbTCPSettings.Controls.Add(this.tbRemotePort);
            this.gbTCPSettings.Controls.Add(this.lblRemotePort);
            this.gbTCPSettings.Controls.Add(this.tbRemoteHost);
            this.gbTCPSettings.Controls.Add(this.lblHost);
            this.gbTCPSettings.Location = new System.Drawing.Point(10, 5);
            this.gbTCPSettings.Name = "gbTCPSettings";
            this.gbTCPSettings.Size = new System.Drawing.Size(263, 102);
            this.gbTCPSettings.TabIndex = 0;
            this.gbTCPSettings.TabStop = false;
            this.gbTCPSettings.Text = "Settings";
            // 
            // tbRemotePort
            // 
            this.tbRemotePort.Location = new System.Drawing.Point(111, 58);
            this.tbRemotePort.Name = "tbRemotePort";
            this.tbRemotePort.Size = new System.Drawing.Size(130, 20);
            this.tbRemotePort.TabIndex = 3;
            this.tbRemotePort.Leave += new System.EventHandler(this.tbRemotePort_Leave);
            // 
            // lblRemotePort
            // 
            this.lblRemotePort.AutoSize = true;
            this.lblRemotePort.Location = new System.Drawing.Point(14, 61);
            this.lblRemotePort.Name = "lblRemotePort";
            this.lblRemotePort.Size = new System.Drawing.Size(69, 13);
            this.lblRemotePort.TabIndex = 2;
            this.lblRemotePort.Text = "Remote Port:";
            // 
            // tbRemoteHost
            // 
            this.tbRemoteHost.Location = new System.Drawing.Point(111, 22);
            this.tbRemoteHost.Name = "tbRemoteHost";
            this.tbRemoteHost.Size = new System.Drawing.Size(130, 20);
            this.tbRemoteHost.TabIndex = 1;
            this.tbRemoteHost.Leave += new System.EventHandler(this.tbRemoteHost_Leave);
            // 
            // lblHost
            // 
            this.lblHost.AutoSize = true;
            this.lblHost.Location = new System.Drawing.Point(14, 25);
            this.lblHost.Name = "lblHost";
            this.lblHost.Size = new System.Drawing.Size(78, 13);
            this.lblHost.TabIndex = 0;
            this.lblHost.Text = "Remote Host:  ";
            // 
            // pnlUSB
            // 
            this.pnlUSB.Controls.Add(this.gbDevices);
            this.pnlUSB.Controls.Add(this.gbUSBSettings);
            this.pnlUSB.Location = new System.Drawing.Point(301, 351);
            this.pnlUSB.Name = "pnlUSB";
            this.pnlUSB.Size = new System.Drawing.Size(290, 340);
            this.pnlUSB.TabIndex = 4;
            this.pnlUSB.Visible = false;
            // 
            // gbDevices
            // 
            this.gbDevices.Controls.Add(this.btnUpdate);
            this.gbDevices.Controls.Add(this.btnGetDevices);
            this.gbDevices.Controls.Add(this.dgDevices);
            this.gbDevices.Location = new System.Drawing.Point(10, 112);
            this.gbDevices.Name = "gbDevices";
            this.gbDevices.Size = new System.Drawing.Size(263, 211);
            this.gbDevices.TabIndex = 1;
            this.gbDevices.TabStop = false;
            this.gbDevices.Text = "Devices";
            // 
            // btnUpdate
            // 
            this.btnUpdate.Location = new System.Drawing.Point(176, 185);
            this.btnUpdate.Name = "btnUpdate";
            this.btnUpdate.Size = new System.Drawing.Size(75, 23);
            this.btnUpdate.TabIndex = 6;
            this.btnUpdate.Text = "Update";
            this.btnUpdate.UseVisualStyleBackColor = true;
            this.btnUpdate.Click += new System.EventHandler(this.btnUpdate_Click);
            // 
            // btnGetDevices
            // 
            this.btnGetDevices.Location = new System.Drawing.Point(82, 185);
            this.btnGetDevices.Name = "btnGetDevices";
            this.btnGetDevices.Size = new System.Drawing.Size(88, 23);
            this.btnGetDevices.TabIndex = 1;
            this.btnGetDevices.Text = "Get Devices";
            this.btnGetDevices.UseVisualStyleBackColor = true;
            this.btnGetDevices.Click += new System.EventHandler(this.btnGetDevices_Click);
            // 
            // dgDevices
            // 
            this.dgDevices.AllowUserToAddRows = false;
            this.dgDevices.AllowUserToDeleteRows = false;
            this.dgDevices.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this.dgDevices.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this.VendorId,
            this.ProductId,
            this.Device,
            this.PhysicalLocation});
            this.dgDevices.Location = new System.Drawing.Point(11, 19);
            this.dgDevices.MultiSelect = false;
            this.dgDevices.Name = "dgDevices";
            this.dgDevices.ReadOnly = true;
            this.dgDevices.RowHeadersVisible = false;
            this.dgDevices.Size = new System.Drawing.Size(240, 160);
            this.dgDevices.TabIndex = 5;
            // 
            // VendorId
            // 
            this.VendorId.HeaderText = "Vendor Id";
            this.VendorId.Name = "VendorId";
            this.VendorId.ReadOnly = true;
            this.VendorId.Width = 80;
            // 
            // ProductId
            // 
            this.ProductId.HeaderText = "Product Id";
            this.ProductId.Name = "ProductId";
            this.ProductId.ReadOnly = true;
            this.ProductId.Width = 80;
            // 
            // Device
            // 
            this.Device.HeaderText = "Device";
            this.Device.Name = "Device";
            this.Device.ReadOnly = true;
            // 
            // PhysicalLocation
            // 
            this.PhysicalLocation.HeaderText = "Location";
            this.PhysicalLocation.Name = "PhysicalLocation";
            this.PhysicalLocation.ReadOnly = true;
            this.PhysicalLocation.Width = 150;
            // 
            // gbUSBSettings
            // 
            this.gbUSBSettings.Controls.Add(this.lblDelayUnits);
            this.gbUSBSettings.Controls.Add(this.lblUSBDelay);
            this.gbUSBSettings.Controls.Add(this.tbUSBDelay);
            this.gbUSBSettings.Controls.Add(this.tbProductId);
            this.gbUSBSettings.Controls.Add(this.lblProductId);
            this.gbUSBSettings.Controls.Add(this.lblVendorId);
            this.gbUSBSettings.Controls.Add(this.tbVendorId);
            this.gbUSBSettings.Location = new System.Drawing.Point(10, 5);
            this.gbUSBSettings.Name = "gbUSBSettings";
            this.gbUSBSettings.Size = new System.Drawing.Size(263, 101);
            this.gbUSBSettings.TabIndex = 0;
            this.gbUSBSettings.TabStop = false;
            this.gbUSBSettings.Text = "Settings";
            // 
            // lblDelayUnits
            // 
            this.lblDelayUnits.AutoSize = true;
            this.lblDelayUnits.Location = new System.Drawing.Point(232, 75);
            this.lblDelayUnits.Name = "lblDelayUnits";
            this.lblDelayUnits.Size = new System.Drawing.Size(23, 13);
            this.lblDelayUnits.TabIndex = 5;
            this.lblDelayUnits.Text = "ms.";
            // 
            // lblUSBDelay
            // 
            this.lblUSBDelay.AutoSize = true;
            this.lblUSBDelay.Location = new System.Drawing.Point(8, 75);
            this.lblUSBDelay.Name = "lblUSBDelay";
            this.lblUSBDelay.Size = new System.Drawing.Size(80, 13);
            this.lblUSBDelay.TabIndex = 5;
            this.lblUSBDelay.Text = "Request Delay:";
            // 
            // tbUSBDelay
            // 
            this.tbUSBDelay.Location = new System.Drawing.Point(101, 71);
            this.tbUSBDelay.Name = "tbUSBDelay";
            this.tbUSBDelay.Size = new System.Drawing.Size(121, 20);
            this.tbUSBDelay.TabIndex = 5;
            // 
            // tbProductId
            // 
            this.tbProductId.Location = new System.Drawing.Point(101, 43);
            this.tbProductId.Name = "tbProductId";
            this.tbProductId.Size = new System.Drawing.Size(121, 20);
            this.tbProductId.TabIndex = 3;
            // 
            // lblProductId
            // 
            this.lblProductId.AutoSize = true;
            this.lblProductId.Location = new System.Drawing.Point(8, 48);
            this.lblProductId.Name = "lblProductId";
            this.lblProductId.Size = new System.Drawing.Size(65, 13);
            this.lblProductId.TabIndex = 2;
            this.lblProductId.Text = "Product Id:  ";
            // 
            // lblVendorId
            // 
            this.lblVendorId.AutoSize = true;
            this.lblVendorId.Location = new System.Drawing.Point(8, 18);
            this.lblVendorId.Name = "lblVendorId";
            this.lblVendorId.Size = new System.Drawing.Size(62, 13);
            this.lblVendorId.TabIndex = 1;
            this.lblVendorId.Text = "Vendor Id:  ";
            // 
            // tbVendorId
            // 
            this.tbVendorId.Location = new System.Drawing.Point(101, 15);
            this.tbVendorId.Name = "tbVendorId";
            this.tbVendorId.Size = new System.Drawing.Size(121, 20);
            this.tbVendorId.TabIndex = 0;
            // 
            // CommOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlUSB);
            this.Controls.Add(this.pnlTCP);
            this.Controls.Add(this.pnlJLink);
            this.Controls.Add(this.pnlRS232);
            this.Controls.Add(this.pnlGeneral);
            this.Name = "CommOptions";
            this.Size = new System.Drawing.Size(1036, 707);
            this.pnlRS232.ResumeLayout(false);
            this.gbRS232Settings.ResumeLayout(false);
            this.gbRS232Settings.PerformLayout();
            this.pnlGeneral.ResumeLayout(false);
            this.grbUpdateInfo.ResumeLayout(false);
            this.grbUpdateInfo.PerformLayout();
            this.gbSettings.ResumeLayout(false);
            this.gbSettings.PerformLayout();
            this.pnlJLink.ResumeLayout(false);
            this.gbJLinkSettings.ResumeLayout(false);
            this.gbJLinkSettings.PerformLayout();
            this.pnlTCP.ResumeLayout(false);
            this.gbUpdate.ResumeLayout(false);
            this.gbUpdate.PerformLayout();
            this.gbTCPSettings.ResumeLayout(false);
            this.gbTCPSettings.PerformLayout();
            this.pnlUSB.ResumeLayout(false);
            this.gbDevices.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.dgDevices)).EndInit();
            this.gbUSBSettings.ResumeLayout(false);
            this.gbUSBSettings.PerformLayout();
            this.ResumeLayout(false);
        }

        #endregion

        private System.Windows.Forms.Panel pnlRS232;
        private System.Windows.Forms.GroupBox gbRS232Settings;
        private System.Windows.Forms.ComboBox cbBaudRate;
        private System.Windows.Forms.Label lblBaudRate;
        private System.Windows.Forms.Label lblComPort;
        private System.Windows.Forms.Panel pnlGeneral;
        private System.Windows.Forms.GroupBox gbSettings;
        private System.Windows.Forms.RadioButton rbSerial;
        private System.Windows.Forms.RadioButton rbJlink;
        private System.Windows.Forms.ComboBox cbComPort;
        private System.Windows.Forms.Panel pnlJLink;
        private System.Windows.Forms.CheckBox cbxResetTarget;
        private System.Windows.Forms.GroupBox gbJLinkSettings;
        private System.Windows.Forms.ComboBox cbJlinkSpeed;
        private System.Windows.Forms.Label lblJlinkSpeed;
        private System.Windows.Forms.Label lblSpeedUnits;
        private System.Windows.Forms.Label lblSlowUpdateRate;
        private System.Windows.Forms.ComboBox cbUpdateRate;
        private System.Windows.Forms.Label lblUnits;
        private System.Windows.Forms.Panel pnlTCP;
        private System.Windows.Forms.GroupBox gbTCPSettings;
        private System.Windows.Forms.TextBox tbRemotePort;
        private System.Windows.Forms.Label lblRemotePort;
        private System.Windows.Forms.TextBox tbRemoteHost;
        private System.Windows.Forms.Label lblHost;
        private System.Windows.Forms.RadioButton rbTCP;
        private System.Windows.Forms.GroupBox gbUpdate;
        private System.Windows.Forms.TextBox tbDelay;
        private System.Windows.Forms.Label lblMilliSeconds;
        private System.Windows.Forms.Label lblDelay;
        private System.Windows.Forms.GroupBox grbUpdateInfo;
        private System.Windows.Forms.RadioButton rbSymbolsSec;
        private System.Windows.Forms.RadioButton rbBytesSec;
        private System.Windows.Forms.Panel pnlUSB;
        private System.Windows.Forms.GroupBox gbUSBSettings;
        private System.Windows.Forms.Label lblVendorId;
        private System.Windows.Forms.TextBox tbVendorId;
        private System.Windows.Forms.TextBox tbProductId;
        private System.Windows.Forms.Label lblProductId;
        private System.Windows.Forms.RadioButton rbUSB;
        private System.Windows.Forms.Button btnGetDevices;
        private System.Windows.Forms.GroupBox gbDevices;
        private System.Windows.Forms.DataGridView dgDevices;
        private System.Windows.Forms.Button btnUpdate;
        private System.Windows.Forms.DataGridViewTextBoxColumn VendorId;
        private System.Windows.Forms.DataGridViewTextBoxColumn ProductId;
        private System.Windows.Forms.DataGridViewTextBoxColumn Device;
        private System.Windows.Forms.DataGridViewTextBoxColumn PhysicalLocation;
        private System.Windows.Forms.RadioButton rbHew;
        private System.Windows.Forms.Label lblWaitTimeMs;
        private System.Windows.Forms.TextBox tbWaitTime;
        private System.Windows.Forms.Label lblWaitTime;
        private System.Windows.Forms.Label lblUSBDelay;
        private System.Windows.Forms.TextBox tbUSBDelay;
        private System.Windows.Forms.Label lblDelayUnits;
        private System.Windows.Forms.CheckBox cbAutomatic;
    }
}
