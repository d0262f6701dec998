using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.Diagnostics;
using System.IO;
using System.Timers;

namespace CymeLia
{
    /// <summary>
    /// Starts the post-install helper once the installation is committed.
    /// </summary>
    [RunInstaller(true)]
    public class BingoInstaller : Installer
    {
        public BingoInstaller()
        {
        }


        /// <summary>
        /// This Method is called when it is time to install software.
        /// </summary>
        public override void Install(System.Collections.IDictionary stateSaver)
        {
            base.Install(stateSaver);
        }

        
        /// <summary>
        /// Commits the installation and then starts the post-install helper.
        /// </summary>
        public override void Commit(System.Collections.IDictionary savedState)
        {
            // The base commit runs first, so the helper starts only after installation is
            // committed; if it throws, no helper is started.
            base.Commit(savedState);

            RunApp();
        }

        
		
        private void RunApp()
        {
            // Every failure is swallowed so that a problem with the helper never makes the commit
            // step throw.
            try
            {
                string path = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles), "CymeLia", "PostInstStarter.exe");
                try
                {        
                    // A missing helper is not an error; nothing is started.
                    if (File.Exists(path))
                    {
                        try
                        {
                            Process thisProc = Process.GetCurrentProcess();
                            // The setup process id is the helper's only argument.
                            string parameter = thisProc.Id.ToString(SystemUtility.Misc.EnUk);
                            Process.Start(path, parameter);			
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
                catch (Exception)
                {
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
