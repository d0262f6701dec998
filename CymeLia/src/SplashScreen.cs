/*
 * Borderless, centred splash window that fades in and out on its own UI thread. ShowSplashScreen
 * starts a background STA thread whose message loop runs the form. A 50 ms timer raises Opacity
 * step by step toward 1. Once CloseForm has been called, the timer lowers Opacity to 0 and closes
 * the form, which ends that loop. On close, any form stored in mForm is brought to the front by a
 * call queued onto that form's own thread.
 */
#region

using System.ComponentModel;

#endregion

namespace CymeLia
{
    using System;
    using System.Drawing;
    using System.Threading;
    using System.Windows.Forms;

    public class SplashScreen : Form
    {
        #region Class Level Declarations
        public delegate void ZeroArgDelegate();
        private const int TIMER_INTERVAL = 50;

        /// <summary>
        /// Brought to the front after the splash closes, then cleared. It needs a window handle by
        /// then, since BeginInvoke is called on it.
        /// </summary>
        public static Form mForm;

        static SplashScreen ms_frmSplash = null;
        static Thread ms_oThread = null;
        // Set by CloseForm, so a close asked for before the splash thread has made its form still fades it out.
        static volatile bool ms_bCloseRequested = false;

        /// <summary>
        /// The sign of m_dblOpacityIncrement selects fading in or out. Fading in at 0.05 per 50 ms
        /// tick takes about 20 ticks, or one second; fading out at 0.1 takes about 10 ticks.
        /// </summary>
        double m_dblOpacityIncrement = 0.05;
        double m_dblOpacityDecrement = 0.1;

        #endregion

        #region Constructor

        public SplashScreen()
        {
            InitializeComponent();
            this.Opacity = 0.00;
            timer1.Interval = TIMER_INTERVAL;
            timer1.Start();
            // Resizes the client area to the background image's own size, replacing the designer's
            // size.
            ClientSize = this.BackgroundImage.Size;
        }
        #endregion

        #region Static Methods

        // A static method to create the thread and 
        // launch the SplashScreen.
        static public void ShowSplashScreen()
        {
            // Make sure it's only launched once.
            if (ms_frmSplash != null)
            {
                return;
            }
            // Cleared so that a new splash fades in rather than out.
            ms_bCloseRequested = false;
            ms_oThread = new Thread(new ThreadStart(SplashScreen.ShowForm));
            // A background thread does not keep the process alive, and WinForms needs an STA
            // thread.
            ms_oThread.IsBackground = true;
            ms_oThread.TrySetApartmentState(ApartmentState.STA);
            ms_oThread.Start();
        }


        // A private entry point for the thread.
        //
        static private void ShowForm()
        {
            ms_frmSplash = new SplashScreen();
            // Application.Run gives the splash its own message loop on this thread, so its timer
            // keeps ticking while the calling thread is busy.
            Application.Run(ms_frmSplash);
        }


        // A static method to close the SplashScreen
        static public void CloseForm()
        {
            ms_bCloseRequested = true;

            if (ms_frmSplash != null)
            {
                // Flipping the sign of the step starts the fade-out from the caller's thread.
                ms_frmSplash.m_dblOpacityIncrement = - ms_frmSplash.m_dblOpacityDecrement;
            }

            // Clearing the static references lets ShowSplashScreen start another splash while this
            // one is still fading out.
            ms_oThread = null;
            ms_frmSplash = null;
        }
        #endregion

        private void timer1_Tick(object sender, EventArgs e)
        {
            if (ms_bCloseRequested && m_dblOpacityIncrement > 0)
            {
                m_dblOpacityIncrement = -m_dblOpacityDecrement;
            }
            if (m_dblOpacityIncrement > 0)
            {
                if (this.Opacity < 1)
                    this.Opacity += m_dblOpacityIncrement;
            }
            else
            {
                // The fade-out keeps stepping down until Opacity is no longer above 0. The next
                // tick then closes the form, ending Application.Run on the splash thread.
                if (this.Opacity > 0)
                {
                    this.Opacity += m_dblOpacityIncrement;
                }
                else
                {
                    this.Close();
                }
            }
        }

       

        private void SplashScreen_FormClosed(object sender, FormClosedEventArgs e)
        {
            if (mForm != null)
            {
                // This handler runs on the splash thread, so BringToFront is queued onto mForm's
                // own thread instead of being called directly.
                mForm.BeginInvoke(new ZeroArgDelegate(mForm.BringToFront));
                mForm = null;
            }
        }

        #region Class Level Declarations

        private IContainer components;
        private System.Windows.Forms.Timer timer1;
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
          this.components = new System.ComponentModel.Container();
          this.timer1 = new System.Windows.Forms.Timer(this.components);
          this.SuspendLayout();
          // 
          // timer1
          // 
          this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
          // 
          // SplashScreen
          // 
          this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
          this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
          this.BackgroundImage = global::CymeLia.Properties.Resources.logo2;
          this.BackgroundImageLayout = ImageLayout.Stretch;
          this.ClientSize = new System.Drawing.Size(414, 158);
          this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
          this.Name = "SplashScreen";
          this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
          this.Text = "SplashScreen";
          this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.SplashScreen_FormClosed);
          this.ResumeLayout(false);

        }
        #endregion
    }
}
