/*
 * Edits one bingo board. Item lines typed into the left text box are cleaned and copied into the
 * board, and picking a word list fills that text box. The property grid edits the board object
 * itself, and the picture box shows a preview that is redrawn after each change or resize. mBoard
 * is assigned only through SetBoard, from the constructor or a successful Open, and SetBoard
 * guards the items text box so loading does not echo back into the board. Create PDF generates the
 * cards' item lists, renders them, and then writes the working item list back into the board.
 * After the window is shown, the splash screen closes and an update check starts.
 */
namespace CymeLia
{
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Drawing.Imaging;
    using System.IO;
    using System.Windows.Forms;

    using BingoLogic;
    using BingoLogic.BingoTemplates;
    using BingoLogic.Pdf;

    using AutoUpdates.UI;

    using Misc = SystemUtility.Misc;

    /// <summary>
    /// The main window: the card's items, word lists and properties, its preview, and the commands
    /// on it.
    /// </summary>
    public partial class MainForm : Form
    {
        /// <summary>
        /// Set by Program on the program's first start.
        /// </summary>
        public static bool IsFirstRun;

        /// <summary>
        /// Shared by Open and Save, so both dialogs list only .bng files.
        /// </summary>
        private const string CardFilter = "Bingo cards (*.bng)|*.bng";

        /// <summary>
        /// The board being edited. The grid and the preview read it, and the items handler rewrites
        /// its item list.
        /// </summary>
        private BingoBoard mBoard;
        /// <summary>
        /// Filled once in the constructor; ShowWordLists filters it into the list box each time the
        /// filter text changes.
        /// </summary>
        private readonly BingoWordListCollection mWordLists = new BingoWordListCollection();
        /// <summary>
        /// True only while SetBoard writes the items text box, so mItemsTextBox_TextChanged does
        /// not copy that text back into the board.
        /// </summary>
        private bool mShowingItems;
        private UpdateUIManager mUpdateManager;

        /// <summary>
        /// Raised when the user asks for the licence key dialog.
        /// </summary>
        public event EventHandler LicenseUIRequest;

