/*
 * A user control that edits environment settings on two stacked panels: a general panel for the
 * recent-workspace count, and a screen panel for grid options and screen-resolution options. The
 * constructor loads every control from Settings.Instance. Leaving the spacing or resolution box
 * checks that value at once and restores the stored one if it is bad. GenerateNodes builds the
 * tree nodes whose keys SetNodePanel uses to choose the visible panel. UpdateSettings checks all
 * values, writes them back, then refreshes the grid and, when screen options report a change, the
 * main window's screen boundaries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using Caltalix.Windows.UCProbe.SharedData;

namespace Caltalix.Windows.UI.Support
{
    /// <summary>
    /// The host shows one panel at a time by passing tree-node keys to SetNodePanel and commits
    /// edits through UpdateSettings.
    /// </summary>
    public class EnvOptions : System.Windows.Forms.UserControl
    {
        /// <summary>
        /// Used for the control and for both panels, so each panel fills the control when it is
        /// shown.
        /// </summary>
        private const int DefaultWidth = 290;
        private const int DefaultHeight = 340;

        /// <summary>
        /// Each node key is this prefix plus a dash and an index; for example, the screen node is
        /// "EX-2". GenerateNodes assigns these keys and SetNodePanel switches on them, so the two
        /// must stay in step.
        /// </summary>
        public  const string EnvPrefix              = "EX";
        private const string EnvNodeKey             = EnvPrefix + "-0";
        private const string GeneralNodeKey         = EnvPrefix + "-1";
        private const string ScreenNodeKey          = EnvPrefix + "-2";

        private const int PanelXLocation = 0;
        private const int PanelYLocation = 0;

        /// <summary>
        /// Inclusive bounds for the recent-workspace count; 10 is accepted and 11 is rejected.
        /// </summary>
        private const int MinWorkspacesShown = 1;
        private const int MaxWorkspacesShown = 10;

        /// <summary>
        /// Inclusive bounds for grid spacing in pixels.
        /// </summary>
        private const int MinGridSpacing = 5;
        private const int MaxGridSpacing = 25;
        
        /// <summary>
        /// The 'x' must sit at index 1 or later, so at least one character comes before it.
        /// </summary>
        private const int MinXResolutionIx = 1;
        /// <summary>
        /// Each resolution dimension must fall within 1–2000, inclusive.
        /// </summary>
        private const int MinResolution = 1;
        private const int MaxResolution = 2000;

        /// <summary>
        /// The panel that is currently shown. SetNodePanel hides it before showing the requested
        /// panel.
        /// </summary>
        private Panel               lastVisiblePanel;
        /// <summary>
        /// Set by VerifyRecentWorkspaceSettings and read by UpdateSettings. It holds a valid value
        /// only after that check passes.
        /// </summary>
        private int                 workspacesShown;
        /// <summary>
        /// Parsed by VerifyScreenOptions and copied into settings by UpdateSettings. It is reset to
        /// -1 at the start of each check.
        /// </summary>
        private int                 xResolution;
        private int                 yResolution;
        /// <summary>
        /// Needed by UpdateSettings whenever screen options report a change, so set MainWindowRef
        /// before calling it.
        /// </summary>
        private MainWindow          mainWindowReference;

        private System.Windows.Forms.Panel pnlGeneral;
        private System.Windows.Forms.GroupBox gbRecentWorkspaces;
        private System.Windows.Forms.Label lblWorkspacesShown;
        private System.Windows.Forms.TextBox tbWorkspacesShown;
        private System.Windows.Forms.GroupBox gbGrid;
        private System.Windows.Forms.Label lblPixels;
        private System.Windows.Forms.TextBox tbSpacing;
        private System.Windows.Forms.Label lblSpacing;
        private System.Windows.Forms.ColorDialog colorDialog1;
        private Com.Windows.Forms.ColorPicker cpColorPicker;
        private System.Windows.Forms.Label lblColor;
        private System.Windows.Forms.CheckBox cbSnapToGrid;
        private System.Windows.Forms.GroupBox gbScreenOptions;
        private Com.Windows.Forms.ColorPicker cpScreenColorPicker;
        private System.Windows.Forms.Label lblGuideColor;
        private System.Windows.Forms.Label lblResolution;
        private System.Windows.Forms.ComboBox cbResolution;
        private System.Windows.Forms.Label lblDashStyle;
        private Com.Windows.Forms.DashStylePicker dsStylePicker;
        private Panel pnlScreen;
        private CheckBox cbShowBoundaries;
        private Label lblGridDashStyle;
        private Com.Windows.Forms.DashStylePicker dsGridStylePicker;
        private System.ComponentModel.IContainer components = null;

        // CONSTRUCTOR
        // ------------------------
        public EnvOptions()
        {
            // Required designer code
            InitializeComponent();

            // Init panel location
            Location = new Point(Global.PanelXLocation, Global.PanelYLocation);
            // Both panels start hidden (InitializeComponent sets Visible false), so nothing shows
            // until SetNodePanel is called.
            Size     = new Size(DefaultWidth, DefaultHeight);

            // STATE
            // ------------------------
            // Init 'last visible panel'
            lastVisiblePanel = pnlGeneral;

            // Init panel locations within the main panel
            LocatePanels();

            // Init controls
            PopulateRecentWorkspaces();
            // Controls are filled from the settings only here, when the control is constructed.
            PopulateGridOptions();
            PopulateScreenOptions();
        }

        // Locate panels on the Environment's panel
        // ------------------------
        private void LocatePanels()
        {
            // No offset
            pnlGeneral.Location   = new System.Drawing.Point(0, 0);
            // The designer places the panels side by side. Moving both to the origin stacks them,
            // so only visibility decides which one is seen.
            pnlScreen.Location    = new System.Drawing.Point(0, 0);
        }

        // Verify resolution only when the user focuses off "cbResolution"
        // ------------------------
        private void cbResolution_Leave(object sender, EventArgs e)
        {
            // Verify and update controls to reflect their actual value
            VerifyScreenOptions();
        }

        // Verify grid spacing only when the user focuses off "tbSpacing"
        // ------------------------
        private void tbSpacing_Leave(object sender, EventArgs e)
        {
            // Verify and update controls to reflect their actual value
            VerifyGridOptions();
        }

        //
        // CONTROL POPULATION
        // --------------------------
        private void PopulateRecentWorkspaces()
        {
            // Shows the list capacity of the recent workspaces as the count.
            tbWorkspacesShown.Text = Settings.Instance.RecentWorkspaces.Capacity.ToString();
        }
        private void PopulateGridOptions()
        {
            tbSpacing.Text                       = Settings.Instance.EnvironmentSettings.GridOptions.Spacing.ToString();
            cpColorPicker.Value                  = Settings.Instance.EnvironmentSettings.GridOptions.GridColor;
            cbSnapToGrid.Checked                 = Settings.Instance.EnvironmentSettings.GridOptions.SnapToGrid;
            dsGridStylePicker.Value              = Settings.Instance.EnvironmentSettings.GridOptions.DashStyle;
        }
        private void PopulateScreenOptions()
        {
            // GetResolutionIx returns -1 when the stored size matches no preset, which clears the
            // selection. The text is then typed in as "WxH", for example "800x600", so the box
            // still shows the current value.
            cbResolution.SelectedIndex           = GetResolutionIx();
            if (cbResolution.SelectedIndex < 0)
                cbResolution.Text                = Settings.Instance.EnvironmentSettings.ScreenOptions.XResolution.ToString() + "x" +
                        Settings.Instance.EnvironmentSettings.ScreenOptions.YResolution.ToString();
            cpScreenColorPicker.Value            = Settings.Instance.EnvironmentSettings.ScreenOptions.PenColor;
            dsStylePicker.Value                  = Settings.Instance.EnvironmentSettings.ScreenOptions.DashStyle;
            cbShowBoundaries.Checked             = Settings.Instance.EnvironmentSettings.ScreenOptions.ShowBoundaries;
        }

        // Returns the index in 'cbResolution.SelectedIndex'
        // that corresponds to the resolution settings, or -1 if none does
        // ------------------------
        private int GetResolutionIx()
        {
            int xRes = Settings.Instance.EnvironmentSettings.ScreenOptions.XResolution;
            int yRes = Settings.Instance.EnvironmentSettings.ScreenOptions.YResolution;
            int resolutionIx = -1;

            // The branch order must match the five items added to cbResolution in
            // InitializeComponent, because each returned index selects an item by position.
            if ((xRes == Global.Res1X) && (yRes == Global.Res1Y))
                resolutionIx = 0;
            else if ((xRes == Global.Res2X) && (yRes == Global.Res2Y))
                resolutionIx = 1;
            else if ((xRes == Global.Res3X) && (yRes == Global.Res3Y))
                resolutionIx = 2;
            else if ((xRes == Global.Res4X) && (yRes == Global.Res4Y))
                resolutionIx = 3;
            else if ((xRes == Global.Res5X) && (yRes == Global.Res5Y))
                resolutionIx = 4;

            return resolutionIx;
        }

        //
        // Verification methods
        // -------------------------------
        private bool VerifyRecentWorkspaceSettings()
        {
            // Returns true when the value is bad, the reverse of a plain success flag.
            bool badValues = false;

            try 
            { 
                // Check recent workspace value
                workspacesShown = Convert.ToInt32(tbWorkspacesShown.Text);
                // Throwing FormatException for an out-of-range number sends it to the same catch
                // as non-numeric text, empty text and OverflowException.
                if ((workspacesShown < MinWorkspacesShown) || (workspacesShown > MaxWorkspacesShown))
                    throw new FormatException();
            }
            catch
            {
                // The catch has no type filter, so any conversion failure ends here.
                badValues = true;
                MessageBox.Show("Recent workspaces shown must be between " + MinWorkspacesShown.ToString() + "-" + MaxWorkspacesShown.ToString() + ".", "Invalid items",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                
                // Restore earlier setting
                tbWorkspacesShown.Text = Settings.Instance.RecentWorkspaces.Capacity.ToString();
            }

            return badValues;
        }
        /// <summary>
        /// Only checks the text; the spacing is not stored, so UpdateSettings parses tbSpacing.Text
        /// again.
        /// </summary>
        private bool VerifyGridOptions()
        {
            bool badValues = false;

            try 
            { 
                // Check spacing
                int spacing = Convert.ToInt32(tbSpacing.Text);
                if ((spacing < MinGridSpacing) || (spacing > MaxGridSpacing))
                    throw new FormatException();
            }
            catch
            {
                badValues = true;
                MessageBox.Show("Grid spacing must be between " + MinGridSpacing.ToString() + "-" + MaxGridSpacing.ToString() + ".", "Invalid grid spacing",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                
                // Restore earlier settings
                tbSpacing.Text = Settings.Instance.EnvironmentSettings.GridOptions.Spacing.ToString();
            }

            return badValues;
        }
        /// <summary>
        /// Parses text of the form "WxH". For "1280x1024", the 'x' is at index 4, which gives 1280
        /// and then the four characters after it, 1024.
        /// </summary>
        private bool VerifyScreenOptions()
        {
            bool badValues = false;

            try
            {
                // Initialize
                xResolution = -1;
                yResolution = -1;


                // Check resolution
                int xIx = cbResolution.Text.IndexOf('x');
                // If there is no 'x' (IndexOf gives -1) or it comes first, xResolution stays -1
                // and fails the range check below.
                if (xIx >= MinXResolutionIx)
                    xResolution = Convert.ToInt32(cbResolution.Text.Substring(0, xIx));
                if ((xResolution < MinResolution) || (xResolution > MaxResolution))
                    throw new FormatException();
                // Takes everything after the first 'x'. "1280x" leaves an empty string and
                // "12x34x5" leaves "34x5"; both make Convert throw.
                yResolution = Convert.ToInt32(cbResolution.Text.Substring(xIx + 1, cbResolution.Text.Length - (xIx + 1)));
                if ((yResolution < MinResolution) || (yResolution > MaxResolution))
                    throw new FormatException();
            }
            catch
            {
                // xResolution and yResolution may keep partly parsed values here, but
                // UpdateSettings copies nothing when this returns true.
                badValues = true;
                MessageBox.Show("Screen resolution must have the following format ####x#### between " + MinResolution.ToString() + 
                    "-" + MaxResolution.ToString() + ".", "Invalid screen resolution",
                    MessageBoxButtons.OK, MessageBoxIcon.Exclamation);

                // Restore earlier settings
                cbResolution.Text = Settings.Instance.EnvironmentSettings.ScreenOptions.XResolution.ToString() + "x" + 
                        Settings.Instance.EnvironmentSettings.ScreenOptions.YResolution.ToString();
            }

            return badValues;
        }

        //
        // PUBLIC METHODS
        // --------------
        public MainWindow MainWindowRef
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

        // Given 'tag', makes that panel visible and all others invisible
        // --------------------------------
        public void SetNodePanel(string nodeKey)
        {
            // Unknown keys fall through to default and leave the current panel showing.
            switch (nodeKey)
            {
                // The parent Environment node and its General child both open the general panel.
                case EnvNodeKey:
                case GeneralNodeKey:
                    // If the requested panel is already the last one shown, it is hidden and shown
                    // again at once, so it stays visible.
                    lastVisiblePanel.Visible    = false;
                    pnlGeneral.Visible          = true;
                    lastVisiblePanel            = pnlGeneral;
                    pnlGeneral.BringToFront();
                    break;

                case ScreenNodeKey:
                    lastVisiblePanel.Visible = false;
                    pnlScreen.Visible        = true;
                    lastVisiblePanel         = pnlScreen;
                    pnlScreen.BringToFront();
                    break;

                default:
                    break;
            }
        }

        // Generate environment-related nodes for the MainWindow's treeview
        // --------------------------------
        public Node GenerateNodes()
        {
            // The node texts are what the tree displays; the keys set below are what SetNodePanel
            // matches.
            Node envNode    = new Node("Environment");
            Node generalNode = new Node("General");
            Node screenNode = new Node("Screen");

            envNode.Key     = EnvNodeKey;
            generalNode.Key = GeneralNodeKey;
            screenNode.Key  = ScreenNodeKey;

            // Add general node as a child node
            envNode.Nodes.Add(generalNode);
            envNode.Nodes.Add(screenNode);

            // Give them all to the Environment node
            return envNode;
        }

        // Validates the values; if verification is succesful, they're then copied
        // to the 'Settings' instance
        // -------------------------
        public bool UpdateSettings()
        {
            bool badValues;

            // The || stops at the first failing check, so only one message box appears per call.
            // When every check passes, all three run, which fills workspacesShown, xResolution and
            // yResolution before they are copied.
            badValues = VerifyRecentWorkspaceSettings() || VerifyGridOptions() || VerifyScreenOptions();
            // When a screen option reports Updated, mainWindowReference is dereferenced, so
            // MainWindowRef must have been set beforehand.
            if (!badValues)
            {
                Settings.Instance.RecentWorkspaces.Capacity                                  = workspacesShown;
                Settings.Instance.EnvironmentSettings.GridOptions.GridColor                  = cpColorPicker.Value;
                Settings.Instance.EnvironmentSettings.GridOptions.SnapToGrid                 = cbSnapToGrid.Checked;
                // Parsing cannot fail here, because VerifyGridOptions has just accepted this text.
                Settings.Instance.EnvironmentSettings.GridOptions.Spacing                    = Convert.ToInt32(tbSpacing.Text);
                Settings.Instance.EnvironmentSettings.GridOptions.DashStyle                  = dsGridStylePicker.Value;
                Settings.Instance.EnvironmentSettings.ScreenOptions.XResolution              = xResolution;
                Settings.Instance.EnvironmentSettings.ScreenOptions.YResolution              = yResolution;
                Settings.Instance.EnvironmentSettings.ScreenOptions.PenColor                 = cpScreenColorPicker.Value;
                Settings.Instance.EnvironmentSettings.ScreenOptions.DashStyle                = dsStylePicker.Value;
                // The grid cache is rebuilt after all values are written, so it sees the new
                // spacing, color and dash style together.
                Settings.Instance.EnvironmentSettings.ScreenOptions.ShowBoundaries           = cbShowBoundaries.Checked;

                // Update internal grid cache
                Settings.Instance.EnvironmentSettings.GridOptions.UpdateGrid();

                // Update the screen-boundaries controls (if the screen resolution has changed)
                if (Settings.Instance.EnvironmentSettings.ScreenOptions.Updated == true)
                    mainWindowReference.UpdateScreenBoundaries();
            }

            // True means validation failed and the settings were left unchanged.
            return badValues;
        }

        /// <summary>
        /// Standard disposal: it releases designer-held components only on an explicit dispose,
        /// then defers to the base class.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. The general panel holds the recent-workspace group, and the screen
        /// panel holds the grid and screen groups. It wires the Leave handlers that trigger the
        /// per-field checks. cbSnapToGrid is hidden, yet its Checked state is still loaded and
        /// saved.
        /// </summary>
        private void InitializeComponent()
        {
            pnlGeneral = new System.Windows.Forms.Panel();
            gbRecentWorkspaces = new System.Windows.Forms.GroupBox();
            lblWorkspacesShown = new System.Windows.Forms.Label();
            tbWorkspacesShown = new System.Windows.Forms.TextBox();
            gbScreenOptions = new System.Windows.Forms.GroupBox();
            this.cbShowBoundaries = new System.Windows.Forms.CheckBox();
            this.lblDashStyle = new System.Windows.Forms.Label();
            this.dsStylePicker = new Com.Windows.Forms.DashStylePicker();
            this.lblResolution = new System.Windows.Forms.Label();
            this.cbResolution = new System.Windows.Forms.ComboBox();
            this.cpScreenColorPicker = new Com.Windows.Forms.ColorPicker();
            this.lblGuideColor = new System.Windows.Forms.Label();
            this.gbGrid = new System.Windows.Forms.GroupBox();
            this.lblGridDashStyle = new System.Windows.Forms.Label();
            this.dsGridStylePicker = new Com.Windows.Forms.DashStylePicker();
            this.cbSnapToGrid = new System.Windows.Forms.CheckBox();
            this.cpColorPicker = new Com.Windows.Forms.ColorPicker();
            this.lblColor = new System.Windows.Forms.Label();
            this.lblPixels = new System.Windows.Forms.Label();
            this.tbSpacing = new System.Windows.Forms.TextBox();
            this.lblSpacing = new System.Windows.Forms.Label();
            this.colorDialog1 = new System.Windows.Forms.ColorDialog();
            this.pnlScreen = new System.Windows.Forms.Panel();
            pnlGeneral.SuspendLayout();
            this.gbRecentWorkspaces.SuspendLayout();
            this.gbScreenOptions.SuspendLayout();
            this.gbGrid.SuspendLayout();
            this.pnlScreen.SuspendLayout();
            this.SuspendLayout();
            // 
            // gbRecentWorkspaces
            // 
            this.gbRecentWorkspaces.Controls.Add(this.lblWorkspacesShown);
            this.gbRecentWorkspaces.Controls.Add(this.tbWorkspacesShown);
            this.gbRecentWorkspaces.Location = new System.Drawing.Point(3, 3);
            this.gbRecentWorkspaces.Name = "gbRecentWorkspaces";
            this.gbRecentWorkspaces.Size = new System.Drawing.Size(267, 64);
            this.gbRecentWorkspaces.TabIndex = 0;
            this.gbRecentWorkspaces.TabStop = false;
            this.gbRecentWorkspaces.Text = "Recent workspaces";
            // 
            // pnlGeneral
            // 
            pnlGeneral.Controls.Add(this.gbRecentWorkspaces);
            pnlGeneral.Location = new System.Drawing.Point(3, 3);
            pnlGeneral.Name = "pnlGeneral";
            pnlGeneral.Size = new System.Drawing.Size(DefaultWidth, DefaultHeight);
            pnlGeneral.TabIndex = 0;
            pnlGeneral.Visible = false;
            // 
            // lblWorkspacesShown
            // 
            this.lblWorkspacesShown.AutoSize = true;
            this.lblWorkspacesShown.Location = new System.Drawing.Point(56, 26);
            this.lblWorkspacesShown.Name = "lblWorkspacesShown";
            this.lblWorkspacesShown.Size = new System.Drawing.Size(202, 13);
            this.lblWorkspacesShown.TabIndex = 1;
            this.lblWorkspacesShown.Text = "items shown in recently used workspaces";
            // 
            // tbWorkspacesShown
            // 
            this.tbWorkspacesShown.Location = new System.Drawing.Point(16, 23);
            this.tbWorkspacesShown.Name = "tbWorkspacesShown";
            this.tbWorkspacesShown.Size = new System.Drawing.Size(34, 20);
            this.tbWorkspacesShown.TabIndex = 0;
            // 
            // gbScreenOptions
            // 
            this.gbScreenOptions.Controls.Add(this.cbShowBoundaries);
            this.gbScreenOptions.Controls.Add(this.lblDashStyle);
            this.gbScreenOptions.Controls.Add(this.dsStylePicker);
            this.gbScreenOptions.Controls.Add(this.lblResolution);
            this.gbScreenOptions.Controls.Add(this.cbResolution);
            this.gbScreenOptions.Controls.Add(this.cpScreenColorPicker);
            this.gbScreenOptions.Controls.Add(this.lblGuideColor);
            this.gbScreenOptions.Location = new System.Drawing.Point(11, 138);
            this.gbScreenOptions.Name = "gbScreenOptions";
            this.gbScreenOptions.Size = new System.Drawing.Size(267, 145);
            this.gbScreenOptions.TabIndex = 2;
            this.gbScreenOptions.TabStop = false;
            this.gbScreenOptions.Text = "Screen";
            // 
            // cbShowBoundaries
            // 
            this.cbShowBoundaries.AutoSize = true;
            this.cbShowBoundaries.Location = new System.Drawing.Point(16, 113);
            this.cbShowBoundaries.Name = "cbShowBoundaries";
            this.cbShowBoundaries.Size = new System.Drawing.Size(146, 17);
            this.cbShowBoundaries.TabIndex = 6;
            this.cbShowBoundaries.Text = "Show Screen Boundaries";
            this.cbShowBoundaries.UseVisualStyleBackColor = true;
            // 
            // lblDashStyle
            // 
            this.lblDashStyle.AutoSize = true;
            this.lblDashStyle.Location = new System.Drawing.Point(13, 83);
            this.lblDashStyle.Name = "lblDashStyle";
            this.lblDashStyle.Size = new System.Drawing.Size(61, 13);
            this.lblDashStyle.TabIndex = 5;
            this.lblDashStyle.Text = "Dash Style:";
            // 
            // dsStylePicker
            // 
            this.dsStylePicker.BackColor = System.Drawing.SystemColors.Window;
            this.dsStylePicker.Context = null;
            this.dsStylePicker.ForeColor = System.Drawing.SystemColors.WindowText;
            this.dsStylePicker.Location = new System.Drawing.Point(86, 78);
            this.dsStylePicker.Name = "dsStylePicker";
            this.dsStylePicker.ReadOnly = false;
            this.dsStylePicker.Size = new System.Drawing.Size(121, 20);
            this.dsStylePicker.TabIndex = 4;
            this.dsStylePicker.Text = "Solid";
            this.dsStylePicker.Value = System.Drawing.Drawing2D.DashStyle.Solid;
            // 
            // lblResolution
            // 
            this.lblResolution.AutoSize = true;
            this.lblResolution.Location = new System.Drawing.Point(13, 28);
            this.lblResolution.Name = "lblResolution";
            this.lblResolution.Size = new System.Drawing.Size(60, 13);
            this.lblResolution.TabIndex = 3;
            this.lblResolution.Text = "Resolution:";
            // 
            // cbResolution
            // 
            this.cbResolution.FormattingEnabled = true;
            this.cbResolution.Items.AddRange(new object[] {
            "1024x768",
            "1280x768",
            "1280x1024",
            "1600x1200",
            "1920x1200"});
            this.cbResolution.Location = new System.Drawing.Point(86, 25);
            this.cbResolution.Name = "cbResolution";
            this.cbResolution.Size = new System.Drawing.Size(121, 21);
            this.cbResolution.TabIndex = 2;
            this.cbResolution.Leave += new System.EventHandler(this.cbResolution_Leave);
            // 
            // cpScreenColorPicker
            // 
            this.cpScreenColorPicker.BackColor = System.Drawing.SystemColors.Window;
            this.cpScreenColorPicker.Context = null;
            this.cpScreenColorPicker.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cpScreenColorPicker.Location = new System.Drawing.Point(86, 52);
            this.cpScreenColorPicker.Name = "cpScreenColorPicker";
            this.cpScreenColorPicker.ReadOnly = false;
            this.cpScreenColorPicker.Size = new System.Drawing.Size(121, 20);
            this.cpScreenColorPicker.TabIndex = 1;
            this.cpScreenColorPicker.Text = "White";
            this.cpScreenColorPicker.Value = System.Drawing.Color.White;
            // 
            // lblGuideColor
            // 
            this.lblGuideColor.AutoSize = true;
            this.lblGuideColor.Location = new System.Drawing.Point(13, 56);
            this.lblGuideColor.Name = "lblGuideColor";
            this.lblGuideColor.Size = new System.Drawing.Size(34, 13);
            this.lblGuideColor.TabIndex = 0;
            this.lblGuideColor.Text = "Color:";
            // 
            // gbGrid
            // 
            this.gbGrid.Controls.Add(this.lblGridDashStyle);
            this.gbGrid.Controls.Add(this.dsGridStylePicker);
            this.gbGrid.Controls.Add(this.cbSnapToGrid);
            this.gbGrid.Controls.Add(this.cpColorPicker);
            this.gbGrid.Controls.Add(this.lblColor);
            this.gbGrid.Controls.Add(this.lblPixels);
            this.gbGrid.Controls.Add(this.tbSpacing);
            this.gbGrid.Controls.Add(this.lblSpacing);
            this.gbGrid.Location = new System.Drawing.Point(11, 5);
            this.gbGrid.Name = "gbGrid";
            this.gbGrid.Size = new System.Drawing.Size(267, 121);
            this.gbGrid.TabIndex = 1;
            this.gbGrid.TabStop = false;
            this.gbGrid.Text = "Grid";
            // 
            // lblGridDashStyle
            // 
            this.lblGridDashStyle.AutoSize = true;
            this.lblGridDashStyle.Location = new System.Drawing.Point(13, 89);
            this.lblGridDashStyle.Name = "lblGridDashStyle";
            this.lblGridDashStyle.Size = new System.Drawing.Size(61, 13);
            this.lblGridDashStyle.TabIndex = 2;
            this.lblGridDashStyle.Text = "Dash Style:";
            // 
            // dsGridStylePicker
            // 
            this.dsGridStylePicker.BackColor = System.Drawing.SystemColors.Window;
            this.dsGridStylePicker.Context = null;
            this.dsGridStylePicker.ForeColor = System.Drawing.SystemColors.WindowText;
            this.dsGridStylePicker.Location = new System.Drawing.Point(86, 84);
            this.dsGridStylePicker.Name = "dsGridStylePicker";
            this.dsGridStylePicker.ReadOnly = false;
            this.dsGridStylePicker.Size = new System.Drawing.Size(121, 20);
            this.dsGridStylePicker.TabIndex = 5;
            this.dsGridStylePicker.Text = "Solid";
            this.dsGridStylePicker.Value = System.Drawing.Drawing2D.DashStyle.Solid;
            // 
            // cbSnapToGrid
            // 
            this.cbSnapToGrid.AutoSize = true;
            this.cbSnapToGrid.Location = new System.Drawing.Point(16, 121);
            this.cbSnapToGrid.Name = "cbSnapToGrid";
            this.cbSnapToGrid.Size = new System.Drawing.Size(89, 17);
            this.cbSnapToGrid.TabIndex = 5;
            this.cbSnapToGrid.Text = "Snap To Grid";
            this.cbSnapToGrid.UseVisualStyleBackColor = true;
            this.cbSnapToGrid.Visible = false;
            // 
            // cpColorPicker
            // 
            this.cpColorPicker.BackColor = System.Drawing.SystemColors.Window;
            this.cpColorPicker.Context = null;
            this.cpColorPicker.ForeColor = System.Drawing.SystemColors.WindowText;
            this.cpColorPicker.Location = new System.Drawing.Point(86, 58);
            this.cpColorPicker.Name = "cpColorPicker";
            this.cpColorPicker.ReadOnly = false;
            this.cpColorPicker.Size = new System.Drawing.Size(121, 20);
            this.cpColorPicker.TabIndex = 2;
            this.cpColorPicker.Text = "White";
            this.cpColorPicker.Value = System.Drawing.Color.White;
            // 
            // lblColor
            // 
            this.lblColor.AutoSize = true;
            this.lblColor.Location = new System.Drawing.Point(13, 61);
            this.lblColor.Name = "lblColor";
            this.lblColor.Size = new System.Drawing.Size(34, 13);
            this.lblColor.TabIndex = 3;
            this.lblColor.Text = "Color:";
            // 
            // lblPixels
            // 
            this.lblPixels.AutoSize = true;
            this.lblPixels.Location = new System.Drawing.Point(212, 32);
            this.lblPixels.Name = "lblPixels";
            this.lblPixels.Size = new System.Drawing.Size(44, 13);
            this.lblPixels.TabIndex = 2;
            this.lblPixels.Text = "in pixels";
            // 
            // tbSpacing
            // 
            this.tbSpacing.Location = new System.Drawing.Point(86, 29);
            this.tbSpacing.Name = "tbSpacing";
            this.tbSpacing.Size = new System.Drawing.Size(121, 20);
            this.tbSpacing.TabIndex = 1;
            this.tbSpacing.Leave += new System.EventHandler(this.tbSpacing_Leave);
            // 
            // lblSpacing
            // 
            this.lblSpacing.AutoSize = true;
            this.lblSpacing.Location = new System.Drawing.Point(13, 32);
            this.lblSpacing.Name = "lblSpacing";
            this.lblSpacing.Size = new System.Drawing.Size(49, 13);
            this.lblSpacing.TabIndex = 0;
            this.lblSpacing.Text = "Spacing:";
            // 
            // pnlScreen
            // 
            this.pnlScreen.Controls.Add(this.gbGrid);
            this.pnlScreen.Controls.Add(this.gbScreenOptions);
            this.pnlScreen.Location = new System.Drawing.Point(312, 3);
            this.pnlScreen.Name = "pnlScreen";
            this.pnlScreen.Size = new System.Drawing.Size(DefaultWidth, DefaultHeight);
            this.pnlScreen.TabIndex = 1;
            this.pnlScreen.Visible = false;
            // 
            // EnvOptions
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlScreen);
            this.Controls.Add(pnlGeneral);
            this.Name = "EnvOptions";
            this.Size = new System.Drawing.Size(909, 534);
            pnlGeneral.ResumeLayout(false);
            this.gbRecentWorkspaces.ResumeLayout(false);
            this.gbRecentWorkspaces.PerformLayout();
            this.gbScreenOptions.ResumeLayout(false);
            this.gbScreenOptions.PerformLayout();
            this.gbGrid.ResumeLayout(false);
            this.gbGrid.PerformLayout();
            this.pnlScreen.ResumeLayout(false);
            this.ResumeLayout(false);

        }

    }
}
