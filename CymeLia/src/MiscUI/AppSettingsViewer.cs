/*
 * Edits any ApplicationSettingsBase object in a property grid that writes each change straight
 * into it. OK calls Save to store the changes, and Cancel calls Reload to drop unsaved ones.
 * Settings must be assigned before either button is clicked.
 */
namespace CymeLia.MiscUI
{
    using System;
    using System.Configuration;
    using System.Windows.Forms;

    /// <summary>
    /// Shows a settings object in a property grid. OK saves the changes, Cancel reloads the saved
    /// values.
    /// </summary>
    public class AppSettingsViewer : Form
    {
        private System.ComponentModel.IContainer components;
        private ApplicationSettingsBase mSettings;
        private PropertyGrid mPropertyGrid;
        private Button mOkButton;
        private Button mCancelButton;

        public AppSettingsViewer()
        {
            this.InitializeComponent();
        }

        public ApplicationSettingsBase Settings
        {
            get
            {
                return this.mSettings;
            }
            set
            {
                // Sets both the field and the grid, so Save and Reload act on the same object the
                // user edits.
                this.mSettings = value;
                this.mPropertyGrid.SelectedObject = value;
            }
        }

        private void mOkButton_Click(object sender, EventArgs e)
        {
            this.mSettings.Save();
            this.DialogResult = DialogResult.OK;
            this.Close();
        }

        private void mCancelButton_Click(object sender, EventArgs e)
        {
            // Reload is needed because grid edits have already changed the object. Escape runs
            // this too, through CancelButton.
            this.mSettings.Reload();
            this.DialogResult = DialogResult.Cancel;
            this.Close();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.mPropertyGrid = new System.Windows.Forms.PropertyGrid();
            this.mOkButton = new System.Windows.Forms.Button();
            this.mCancelButton = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // mPropertyGrid
            // 
            this.mPropertyGrid.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.mPropertyGrid.Location = new System.Drawing.Point(12, 12);
            this.mPropertyGrid.Size = new System.Drawing.Size(460, 400);
            // 
            // mOkButton
            // 
            this.mOkButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.mOkButton.Location = new System.Drawing.Point(316, 424);
            this.mOkButton.Size = new System.Drawing.Size(75, 23);
            this.mOkButton.Text = "OK";
            this.mOkButton.Click += new System.EventHandler(this.mOkButton_Click);
            // 
            // mCancelButton
            // 
            this.mCancelButton.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            this.mCancelButton.Location = new System.Drawing.Point(397, 424);
            this.mCancelButton.Size = new System.Drawing.Size(75, 23);
            this.mCancelButton.Text = "Cancel";
            this.mCancelButton.Click += new System.EventHandler(this.mCancelButton_Click);
            // 
            // AppSettingsViewer
            // 
            this.AcceptButton = this.mOkButton;
            this.CancelButton = this.mCancelButton;
            this.ClientSize = new System.Drawing.Size(484, 459);
            this.Controls.Add(this.mPropertyGrid);
            this.Controls.Add(this.mOkButton);
            this.Controls.Add(this.mCancelButton);
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Settings";
            this.ResumeLayout(false);
        }
    }
}
