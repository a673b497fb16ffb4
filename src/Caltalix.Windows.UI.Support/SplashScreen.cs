using System.Drawing;
using System.Windows.Forms;

namespace Caltalix.Windows.UI.Support
{
    /// <summary>
    /// Shown while the application starts.
    /// </summary>
    public class SplashScreen : Form
    {
        public SplashScreen()
        {
            FormBorderStyle = FormBorderStyle.None;
            StartPosition = FormStartPosition.CenterScreen;
            ShowInTaskbar = false;
            ClientSize = new Size(360, 140);
            BackColor = Color.White;
            Label title = new Label();
            title.Text = "uC/Probe";
            title.Font = new Font(FontFamily.GenericSansSerif, 24, FontStyle.Bold);
            title.SetBounds(20, 25, 320, 45);
            Label loading = new Label();
            loading.Text = "Version " + Application.ProductVersion + "    Loading...";
            loading.SetBounds(22, 85, 320, 20);
            Controls.Add(title);
            Controls.Add(loading);
        }
    }
}
