namespace Caltalix.Windows.UI
{
    partial class MainWindow
    {
        private System.ComponentModel.IContainer components = null;

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Divelements.SandRibbon.StatusBarStrip statusBarStrip1;
            Divelements.SandRibbon.Rendering.RibbonRenderer ribbonRenderer1 = new Divelements.SandRibbon.Rendering.RibbonRenderer();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainWindow));
            this.sbMainMessage = new Divelements.SandRibbon.Label();
            this.sbCommMessage = new Divelements.SandRibbon.Label();
            this.sbSpecificMessage = new Divelements.SandRibbon.Label();
            this.pbStatusProgressBar = new Divelements.SandRibbon.ProgressBar();
            this.rbOfficeManager = new Divelements.SandRibbon.RibbonManager(this.components);
            this.rbMainRibbon = new Divelements.SandRibbon.Ribbon();
            this.applicationMenu1 = new Divelements.SandRibbon.ApplicationMenu();
            this.mnuiNew = new Divelements.SandRibbon.MainMenuItem();
            this.mnuiOpen = new Divelements.SandRibbon.MainMenuItem();
            this.mnuiSave = new Divelements.SandRibbon.MainMenuItem();
            this.mnuiSaveAs = new Divelements.SandRibbon.MainMenuItem();
            this.mnuiSimulation = new Divelements.SandRibbon.MainMenuItem();
            this.mnuRecentWorkspaces = new TD.SandBar.MenuButtonItem();
            this.mnuiAbout = new Divelements.SandRibbon.MainMenuItem();
            this.rbtAlignment = new Divelements.SandRibbon.RibbonTab();
            this.rbcAlignment = new Divelements.SandRibbon.RibbonChunk();
            this.buttonGroup1 = new Divelements.SandRibbon.ButtonGroup();
            this.rbbAlignLefts = new Divelements.SandRibbon.Button();
            this.rbbAlignVerticalCenters = new Divelements.SandRibbon.Button();
            this.rbbAlignRights = new Divelements.SandRibbon.Button();
            this.buttonGroup2 = new Divelements.SandRibbon.ButtonGroup();
            this.rbbAlignTops = new Divelements.SandRibbon.Button();
            this.rbbAlignHorizontalCenters = new Divelements.SandRibbon.Button();
            this.rbbAlignBottoms = new Divelements.SandRibbon.Button();
            this.rbtNumericControls = new Divelements.SandRibbon.RibbonTab();
            this.rbcNumericControls = new Divelements.SandRibbon.RibbonChunk();
            this.rbbNumeric1 = new Divelements.SandRibbon.Button();
            this.rbbNumeric2 = new Divelements.SandRibbon.Button();
            this.rbbNumeric3 = new Divelements.SandRibbon.Button();
            this.rbbNumeric4 = new Divelements.SandRibbon.Button();
            this.rbbNumeric5 = new Divelements.SandRibbon.Button();
            this.rbtMeters = new Divelements.SandRibbon.RibbonTab();
            this.rbcMeters = new Divelements.SandRibbon.RibbonChunk();
            this.rbbMeter1 = new Divelements.SandRibbon.Button();
            this.rbbMeter2 = new Divelements.SandRibbon.Button();
            this.rbbMeter3 = new Divelements.SandRibbon.Button();
            this.rbbMeter4 = new Divelements.SandRibbon.Button();
            this.rbtGraphs = new Divelements.SandRibbon.RibbonTab();
            this.rbcGraphs = new Divelements.SandRibbon.RibbonChunk();
            this.rbbAreaChart = new Divelements.SandRibbon.Button();
            this.rbbLineChart = new Divelements.SandRibbon.Button();
            this.rbbBarChart = new Divelements.SandRibbon.Button();
            this.rbbTankChart = new Divelements.SandRibbon.Button();
            this.rbtSliders = new Divelements.SandRibbon.RibbonTab();
            this.rbcSliders = new Divelements.SandRibbon.RibbonChunk();
            this.rbbSlider1 = new Divelements.SandRibbon.Button();
            this.rbbSlider2 = new Divelements.SandRibbon.Button();
            this.rbbSlider3 = new Divelements.SandRibbon.Button();
            this.rbbSlider4 = new Divelements.SandRibbon.Button();
            this.rbbSlider5 = new Divelements.SandRibbon.Button();
            this.rbtTanks = new Divelements.SandRibbon.RibbonTab();
            this.rbcTanks = new Divelements.SandRibbon.RibbonChunk();
            this.rbbTank1 = new Divelements.SandRibbon.Button();
            this.rbbTank2 = new Divelements.SandRibbon.Button();
            this.rbbTank3 = new Divelements.SandRibbon.Button();
            this.rbtMiscellaneous = new Divelements.SandRibbon.RibbonTab();
            this.rbcMiscellaneous = new Divelements.SandRibbon.RibbonChunk();
            this.rbbWorkbook = new Divelements.SandRibbon.Button();
            this.rbbBitmap = new Divelements.SandRibbon.Button();
            this.rbbLabel = new Divelements.SandRibbon.Button();
            this.rbbCompass = new Divelements.SandRibbon.Button();
            this.rbbArtificialHorizon = new Divelements.SandRibbon.Button();
            this.rbtSwitches = new Divelements.SandRibbon.RibbonTab();
            this.rcbSwicthes = new Divelements.SandRibbon.RibbonChunk();
            this.rbbSwitch1 = new Divelements.SandRibbon.Button();
            this.rbbSwitch2 = new Divelements.SandRibbon.Button();
            this.rbbSwitch3 = new Divelements.SandRibbon.Button();
            this.rbbSwitch4 = new Divelements.SandRibbon.Button();
            this.rbbSwitch5 = new Divelements.SandRibbon.Button();
            this.rbbSwitch6 = new Divelements.SandRibbon.Button();
            this.rbtLeds = new Divelements.SandRibbon.RibbonTab();
            this.rcbLeds = new Divelements.SandRibbon.RibbonChunk();
            this.rbbLed1 = new Divelements.SandRibbon.Button();
            this.rbbLed2 = new Divelements.SandRibbon.Button();
            this.rbbLed3 = new Divelements.SandRibbon.Button();
            this.rbbLed4 = new Divelements.SandRibbon.Button();
            this.rbbLed5 = new Divelements.SandRibbon.Button();
            this.rbbLed6 = new Divelements.SandRibbon.Button();
            this.rbbLed7 = new Divelements.SandRibbon.Button();
            this.rbtDials = new Divelements.SandRibbon.RibbonTab();
            this.rbcDials = new Divelements.SandRibbon.RibbonChunk();
            this.rbbDial1 = new Divelements.SandRibbon.Button();
            this.rbbDial2 = new Divelements.SandRibbon.Button();
            this.rbbDial3 = new Divelements.SandRibbon.Button();
            this.rbbDial4 = new Divelements.SandRibbon.Button();
            this.rbbDial5 = new Divelements.SandRibbon.Button();
            this.rbbDial6 = new Divelements.SandRibbon.Button();
            this.rbtLevels = new Divelements.SandRibbon.RibbonTab();
            this.rbcLevels = new Divelements.SandRibbon.RibbonChunk();
            this.rbbLevel1 = new Divelements.SandRibbon.Button();
            this.rbbLevel2 = new Divelements.SandRibbon.Button();
            this.rbbLevel3 = new Divelements.SandRibbon.Button();
            this.rbbLevel4 = new Divelements.SandRibbon.Button();
            this.rbbLevel5 = new Divelements.SandRibbon.Button();
            this.rbbLevel6 = new Divelements.SandRibbon.Button();
            this.rbbLevel7 = new Divelements.SandRibbon.Button();
            this.quickAccessToolBar1 = new Divelements.SandRibbon.QuickAccessToolBar();
            this.rbbStartStop = new Divelements.SandRibbon.Button();
            this.statusBar1 = new Divelements.SandRibbon.StatusBar();
            this.sdmDockManager = new TD.SandDock.SandDockManager();
            this.pnlMainPanel = new System.Windows.Forms.Panel();
            this.imgToolbarIcons = new System.Windows.Forms.ImageList(this.components);
            this.ofdLoadFile = new System.Windows.Forms.OpenFileDialog();
            this.ofdSaveFile = new System.Windows.Forms.SaveFileDialog();
            this.slSizePos1 = new Klik.Windows.Forms.SizeLib.v3.SLSizePos(this.components);
            statusBarStrip1 = new Divelements.SandRibbon.StatusBarStrip();
            this.rbMainRibbon.SuspendLayout();
            this.SuspendLayout();
            // 
            // statusBarStrip1
            // 
            statusBarStrip1.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.sbMainMessage,
            this.sbCommMessage,
            this.sbSpecificMessage,
            this.pbStatusProgressBar});
            // 
            // sbMainMessage
            // 
            this.sbMainMessage.Text = "Ready";
            this.sbMainMessage.TextSpace = 200;
            // 
            // sbCommMessage
            // 
            this.sbCommMessage.TextSpace = 80;
            // 
            // sbSpecificMessage
            // 
            this.sbSpecificMessage.TextSpace = 80;
            // 
            // pbStatusProgressBar
            // 
            this.pbStatusProgressBar.Visible = false;
            // 
            // rbOfficeManager
            // 
            this.rbOfficeManager.OwnerForm = this;
            ribbonRenderer1.ColorScheme = Divelements.SandRibbon.Rendering.Office2007ColorScheme.Blue;
            this.rbOfficeManager.Renderer = ribbonRenderer1;
            // 
            // rbMainRibbon
            // 
            this.rbMainRibbon.ApplicationImage = ((System.Drawing.Image)(resources.GetObject("rbMainRibbon.ApplicationImage")));
            this.rbMainRibbon.ApplicationMenu = this.applicationMenu1;
            this.rbMainRibbon.Controls.Add(this.rbtAlignment);
            this.rbMainRibbon.Controls.Add(this.rbtNumericControls);
            this.rbMainRibbon.Controls.Add(this.rbtMeters);
            this.rbMainRibbon.Controls.Add(this.rbtGraphs);
            this.rbMainRibbon.Controls.Add(this.rbtSliders);
            this.rbMainRibbon.Controls.Add(this.rbtTanks);
            this.rbMainRibbon.Controls.Add(this.rbtMiscellaneous);
            this.rbMainRibbon.Controls.Add(this.rbtSwitches);
            this.rbMainRibbon.Controls.Add(this.rbtLeds);
            this.rbMainRibbon.Controls.Add(this.rbtDials);
            this.rbMainRibbon.Controls.Add(this.rbtLevels);
            this.rbMainRibbon.Location = new System.Drawing.Point(0, 0);
            this.rbMainRibbon.Manager = this.rbOfficeManager;
            this.rbMainRibbon.Name = "rbMainRibbon";
            this.rbMainRibbon.Size = new System.Drawing.Size(755, 143);
            this.rbMainRibbon.TabIndex = 0;
            this.rbMainRibbon.ToolBar = this.quickAccessToolBar1;
            this.rbMainRibbon.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.rbMainRibbon_HelpRequested);
            // 
            // applicationMenu1
            // 
            this.applicationMenu1.ExitButtonImage = ((System.Drawing.Image)(resources.GetObject("applicationMenu1.ExitButtonImage")));
            this.applicationMenu1.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.mnuiNew,
            this.mnuiOpen,
            this.mnuiSave,
            this.mnuiSaveAs,
            this.mnuiSimulation,
            this.mnuRecentWorkspaces,
            this.mnuiAbout});
            this.applicationMenu1.OptionsButtonImage = ((System.Drawing.Image)(resources.GetObject("applicationMenu1.OptionsButtonImage")));
            this.applicationMenu1.PopupAnimation = Divelements.SandRibbon.PopupAnimation.System;
            this.applicationMenu1.ShowOptions += new System.EventHandler(this.applicationMenu1_ShowOptions);
            this.applicationMenu1.Exit += new System.EventHandler(this.applicationMenu1_Exit);
            // 
            // mnuiNew
            // 
            this.mnuiNew.Image = ((System.Drawing.Image)(resources.GetObject("mnuiNew.Image")));
            this.mnuiNew.Text = "New";
            this.mnuiNew.Activate += new System.EventHandler(this.mnuiNew_Activate);
            // 
            // mnuiOpen
            // 
            this.mnuiOpen.Image = ((System.Drawing.Image)(resources.GetObject("mnuiOpen.Image")));
            this.mnuiOpen.Text = "Open";
            this.mnuiOpen.Activate += new System.EventHandler(this.mnuiOpen_Activate);
            // 
            // mnuiSave
            // 
            this.mnuiSave.Image = ((System.Drawing.Image)(resources.GetObject("mnuiSave.Image")));
            this.mnuiSave.Text = "Save";
            this.mnuiSave.Activate += new System.EventHandler(this.mnuiSave_Activate);
            // 
            // mnuiSaveAs
            // 
            this.mnuiSaveAs.Image = ((System.Drawing.Image)(resources.GetObject("mnuiSaveAs.Image")));
            this.mnuiSaveAs.Text = "Save As";
            this.mnuiSaveAs.Activate += new System.EventHandler(this.mnuiSaveAs_Activate);
            // 
            // mnuiSimulation
            // 
            this.mnuiSimulation.BeginGroup = true;
            this.mnuiSimulation.Text = "Simulation";
            this.mnuiSimulation.Activate += new System.EventHandler(this.mnuLoadSimulation_Activate);
            // 
            // mnuRecentWorkspaces
            // 
            this.mnuRecentWorkspaces.BeginGroup = true;
            this.mnuRecentWorkspaces.Text = "Recent Workspaces";
            this.mnuRecentWorkspaces.BeforePopup += new TD.SandBar.MenuPopupEventHandler(this.mnuRecentWorkspaces_BeforePopup);
            // 
            // mnuiAbout
            // 
            this.mnuiAbout.BeginGroup = true;
            this.mnuiAbout.Text = "About";
            this.mnuiAbout.Activate += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // rbtAlignment
            // 
            this.rbtAlignment.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.rbcAlignment});
            this.rbtAlignment.Enabled = false;
            this.rbtAlignment.Location = new System.Drawing.Point(1, 50);
            this.rbtAlignment.Manager = this.rbOfficeManager;
            this.rbtAlignment.Name = "rbtAlignment";
            this.rbtAlignment.Size = new System.Drawing.Size(753, 90);
            this.rbtAlignment.TabIndex = 0;
            this.rbtAlignment.Text = "Alignment";
            this.rbtAlignment.Visible = false;
            // 
            // rbcAlignment
            // 
            this.rbcAlignment.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.buttonGroup1,
            this.buttonGroup2});
            this.rbcAlignment.LayoutDirection = Divelements.SandRibbon.LayoutDirection.Vertical;
            this.rbcAlignment.Text = "Alignment";
            // 
            // buttonGroup1
            // 
            this.buttonGroup1.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.rbbAlignLefts,
            this.rbbAlignVerticalCenters,
            this.rbbAlignRights});
            // 
            // rbbAlignLefts
            // 
            this.rbbAlignLefts.Image = ((System.Drawing.Image)(resources.GetObject("rbbAlignLefts.Image")));
            this.rbbAlignLefts.Activate += new System.EventHandler(this.rbAlignLefts_Activate);
            // 
            // rbbAlignVerticalCenters
            // 
            this.rbbAlignVerticalCenters.Image = ((System.Drawing.Image)(resources.GetObject("rbbAlignVerticalCenters.Image")));
            this.rbbAlignVerticalCenters.Activate += new System.EventHandler(this.rbAlignMiddles_Activate);
            // 
            // rbbAlignRights
            // 
            this.rbbAlignRights.Image = ((System.Drawing.Image)(resources.GetObject("rbbAlignRights.Image")));
            this.rbbAlignRights.Activate += new System.EventHandler(this.rbAlignRights_Activate);
            // 
            // buttonGroup2
            // 
            this.buttonGroup2.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.rbbAlignTops,
            this.rbbAlignHorizontalCenters,
            this.rbbAlignBottoms});
            // 
            // rbbAlignTops
            // 
            this.rbbAlignTops.Image = ((System.Drawing.Image)(resources.GetObject("rbbAlignTops.Image")));
            this.rbbAlignTops.Activate += new System.EventHandler(this.rbAlignTops_Activate);
            // 
            // rbbAlignHorizontalCenters
            // 
            this.rbbAlignHorizontalCenters.Image = ((System.Drawing.Image)(resources.GetObject("rbbAlignHorizontalCenters.Image")));
            this.rbbAlignHorizontalCenters.Activate += new System.EventHandler(this.rbAlignCenters_Activate);
            // 
            // rbbAlignBottoms
            // 
            this.rbbAlignBottoms.Image = ((System.Drawing.Image)(resources.GetObject("rbbAlignBottoms.Image")));
            this.rbbAlignBottoms.Activate += new System.EventHandler(this.rbAlignBottoms_Activate);
            // 
            // rbtNumericControls
            // 
            this.rbtNumericControls.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.rbcNumericControls});
            this.rbtNumericControls.Location = new System.Drawing.Point(1, 50);
            this.rbtNumericControls.Manager = this.rbOfficeManager;
            this.rbtNumericControls.Name = "rbtNumericControls";
            this.rbtNumericControls.Size = new System.Drawing.Size(753, 90);
            this.rbtNumericControls.TabIndex = 1;
            this.rbtNumericControls.Text = "Numerics";
            this.rbtNumericControls.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Toolbar_MouseDown);
            // 
            // rbcNumericControls
            // 
            this.rbcNumericControls.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.rbbNumeric1,
            this.rbbNumeric2,
            this.rbbNumeric3,
            this.rbbNumeric4,
            this.rbbNumeric5});
            this.rbcNumericControls.Text = "Numeric Controls";
            // 
            // rbbNumeric1
            // 
            this.rbbNumeric1.Image = ((System.Drawing.Image)(resources.GetObject("rbbNumeric1.Image")));
            this.rbbNumeric1.Visible = false;
            // 
            // rbbNumeric2
            // 
            this.rbbNumeric2.Image = ((System.Drawing.Image)(resources.GetObject("rbbNumeric2.Image")));
            // 
            // rbbNumeric3
            // 
            this.rbbNumeric3.Image = ((System.Drawing.Image)(resources.GetObject("rbbNumeric3.Image")));
            // 
            // rbbNumeric4
            // 
            this.rbbNumeric4.Image = ((System.Drawing.Image)(resources.GetObject("rbbNumeric4.Image")));
            // 
            // rbbNumeric5
            // 
            this.rbbNumeric5.Image = ((System.Drawing.Image)(resources.GetObject("rbbNumeric5.Image")));
            // 
            // rbtMeters
            // 
            this.rbtMeters.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.rbcMeters});
            this.rbtMeters.Location = new System.Drawing.Point(1, 50);
            this.rbtMeters.Manager = this.rbOfficeManager;
            this.rbtMeters.Name = "rbtMeters";
            this.rbtMeters.Size = new System.Drawing.Size(753, 90);
            this.rbtMeters.TabIndex = 2;
            this.rbtMeters.Text = "Meters";
            this.rbtMeters.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Toolbar_MouseDown);
            // 
            // rbcMeters
            // 
            this.rbcMeters.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.rbbMeter1,
            this.rbbMeter2,
            this.rbbMeter3,
            this.rbbMeter4});
            this.rbcMeters.Text = "Meter Controls";
            // 
            // rbbMeter1
            // 
            this.rbbMeter1.Image = ((System.Drawing.Image)(resources.GetObject("rbbMeter1.Image")));
            // 
            // rbbMeter2
            // 
            this.rbbMeter2.Image = ((System.Drawing.Image)(resources.GetObject("rbbMeter2.Image")));
            // 
            // rbbMeter3
            // 
            this.rbbMeter3.Image = ((System.Drawing.Image)(resources.GetObject("rbbMeter3.Image")));
            // 
            // rbbMeter4
            // 
            this.rbbMeter4.Image = ((System.Drawing.Image)(resources.GetObject("rbbMeter4.Image")));
            // 
            // rbtGraphs
            // 
            this.rbtGraphs.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.rbcGraphs});
            this.rbtGraphs.Location = new System.Drawing.Point(1, 50);
            this.rbtGraphs.Manager = this.rbOfficeManager;
            this.rbtGraphs.Name = "rbtGraphs";
            this.rbtGraphs.Size = new System.Drawing.Size(753, 90);
            this.rbtGraphs.TabIndex = 3;
            this.rbtGraphs.Text = "Graphs";
            this.rbtGraphs.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Toolbar_MouseDown);
            // 
            // rbcGraphs
            // 
            this.rbcGraphs.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.rbbAreaChart,
            this.rbbLineChart,
            this.rbbBarChart,
            this.rbbTankChart});
            this.rbcGraphs.Text = "Graph Types";
            // 
            // rbbAreaChart
            // 
            this.rbbAreaChart.Image = ((System.Drawing.Image)(resources.GetObject("rbbAreaChart.Image")));
            // 
            // rbbLineChart
            // 
            this.rbbLineChart.Image = ((System.Drawing.Image)(resources.GetObject("rbbLineChart.Image")));
            // 
            // rbbBarChart
            // 
            this.rbbBarChart.Image = ((System.Drawing.Image)(resources.GetObject("rbbBarChart.Image")));
            // 
            // rbbTankChart
            // 
            this.rbbTankChart.Visible = false;
            // 
            // rbtSliders
            // 
            this.rbtSliders.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.rbcSliders});
            this.rbtSliders.Location = new System.Drawing.Point(1, 50);
            this.rbtSliders.Manager = this.rbOfficeManager;
            this.rbtSliders.Name = "rbtSliders";
            this.rbtSliders.Size = new System.Drawing.Size(753, 90);
            this.rbtSliders.TabIndex = 4;
            this.rbtSliders.Text = "Sliders";
            this.rbtSliders.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Toolbar_MouseDown);
            // 
            // rbcSliders
            // 
            this.rbcSliders.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.rbbSlider1,
            this.rbbSlider2,
            this.rbbSlider3,
            this.rbbSlider4,
            this.rbbSlider5});
            this.rbcSliders.Text = "Writeable Controls";
            // 
            // rbbSlider1
            // 
            this.rbbSlider1.Image = ((System.Drawing.Image)(resources.GetObject("rbbSlider1.Image")));
            // 
            // rbbSlider2
            // 
            this.rbbSlider2.Image = ((System.Drawing.Image)(resources.GetObject("rbbSlider2.Image")));
            // 
            // rbbSlider3
            // 
            this.rbbSlider3.Image = ((System.Drawing.Image)(resources.GetObject("rbbSlider3.Image")));
            // 
            // rbbSlider4
            // 
            this.rbbSlider4.Image = ((System.Drawing.Image)(resources.GetObject("rbbSlider4.Image")));
            // 
            // rbbSlider5
            // 
            this.rbbSlider5.Image = ((System.Drawing.Image)(resources.GetObject("rbbSlider5.Image")));
            // 
            // rbtTanks
            // 
            this.rbtTanks.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.rbcTanks});
            this.rbtTanks.Location = new System.Drawing.Point(1, 50);
            this.rbtTanks.Manager = this.rbOfficeManager;
            this.rbtTanks.Name = "rbtTanks";
            this.rbtTanks.Size = new System.Drawing.Size(753, 90);
            this.rbtTanks.TabIndex = 6;
            this.rbtTanks.Text = "Tanks";
            this.rbtTanks.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Toolbar_MouseDown);
            // 
            // rbcTanks
            // 
            this.rbcTanks.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.rbbTank1,
            this.rbbTank2,
            this.rbbTank3});
            this.rbcTanks.Text = "Tank Controls";
            // 
            // rbbTank1
            // 
            this.rbbTank1.Image = ((System.Drawing.Image)(resources.GetObject("rbbTank1.Image")));
            // 
            // rbbTank2
            // 
            this.rbbTank2.Image = ((System.Drawing.Image)(resources.GetObject("rbbTank2.Image")));
            // 
            // rbbTank3
            // 
            this.rbbTank3.Image = ((System.Drawing.Image)(resources.GetObject("rbbTank3.Image")));
            // 
            // rbtMiscellaneous
            // 
            this.rbtMiscellaneous.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.rbcMiscellaneous});
            this.rbtMiscellaneous.Location = new System.Drawing.Point(1, 50);
            this.rbtMiscellaneous.Manager = this.rbOfficeManager;
            this.rbtMiscellaneous.Name = "rbtMiscellaneous";
            this.rbtMiscellaneous.Size = new System.Drawing.Size(753, 90);
            this.rbtMiscellaneous.TabIndex = 5;
            this.rbtMiscellaneous.Text = "Miscellaneous";
            this.rbtMiscellaneous.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Toolbar_MouseDown);
            // 
            // rbcMiscellaneous
            // 
            this.rbcMiscellaneous.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.rbbWorkbook,
            this.rbbBitmap,
            this.rbbLabel,
            this.rbbCompass,
            this.rbbArtificialHorizon});
            this.rbcMiscellaneous.Text = "Multi Purpose Controls";
            // 
            // rbbWorkbook
            // 
            this.rbbWorkbook.Image = ((System.Drawing.Image)(resources.GetObject("rbbWorkbook.Image")));
            // 
            // rbbBitmap
            // 
            this.rbbBitmap.Image = ((System.Drawing.Image)(resources.GetObject("rbbBitmap.Image")));
            // 
            // rbbLabel
            // 
            this.rbbLabel.Image = ((System.Drawing.Image)(resources.GetObject("rbbLabel.Image")));
            // 
            // rbbCompass
            // 
            this.rbbCompass.Image = ((System.Drawing.Image)(resources.GetObject("rbbCompass.Image")));
            // 
            // rbbArtificialHorizon
            // 
            this.rbbArtificialHorizon.Image = ((System.Drawing.Image)(resources.GetObject("rbbArtificialHorizon.Image")));
            this.rbbArtificialHorizon.Visible = false;
            // 
            // rbtSwitches
            // 
            this.rbtSwitches.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.rcbSwicthes});
            this.rbtSwitches.Location = new System.Drawing.Point(1, 50);
            this.rbtSwitches.Manager = this.rbOfficeManager;
            this.rbtSwitches.Name = "rbtSwitches";
            this.rbtSwitches.Size = new System.Drawing.Size(753, 90);
            this.rbtSwitches.TabIndex = 7;
            this.rbtSwitches.Text = "Switches";
            this.rbtSwitches.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Toolbar_MouseDown);
            // 
            // rcbSwicthes
            // 
            this.rcbSwicthes.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.rbbSwitch1,
            this.rbbSwitch2,
            this.rbbSwitch3,
            this.rbbSwitch4,
            this.rbbSwitch5,
            this.rbbSwitch6});
            this.rcbSwicthes.Text = "Switch Controls";
            // 
            // rbbSwitch1
            // 
            this.rbbSwitch1.Image = ((System.Drawing.Image)(resources.GetObject("rbbSwitch1.Image")));
            // 
            // rbbSwitch2
            // 
            this.rbbSwitch2.Image = ((System.Drawing.Image)(resources.GetObject("rbbSwitch2.Image")));
            // 
            // rbbSwitch3
            // 
            this.rbbSwitch3.Image = ((System.Drawing.Image)(resources.GetObject("rbbSwitch3.Image")));
            // 
            // rbbSwitch4
            // 
            this.rbbSwitch4.Image = ((System.Drawing.Image)(resources.GetObject("rbbSwitch4.Image")));
            // 
            // rbbSwitch5
            // 
            this.rbbSwitch5.Image = ((System.Drawing.Image)(resources.GetObject("rbbSwitch5.Image")));
            // 
            // rbbSwitch6
            // 
            this.rbbSwitch6.Image = ((System.Drawing.Image)(resources.GetObject("rbbSwitch6.Image")));
            // 
            // rbtLeds
            // 
            this.rbtLeds.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.rcbLeds});
            this.rbtLeds.Location = new System.Drawing.Point(1, 50);
            this.rbtLeds.Manager = this.rbOfficeManager;
            this.rbtLeds.Name = "rbtLeds";
            this.rbtLeds.Size = new System.Drawing.Size(753, 90);
            this.rbtLeds.TabIndex = 8;
            this.rbtLeds.Text = "LEDs";
            this.rbtLeds.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Toolbar_MouseDown);
            // 
            // rcbLeds
            // 
            this.rcbLeds.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.rbbLed1,
            this.rbbLed2,
            this.rbbLed3,
            this.rbbLed4,
            this.rbbLed5,
            this.rbbLed6,
            this.rbbLed7});
            this.rcbLeds.Text = "Led Controls";
            // 
            // rbbLed1
            // 
            this.rbbLed1.Image = ((System.Drawing.Image)(resources.GetObject("rbbLed1.Image")));
            // 
            // rbbLed2
            // 
            this.rbbLed2.Image = ((System.Drawing.Image)(resources.GetObject("rbbLed2.Image")));
            // 
            // rbbLed3
            // 
            this.rbbLed3.Image = ((System.Drawing.Image)(resources.GetObject("rbbLed3.Image")));
            // 
            // rbbLed4
            // 
            this.rbbLed4.Image = ((System.Drawing.Image)(resources.GetObject("rbbLed4.Image")));
            // 
            // rbbLed5
            // 
            this.rbbLed5.Image = ((System.Drawing.Image)(resources.GetObject("rbbLed5.Image")));
            // 
            // rbbLed6
            // 
            this.rbbLed6.Image = ((System.Drawing.Image)(resources.GetObject("rbbLed6.Image")));
            // 
            // rbbLed7
            // 
            this.rbbLed7.Image = ((System.Drawing.Image)(resources.GetObject("rbbLed7.Image")));
            // 
            // rbtDials
            // 
            this.rbtDials.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.rbcDials});
            this.rbtDials.Location = new System.Drawing.Point(1, 50);
            this.rbtDials.Manager = this.rbOfficeManager;
            this.rbtDials.Name = "rbtDials";
            this.rbtDials.Size = new System.Drawing.Size(753, 90);
            this.rbtDials.TabIndex = 9;
            this.rbtDials.Text = "Dials";
            this.rbtDials.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Toolbar_MouseDown);
            // 
            // rbcDials
            // 
            this.rbcDials.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.rbbDial1,
            this.rbbDial2,
            this.rbbDial3,
            this.rbbDial4,
            this.rbbDial5,
            this.rbbDial6});
            this.rbcDials.Text = "Dial Controls";
            // 
            // rbbDial1
            // 
            this.rbbDial1.Image = ((System.Drawing.Image)(resources.GetObject("rbbDial1.Image")));
            // 
            // rbbDial2
            // 
            this.rbbDial2.Image = ((System.Drawing.Image)(resources.GetObject("rbbDial2.Image")));
            // 
            // rbbDial3
            // 
            this.rbbDial3.Image = ((System.Drawing.Image)(resources.GetObject("rbbDial3.Image")));
            // 
            // rbbDial4
            // 
            this.rbbDial4.Image = ((System.Drawing.Image)(resources.GetObject("rbbDial4.Image")));
            // 
            // rbbDial5
            // 
            this.rbbDial5.Image = ((System.Drawing.Image)(resources.GetObject("rbbDial5.Image")));
            // 
            // rbbDial6
            // 
            this.rbbDial6.Image = ((System.Drawing.Image)(resources.GetObject("rbbDial6.Image")));
            // 
            // rbtLevels
            // 
            this.rbtLevels.Chunks.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.rbcLevels});
            this.rbtLevels.Location = new System.Drawing.Point(1, 50);
            this.rbtLevels.Manager = this.rbOfficeManager;
            this.rbtLevels.Name = "rbtLevels";
            this.rbtLevels.Size = new System.Drawing.Size(753, 90);
            this.rbtLevels.TabIndex = 10;
            this.rbtLevels.Text = "Levels";
            this.rbtLevels.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Toolbar_MouseDown);
            // 
            // rbcLevels
            // 
            this.rbcLevels.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.rbbLevel1,
            this.rbbLevel2,
            this.rbbLevel3,
            this.rbbLevel4,
            this.rbbLevel5,
            this.rbbLevel6,
            this.rbbLevel7});
            this.rbcLevels.Text = "Level Controls";
            // 
            // rbbLevel1
            // 
            this.rbbLevel1.Image = ((System.Drawing.Image)(resources.GetObject("rbbLevel1.Image")));
            // 
            // rbbLevel2
            // 
            this.rbbLevel2.Image = ((System.Drawing.Image)(resources.GetObject("rbbLevel2.Image")));
            // 
            // rbbLevel3
            // 
            this.rbbLevel3.Image = ((System.Drawing.Image)(resources.GetObject("rbbLevel3.Image")));
            // 
            // rbbLevel4
            // 
            this.rbbLevel4.Image = ((System.Drawing.Image)(resources.GetObject("rbbLevel4.Image")));
            // 
            // rbbLevel5
            // 
            this.rbbLevel5.Image = ((System.Drawing.Image)(resources.GetObject("rbbLevel5.Image")));
            // 
            // rbbLevel6
            // 
            this.rbbLevel6.Image = ((System.Drawing.Image)(resources.GetObject("rbbLevel6.Image")));
            // 
            // rbbLevel7
            // 
            this.rbbLevel7.Image = ((System.Drawing.Image)(resources.GetObject("rbbLevel7.Image")));
            // 
            // quickAccessToolBar1
            // 
            this.quickAccessToolBar1.Items.AddRange(new Divelements.SandRibbon.WidgetBase[] {
            this.rbbStartStop});
            // 
            // rbbStartStop
            // 
            this.rbbStartStop.Image = ((System.Drawing.Image)(resources.GetObject("rbbStartStop.Image")));
            this.rbbStartStop.Activate += new System.EventHandler(this.rbbStartStop_Click);
            // 
            // statusBar1
            // 
            this.statusBar1.ExtendedStrip = null;
            this.statusBar1.Location = new System.Drawing.Point(0, 462);
            this.statusBar1.MainStrip = statusBarStrip1;
            this.statusBar1.Manager = this.rbOfficeManager;
            this.statusBar1.Name = "statusBar1";
            this.statusBar1.Size = new System.Drawing.Size(755, 22);
            this.statusBar1.TabIndex = 1;
            // 
            // sdmDockManager
            // 
            this.sdmDockManager.DockSystemContainer = this.pnlMainPanel;
            this.sdmDockManager.OwnerForm = this;
            this.sdmDockManager.Renderer = new TD.SandDock.Rendering.Office2007Renderer();
            this.sdmDockManager.SerializeTabbedDocuments = true;
            // 
            // pnlMainPanel
            // 
            this.pnlMainPanel.AllowDrop = true;
            this.pnlMainPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlMainPanel.Location = new System.Drawing.Point(0, 143);
            this.pnlMainPanel.Name = "pnlMainPanel";
            this.pnlMainPanel.Size = new System.Drawing.Size(755, 319);
            this.pnlMainPanel.TabIndex = 2;
            // 
            // imgToolbarIcons
            // 
            this.imgToolbarIcons.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imgToolbarIcons.ImageStream")));
            this.imgToolbarIcons.TransparentColor = System.Drawing.Color.Transparent;
            this.imgToolbarIcons.Images.SetKeyName(0, "StopHS.png");
            this.imgToolbarIcons.Images.SetKeyName(1, "PlayHS.png");
            this.imgToolbarIcons.Images.SetKeyName(2, "3.png");
            // 
            // ofdLoadFile
            // 
            this.ofdLoadFile.FileName = "openFileDialog1";
            this.ofdLoadFile.Title = "Open";
            // 
            // slSizePos1
            // 
            this.slSizePos1.MainContainer = this;
            this.slSizePos1.MainContainerStartSize = new System.Drawing.Size(755, 484);
            // 
            // MainWindow
            // 
            this.AllowDrop = true;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(755, 484);
            this.Controls.Add(this.pnlMainPanel);
            this.Controls.Add(this.rbMainRibbon);
            this.Controls.Add(this.statusBar1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainWindow";
            this.MouseDown += new System.Windows.Forms.MouseEventHandler(this.Toolbar_MouseDown);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainWindow_FormClosing);
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.MainWindow_FormClosed);
            this.Load += new System.EventHandler(this.MainWindow_Load);
            this.rbMainRibbon.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private Divelements.SandRibbon.RibbonManager rbOfficeManager;
        private System.Windows.Forms.Panel pnlMainPanel;
        private Divelements.SandRibbon.Ribbon rbMainRibbon;
        private Divelements.SandRibbon.RibbonTab rbtAlignment;
        private Divelements.SandRibbon.QuickAccessToolBar quickAccessToolBar1;
        private Divelements.SandRibbon.StatusBar statusBar1;
        private TD.SandDock.SandDockManager sdmDockManager;
        private Divelements.SandRibbon.RibbonChunk rbcAlignment;
        private Divelements.SandRibbon.ButtonGroup buttonGroup1;
        private Divelements.SandRibbon.Button rbbAlignLefts;
        private Divelements.SandRibbon.Button rbbAlignVerticalCenters;
        private Divelements.SandRibbon.Button rbbAlignRights;
        private Divelements.SandRibbon.ButtonGroup buttonGroup2;
        private Divelements.SandRibbon.Button rbbAlignTops;
        private Divelements.SandRibbon.Button rbbAlignHorizontalCenters;
        private Divelements.SandRibbon.Button rbbAlignBottoms;
        private Divelements.SandRibbon.RibbonTab rbtNumericControls;
        private Divelements.SandRibbon.RibbonChunk rbcNumericControls;
        private Divelements.SandRibbon.Button rbbNumeric1;
        private Divelements.SandRibbon.Button rbbNumeric2;
        private Divelements.SandRibbon.Button rbbNumeric3;
        private Divelements.SandRibbon.Button rbbNumeric4;
        private Divelements.SandRibbon.RibbonTab rbtMeters;
        private Divelements.SandRibbon.RibbonChunk rbcMeters;
        private Divelements.SandRibbon.Button rbbMeter1;
        private Divelements.SandRibbon.Button rbbMeter2;
        private Divelements.SandRibbon.Button rbbMeter3;
        private Divelements.SandRibbon.Button rbbMeter4;
        private Divelements.SandRibbon.RibbonTab rbtGraphs;
        private Divelements.SandRibbon.RibbonChunk rbcGraphs;
        private Divelements.SandRibbon.Button rbbAreaChart;
        private Divelements.SandRibbon.Button rbbLineChart;
        private Divelements.SandRibbon.Button rbbBarChart;
        private Divelements.SandRibbon.Button rbbTankChart;
        private Divelements.SandRibbon.RibbonTab rbtSliders;
        private Divelements.SandRibbon.RibbonChunk rbcSliders;
        private Divelements.SandRibbon.Button rbbSlider1;
        private Divelements.SandRibbon.Button rbbSlider2;
        private Divelements.SandRibbon.Button rbbSlider3;
        private Divelements.SandRibbon.Button rbbSlider4;
        private Divelements.SandRibbon.Button rbbSlider5;
        private Divelements.SandRibbon.RibbonTab rbtMiscellaneous;
        private Divelements.SandRibbon.RibbonChunk rbcMiscellaneous;
        private Divelements.SandRibbon.Button rbbWorkbook;
        private Divelements.SandRibbon.Button rbbBitmap;
        private Divelements.SandRibbon.Button rbbLabel;
        private Divelements.SandRibbon.Button rbbCompass;
        private Divelements.SandRibbon.RibbonTab rbtTanks;
        private Divelements.SandRibbon.RibbonChunk rbcTanks;
        private Divelements.SandRibbon.Button rbbTank1;
        private Divelements.SandRibbon.Button rbbTank2;
        private Divelements.SandRibbon.Button rbbTank3;
        private System.Windows.Forms.ImageList imgToolbarIcons;
        private System.Windows.Forms.OpenFileDialog ofdLoadFile;
        private System.Windows.Forms.SaveFileDialog ofdSaveFile;
        private Divelements.SandRibbon.Label sbMainMessage;
        private Divelements.SandRibbon.Label sbCommMessage;
        private Divelements.SandRibbon.Label sbSpecificMessage;
        private Divelements.SandRibbon.ProgressBar pbStatusProgressBar;
        private Klik.Windows.Forms.SizeLib.v3.SLSizePos slSizePos1;
        private Divelements.SandRibbon.ApplicationMenu applicationMenu1;
        private Divelements.SandRibbon.MainMenuItem mnuiNew;
        private Divelements.SandRibbon.MainMenuItem mnuiOpen;
        private Divelements.SandRibbon.MainMenuItem mnuiSave;
        private Divelements.SandRibbon.MainMenuItem mnuiSaveAs;
        private Divelements.SandRibbon.Button rbbNumeric5;
        private Divelements.SandRibbon.RibbonTab rbtSwitches;
        private Divelements.SandRibbon.RibbonChunk rcbSwicthes;
        private Divelements.SandRibbon.Button rbbSwitch4;
        private Divelements.SandRibbon.RibbonTab rbtLeds;
        private Divelements.SandRibbon.RibbonChunk rcbLeds;
        private Divelements.SandRibbon.Button rbbLed1;
        private Divelements.SandRibbon.Button rbbLed2;
        private Divelements.SandRibbon.Button rbbLed3;
        private Divelements.SandRibbon.Button rbbLed4;
        private Divelements.SandRibbon.Button rbbLed5;
        private Divelements.SandRibbon.Button rbbLed6;
        private Divelements.SandRibbon.Button rbbLed7;
        private Divelements.SandRibbon.RibbonTab rbtDials;
        private Divelements.SandRibbon.RibbonChunk rbcDials;
        private Divelements.SandRibbon.Button rbbDial1;
        private Divelements.SandRibbon.Button rbbDial2;
        private Divelements.SandRibbon.Button rbbDial3;
        private Divelements.SandRibbon.Button rbbDial4;
        private Divelements.SandRibbon.Button rbbDial5;
        private Divelements.SandRibbon.Button rbbDial6;
        private Divelements.SandRibbon.RibbonTab rbtLevels;
        private Divelements.SandRibbon.RibbonChunk rbcLevels;
        private Divelements.SandRibbon.Button rbbLevel1;
        private Divelements.SandRibbon.Button rbbLevel2;
        private Divelements.SandRibbon.Button rbbLevel3;
        private Divelements.SandRibbon.Button rbbLevel4;
        private Divelements.SandRibbon.Button rbbLevel5;
        private Divelements.SandRibbon.Button rbbLevel6;
        private Divelements.SandRibbon.Button rbbLevel7;
        private Divelements.SandRibbon.Button rbbSwitch1;
        private Divelements.SandRibbon.Button rbbSwitch2;
        private Divelements.SandRibbon.Button rbbSwitch3;
        private Divelements.SandRibbon.Button rbbSwitch5;
        private Divelements.SandRibbon.Button rbbSwitch6;
        private Divelements.SandRibbon.MainMenuItem mnuiSimulation;
        private TD.SandBar.MenuButtonItem mnuRecentWorkspaces;
        private Divelements.SandRibbon.MainMenuItem mnuiAbout;
        private Divelements.SandRibbon.Button rbbArtificialHorizon;
        private Divelements.SandRibbon.Button rbbStartStop;
    }
}
