/*
 * Licence key dialog. OK trims and upper-cases the key and checks it against the first-run date.
 * On success it writes the key to the key file, passes SumSNChars of it to Utilis.SetRegKey,
 * records the mode and closes with OK. Cancel closes with Cancel and leaves Mode at None.
 */
using System;
using System.Windows.Forms;
using KeyGenLogic;

namespace keymng {
	/// <summary>
	/// Asks for the licence key; refuses an empty or invalid one and stores an accepted one.
	/// </summary>
	public class KeyManagerForm : Form {
		public static string PurchaseUrl = string.Empty;

		private readonly DateTime mFirstRun;
		private KeyGenModes mMode = KeyGenModes.None;
		private Label mKeyLabel;
		private TextBox mKeyTextBox;
		private LinkLabel mPurchaseLink;
		private Button mOkButton;
		private Button mCancelButton;

		public KeyManagerForm(DateTime pFirstRun) {
			mFirstRun = pFirstRun;
			InitializeComponent();
		}

		public KeyGenModes Mode {
			get { return mMode; }
		}

		private void mOkButton_Click(object sender, EventArgs e) {
			// Trimmed and upper-cased, so " abc " is checked as "ABC".
			string key = mKeyTextBox.Text.Trim().ToUpperInvariant();
			if (key.Length == 0) {
				MessageBox.Show(this, "Enter the license key.", Text);
				return;
			}
			KeyGenModes mode;
			KeyValidation result = KeyGenUtil.IsKeyValid(key, mFirstRun, out mode);
			// Any result other than Valid shows its enum name and keeps the dialog open for
			// another try.
			if (result != KeyValidation.Valid) {
				MessageBox.Show(this, string.Format("The license key was refused: {0}", result), Text, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			// The key is stored and the mode recorded only after validation, and before
			// DialogResult closes the form.
			KeyGenUtil.WriteKey(SNUtil.KeyFilePath, key);
			Utilis.SetRegKey(KeyGenUtil.SumSNChars(key));
			mMode = mode;
			DialogResult = DialogResult.OK;
			Close();
		}

		private void mPurchaseLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e) {
			SystemUtility.Misc.StartIExplorer(PurchaseUrl);
		}

		private void InitializeComponent() {
			this.mKeyLabel = new System.Windows.Forms.Label();
			this.mKeyTextBox = new System.Windows.Forms.TextBox();
			this.mPurchaseLink = new System.Windows.Forms.LinkLabel();
			this.mOkButton = new System.Windows.Forms.Button();
			this.mCancelButton = new System.Windows.Forms.Button();
			this.SuspendLayout();
			// 
			// mKeyLabel
			// 
			this.mKeyLabel.Location = new System.Drawing.Point(12, 12);
			this.mKeyLabel.Size = new System.Drawing.Size(360, 20);
			this.mKeyLabel.Text = "License key:";
			// 
			// mKeyTextBox
			// 
			this.mKeyTextBox.Location = new System.Drawing.Point(12, 35);
			this.mKeyTextBox.Size = new System.Drawing.Size(360, 20);
			// 
			// mPurchaseLink
			// 
			this.mPurchaseLink.Location = new System.Drawing.Point(12, 68);
			this.mPurchaseLink.Size = new System.Drawing.Size(180, 20);
			this.mPurchaseLink.Text = "Buy a license key";
			this.mPurchaseLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.mPurchaseLink_LinkClicked);
			// 
			// mOkButton
			// 
			this.mOkButton.Location = new System.Drawing.Point(216, 64);
			this.mOkButton.Size = new System.Drawing.Size(75, 23);
			this.mOkButton.Text = "OK";
			this.mOkButton.Click += new System.EventHandler(this.mOkButton_Click);
			// 
			// mCancelButton
			// 
			this.mCancelButton.DialogResult = System.Windows.Forms.DialogResult.Cancel;
			this.mCancelButton.Location = new System.Drawing.Point(297, 64);
			this.mCancelButton.Size = new System.Drawing.Size(75, 23);
			this.mCancelButton.Text = "Cancel";
			// 
			// KeyManagerForm
			// 
			this.AcceptButton = this.mOkButton;
			this.CancelButton = this.mCancelButton;
			this.ClientSize = new System.Drawing.Size(384, 100);
			this.Controls.Add(this.mKeyLabel);
			this.Controls.Add(this.mKeyTextBox);
			this.Controls.Add(this.mPurchaseLink);
			this.Controls.Add(this.mOkButton);
			this.Controls.Add(this.mCancelButton);
			this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
			this.MaximizeBox = false;
			this.MinimizeBox = false;
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "License key";
			this.ResumeLayout(false);
			this.PerformLayout();
		}
	}
}
