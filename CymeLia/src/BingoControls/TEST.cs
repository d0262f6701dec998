/*
 * User control that repaints its public Items list through a BingoItemDraw on every Paint event,
 * fitted to the control's current client area.
 */
namespace CymeLia.BingoControls
{
    using System.Collections.Generic;
    using System.Drawing;
    using System.Windows.Forms;

    using BingoLogic;

    public class TEST : UserControl
    {
        private System.ComponentModel.IContainer components;

        private BingoItemDraw mDraw = new BingoItemDraw();
        private readonly List<string> mItems = new List<string>();

        public TEST()
        {
            this.InitializeComponent();
        }

        public List<string> Items
        {
            get
            {
                return this.mItems;
            }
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
            this.SuspendLayout();
            // 
            // TEST
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Name = "TEST";
            this.Size = new System.Drawing.Size(611, 393);
            this.Paint += new System.Windows.Forms.PaintEventHandler(this.TEST_Paint);
            this.ResumeLayout(false);
        }

        /// <summary>
        /// The drawer's ClientRectangle is refreshed before each draw so resizes take effect. start
        /// is reset to 0 on every paint, so DoDraw1 begins at the first item each time, and
        /// whatever it writes back to start is discarded.
        /// </summary>
        private void TEST_Paint(object sender, PaintEventArgs e)
        {
            mDraw.ClientRectangle = this.ClientRectangle;
            var start = 0;
            mDraw.DoDraw1(
                e.Graphics, 
                this.mItems, 
                ref start);
        }
    }
}
