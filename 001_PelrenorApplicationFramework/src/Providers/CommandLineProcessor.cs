/*
 * Runs an external executable with the given arguments and hands its whole standard output back as
 * a string. Each import gets a new instance. The process runs without a window or shell, and the
 * call blocks until the process exits.
 */
namespace Pelrenor.ApplicationFramework.Providers
{
    #region Using Directives
    using System.ComponentModel.Composition;
    using System.Diagnostics;

    using Common.Logging;
    using Pelrenor.ApplicationFramework.Interfaces;
    #endregion


    [Export(typeof(ICommandLineProcessor))]
    [PartCreationPolicy(CreationPolicy.NonShared)]
    internal class CommandLineProcessor : ICommandLineProcessor
    {
        #region Fields
        private static readonly ILog iLog = LogManager.GetCurrentClassLogger();
        #endregion


        #region ICommandLine

        /// <summary>
        /// Launches a command line executable makes it results available to caller.
        /// </summary>
        /// <param name="cmdLine"></param>
        /// <param name="args"></param>
        /// <param name="results"></param>
        public void ExecuteCommand(string cmdLine, string args, out string results)
        {
            try
            {
                // Keeps the out parameter empty until the output has been read.
                results = string.Empty;
                iLog.Trace(">> ExecuteCommand()");
                iLog.DebugFormat("-- ExecuteCommand() > cmdLine:[{0}] args:[{1}]", cmdLine, args);

                ProcessStartInfo startInfo = new ProcessStartInfo
                {
                    FileName = cmdLine,
                    Arguments = args,
                    RedirectStandardOutput = true,
                    UseShellExecute = false,
                    CreateNoWindow = true
                };
                using (Process process = new Process())
                {
                    process.StartInfo = startInfo;
                    process.Start();

                    using (var stdOut = process.StandardOutput)
                    {
                        // All of the output is read before WaitForExit. Waiting first could hang
                        // once the child fills the output pipe and blocks on its next write.
                        results = stdOut.ReadToEnd();
                    }

                    process.WaitForExit();
                }
            }
            finally
            {
                // Any exception from starting the process propagates to the caller, and the exit
                // trace is still logged.
                iLog.Trace("<< ExecuteCommand()");
            }
        }
        #endregion
    }
}
