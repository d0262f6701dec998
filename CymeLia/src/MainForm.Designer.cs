namespace CymeLia
{
    using System.Windows.Forms;

    public partial class MainForm
    {
        #region Class Level Declarations

        private System.ComponentModel.IContainer components;
        private FlowLayoutPanel mCommandPanel;
        private Button mOpenButton;
        private Button mSaveButton;
        private Button mPdfButton;
        private Button mBuyButton;
        private LinkLabel mLicenseLink;
        private PictureBox mPreview;
        private Panel mLeftPanel;
        private Label mWordListLabel;
        internal TextBox mFilterTextBox;
        internal ListBox mWordListBox;
        private Label mItemsLabel;
        internal TextBox mItemsTextBox;
        private PropertyGrid mPropertyGrid;
        private Panel mStatusPanel;
        private Label mStatusLabel;
        private ProgressBar mProgressBar;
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
          this.mSaveButton = new System.Windows.Forms.Button();
          this.mPdfButton = new System.Windows.Forms.Button();
          this.mBuyButton = new System.Windows.Forms.Button();
          this.mLicenseLink = new System.Windows.Forms.LinkLabel();
          this.mPreview = new System.Windows.Forms.PictureBox();
          this.mLeftPanel = new System.Windows.Forms.Panel();
          this.mWordListLabel = new System.Windows.Forms.Label();
          this.mFilterTextBox = new System.Windows.Forms.TextBox();
          this.mWordListBox = new System.Windows.Forms.ListBox();
          this.mItemsLabel = new System.Windows.Forms.Label();
          this.mItemsTextBox = new System.Windows.Forms.TextBox();
          this.mPropertyGrid = new System.Windows.Forms.PropertyGrid();
          this.mStatusPanel = new System.Windows.Forms.Panel();
          this.mStatusLabel = new System.Windows.Forms.Label();
          this.mProgressBar = new System.Windows.Forms.ProgressBar();
          this.SuspendLayout();
          // 
          // mCommandPanel
          // 
          this.mCommandPanel.AutoSize = true;
          this.mCommandPanel.Dock = System.Windows.Forms.DockStyle.Top;
          this.mCommandPanel.Controls.Add(this.mOpenButton);
          this.mCommandPanel.Controls.Add(this.mSaveButton);
          this.mCommandPanel.Controls.Add(this.mPdfButton);
          this.mCommandPanel.Controls.Add(this.mBuyButton);
          this.mCommandPanel.Controls.Add(this.mLicenseLink);
          // 
          // mOpenButton
          // 
          this.mOpenButton.AutoSize = true;
          this.mOpenButton.Text = "Open...";
          this.mOpenButton.Click += new System.EventHandler(this.mOpenButton_Click);
          // 
          // mSaveButton
          // 
          this.mSaveButton.AutoSize = true;
          this.mSaveButton.Text = "Save...";
          this.mSaveButton.Click += new System.EventHandler(this.mSaveButton_Click);
          // 
          // mPdfButton
          // 
          this.mPdfButton.AutoSize = true;
          this.mPdfButton.Text = "Create PDF...";
          this.mPdfButton.Click += new System.EventHandler(this.mPdfButton_Click);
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
          // mLeftPanel
          // 
          this.mLeftPanel.Dock = System.Windows.Forms.DockStyle.Left;
          this.mLeftPanel.Width = 260;
          this.mLeftPanel.Controls.Add(this.mItemsTextBox);
          this.mLeftPanel.Controls.Add(this.mItemsLabel);
          this.mLeftPanel.Controls.Add(this.mWordListBox);
          this.mLeftPanel.Controls.Add(this.mFilterTextBox);
          this.mLeftPanel.Controls.Add(this.mWordListLabel);
          // 
          // mWordListLabel
          // 
          this.mWordListLabel.Dock = System.Windows.Forms.DockStyle.Top;
          this.mWordListLabel.Text = "Word lists (filter):";
          // 
          // mFilterTextBox
          // 
          this.mFilterTextBox.Dock = System.Windows.Forms.DockStyle.Top;
          this.mFilterTextBox.TextChanged += new System.EventHandler(this.mFilterTextBox_TextChanged);
          // 
          // mWordListBox
          // 
          this.mWordListBox.Dock = System.Windows.Forms.DockStyle.Top;
          this.mWordListBox.FormattingEnabled = true;
          this.mWordListBox.Height = 160;
          this.mWordListBox.HorizontalScrollbar = true;
          this.mWordListBox.Format += new System.Windows.Forms.ListControlConvertEventHandler(this.mWordListBox_Format);
          this.mWordListBox.SelectedIndexChanged += new System.EventHandler(this.mWordListBox_SelectedIndexChanged);
          // 
          // mItemsLabel
          // 
          this.mItemsLabel.Dock = System.Windows.Forms.DockStyle.Top;
          this.mItemsLabel.Text = "Items, one a line:";
          // 
          // mItemsTextBox
          // 
          this.mItemsTextBox.AcceptsReturn = true;
          this.mItemsTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
          this.mItemsTextBox.Multiline = true;
          this.mItemsTextBox.ScrollBars = System.Windows.Forms.ScrollBars.Vertical;
          this.mItemsTextBox.TextChanged += new System.EventHandler(this.mItemsTextBox_TextChanged);
          // 
          // mPropertyGrid
          // 
          this.mPropertyGrid.Dock = System.Windows.Forms.DockStyle.Right;
          this.mPropertyGrid.Width = 280;
          this.mPropertyGrid.PropertyValueChanged += new System.Windows.Forms.PropertyValueChangedEventHandler(this.mPropertyGrid_PropertyValueChanged);
          // 
          // mStatusPanel
          // 
          this.mStatusPanel.Dock = System.Windows.Forms.DockStyle.Bottom;
          this.mStatusPanel.Height = 24;
          this.mStatusPanel.Controls.Add(this.mStatusLabel);
          this.mStatusPanel.Controls.Add(this.mProgressBar);
          // 
          // mStatusLabel
          // 
          this.mStatusLabel.Dock = System.Windows.Forms.DockStyle.Fill;
          this.mStatusLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
          // 
          // mProgressBar
          // 
          this.mProgressBar.Dock = System.Windows.Forms.DockStyle.Right;
          this.mProgressBar.Width = 240;
          // 
          // MainForm
          // 
          this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.ClientSize = new System.Drawing.Size(1000, 640);
          this.Controls.Add(this.mPreview);
          this.Controls.Add(this.mPropertyGrid);
          this.Controls.Add(this.mLeftPanel);
          this.Controls.Add(this.mStatusPanel);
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
