namespace CymeLia
{
    using System;
    using System.Drawing;
    using System.Windows.Forms;

    using BingoLogic;

    using Misc = SystemUtility.Misc;

    /// <summary>
    /// The main window: the card's preview and the commands on it.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Set by Program on the program's first start.
        /// </summary>
        public static bool IsFirstRun;

        private BingoBoard mBoard;

        /// <summary>
        /// Raised when the user asks for the licence key dialog.
        /// </summary>
        public event EventHandler LicenseUIRequest;

        public MainForm(bool pNewBoard)
        {
            SplashScreen.ShowSplashScreen();
            this.InitializeComponent();
            this.SetBoard(pNewBoard ? AppUtil.CreateDefaultBoard() : new BingoBoard());
        }

        public bool ShowPurchaseButton
        {
            get { return this.mBuyButton.Visible; }
            set { this.mBuyButton.Visible = value; }
        }

        public bool ShowLinkLabelLicenseKey
        {
            get { return this.mLicenseLink.Visible; }
            set { this.mLicenseLink.Visible = value; }
        }

        internal BingoBoard Board
        {
            get { return this.mBoard; }
        }

        /// <summary>
        /// Opens a .bng card; a file that gives no board is reported and the current board stays.
        /// </summary>
        public void OpenFile(string pPath)
        {
            BingoFile file = BingoFile.FromFile(pPath);
            if (file == null || file.BingoProps == null || file.Items == null)
            {
                MessageBox.Show(string.Format("The file could not be opened as a bingo card:\n{0}", pPath), Program.AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            this.SetBoard(BingoBoard.Create(file));
        }

        private void SetBoard(BingoBoard pBoard)
        {
            this.mBoard = pBoard;
            this.RedrawPreview();
        }

        private void RedrawPreview()
        {
            Size size = this.mPreview.ClientSize;
            if (this.mBoard == null || size.Width < 20 || size.Height < 20)
            {
                return;
            }
            Image old = this.mPreview.Image;
            this.mPreview.Image = this.mBoard.CreateImage(new Rectangle(Point.Empty, size), LangResource.BingoNoItem, BingoUtil.AppRegistrationMode != ApplicationStatus.Registered, 96);
            if (old != null)
            {
                old.Dispose();
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            SplashScreen.mForm = this;
            SplashScreen.CloseForm();
            if (IsFirstRun && CymeLiaSettings.UseWelcomeWebScreenOnFirstUse)
            {
                Misc.StartIExplorer(CymeLiaSettings.LinkCymeLiaWelcome);
            }
        }

        private void mPreview_Resize(object sender, EventArgs e)
        {
            this.RedrawPreview();
        }

        private void mOpenButton_Click(object sender, EventArgs e)
        {
            using (OpenFileDialog dialog = new OpenFileDialog())
            {
                dialog.Filter = "Bingo cards (*.bng)|*.bng";
                dialog.InitialDirectory = BingoUtil.TemplateDir;
                if (dialog.ShowDialog(this) == DialogResult.OK)
                {
                    this.OpenFile(dialog.FileName);
                }
            }
        }

        private void mBuyButton_Click(object sender, EventArgs e)
        {
            Misc.StartIExplorer(AppUtil.GetBuyNowUrlBingo());
        }

        private void mLicenseLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            if (this.LicenseUIRequest != null)
            {
                this.LicenseUIRequest(this, EventArgs.Empty);
            }
            this.RedrawPreview();
        }
    }
}
