/*
 * Control that shows an image scaled to fit, keeping its aspect ratio and centring it. The user
 * can drag a rectangle over the image with the left mouse button, and that part of the source
 * image is rendered into a new bitmap. ComputeImageRect places the image whenever the image or the
 * control size changes, and the mouse handlers build the selection rectangle in control
 * coordinates. When a drag ends, or SelectAll is called, OnImageCropChanged maps the selection
 * back to source pixels, stores the result in CroppedImage and raises ImageCropChanged. Painting
 * is fully custom and double-buffered, and the background step is skipped.
 */
namespace CymeLia.MiscUI
{
    using System;
    using System.Drawing;
    using System.Drawing.Drawing2D;
    using System.Windows.Forms;

    public class ImageCropper : UserControl
    {
        private System.ComponentModel.IContainer components;

        private Color mSelectionRectColor = Color.Black;
        private float mSelectionRectWidth = 1.3f;

        /// <summary>
        /// Holds either a bitmap made by OnImageCropChanged or, after SelectAll, the same object as
        /// Image.
        /// </summary>
        private Image mCroppedImage;

        private Image mImage;

        /// <summary>
        /// The selection start and rectangle are in control client coordinates. mImageRect is where
        /// the scaled image is drawn in that same space, and it is what maps a selection back to
        /// source pixels.
        /// </summary>
        private PointF mSelectionStartPoint;
        private RectangleF mSelectionRect;
        private Rectangle mImageRect;

        /// <summary>
        /// True only between a left-button press and the next mouse-up or mouse-leave; mouse moves
        /// resize the selection only while it is set.
        /// </summary>
        private bool mInDrag;

        public ImageCropper()
        {
            // Opaque plus the empty OnPaintBackground leave all drawing to Draw, which clears to
            // BackColor itself. Double buffering avoids flicker while the selection is dragged.
            this.SetStyle(ControlStyles.AllPaintingInWmPaint, true);
            this.SetStyle(ControlStyles.ContainerControl, false);
            this.SetStyle(ControlStyles.Opaque, true);
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.SetStyle(ControlStyles.ResizeRedraw, true);
            this.SetStyle(ControlStyles.UserPaint, true);

            this.UpdateStyles();

            this.InitializeComponent();

            this.Cursor = Cursors.Cross;
        }

        public event EventHandler ImageCropChanged;

        public Image Image
        {
            get
            {
                return this.mImage;
            }

            // Setting the image recomputes the fit rectangle and repaints, but leaves the previous
            // selection and CroppedImage as they were.
            set
            {
                this.mImage = value;
                this.ComputeImageRect();
                this.Invalidate();
            }
        }

        public bool HasImage
        {
            get
            {
                return this.mImage != null;
            }
        }

        public Image CroppedImage
        {
            get
            {
                return this.mCroppedImage;
            }
        }

        /// <summary>
        /// CroppedImage is first set to the image itself. OnImageCropChanged then replaces it with
        /// a rendered bitmap whenever the image and the selection pass its size checks, so the
        /// plain image remains only when they fail.
        /// </summary>
        public void SelectAll()
        {
            this.mSelectionRect = this.mImageRect;
            this.mCroppedImage = this.Image;
            this.OnImageCropChanged();
            this.Invalidate();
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
            // ImageCropper
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.Name = "ImageCropper";
            this.Size = new System.Drawing.Size(501, 364);
            this.ResumeLayout(false);
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
        }

        /// <summary>
        /// A press starts a new selection at the cursor with a tiny nonzero size, so it is not
        /// IsEmpty and gets drawn. Other buttons are ignored and are not passed to the base
        /// handler.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                this.mInDrag = true;
                this.mSelectionRect = new RectangleF(e.X, e.Y, 0.1f, 0.1f);
                this.mSelectionStartPoint = new PointF(e.X, e.Y);
                base.OnMouseDown(e);
                this.Invalidate();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            // The flag is read before it is cleared, so only a mouse-up that ends a drag raises
            // the crop. A mouse-up after leaving the control, which already cleared the flag, does
            // not.
            var validRect = this.mInDrag;

            this.mInDrag = false;

            if (validRect)
            {
                this.OnImageCropChanged();
            }

            base.OnMouseUp(e);
            this.Invalidate();
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (this.mInDrag)
            {
                // The rectangle is normalised so its corner is the top-left of the start point and
                // the cursor. For example, start (100,80) with the cursor at (60,120) gives X 60,
                // Y 80, width 40, height 40.
                var posX = (this.mSelectionStartPoint.X < e.X);
                var posY = (this.mSelectionStartPoint.Y < e.Y);
                var w = Math.Abs(this.mSelectionStartPoint.X - e.X);
                var h = Math.Abs(this.mSelectionStartPoint.Y - e.Y);

                this.mSelectionRect = new RectangleF(posX ? this.mSelectionStartPoint.X : e.X, posY ? this.mSelectionStartPoint.Y : e.Y, w, h);

                this.Invalidate();
            }
        }

