using System.Drawing;
using System.Windows.Forms;

namespace Caltalix.Windows.UI.Support
{
    /// <summary>
    /// The About box.
    /// </summary>
    public class AboutProbe : Form
    {
        public AboutProbe()
        {
            Text = "About uC/Probe";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterParent;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(340, 150);
            Label about = new Label();
            about.Text = "uC/Probe\nVersion " + Application.ProductVersion + "\n\nShows the live values of an embedded target's variables.\nCaltalix";
            about.SetBounds(15, 15, 310, 90);
            Button ok = new Button();
            ok.Text = "OK";
            ok.DialogResult = DialogResult.OK;
            ok.SetBounds(250, 112, 75, 27);
            Controls.Add(about);
            Controls.Add(ok);
            AcceptButton = ok;
            CancelButton = ok;
        }
    }
}
