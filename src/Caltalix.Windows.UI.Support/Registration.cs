/*
 * Runs the licence dialog. CheckTrialVersion must run before the dialog is shown: it reads the
 * trial's start from a file in Settings.DataFolder, or writes the current UTC time there on the
 * first run. It then sets the status text and enables Evaluate only within TrialLength of that
 * start. Pressing Evaluate sets Evaluate before the dialog closes, while Close or Escape leaves it
 * false. The caller reads Evaluate, IsInTrialPeriod and FailedToInitialize afterwards. Read, write
 * and format errors only set FailedToInitialize and show a message.
 */
using System;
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

        /// <summary>
        /// Static, so one value is shared by every instance and read through CloseApplication.
        /// </summary>
        private static bool closeApplication;

        private bool evaluate;
        private bool failedToInitialize;
        private bool isInTrialPeriod;
        private bool showThisDialog;

        private System.Windows.Forms.Label lblStatus;
        private System.Windows.Forms.Label lblKey;
        private System.Windows.Forms.TextBox tbKey;
        private System.Windows.Forms.Button btnRegister;
        private System.Windows.Forms.Button btnEvaluate;
        private System.Windows.Forms.Button btnClose;

        public Registration()
        {
            InitializeComponent();
        }

        // Set when the application must close (no licence and no evaluation)
        public static bool CloseApplication
        {
            get { return closeApplication; }
            set { closeApplication = value; }
        }

        public bool FailedToInitialize
        {
            get { return failedToInitialize; }
        }

        public bool IsInTrialPeriod
        {
            get { return isInTrialPeriod; }
        }

        // Whether this copy is registered (no licence key has been accepted: there is no licence server)
        public bool ShowThisDialog
        {
            get { return showThisDialog; }
        }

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
                    // Expects the round-trip "o" text that the first run writes, with surrounding
                    // whitespace trimmed; any other text throws FormatException, which is caught
                    // below.
                    trialStart = DateTime.ParseExact(File.ReadAllText(filepath).Trim(), "o", CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind);
                }
                else
                {
                    trialStart = DateTime.UtcNow;
                    // CreateDirectory does nothing if the folder exists, so the write that follows
                    // has a folder to go to.
                    Directory.CreateDirectory(Settings.DataFolder);
                    File.WriteAllText(filepath, trialStart.ToString("o", CultureInfo.InvariantCulture));
                }
                DateTime now = DateTime.UtcNow;
                // A start in the future counts as outside the trial.
                isInTrialPeriod = trialStart <= now && now < trialStart + TrialLength;
                // Rounds up: a trial started 29.5 days ago has 0.5 days left and shows 1, and one
                // started this instant shows 30.
                int daysLeft = (int)Math.Ceiling((trialStart + TrialLength - now).TotalDays);
                lblStatus.Text = IsInTrialPeriod
                    ? "This is a trial version: " + daysLeft + " day(s) of the trial period are left. Enter a licence key, or evaluate."
                    : "The trial period has ended. Enter a licence key to go on using uC/Probe.";
                btnEvaluate.Enabled = IsInTrialPeriod;
            }
            catch (Exception exception)
            {
                // Only I/O, access and format errors are handled here; any other exception
                // propagates to the caller.
                if (!(exception is IOException || exception is UnauthorizedAccessException || exception is FormatException))
                {
                    throw;
                }
                // The status text and the Evaluate button keep whatever state they had before the
                // failure.
                failedToInitialize = true;
                MessageBox.Show("The licence information could not be read or written: " + exception.Message, Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        public void CloseRegistration()
        {
            // The IsDisposed check makes a repeated call do nothing.
            if (!IsDisposed)
            {
                Close();
                Dispose();
            }
        }

        private void btnRegister_Click(object sender, EventArgs e)
        {
            // Shows an error and changes nothing: Evaluate and the trial state stay as they were.
            MessageBox.Show("The licence key could not be verified: no licence server can be reached.", Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        private void btnEvaluate_Click(object sender, EventArgs e)
        {
            // Set before Close so that a caller reading Evaluate after the dialog returns sees
            // true.
            evaluate = true;
            Close();
        }

        private void InitializeComponent()
        {
            this.lblStatus = new System.Windows.Forms.Label();
            this.lblKey = new System.Windows.Forms.Label();
            this.tbKey = new System.Windows.Forms.TextBox();
            this.btnRegister = new System.Windows.Forms.Button();
            this.btnEvaluate = new System.Windows.Forms.Button();
            this.btnClose = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblStatus
            // 
            this.lblStatus.Location = new System.Drawing.Point(12, 12);
            this.lblStatus.Size = new System.Drawing.Size(376, 36);
            // 
            // lblKey
            // 
            this.lblKey.Location = new System.Drawing.Point(12, 58);
            this.lblKey.Size = new System.Drawing.Size(80, 20);
            this.lblKey.Text = "Licence key:";
            // 
            // tbKey
            // 
            this.tbKey.Location = new System.Drawing.Point(95, 55);
            this.tbKey.Name = "tbKey";
            this.tbKey.Size = new System.Drawing.Size(293, 20);
            // 
            // btnRegister
            // 
            this.btnRegister.Location = new System.Drawing.Point(150, 110);
            this.btnRegister.Name = "btnRegister";
            this.btnRegister.Size = new System.Drawing.Size(75, 27);
            this.btnRegister.Text = "Register";
            this.btnRegister.Click += new System.EventHandler(this.btnRegister_Click);
            // 
            // btnEvaluate
            // 
            this.btnEvaluate.Location = new System.Drawing.Point(231, 110);
            this.btnEvaluate.Name = "btnEvaluate";
            this.btnEvaluate.Size = new System.Drawing.Size(75, 27);
            this.btnEvaluate.Text = "Evaluate";
            this.btnEvaluate.Click += new System.EventHandler(this.btnEvaluate_Click);
            // 
            // btnClose
            // 
            this.btnClose.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnClose.Location = new System.Drawing.Point(312, 110);
            this.btnClose.Name = "btnClose";
            this.btnClose.Size = new System.Drawing.Size(75, 27);
            this.btnClose.Text = "Close";
            // 
            // Registration
            // 
            this.CancelButton = this.btnClose;
            this.ClientSize = new System.Drawing.Size(400, 150);
            this.Controls.Add(this.lblStatus);
            this.Controls.Add(this.lblKey);
            this.Controls.Add(this.tbKey);
            this.Controls.Add(this.btnRegister);
            this.Controls.Add(this.btnEvaluate);
            this.Controls.Add(this.btnClose);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "uC/Probe Registration";
            this.ResumeLayout(false);
        }
    }
}
