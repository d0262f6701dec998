namespace CymeLia
{
    using System.Windows.Forms;

    public partial class MainForm
    {
        #region Class Level Declarations

        private System.ComponentModel.IContainer components;
        private FlowLayoutPanel mCommandPanel;
        private Button mOpenButton;
        private Button mBuyButton;
        private LinkLabel mLicenseLink;
        private PictureBox mPreview;
        #endregion

        #region Windows Form Designer generated code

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
          this.mCommandPanel = new System.Windows.Forms.FlowLayoutPanel();
          this.mOpenButton = new System.Windows.Forms.Button();
          this.mBuyButton = new System.Windows.Forms.Button();
          this.mLicenseLink = new System.Windows.Forms.LinkLabel();
          this.mPreview = new System.Windows.Forms.PictureBox();
          this.SuspendLayout();
          // 
          // mCommandPanel
          // 
          this.mCommandPanel.AutoSize = true;
          this.mCommandPanel.Dock = System.Windows.Forms.DockStyle.Top;
          this.mCommandPanel.Controls.Add(this.mOpenButton);
          this.mCommandPanel.Controls.Add(this.mBuyButton);
          this.mCommandPanel.Controls.Add(this.mLicenseLink);
          // 
          // mOpenButton
          // 
          this.mOpenButton.AutoSize = true;
          this.mOpenButton.Text = "Open...";
          this.mOpenButton.Click += new System.EventHandler(this.mOpenButton_Click);
          // 
          // mBuyButton
          // 
          this.mBuyButton.AutoSize = true;
          this.mBuyButton.Text = "Buy";
          this.mBuyButton.Click += new System.EventHandler(this.mBuyButton_Click);
          // 
          // mLicenseLink
          // 
          this.mLicenseLink.AutoSize = true;
          this.mLicenseLink.Margin = new System.Windows.Forms.Padding(8, 9, 3, 0);
          this.mLicenseLink.Text = "Enter license key";
          this.mLicenseLink.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.mLicenseLink_LinkClicked);
          // 
          // mPreview
          // 
          this.mPreview.Dock = System.Windows.Forms.DockStyle.Fill;
          this.mPreview.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
          this.mPreview.Resize += new System.EventHandler(this.mPreview_Resize);
          // 
          // MainForm
          // 
          this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.ClientSize = new System.Drawing.Size(1000, 680);
          this.Controls.Add(this.mPreview);
          this.Controls.Add(this.mCommandPanel);
          this.Name = "MainForm";
          this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
          this.Text = "BingoMaker";
          this.ResumeLayout(false);
          this.PerformLayout();
        }
        #endregion
    }
}
