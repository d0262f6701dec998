/*
 * Shows a fixed dialog with a label, a 0–100 progress bar and a Cancel button for a
 * BackgroundWorker the caller supplies. The caller sets Progress and LabelText as work advances.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace AutoUpdates.UI
{
    /// <summary>
    /// Shows the download's progress; Cancel asks the worker to stop.
    /// </summary>
    public class ProgressForm : Form
    {
        private readonly BackgroundWorker mWorker;
        private ProgressBar mProgressBar;
        private Label mLabel;
        private Button mCancelButton;

        public ProgressForm(BackgroundWorker pWorker)
        {
            mWorker = pWorker;
            InitializeComponent();
        }

        public int Progress
        {
            get { return mProgressBar.Value; }
            // Clamps the value to the bar's 0–100 range, so 130 shows as 100 and -5 as 0, since
            // ProgressBar throws on out-of-range values.
            set { mProgressBar.Value = Math.Max(0, Math.Min(100, value)); }
        }

        public string LabelText
        {
            get { return mLabel.Text; }
            set { mLabel.Text = value; }
        }

        private void mCancelButton_Click(object sender, EventArgs e)
        {
            // Only asks the worker to stop, and the form stays open. CancelAsync throws unless the
            // worker has WorkerSupportsCancellation set.
            mWorker.CancelAsync();
        }

        private void InitializeComponent()
        {
            this.mProgressBar = new System.Windows.Forms.ProgressBar();
            this.mLabel = new System.Windows.Forms.Label();
            this.mCancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // mLabel
            // 
            this.mLabel.Location = new System.Drawing.Point(12, 9);
            this.mLabel.Size = new System.Drawing.Size(360, 20);
            this.mLabel.Text = "Downloading...";
            // 
            // mProgressBar
            // 
            this.mProgressBar.Location = new System.Drawing.Point(12, 32);
            this.mProgressBar.Size = new System.Drawing.Size(360, 23);
            this.mProgressBar.Minimum = 0;
            this.mProgressBar.Maximum = 100;
            // 
            // mCancelButton
            // 
            this.mCancelButton.Location = new System.Drawing.Point(297, 64);
            this.mCancelButton.Size = new System.Drawing.Size(75, 23);
            this.mCancelButton.Text = "Cancel";
            this.mCancelButton.Click += new System.EventHandler(this.mCancelButton_Click);
            // 
            // ProgressForm
            // 
            this.ClientSize = new System.Drawing.Size(384, 96);
            this.Controls.Add(this.mLabel);
            this.Controls.Add(this.mProgressBar);
            this.Controls.Add(this.mCancelButton);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Downloading update";
            this.ResumeLayout(false);
        }
    }
}
