/*
 * Runs a two-stage update for a WinForms form: one BackgroundWorker reads a version string from a
 * URL and compares it with the entry assembly's major.minor, and after a Yes answer a second
 * worker downloads the installer while its progress reports drive a ProgressForm. Once the
 * download finishes, AutoUpdates.exe is started with the product code, this process id and the
 * file path, and the process exits. Completion and progress handlers run through the
 * synchronization context of the thread that started each worker, which is why they can show
 * dialogs on mForm.
 */
using AutoUpdates;
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Reflection;
using System.Diagnostics;

namespace AutoUpdates.UI
{
    public class UpdateUIManager
    {

        /// <summary>
        /// Only the form is null-checked; the URLs and product code are stored as given and first
        /// used when a worker runs.
        /// </summary>
        public UpdateUIManager(Form pForm,string pVersionInfoUrl,string pProductCode,string pInstallerUrl)
        {
            if (pForm == null) throw new ArgumentNullException("pForm","The form cannot be null!");

            mForm = pForm;

            mInstallerUrl = pInstallerUrl;
            mProductCode = pProductCode;
            mVersionInfoUrl = pVersionInfoUrl;

            // Cancellation and progress are enabled because DownloadApplication polls
            // CancellationPending and calls ReportProgress on this worker; the check worker needs
            // neither.
            mUpdateWorker = new BackgroundWorker();
            mUpdateWorker.WorkerSupportsCancellation = true;
            mUpdateWorker.WorkerReportsProgress = true;
            mUpdateWorker.DoWork += new DoWorkEventHandler(mUpdateWorker_DoWork);
            mUpdateWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(mUpdateWorker_RunWorkerCompleted);
            mUpdateWorker.ProgressChanged += new ProgressChangedEventHandler(mUpdateWorker_ProgressChanged);

            mUpdateCheckWorker = new BackgroundWorker();
            mUpdateCheckWorker.DoWork += new DoWorkEventHandler(mUpdateCheckWorker_DoWork);
            mUpdateCheckWorker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(mUpdateCheckWorker_RunWorkerCompleted);

        }

        private readonly Form mForm;
        private readonly BackgroundWorker mUpdateCheckWorker;
        private readonly BackgroundWorker mUpdateWorker;
        private ProgressForm mProgressForm;

        private string mInstallerUrl = "";
        private string mProductCode = "";
        private string mVersionInfoUrl = "";

        /// <summary>
        /// Only major and minor are compared; the online numbers from the out parameters are
        /// discarded, and any exception escapes to the check worker's DoWork.
        /// </summary>
        private bool IsUpdateAvailable()
        {
            string info_url = mVersionInfoUrl;
            int major, minor;
            var a = Assembly.GetEntryAssembly();
            var assName = a.GetName();
            bool bUpdate = AutoUpdates.Updater.CheckIfUpdateIsRequired(assName.Version.Major, assName.Version.Minor, info_url,out major,out minor);

            return bUpdate;
        }

        private void RunUpdateAsync()
        {
            mUpdateWorker.RunWorkerAsync();
        }

        public void CheckForUpdatesAsync()
        {
            mUpdateCheckWorker.RunWorkerAsync();
        }

        void mUpdateCheckWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                // A null Result means DoWork caught an exception, so a failed check counts as no
                // update.
                bool bUpdate = (e.Result != null && (bool)e.Result);

                if (bUpdate)
                {
                    DialogResult res = MessageBox.Show(mForm, "A new version is available. would you like to download and install it?", "Update Available", MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);

                    // No and Cancel both leave the application unchanged.
                    if (res == DialogResult.Yes)
                    {
                        RunUpdateAsync();
                    }
                }

            }
            catch (Exception)
            {

            }
        }

        void mUpdateCheckWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                e.Result = IsUpdateAvailable();
            }
            catch (Exception)
            {

            }
        }

        void mUpdateWorker_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            try
            {
                // The progress form is created lazily on the first report and recreated if it has
                // been disposed.
                if(mProgressForm == null || mProgressForm.IsDisposed)
                {
                    mProgressForm = new ProgressForm(mUpdateWorker);
                    mProgressForm.Show();
                }

                if(mUpdateWorker.CancellationPending == true)
                {
                    MessageBox.Show("Aborted by user");
                    mProgressForm.Close();
                    
                }else
                {
                    // E.g. 512 of 2048 KB at 128 KB/sec shows "Downloading 512/2048 KB (128
                    // KB/sec)" with the bar at 25.
                    DownloadProgress state = (DownloadProgress)e.UserState;
                    mProgressForm.Progress = e.ProgressPercentage;
                    mProgressForm.LabelText = String.Format("Downloading {0}/{1} KB ({2} KB/sec)", state.TotalDownloadedKB,state.TotalKB,state.DataRateKB);
                }

            }catch(Exception)
            {

            }
        }

        void mUpdateWorker_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            try
            {
                if(mProgressForm != null)
                {
                    mProgressForm.Close();
                    mProgressForm.Dispose();
                    mProgressForm = null;
                }

                // A finished download never gets here because DoWork exits the process, so this
                // runs after a caught exception, a cancellation or a false result.
                if(e.Result is Exception)
                {
                    MessageBox.Show(mForm, ((Exception)e.Result).Message, "Update", MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }catch(Exception)
            {

            }
        }

        void mUpdateWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                var installerUrl = mInstallerUrl;
                var productCode = mProductCode;

                string downloadPath;

                var processId = Process.GetCurrentProcess().Id;

                bool bDone = Updater.DownloadApplication(installerUrl, out downloadPath, mUpdateWorker);

                if(bDone)
                {
                    // E.g. product code P1, process 4120 and path C:\Temp\g\setup.msi give: P1
                    // procid=4120 "C:\Temp\g\setup.msi".
                    var args = String.Format("{0} procid={1} \"{2}\"", productCode,processId, downloadPath);
                    Process.Start(Updater.AutoUpdatesExePath, args);
                    // Ends the whole process from the worker thread, so this worker's completion
                    // handler does not run.
                    Environment.Exit(0);
                }
            }catch(Exception ex)
            {
                e.Result = ex;
            }
        }
    }
}