        public MainForm(bool pNewBoard)
        {
            SplashScreen.ShowSplashScreen();
            this.InitializeComponent();
            this.mWordLists.LoadDirectory(BingoUtil.BingoItemsDir);
            this.ShowWordLists();
            // Comes after InitializeComponent because SetBoard writes to the text box, the grid
            // and the preview. pNewBoard chooses between AppUtil's default board and an empty one.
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
            // A null file, or a file missing either its properties or its items, counts as
            // unreadable. In that case the method returns before SetBoard, so mBoard is unchanged.
            if (file == null || file.BingoProps == null || file.Items == null)
            {
                MessageBox.Show(string.Format("The file could not be opened as a bingo card:\n{0}", pPath), Program.AppName, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return;
            }
            this.SetBoard(BingoBoard.Create(file));
        }

        /// <summary>
        /// Saves the card with its properties and items; the file's name is the card's name.
        /// </summary>
        internal void SaveFile(string pPath)
        {
            BingoFile file = new BingoFile();
            file.BingoProps = this.mBoard.Properties;
            file.Items = this.mBoard.BingoItems;
            // The stored name comes from the chosen path: for example, C:\cards\party.bng gives
            // party.
            file.Name = Path.GetFileNameWithoutExtension(pPath);
            BingoFile.SaveFile(pPath, file);
        }

        /// <summary>
        /// Makes the cards and writes them with their call list to a PDF. Returns the message for
        /// the user. The board's items are used as scratch space, so they are put back at the end.
        /// </summary>
        internal string CreatePdf(string pPath)
        {
            BingoProps props = this.mBoard.Properties;
            // A working copy. Divider spreading and generation receive this list, and the finally
            // block replaces the board's items with it as those steps left it.
            List<string> items = new List<string>(this.mBoard.BingoItems);
            // Checked before the try, so a list that is too short returns a message without
            // touching the board or the status bar.
            if (props.UseBINGOStyle && items.Count < this.mBoard.MinNumberOfItemsForBINGOStyle)
            {
                return string.Format("BINGO style needs at least {0} items; the card has {1}.", this.mBoard.MinNumberOfItemsForBINGOStyle, items.Count);
            }
            if (props.UseBINGOStyle)
            {
                BingoUtil.RecalcAndSpreadDividers(this.mBoard, items);
            }
            // Cells to fill per card. For example, 5 rows by 5 columns gives 25 cells, or 24 when
            // the middle holds no item.
            int cardItems = this.mBoard.Rows * this.mBoard.Columns;
            if (!this.mBoard.MiddleHasItem)
            {
                --cardItems;
            }
            // The last argument is true only when cardItems is 0, for example on a 1×1 board
            // without a middle item.
            BingoItemsGenerator generator = new BingoItemsGenerator(cardItems, props.OptimizeForBlackout, props.UseBINGOStyle, !props.MiddleHasItem, props.NumberOfCards, props.BingoDividers, cardItems == 0);
            // CreatePdf runs inside the button's click handler. ShowProgress therefore calls
            // Refresh, so the status bar repaints at once instead of after the whole job.
            generator.ItemGenerationInProgress += delegate(object sender, ItemGenerationInProgressEventArgs e) { this.ShowProgress("Making the cards", e.CardsGenerated); };
            try
            {
                List<List<string>> lists = generator.GetBingoLists(this.mBoard, items);
                // An empty result is reported as a message. The finally block still restores the
                // items and clears the status bar.
                if (lists.Count == 0)
                {
                    return "The cards could not be made from these items. Add items or make fewer cards.";
                }
                PdfGenerator pdf = new PdfGenerator();
                pdf.ItemGenerated += delegate(object sender, ItemGenerationInProgressEventArgs e) { this.ShowProgress("Writing the PDF", e.CardsGenerated); };
                // The renderer gets the same working items and the generator's lists. The DPI
                // property is cast to int.
                pdf.GeneratePdf(this.mBoard, LangResource.BingoNoItem, pPath, (int)props.PDFDpi, items, ImageFormat.Jpeg, lists);
                return string.Format("The PDF is at {0}", pPath);
            }
            finally
            {
                // Runs on success, on the early return and on an exception alike. The board's
                // items, the status bar and the preview are therefore always reset.
                this.mBoard.BingoItems.Clear();
                this.mBoard.BingoItems.AddRange(items);
                this.ShowProgress(string.Empty, 0);
                this.RedrawPreview();
            }
        }

        private void ShowProgress(string pText, int pCards)
        {
            // At least 1, so the bar's Maximum stays valid when NumberOfCards is 0 or negative.
            // Min keeps Value within it: 12 of 10 shows a full bar.
            int cards = Math.Max(1, this.mBoard.Properties.NumberOfCards);
            // Empty text clears the label. ("Making the cards", 3) with 10 cards shows "Making the
            // cards: 3 of 10 cards".
            this.mStatusLabel.Text = pText.Length == 0 ? pText : string.Format("{0}: {1} of {2} cards", pText, pCards, cards);
            this.mProgressBar.Maximum = cards;
            this.mProgressBar.Value = Math.Min(pCards, cards);
            this.mStatusPanel.Refresh();
            this.mStatusLabel.Refresh();
        }

        private void SetBoard(BingoBoard pBoard)
        {
            this.mBoard = pBoard;
            this.mShowingItems = true;
            // Assigning Lines raises TextChanged; the flag makes that handler return at once.
            this.mItemsTextBox.Lines = pBoard.BingoItems.ToArray();
            this.mShowingItems = false;
            // The grid edits the board object directly, so its changes need no copying; the grid's
            // change handler only redraws.
            this.mPropertyGrid.SelectedObject = pBoard;
            this.RedrawPreview();
        }

        private void ShowWordLists()
        {
            // BeginUpdate and EndUpdate keep the list from repainting once per added item.
            this.mWordListBox.BeginUpdate();
            this.mWordListBox.Items.Clear();
            foreach (BingoWordList list in this.mWordLists.Filter(this.mFilterTextBox.Text, true, true, true))
            {
                this.mWordListBox.Items.Add(list);
            }
            this.mWordListBox.EndUpdate();
        }

        private void RedrawPreview()
        {
            // Skips drawing when no board is set yet, or when the preview is under 20 pixels in
            // either direction (for example, 0×0).
            Size size = this.mPreview.ClientSize;
            if (this.mBoard == null || size.Width < 20 || size.Height < 20)
            {
                return;
            }
            // The old image is disposed only after the new one is assigned, so the picture box
            // never holds a disposed image.
            Image old = this.mPreview.Image;
            // The third argument is true unless the registration mode is Registered, which is why
            // the preview is redrawn after the licence link.
            this.mPreview.Image = this.mBoard.CreateImage(new Rectangle(Point.Empty, size), LangResource.BingoNoItem, BingoUtil.AppRegistrationMode != ApplicationStatus.Registered, 96);
            if (old != null)
            {
                old.Dispose();
            }
        }

        protected override void OnShown(EventArgs e)
        {
            base.OnShown(e);
            // The splash screen gets this form and closes only now that the window is visible. The
            // welcome page opens only on a first run when the setting allows it.
            SplashScreen.mForm = this;
            SplashScreen.CloseForm();
            if (IsFirstRun && CymeLiaSettings.UseWelcomeWebScreenOnFirstUse)
            {
                Misc.StartIExplorer(CymeLiaSettings.LinkCymeLiaWelcome);
            }
            Properties.Settings settings = Properties.Settings.Default;
            this.mUpdateManager = new UpdateUIManager(this, settings.LinkCymeLiaVersionInfo, settings.ProductCode, settings.LinkCymeLiaInstaller);
            this.mUpdateManager.CheckForUpdatesAsync();
        }

        private void mPreview_Resize(object sender, EventArgs e)
        {
            this.RedrawPreview();
        }

        private void mItemsTextBox_TextChanged(object sender, EventArgs e)
        {
            // Skips the echo from SetBoard. Otherwise each edit replaces the board's items with
            // the cleaned lines and redraws; the text box keeps the raw text.
            if (this.mShowingItems)
            {
                return;
            }
            this.mBoard.BingoItems.Clear();
            this.mBoard.BingoItems.AddRange(BingoUtil.CleanBingoItems(this.mItemsTextBox.Lines));
            this.RedrawPreview();
        }

        private void mFilterTextBox_TextChanged(object sender, EventArgs e)
        {
            this.ShowWordLists();
        }

        private void mWordListBox_Format(object sender, ListControlConvertEventArgs e)
        {
            BingoWordList list = (BingoWordList)e.ListItem;
            e.Value = string.Format("{0} ({1}): {2}", list.Name, list.Category, list.SampleItems);
        }

        private void mWordListBox_SelectedIndexChanged(object sender, EventArgs e)
        {
            // `as` gives null when nothing is selected, so clearing the selection leaves the items
            // alone.
            BingoWordList list = this.mWordListBox.SelectedItem as BingoWordList;
            if (list != null)
            {
                // Assigning Lines raises mItemsTextBox_TextChanged with the flag false, which
                // copies the list's items into the board and redraws the preview.
                this.mItemsTextBox.Lines = BingoUtil.CleanBingoItems(list.Items.Split('\n')).ToArray();
            }
        }

        private void mPropertyGrid_PropertyValueChanged(object s, PropertyValueChangedEventArgs e)
        {
            this.RedrawPreview();
        }

        private void mSaveButton_Click(object sender, EventArgs e)
        {
            string path = this.AskForPath(new SaveFileDialog(), CardFilter, BingoUtil.TemplateDir);
            if (path != null)
            {
                this.SaveFile(path);
            }
        }

        private void mPdfButton_Click(object sender, EventArgs e)
        {
            string path = this.AskForPath(new SaveFileDialog(), "PDF files (*.pdf)|*.pdf", null);
            if (path != null)
            {
                // CreatePdf returns a message for success and for failure, so it is shown either
                // way.
                MessageBox.Show(this, this.CreatePdf(path), this.Text);
            }
        }

        private void mOpenButton_Click(object sender, EventArgs e)
        {
            string path = this.AskForPath(new OpenFileDialog(), CardFilter, BingoUtil.TemplateDir);
            if (path != null)
            {
                this.OpenFile(path);
            }
        }

        /// <summary>
        /// Shows the file dialog; null when the user cancels.
        /// </summary>
        private string AskForPath(FileDialog pDialog, string pFilter, string pInitialDirectory)
        {
            // The using block disposes the dialog passed in, so each caller creates a fresh one.
            using (pDialog)
            {
                pDialog.Filter = pFilter;
                pDialog.InitialDirectory = pInitialDirectory;
                return pDialog.ShowDialog(this) == DialogResult.OK ? pDialog.FileName : null;
            }
        }

        private void mBuyButton_Click(object sender, EventArgs e)
        {
            Misc.StartIExplorer(AppUtil.GetBuyNowUrlBingo());
        }

        private void mLicenseLink_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Raised only when there is a subscriber. The preview is redrawn afterwards because
            // the registration mode may have changed.
            if (this.LicenseUIRequest != null)
            {
                this.LicenseUIRequest(this, EventArgs.Empty);
            }
            this.RedrawPreview();
        }
    }
}
