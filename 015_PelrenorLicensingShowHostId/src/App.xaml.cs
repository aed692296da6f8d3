namespace Pelrenor.Licensing.ShowHostId
{
    using System.Windows;

    // Uses the Common.Logging framework for logging. 
    using Common.Logging;

    /// <summary>
    /// Interaction logic for the <see cref="System.Windows.Application" /> object.
    /// </summary>
    /// <remarks>
    /// Keep your startup routines here.
    /// </remarks>
    public partial class App : Application
    {
        /// <summary>
        /// The current instance of <see cref="ILog"/>.
        /// </summary>
        private readonly ILog iLog = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// A reference to an instance of the <see cref="Pelrenor.Licensing.ShowHostId.Bootstrapper"/>.
        /// </summary>
        private Bootstrapper _bootstrapper;

        /// <summary>
        /// Handle the startup event by running the application.
        /// </summary>
        /// <param name="e">The arguments associated with the startup event.</param>
        protected override void OnStartup(StartupEventArgs e)
        {
            iLog.Trace(">> OnStartup()");

            // Calling base first lets Startup event handlers run before the shell is built.
            base.OnStartup(e);

            // create and start the bootstrapper 
            _bootstrapper = new Bootstrapper();
            // Run builds the container and the shell. The reference is kept so that OnExit can
            // dispose of it.
            _bootstrapper.Run();

            iLog.Trace("<< OnStartup()");
        }

        /// <summary>
        /// Called when the application is shut down.
        /// </summary>
        /// <param name="e">The arguments associated with the exit event.</param>
        protected override void OnExit(ExitEventArgs e)
        {
            iLog.Trace(">> OnExit()");

            base.OnExit(e);

            // release the bootstrapper's resources.
            if (_bootstrapper != null)
            {
                // The null check covers an exit before startup finished, for example when Run
                // threw. Clearing the field makes a repeated call do nothing.
                _bootstrapper.Dispose();
                _bootstrapper = null;
            }
            iLog.Trace("<< OnExit()");
        }
    }
}
