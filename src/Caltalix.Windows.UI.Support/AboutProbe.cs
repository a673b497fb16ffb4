/*
 * An About dialog showing the product name, the running version from Application.ProductVersion
 * and a short description; OK or Escape closes it.
 */
using System.Windows.Forms;

namespace Caltalix.Windows.UI.Support
{
    /// <summary>
    /// The About box.
    /// </summary>
    public class AboutProbe : Form
    {
        private System.Windows.Forms.Label lblAbout;
        private System.Windows.Forms.Button btnOK;

        public AboutProbe()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblAbout = new System.Windows.Forms.Label();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblAbout
            // 
            this.lblAbout.Location = new System.Drawing.Point(15, 15);
            this.lblAbout.Size = new System.Drawing.Size(310, 90);
            this.lblAbout.Text = "uC/Probe\nVersion " + Application.ProductVersion + "\n\nShows the live values of an embedded target's variables.\nCaltalix";
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(250, 112);
            this.btnOK.Size = new System.Drawing.Size(75, 27);
            this.btnOK.Text = "OK";
            // 
            // AboutProbe
            // 
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnOK;
            this.ClientSize = new System.Drawing.Size(340, 150);
            this.Controls.Add(this.lblAbout);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "About uC/Probe";
            this.ResumeLayout(false);
        }
    }
}
