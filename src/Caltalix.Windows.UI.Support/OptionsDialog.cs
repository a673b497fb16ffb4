/*
 * Hosts a modal options dialog that pairs a tree of option categories on the left with one
 * settings panel at a time on the right. Three panel objects (communication, environment, target)
 * are created lazily on Load, and each contributes its own subtree of nodes. Clicking a node picks
 * the owning panel from the key's prefix, tells it which page to show and brings it to the front.
 * OK and Apply ask every panel to commit its values before saving the shared Settings singleton.
 * MainWindowReference must be set before the form loads, because it is copied into the panels only
 * when they are created.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Crownwood.DotNetMagic.Controls;
using Options = Caltalix.Windows.UI.Support.Options;
using Caltalix.Windows.UCProbe.SharedData;

namespace Caltalix.Windows.UI.Support
{
    public class OptionsDialog : Form
    {
        #region Internal Values

        /// <summary>
        /// Tree placement and size in pixels. The tree spans x 5 to 175, left of the divider that
        /// starts at x 180.
        /// </summary>
        const int OptionsLeftPos = 5;
        const int OptionsTopPos = 5;
        const int OptionsWidth = 170;
        const int OptionsHeight = 340;

        const int PanelGap = 10;
        /// <summary>
        /// Width of the divider line above the buttons. It runs from x 180 to 470 inside the
        /// 477-pixel-wide client area.
        /// </summary>
        const int PanelWidth = 290;
        Options.CommOptions commOptions;
        EnvOptions envOptions;
        TargetOptions targetOptions;
        TreeControl options;
        MainWindow mainWindowReference;

        #endregion

        private System.Windows.Forms.Panel pnlDivider;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.Button btnApply;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// The tree is built and configured before InitializeComponent but is only added to
        /// Controls in OptionsDialog_Load, after the designer controls exist.
        /// </summary>
        public OptionsDialog()
        {
            options = new TreeControl();

            SetOptionsTreeControl();

            InitializeComponent();

            Shown += OptionsDialog_Shown;  
        }

        /// <summary>
        /// Hit-tests the clicked point, and a click on empty space does nothing. The text before
        /// the first '-' in the node key selects the panel: "EX-…" goes to envOptions. A key
        /// without '-' makes IndexOf return -1, so Substring throws. Unknown prefixes are ignored.
        /// </summary>
        void options_MouseDown(object sender, MouseEventArgs e)
        {
            Node node = options.GetNodeAt(e.X, e.Y);

            if (node != null)
            {
                String key = node.Key as string;
                String panel = key.Substring(0, key.IndexOf('-'));

                switch (panel)
                {
                    case "GL":
                        commOptions.SetNodePanel(key);
                        Controls.Add(commOptions);
                        // BringToFront places the chosen panel above whichever panel was shown
                        // before.
                        commOptions.BringToFront();
                        break;

                    case "EX":
                        envOptions.SetNodePanel(key);
                        Controls.Add(envOptions);
                        envOptions.BringToFront();
                        break;

                    case "TR":
                        targetOptions.SetNodePanel(key);
                        Controls.Add(targetOptions);
                        targetOptions.BringToFront();
                        break;
                }
            }
        }

        /// <summary>
        /// Assumes the first root node belongs to commOptions, which holds because PopulateOptions
        /// adds the communication nodes first. It must therefore run after PopulateOptions.
        /// </summary>
        private void SetDefaultNode()
        {
            Node root = options.Nodes[0];

            String key = root.Key as String;

            commOptions.SetNodePanel(key);
            Controls.Add(commOptions);

            root.ExpandAll();
        }

        private void PopulateOptions()
        {
            PopulateCommOptions();
            PopulateEnvOptions();
            PopulateTargetOptions();

            options.ExpandAll();
        }

        private void SetOptionsTreeControl()
        {
            options.BorderStyle = TreeBorderStyle.None;
            options.Indicators = Indicators.SmartPlusMinus;
            options.AutoEdit = false;

            options.Location = new Point(OptionsLeftPos, OptionsTopPos);
            options.Size = new Size(OptionsWidth, OptionsHeight);

            options.MouseDown += options_MouseDown;
        }

        /// <summary>
        /// Returns true only when every panel's UpdateSettings returns false. The chain stops at
        /// the first panel that returns true, so if commOptions returns true, the other two panels
        /// are never called.
        /// </summary>
        private bool UpdateSettings()
        {
            bool settingsUpdated = true;

            if(commOptions.UpdateSettings() == true)
                settingsUpdated = false;
            else if (envOptions.UpdateSettings() == true)
               settingsUpdated = false;
            else if (targetOptions.UpdateSettings() == true)
                settingsUpdated = false;

            return settingsUpdated;
        }

        /// <summary>
        /// Creates the panel only once and hands it the main window reference current at that
        /// moment. Every call adds another copy of its nodes to the tree.
        /// </summary>
        private void PopulateCommOptions()
        {
            //Create options object.
            if (commOptions == null)
            {
                commOptions = new Options.CommOptions();
                commOptions.MainWindowReference = mainWindowReference;
            }
            options.Nodes.Add(commOptions.GenerateNodes());
        }

        public void PopulateEnvOptions()
        {
            //Create options object.
            if (envOptions == null)
            {
                envOptions = new EnvOptions();
                envOptions.MainWindowRef = mainWindowReference;
            }
            options.Nodes.Add(envOptions.GenerateNodes());
        }

        /// <summary>
        /// Unlike the other two panels, this one receives no main window reference.
        /// </summary>
        public void PopulateTargetOptions()
        {
            //Create target options object.
            if (targetOptions == null)
            {
                targetOptions = new TargetOptions();
            }
            options.Nodes.Add(targetOptions.GenerateNodes());
        }

        private void OptionsDialog_Shown(object sender, EventArgs e)
        {
            this.options.Focus();
        }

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
        /// Runs once, when the form is first shown: the tree is attached, filled and expanded, then
        /// the communication panel is shown as the default.
        /// </summary>
        private void OptionsDialog_Load(object sender, EventArgs e)
        {
            this.Controls.Add(this.options);

            PopulateOptions();
            SetDefaultNode();
        }

        /// <summary>
        /// If any panel refuses its values, nothing is saved and the dialog stays open.
        /// </summary>
        private void btnOK_Click(object sender, EventArgs e)
        {
            if (UpdateSettings())
            {
                Settings.Instance.Save();
                this.Close();
            }
        }

        /// <summary>
        /// The button's DialogResult is Cancel, so a modal caller sees Cancel. Panel edits that
        /// were not applied are never written to Settings.
        /// </summary>
        private void btnCancel_Click(object sender, EventArgs e)
        {         
            this.Close();
        }

        /// <summary>
        /// Same commit-and-save as OK, but the dialog stays open.
        /// </summary>
        private void btnApply_Click(object sender, EventArgs e)
        {
            if (UpdateSettings())
            {
                Settings.Instance.Save();
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.pnlDivider = new System.Windows.Forms.Panel();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.btnApply = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // pnlDivider
            // 
            this.pnlDivider.BackColor = System.Drawing.SystemColors.AppWorkspace;
            this.pnlDivider.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.pnlDivider.Location = new System.Drawing.Point(180, 345);
            this.pnlDivider.Name = "pnlDivider";
            this.pnlDivider.Size = new System.Drawing.Size(PanelWidth, 1);
            this.pnlDivider.TabIndex = 0;
            // 
            // btnOK
            // 
            this.btnOK.Location = new System.Drawing.Point(233, 361);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 27);
            this.btnOK.TabIndex = 1;
            this.btnOK.Text = "OK";
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(314, 361);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(75, 27);
            this.btnCancel.TabIndex = 1;
            this.btnCancel.Text = "Cancel";
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // btnApply
            // 
            this.btnApply.Location = new System.Drawing.Point(395, 361);
            this.btnApply.Name = "btnApply";
            this.btnApply.Size = new System.Drawing.Size(75, 27);
            this.btnApply.TabIndex = 1;
            this.btnApply.Text = "Apply";
            this.btnApply.UseVisualStyleBackColor = true;
            this.btnApply.Click += new System.EventHandler(this.btnApply_Click);
            // 
            // OptionsDialog
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(477, 400);
            this.Controls.Add(this.btnApply);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.pnlDivider);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedSingle;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "OptionsDialog";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Options";
            this.Load += new System.EventHandler(this.OptionsDialog_Load);
            this.ResumeLayout(false);
        }
    }
}