        /// <summary>
        /// Leaving the control abandons the drag without raising ImageCropChanged; the selection
        /// drawn so far stays as it is.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            this.mInDrag = false;
            base.OnMouseLeave(e);
        }

        /// <summary>
        /// Keeps the fitted image centred after a resize; the selection rectangle is not moved
        /// along with it.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            this.ComputeImageRect();
            this.Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            var g = e.Graphics;
            this.Draw(g);
        }

        private void Draw(Graphics grfx)
        {
            grfx.SmoothingMode = SmoothingMode.HighQuality;
            grfx.CompositingQuality = CompositingQuality.HighQuality;
            grfx.Clear(this.BackColor);

            if (this.HasImage)
            {
                grfx.DrawImage(
                    this.mImage, 
                    this.mImageRect, 
                    new Rectangle(0, 0, this.mImage.Width, this.mImage.Height), 
                    GraphicsUnit.Pixel);

                // The selection is drawn over the image in control coordinates and is not clipped
                // to the image area.
                if (!this.mSelectionRect.IsEmpty)
                {
                    using (var p = new Pen(this.mSelectionRectColor, this.mSelectionRectWidth))
                    {
                        grfx.DrawRectangle(p, this.mSelectionRect.X, this.mSelectionRect.Y, this.mSelectionRect.Width, this.mSelectionRect.Height);
                    }
                }
            }
            else
            {
                using (var b = new SolidBrush(this.ForeColor))
                {
                    grfx.DrawString("No Image Loaded...", this.Font, b, this.ClientRectangle, StringFormat.GenericDefault);
                }
            }
        }

        private void ComputeImageRect()
        {
            if (this.HasImage)
            {
                // Cross-multiplying compares the two aspect ratios without division. For example,
                // a 400x200 image in a 500x500 client gives 200*500 < 400*500, so the image is
                // drawn 500 wide and 250 high at x 0, y 125.
                int w, h, x, y;

                //image wider than the control, in proportion: fit the width
                if (this.mImage.Height * this.ClientRectangle.Width < this.mImage.Width * this.ClientRectangle.Height)
                {
                    w = this.ClientRectangle.Width;
                    h = (int)(this.mImage.Height * ((float)this.ClientRectangle.Width / (float)this.mImage.Width));
                    x = 0;
                    y = (int)((this.ClientRectangle.Height - h) / 2.0f);
                }
                else
                {
                    // Otherwise the height fills the client and the image is centred horizontally.
                    // For example, a square image in a 500x300 client becomes 300x300 at x 100.
                    w = (int)(this.mImage.Width * ((float)this.ClientRectangle.Height / (float)this.mImage.Height));
                    h = this.ClientRectangle.Height;
                    x = (int)((this.ClientRectangle.Width - w) / 2.0f);
                    y = 0;
                }

                this.mImageRect = new Rectangle(x, y, w, h);
            }
        }

        /// <summary>
        /// A new bitmap is made only when an image is loaded and both the selection and the image
        /// rectangle are at least one pixel each way. The event is raised in every case, so
        /// handlers may find CroppedImage unchanged.
        /// </summary>
        protected virtual void OnImageCropChanged()
        {
            if (this.HasImage && this.mSelectionRect.Height >= 1.0f && this.mSelectionRect.Width >= 1.0f && this.mImageRect.Height >= 1 && this.mImageRect.Width >= 1)
            {
                // Scale from source pixels to screen pixels; dividing the selection's offset from
                // mImageRect by it gives source coordinates. For example, a 1000-pixel-wide image
                // shown 500 wide gives xScale 0.5, so a selection at X 150 with mImageRect.X 50
                // starts at source x 200.
                var xScale = (float)(this.mImageRect.Width / (double)this.mImage.Width);
                var yScale = (float)(this.mImageRect.Height / (double)this.mImage.Height);

                // The output is four times the on-screen selection size, not the source-pixel
                // size, so a 40x30 selection gives a 160x120 bitmap whatever the image's
                // resolution.
                var w = this.mSelectionRect.Width * 4;
                var h = this.mSelectionRect.Height * 4;

                var b = new Bitmap((int)w, (int)h);

                using (var g = Graphics.FromImage(b))
                {
                    g.SmoothingMode = SmoothingMode.HighQuality;
                    g.CompositingQuality = CompositingQuality.HighQuality;
                    g.InterpolationMode = InterpolationMode.HighQualityBicubic;

                    if (this.HasImage)
                    {
                        var r = new RectangleF(0, 0, w, h);
                        var sr = new RectangleF(
                            (this.mSelectionRect.X - this.mImageRect.X) / xScale,
                            (this.mSelectionRect.Y - this.mImageRect.Y) / yScale,
                            this.mSelectionRect.Width / xScale,
                            this.mSelectionRect.Height / yScale);

                        // Cleared to white first so the bitmap has an opaque background under the
                        // drawn image.
                        g.Clear(Color.White);
                        g.DrawImage(this.mImage, r, sr, GraphicsUnit.Pixel);
                    }
                }

                this.mCroppedImage = b;
            }

            if (this.ImageCropChanged != null)
            {
                this.ImageCropChanged(this, EventArgs.Empty);
            }
        }
    }
}
