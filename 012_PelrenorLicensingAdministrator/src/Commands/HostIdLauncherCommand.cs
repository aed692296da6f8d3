using System;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Windows.Input;
using Common.Logging;
using Pelrenor.ApplicationFramework;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.Licensing.Administrator.Commands
{
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export("HostIdLauncherCommand", typeof(ICommand))]
    internal class HostIdLauncherCommand : RelayCommand
    {
        private static readonly ILog iLog = LogManager.GetCurrentClassLogger();

        private readonly string _processName = "Pelrenor.Licensing.ShowHostId.exe";
        private IProcess _process;
        private IFile _file;
        private IPath _path;
        private IEnvironment _environment;
        private static Action OnLaunchProcessAction;
        private string _alternateRelativePath;

        #region Constructors

        [ImportingConstructor]
        public HostIdLauncherCommand(IProcess process, IFile file, IPath path, IEnvironment environment)
            : base(() =>
            {
                OnLaunchProcessAction();
            })
        {
            iLog.TraceFormat("** {0}()", base.GetType().Name);

            if (process == null)
            {
                throw new ArgumentNullException("process");
            }

            if (file == null)
            {
                throw new ArgumentNullException("file");
            }

            if (path == null)
            {
                throw new ArgumentNullException("path");
            }

            if (environment == null)
            {
                throw new ArgumentNullException("environment");
            }

            _process = process;
            _file = file;
            _path = path;
            _environment = environment;

            string buildConfiguration;
#if DEBUG
            buildConfiguration = "Debug";
#else
            buildConfiguration = "Release";
#endif
            _alternateRelativePath = string.Format(CultureInfo.InvariantCulture, @"..\..\..\..\ShowHostId\bin\{0}\{1}", _environment.Is64BitProcess ? "x64" : "x86", buildConfiguration);

            iLog.DebugFormat("ProcessName = [{0}]", _processName);
            iLog.DebugFormat("AlternateRelativePath = [{0}]", _alternateRelativePath);

            OnLaunchProcessAction = OnLaunchProcess;
        }
        #endregion // Constructors

        #region Methods
        private void OnLaunchProcess()
        {
            iLog.Trace(">> OnLaunchProcess()");

            // look for the hostid program next to this assembly;
            // otherwise, this dll is inside the solution, so we need to look for it in the alternate relative path.

            string assemblyLocation = base.GetType().Assembly.Location;
            string assemblyDirectory = _path.GetDirectoryName(assemblyLocation);
            string processPath = _path.Combine(assemblyDirectory, _processName);

            iLog.DebugFormat("AssemblyLocation = [{0}]", assemblyLocation);
            iLog.DebugFormat("AssemblyDirectory = [{0}]", assemblyDirectory);
            iLog.DebugFormat("processPath = [{0}]", processPath);

            if (!_file.Exists(processPath))
            {
                iLog.Trace("Installer not found in installation location.  Check alternate location.");
                processPath = _path.Combine(assemblyDirectory, _alternateRelativePath, _processName);

                if (!_file.Exists(processPath))
                {
                    iLog.Trace("Executable assembly not found in either location.  Throwing.");
                    throw new FileNotFoundException(_processName);
                }
            }

            iLog.DebugFormat("processPath = [{0}]", processPath);

            try
            {
                _process.Start(processPath);
            }
            catch (Win32Exception ex)
            {
                iLog.Error("-- OnLaunchProcess()", ex);
            }

            iLog.Trace("<< OnLaunchProcess()");
        }
        #endregion // Methods
    }
}
