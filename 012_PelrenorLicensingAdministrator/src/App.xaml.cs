/*
 * Runs a helper executable that sits beside this one, hidden, and waits for it to finish before
 * the Bootstrapper builds the rest of the application. If starting or waiting on the helper fails,
 * the error is swallowed and the Bootstrapper still runs. On exit the app waits a bounded time
 * while SaveIsPending is set, then disposes the Bootstrapper.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.Reflection;
using Common.Logging;


namespace Pelrenor.Licensing.Administrator
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : System.Windows.Application
    {
        private readonly ILog iLog = LogManager.GetCurrentClassLogger();

        private Bootstrapper _bootstrapper;

        public bool SaveIsPending { get; set; }

        protected override void OnStartup(System.Windows.StartupEventArgs e)
        {
            iLog.Trace(">> OnStartup()");

            base.OnStartup(e);

            //
            // get path to license admin app
            //

            string laaPath = System.Reflection.Assembly.GetAssembly(this.GetType()).Location;
            // Replace is case-sensitive, so lowercasing the whole path first lets the exe name
            // match however it is cased; Windows paths ignore case, so the lowered path still
            // resolves.
            laaPath = laaPath.ToLower();
            laaPath = laaPath.Replace("pelrenor.licensing.administrator.exe", "managelicenseservice.exe");

            ProcessStartInfo laaStartInfo = new ProcessStartInfo(laaPath);
            laaStartInfo.WindowStyle = ProcessWindowStyle.Hidden;

            //
            // start the license admin app and wait for it to return.
            //

            try
            {
                Process laaProcess = Process.Start(laaStartInfo);

                if (laaProcess != null)
                {
                    // OnStartup blocks here, so the Bootstrapper and its window start only after
                    // the helper exits.
                    laaProcess.WaitForExit();
                    laaProcess.Dispose();
                }
            }
            catch (Exception)
            {
                //
                // safety net...
                //
            }

            //
            // start bootstrapper
            //

            _bootstrapper = new Bootstrapper();
            _bootstrapper.Run();

            iLog.Trace("<< OnStartup()");
        }


        protected override void OnExit(System.Windows.ExitEventArgs e)
        {
            iLog.Trace(">> OnExit()");

            const int sleepInterval = 100;
            const int iterations = sleepInterval;

            // The loop polls at most 100 times, 100 ms apart, so exit waits up to about 10 seconds
            // for SaveIsPending to clear, then goes on even if it is still set.
            for (int i = 0; i < iterations; i++)
            {
                if (!this.SaveIsPending)
                {
                    break;
                }
                else
                {
                    iLog.Trace("SaveIsPending");
                    Thread.Sleep(sleepInterval);
                }
            }

            base.OnExit(e);

            if (_bootstrapper != null)
            {
                _bootstrapper.Dispose();
                _bootstrapper = null;
            }

            iLog.Trace("<< OnExit()");
        }
    }
}
