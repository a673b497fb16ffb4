using System;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Windows.Forms;
using Caltalix.Windows.UCProbe.SharedData;

namespace Caltalix.Windows.UI.Support
{
    /// <summary>
    /// The licence dialog: the trial period (started by the first run, kept in the user's
    /// application-data folder), registering a licence key, and evaluating during the trial.
    /// </summary>
    public class Registration : Form
    {
        public static readonly TimeSpan TrialLength = TimeSpan.FromDays(30);
        private const string TrialFilename = "Trial.dat";

        private static bool closeApplication;

        private readonly Label lblStatus = new Label();
        private readonly TextBox tbKey = new TextBox();
        private readonly Button btnRegister = new Button();
        private readonly Button btnEvaluate = new Button();
        private readonly Button btnClose = new Button();
        private bool evaluate;

        public Registration()
        {
            Text = "uC/Probe Registration";
            FormBorderStyle = FormBorderStyle.FixedDialog;
            StartPosition = FormStartPosition.CenterScreen;
            MaximizeBox = false;
            MinimizeBox = false;
            ShowInTaskbar = false;
            ClientSize = new Size(400, 150);
            lblStatus.SetBounds(12, 12, 376, 36);
            Label lblKey = new Label();
            lblKey.Text = "Licence key:";
            lblKey.SetBounds(12, 58, 80, 20);
            tbKey.Name = "tbKey";
            tbKey.SetBounds(95, 55, 293, 20);
            btnRegister.Name = "btnRegister";
            btnRegister.Text = "Register";
            btnRegister.SetBounds(150, 110, 75, 27);
            btnRegister.Click += btnRegister_Click;
            btnEvaluate.Name = "btnEvaluate";
            btnEvaluate.Text = "Evaluate";
            btnEvaluate.SetBounds(231, 110, 75, 27);
            btnEvaluate.Click += btnEvaluate_Click;
            btnClose.Name = "btnClose";
            btnClose.Text = "Close";
            btnClose.DialogResult = DialogResult.Cancel;
            btnClose.SetBounds(312, 110, 75, 27);
            Controls.AddRange(new Control[] { lblStatus, lblKey, tbKey, btnRegister, btnEvaluate, btnClose });
            CancelButton = btnClose;
        }

        // Set when the application must close (no licence and no evaluation)
        public static bool CloseApplication
        {
            get { return closeApplication; }
            set { closeApplication = value; }
        }

        public bool FailedToInitialize { get; private set; }
        public bool IsInTrialPeriod { get; private set; }

        // Whether this copy is registered (no licence key has been accepted: there is no licence server)
        public bool ShowThisDialog { get; private set; }

        public bool Evaluate
        {
            get { return evaluate; }
        }

        // Reads the trial's start (a first run starts it) and offers Evaluate only inside the trial.
        public void CheckTrialVersion()
        {
            try
            {
                string filepath = Path.Combine(Settings.DataFolder, TrialFilename);
                DateTime trialStart;
                if (File.Exists(filepath))
                {
                    trialStart = DateTime.ParseExact(File.ReadAllText(filepath).Trim(), "o", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                }
                else
                {
                    trialStart = DateTime.UtcNow;
                    Directory.CreateDirectory(Settings.DataFolder);
                    File.WriteAllText(filepath, trialStart.ToString("o", CultureInfo.InvariantCulture));
                }
                DateTime now = DateTime.UtcNow;
                IsInTrialPeriod = trialStart <= now && now < trialStart + TrialLength;
                int daysLeft = (int)Math.Ceiling((trialStart + TrialLength - now).TotalDays);
                lblStatus.Text = IsInTrialPeriod
                    ? "This is a trial version: " + daysLeft + " day(s) of the trial period are left. Enter a licence key, or evaluate."
                    : "The trial period has ended. Enter a licence key to go on using uC/Probe.";
                btnEvaluate.Enabled = IsInTrialPeriod;
            }
            catch (Exception exception)
            {
                if (!(exception is IOException || exception is UnauthorizedAccessException || exception is FormatException))
                {
                    throw;
                }
                FailedToInitialize = true;
                MessageBox.Show("The licence information could not be read or written: " + exception.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void CloseRegistration()
        {
            if (!IsDisposed)
            {
                Close();
                Dispose();
            }
        }

        private void btnRegister_Click(object sender, EventArgs e)
        {
            MessageBox.Show("The licence key could not be verified: no licence server can be reached.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void btnEvaluate_Click(object sender, EventArgs e)
        {
            evaluate = true;
            Close();
        }
    }
}
