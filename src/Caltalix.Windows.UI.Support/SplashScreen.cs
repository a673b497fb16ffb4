/*
 * A borderless white form, centred on screen and kept out of the taskbar, showing a title and the
 * application's product version with a loading note.
 */
using System.Windows.Forms;

namespace Caltalix.Windows.UI.Support
{
    /// <summary>
    /// Shown while the application starts.
    /// </summary>
    public class SplashScreen : Form
    {
        private System.Windows.Forms.Label lblTitle;
        private System.Windows.Forms.Label lblLoading;

        public SplashScreen()
        {
            InitializeComponent();
        }

        private void InitializeComponent()
        {
            this.lblTitle = new System.Windows.Forms.Label();
            this.lblLoading = new System.Windows.Forms.Label();
            this.SuspendLayout();
            // 
            // lblTitle
            // 
            this.lblTitle.Font = new System.Drawing.Font(System.Drawing.FontFamily.GenericSansSerif, 24, System.Drawing.FontStyle.Bold);
            this.lblTitle.Location = new System.Drawing.Point(20, 25);
            this.lblTitle.Size = new System.Drawing.Size(320, 45);
            this.lblTitle.Text = "uC/Probe";
            // 
            // lblLoading
            // 
            this.lblLoading.Location = new System.Drawing.Point(22, 85);
            this.lblLoading.Size = new System.Drawing.Size(320, 20);
            this.lblLoading.Text = "Version " + Application.ProductVersion + "    Loading...";
            // 
            // SplashScreen
            // 
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(360, 140);
            this.Controls.Add(this.lblTitle);
            this.Controls.Add(this.lblLoading);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.ResumeLayout(false);
        }
    }
}
