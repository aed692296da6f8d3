/*
 * Manages license-server Windows services. It finds the folder that holds the license tools,
 * creates services with sc.exe and writes their settings under HKLM in the license-manager key
 * named after each service. It also starts, stops, reconfigures and removes those services. The
 * public ILicenseProvider methods check their arguments and hand off to private helpers.
 * ConfigureServer is the main path: it either creates the service or rewrites its registry values,
 * syncs the port through the license folder provider, and then starts the service. Service lookups
 * match on display name, which creation sets to the service name. Most methods log entry and exit
 * traces in a try/finally.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Globalization;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using Common.Logging;
using Pelrenor.ApplicationFramework.Interfaces;
using Pelrenor.Licensing.Administrator.Interfaces;
using Pelrenor.Licensing.Administrator.Support;

namespace Pelrenor.Licensing.Administrator.Providers
{
    /// <summary>
    /// Exported as a shared MEF part, so one instance per container serves every importer. All
    /// collaborators arrive through the importing constructor.
    /// </summary>
    [Export(typeof(ILicenseProvider))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal class LicenseProvider : ILicenseProvider
    {
        private static readonly ILog iLog = LogManager.GetCurrentClassLogger();
        private const int RETRY_COUNT = 10;
        private const string LICENSE_DAEMON_NAME = "INGRTS";

        /// <summary>
        /// Kept so IFile and IDirectory can be resolved on demand inside the repository and
        /// creation helpers, instead of being imported up front.
        /// </summary>
        private CompositionContainer _container;
        private ICommandLineProcessor _commandLineProcessor;
        private IRegistry _registry;
        private IEnvironment _environment;
        private IServiceController _serviceController;
        private ILicenseFolderProvider _licenseFolderProvider;

        [ImportingConstructor]
        public LicenseProvider(
            CompositionContainer container, 
            ICommandLineProcessor commandLineProcessor, 
            IRegistry registry, 
            IEnvironment environment,
            IServiceController serviceController,
            ILicenseFolderProvider licenseFolderProvider)
        {
            // All six dependencies are required. A null one fails construction with
            // ArgumentNullException naming the parameter, so later methods use the fields without
            // null checks.
            iLog.TraceFormat("** {0}()", this.GetType().Name);

            // argument validation
            if (container == null)
                throw new ArgumentNullException("container");
            if (commandLineProcessor == null)
                throw new ArgumentNullException("commandLineProcessor");
            if (registry == null)
                throw new ArgumentNullException("registry");
            if (environment == null)
                throw new ArgumentNullException("environment");
            if (serviceController == null)
                throw new ArgumentNullException("serviceController");
            if (licenseFolderProvider == null)
                throw new ArgumentNullException("licenseFolderProvider");

            // cache
            _container = container;
            _commandLineProcessor = commandLineProcessor;
            _registry = registry;
            _environment = environment;
            _serviceController = serviceController;
            _licenseFolderProvider = licenseFolderProvider;
        }

        #region ILicenseProvider Members

        /// <summary>
        /// Opens the service's key under HKLM, creating it if absent. It overwrites only the
        /// License and LMGRD_LOG_FILE values and leaves the other values written at creation as
        /// they are. ConfigureServer uses it for a service that already exists.
        /// </summary>
        public void ResetLicenseAndLogFileNames(string serviceName, string licenseFileName, string logFileName)
        {
            try
            {
                iLog.Trace(">> ResetLicenseAndLogFileNames()");

                var flexlmRegistryPath = string.Format(CultureInfo.InvariantCulture, "Software\\FLEXlm License Manager\\{0}", serviceName);
                using (var flexlmOpenSubKey = _registry.LocalMachine.CreateSubKey(flexlmRegistryPath, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree))
                {
                    flexlmOpenSubKey.SetValue("License", licenseFileName, Microsoft.Win32.RegistryValueKind.String);
                    flexlmOpenSubKey.SetValue("LMGRD_LOG_FILE", logFileName, Microsoft.Win32.RegistryValueKind.String);
                }
            }
            finally
            {
                iLog.Trace("<< ResetLicenseAndLogFileNames()");
            }
        }

        /// <summary>
        /// Compares serviceName with each installed service's DisplayName, ignoring case, rather
        /// than with the service key name. Services made by CreateLicenseServiceService use the
        /// same string for both, so they are found. Example: "lic server" matches a service
        /// displayed as "LIC SERVER".
        /// </summary>
        public bool DoesLicenseServerExist(string serviceName)
        {
            try
            {
                iLog.Trace(">> DoesLicenseServerExist()");
                iLog.DebugFormat("-- DoesLicenseServerExist() > serviceName:[{0}]", serviceName);

                if (string.IsNullOrWhiteSpace(serviceName))
                    throw new ArgumentException("Service name cannot be null or empty");

                var doesExist = false;
                doesExist = _serviceController.GetServices().Any((s) => s.DisplayName.Equals(serviceName, StringComparison.OrdinalIgnoreCase));
                return doesExist;
            }
            finally
            {
                iLog.Trace("<< DoesLicenseServerExist()");
            }
        }

        public bool IsLicenseServerRunning(string serviceName)
        {
            try
            {
                iLog.Trace(">> IsLicenseServerRunning()");
                iLog.DebugFormat("-- IsLicenseServerRunning() > serviceName:[{0}]", serviceName);

                if (string.IsNullOrWhiteSpace(serviceName))
                    throw new ArgumentException("Service name cannot be null or empty");

                // A missing service is reported as not running before any controller is opened for
                // the name.
                if (!DoesLicenseServerExist(serviceName))
                    return false;

                bool isRunning = false;

                // The controller is disposed right after Status is read, so the result is a
                // snapshot and the service may change state afterwards.
                using (var serviceController = _serviceController.Create(serviceName))
                {
                    isRunning = serviceController.Status ==  ServiceControllerStatus.Running; 
                }

                return isRunning;
            }
            finally
            {
                iLog.Trace("<< IsLicenseServerRunning()");
            }
        }

        /// <summary>
        /// Requires all three strings to be non-blank. It then finds the tools folder and registers
        /// a service that runs lmgrd.exe from it. It does not check whether the service already
        /// exists; ConfigureServer calls it only after DoesLicenseServerExist returned false.
        /// </summary>
        public void CreateLicenseServer(string licenseFile, string serviceName, string logFile)
        {
            try
            {
                iLog.Trace(">> CreateLicenseServer()");
                iLog.DebugFormat("-- CreateLicenseServer() > licenseFile:[{0}], serviceName:[{1}], logFile:[{2}]", licenseFile, serviceName, logFile);

                if (string.IsNullOrWhiteSpace(licenseFile))
                    throw new ArgumentException("License file cannot be null or empty");
                if (string.IsNullOrWhiteSpace(serviceName))
                    throw new ArgumentException("Service name cannot be null or empty");
                if (string.IsNullOrWhiteSpace(logFile))
                    throw new ArgumentException("Log file cannot be null or empty");

                string flexPath = GetFlexRepository();
                CreateFlexLmLicenseService(flexPath, licenseFile, serviceName, logFile);
            }
            finally
            {
                iLog.Trace("<< CreateLicenseServer()");
            }
        }

        public void StartLicenseServer(string serviceName)
        {
            try
            {
                iLog.Trace(">> StartLicenseServer()");
                iLog.DebugFormat("-- StartLicenseServer() > serviceName:[{0}]", serviceName);

                if (string.IsNullOrWhiteSpace(serviceName))
                    throw new ArgumentException("Service name cannot be null or empty");

                // StartService does nothing for a service that is already running or in start or
                // continue pending.
                StartService(serviceName);
            }
            finally
            {
                iLog.Trace("<< StartLicenseServer()");
            }
        }

        public void StopLicenseServer(string serviceName)
        {
            try
            {
                iLog.Trace(">> StopLicenseServer()");
                iLog.DebugFormat("-- StopLicenseServer() > serviceName:[{0}]", serviceName);

                if (string.IsNullOrWhiteSpace(serviceName))
                    throw new ArgumentException("Service name cannot be null or empty");

                // StopService likewise does nothing for a service that is already stopped or
                // stopping.
                StopService(serviceName);
            }
            finally
            {
                iLog.Trace("<< StopLicenseServer()");
            }
        }

        /// <summary>
        /// Removing a service that does not exist returns silently, because RemoveService checks
        /// existence first.
        /// </summary>
        public void RemoveLicenseServer(string serviceName)
        {
            try
            {
                iLog.Trace(">> RemoveLicenseServer()");

                if (string.IsNullOrWhiteSpace(serviceName))
                    throw new ArgumentException("Service name cannot be null or empty");

                iLog.DebugFormat("-- RemoveLicenseServer() > serviceName:[{0}]", serviceName);
                RemoveService(serviceName);
            }
            finally
            {
                iLog.Trace("<< RemoveLicenseServer()");
            }
        }

        /// <summary>
        /// These checks give only the parameter name as the exception message. port may be null and
        /// is passed on unchanged to the license folder provider.
        /// </summary>
        public void ConfigureLicenseServer(string serviceName, string licenseFile, string logFile, ushort? port)
        {
            try
            {
                iLog.Trace(">> ConfigureLicenseServer()");
                
                if (string.IsNullOrWhiteSpace(serviceName))
                    throw new ArgumentException("serviceName");
                if (string.IsNullOrWhiteSpace(licenseFile))
                    throw new ArgumentException("licenseFile");
                if (string.IsNullOrWhiteSpace(logFile))
                    throw new ArgumentException("logFile");
                iLog.DebugFormat("-- ConfigureLicenseServer() > serviceName:[{0}], licenseFile:[{1}], logFile:[{2}], port:[{3}]", serviceName, licenseFile, logFile, port);

                if (string.IsNullOrWhiteSpace(serviceName))
                    throw new ArgumentException("Service name cannot be null or empty");

                ConfigureServer(serviceName, licenseFile, logFile, port);
            }
            finally
            {
                iLog.Trace("<< ConfigureLicenseServer()");
            }
        }

        #endregion

        /// <summary>
        /// A folder counts as the tools repository when lmutil.exe sits directly in it. IFile is
        /// resolved from the container on every call. lmgrd.exe is checked separately later, by
        /// CreateFlexLmLicenseService.
        /// </summary>
        private bool IsFolderValidFlexRepository(string folder)
        {
            var isValid = false;

            try
            {
                iLog.Trace(">> IsFolderValidFlexRepository()");
                iLog.DebugFormat("-- IsFolderValidFlexRepository() > folder:[{0}]", folder);

                var lmUtilityPath = Path.Combine(folder, "lmutil.exe");

                var file = _container.GetExportedValue<IFile>();
                isValid = file.Exists(lmUtilityPath);
            }
            finally
            {
                iLog.Trace("<< IsFolderValidFlexRepository()");
            }
            return isValid;
        }

        /// <summary>
        /// Search order is the folder containing this assembly, then the InstallDir value from the
        /// registry. Example: an assembly in C:\Tools\Admin without lmutil.exe falls back to the
        /// registry. If InstallDir holds lmutil.exe, that path is returned; otherwise
        /// DirectoryNotFoundException is thrown.
        /// </summary>
        private string GetFlexRepository()
        {
            var flexPath = string.Empty;

            try
            {
                iLog.Trace(">> GetFlexRepository()");

                // Assembly location
                var assemblyLocation = typeof(LicenseProvider).Assembly.Location;
                iLog.DebugFormat("-- GetFlexRepository(), assemblyLocation=[{0}]", assemblyLocation);

                // Directory name
                var assemblyDirectory = Path.GetDirectoryName(assemblyLocation);
                iLog.DebugFormat("-- GetFlexRepository(), assemblyDirectory=[{0}]", assemblyDirectory);

                // Check to see if it is a valid repository folder
                if (IsFolderValidFlexRepository(assemblyDirectory))
                {
                    // It is
                    flexPath = assemblyDirectory;
                }
                else
                {
                    // Nope
                    var registryFlexPath = GetFlexRepositoryFromRegistry();
                    // GetFlexRepositoryFromRegistry has already thrown InvalidOperationException
                    // when the key or value is missing, so this check runs only on a path that was
                    // actually read.
                    if (IsFolderValidFlexRepository(registryFlexPath))
                    {
                        // It is
                        flexPath = registryFlexPath;
                    }
                    else
                    {
                        // Nope
                        throw new DirectoryNotFoundException(ModuleResources.ErrorFlexLmRepositoryNotFound);
                    }
                }
            }
            finally
            {
                iLog.Trace("<< GetFlexRepository()");
            }

            return flexPath;
        }

        private string GetFlexRepositoryFromRegistry()
        {
            var flexPath = string.Empty;
            try
            {
                iLog.Trace(">> GetFlexRepositoryFromRegistry()");

                // The subkey depends on process bitness: a 64-bit process reads the x64 subkey and
                // a 32-bit process reads the x86 one.
                var flexRegistryKey = string.Format(CultureInfo.InvariantCulture, "Software\\Pelrenor\\Licensing\\11.10.1\\{0}", _environment.Is64BitProcess ? "x64" : "x86");
                using (var rk = _registry.LocalMachine.OpenSubKey(flexRegistryKey))
                {
                    // Check if null
                    if (rk == null)
                        throw new InvalidOperationException(ModuleResources.ErrorFlexLmRepositoryRegKeyNotFound);

                    // A missing key and a missing InstallDir value raise the same
                    // InvalidOperationException. Any non-null value is converted with ToString.
                    object o = rk.GetValue("InstallDir");
                    if (o == null)
                        throw new InvalidOperationException(ModuleResources.ErrorFlexLmRepositoryRegKeyNotFound);

                    // Set it as string
                    flexPath = o.ToString();
                }
            }
            finally
            {
                iLog.Trace("<< GetFlexRepositoryFromRegistry()");
            }
            return flexPath;
        }

        /// <summary>
        /// Checks again that flexPath exists and that lmgrd.exe is in it, because the repository
        /// check only looked for lmutil.exe. The error message names the missing file through the
        /// format resource.
        /// </summary>
        private void CreateFlexLmLicenseService(string flexPath, string licenseFile, string serviceName, string logFile)
        {
            try
            {
                IFile file = _container.GetExportedValue<IFile>();
                IDirectory directory = _container.GetExportedValue<IDirectory>();

                iLog.Trace(">> CreateFlexLmLicenseService()");
                iLog.DebugFormat("-- CreateFlexLmLicenseService() > flexPath:[{0}], licenseFile:[{1}], serviceName:[{2}], logFile:[{3}]", flexPath, licenseFile, serviceName, logFile);

                if (!directory.Exists(flexPath))
                    throw new DirectoryNotFoundException(ModuleResources.ErrorFlexLmRepositoryNotFound);

                var lmgrdFilename = "lmgrd.exe";
                var lmgrdPath = Path.Combine(flexPath, lmgrdFilename);
                if (!file.Exists(lmgrdPath))
                    throw new FileNotFoundException(string.Format(CultureInfo.CurrentUICulture, ModuleResources.ErrorFlexLmUtilityNotFound, lmgrdFilename));

                CreateLicenseService(serviceName, licenseFile, lmgrdPath, logFile);
            }
            finally
            {
                iLog.Trace("<< CreateFlexLmLicenseService()");
            }
        }

        /// <summary>
        /// Creates the service in two steps with rollback. The service is registered first, and
        /// serviceCreated becomes true only after that succeeds. If writing the registry values
        /// then fails, the new service is deleted before the exception is rethrown. If the first
        /// step fails, the catch deletes nothing.
        /// </summary>
        private void CreateLicenseService(string serviceName, string licenseFile, string lmgrdPath, string logFile)
        {
            var serviceCreated = false;

            try
            {
                iLog.Trace(">> CreateService()");

                CreateLicenseServiceService(serviceName, lmgrdPath);
                serviceCreated = true;

                CreateLicenseServiceRegistryEntries(serviceName, licenseFile, lmgrdPath, logFile);
            }
            catch
            {
                if (serviceCreated)
                    DeleteService(serviceName);

                // throw; rethrows the original exception with its stack trace.
                throw;
            }
            finally
            {
                iLog.Trace("<< CreateService()");
            }
        }

        /// <summary>
        /// Values are wrapped in double quotes on the sc.exe command line, so an embedded quote
        /// would end the argument early. Such values are refused with ArgumentException; null
        /// passes.
        /// </summary>
        private static void EnsureNoQuotes(string value, string paramName)
        {
            if (value != null && value.IndexOf('"') >= 0)
                throw new ArgumentException("Value cannot contain quotation marks", paramName);
        }

        private void DeleteService(string serviceName)
        {
            try
            {
                iLog.Trace(">> DeleteService()");

                EnsureNoQuotes(serviceName, "serviceName");

                // Runs sc.exe delete "<name>". The command output is captured but not examined
                // here.
                var deleteService = string.Format(CultureInfo.InvariantCulture, "delete \"{0}\"", serviceName);
                var deleteOutput = string.Empty;
                _commandLineProcessor.ExecuteCommand("sc.exe", deleteService, out deleteOutput);            
            }
            finally
            {
                iLog.Trace("<< DeleteService()");
            }
        }

        /// <summary>
        /// Lists services through the static ServiceController API, not the injected
        /// _serviceController, and compares ServiceName with exact, case-sensitive equality. For a
        /// match it runs sc.exe description "&lt;name&gt;" followed by the fixed text. If no
        /// service matches, nothing runs. The name is not quote-checked here because its caller
        /// already ran EnsureNoQuotes.
        /// </summary>
        private void AddDescriptionToService(string serviceName)
        {
            var allServices = ServiceController.GetServices();
            foreach(ServiceController s in allServices)
            {
                if(s.ServiceName == serviceName)
                {
                    var descriptionCmdString = "description \"";
                    descriptionCmdString = descriptionCmdString + serviceName + "\"";
                    descriptionCmdString += " \"This service performs licensing functions for Pelrenor products.\"";
	                var outputString = string.Empty;
                    _commandLineProcessor.ExecuteCommand("sc.exe", descriptionCmdString, out outputString);
                }   
            }
        }

        /// <summary>
        /// Builds a single sc.exe create command. It uses serviceName as both service and display
        /// name, lmgrdPath as the binary, the LocalSystem account, and a dependency on the
        /// NetworkProvider load-order group.
        /// </summary>
        private void CreateLicenseServiceService(string serviceName, string lmgrdPath)
        {
            try
            {
                iLog.Trace(">> CreateLicenseServiceService()");

                EnsureNoQuotes(serviceName, "serviceName");
                EnsureNoQuotes(lmgrdPath, "lmgrdPath");

                // Win2K and WinXP need the startup mode to be auto
                string createService;
                // A Version.Major below 6 is a release before Windows Vista, where sc.exe has no
                // delayed-auto start type. Example: on Windows 10 (Major 10) the delayed-auto
                // command is built.
                if (Environment.OSVersion.Version.Major < 6)
                    createService = string.Format(CultureInfo.InvariantCulture, "create \"{0}\" DisplayName= \"{1}\" binPath= \"{2}\" start= auto depend= \"+NetworkProvider\" obj= LocalSystem", serviceName, serviceName, lmgrdPath);
                else
                    createService = string.Format(CultureInfo.InvariantCulture, "create \"{0}\" DisplayName= \"{1}\" binPath= \"{2}\" start= delayed-auto depend= \"+NetworkProvider\" obj= LocalSystem", serviceName, serviceName, lmgrdPath);

                var createOutput = string.Empty;
                _commandLineProcessor.ExecuteCommand("sc.exe", createService, out createOutput);
                // Success is judged only by the success line in sc.exe's text output. An "Access
                // is denied" message becomes an InvalidOperationException wrapping a
                // Win32Exception with ERROR_ACCESS_DENIED. Any other failure becomes
                // OperationCanceledException.
                if (!createOutput.Contains(@"[SC] CreateService SUCCESS"))
                {
                    var privilegesText = "Access is denied";
                    if (createOutput.Contains(privilegesText))
                    {
                        var ex = new System.ComponentModel.Win32Exception((int)ServiceErrorState.ERROR_ACCESS_DENIED);
                        throw new InvalidOperationException(privilegesText, ex);
                    }

                    throw new OperationCanceledException(ModuleResources.ErrorCreatingLicenseService);
                }

                // The description is added only after creation succeeded.
                AddDescriptionToService(serviceName);
            }
            finally
            {
                iLog.Trace("<< CreateLicenseServiceService()");
            }
        }

        /// <summary>
        /// Writes five string values under the service's key, creating the key if needed: an empty
        /// cmdlineparams, the license file, the lmgrd path, the log file and the service name.
        /// ResetLicenseAndLogFileNames later rewrites only License and LMGRD_LOG_FILE in this same
        /// key.
        /// </summary>
        private void CreateLicenseServiceRegistryEntries(string serviceName, string licenseFile, string lmgrdPath, string logFile)
        {
            try
            {
                iLog.Trace(">> CreateLicenseServiceRegistryEntries()");

                var flexlmRegistryPath = string.Format(CultureInfo.InvariantCulture, "Software\\FLEXlm License Manager\\{0}", serviceName);
                using (var flexlmOpenSubKey = _registry.LocalMachine.CreateSubKey(flexlmRegistryPath, Microsoft.Win32.RegistryKeyPermissionCheck.ReadWriteSubTree))
                {
                    flexlmOpenSubKey.SetValue("cmdlineparams", string.Empty, Microsoft.Win32.RegistryValueKind.String);
                    flexlmOpenSubKey.SetValue("License", licenseFile, Microsoft.Win32.RegistryValueKind.String);
                    flexlmOpenSubKey.SetValue("Lmgrd", lmgrdPath, Microsoft.Win32.RegistryValueKind.String);
                    flexlmOpenSubKey.SetValue("LMGRD_LOG_FILE", logFile, Microsoft.Win32.RegistryValueKind.String);
                    flexlmOpenSubKey.SetValue("Service", serviceName, Microsoft.Win32.RegistryValueKind.String);
                }
            }
            finally
            {
                iLog.Trace("<< CreateLicenseServiceRegistryEntries()");
            }
        }

        private void RemoveLicenseServiceRegistryEntries(string serviceName)
        {
            try
            {
                iLog.Trace(">> RemoveLicenseServiceRegistryEntries()");
                
                var flexlmRegistryPath = string.Format(CultureInfo.InvariantCulture, "Software\\FLEXlm License Manager\\{0}", serviceName);
                // Deletes the service's whole key together with its subkeys. The path is built
                // exactly as it is at creation.
                _registry.LocalMachine.DeleteSubKeyTree(flexlmRegistryPath);
            }
            finally
            {
                iLog.Trace("<< RemoveLicenseServiceRegistryEntries()");
            }
        }

        /// <summary>
        /// Starts the service only from Paused, Stopped, PausePending or StopPending, then waits up
        /// to five seconds for Running. Running, StartPending and ContinuePending fall through the
        /// switch untouched.
        /// </summary>
        private void StartService(string serviceName)
        {
            try
            {
                iLog.Trace(">> StartService()");
                iLog.DebugFormat("-- StartService() > serviceName:[{0}]", serviceName);

                using (var serviceController = _serviceController.Create(serviceName))
                {
                    switch (serviceController.Status)
                    {
                        case ServiceControllerStatus.Paused:
                        case ServiceControllerStatus.Stopped:
                        case ServiceControllerStatus.PausePending:
                        case ServiceControllerStatus.StopPending:
                            {
                                serviceController.Start();
                                serviceController.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromSeconds(5));
                            }
                            break;
                    }
                }
            }
            finally
            {
                iLog.Trace("<< StartService()");
            }
        }

        /// <summary>
        /// Stops the service from PausePending, Paused, Running, StartPending or ContinuePending,
        /// then waits up to five seconds for Stopped. Stopped and StopPending are left as they are.
        /// </summary>
        private void StopService(string serviceName)
        {
            try
            {
                iLog.Trace(">> StopService()");
                iLog.DebugFormat("-- StopService() > serviceName:[{0}]", serviceName);

                using (var serviceController = _serviceController.Create(serviceName))
                {
                    switch (serviceController.Status)
                    {
                        case ServiceControllerStatus.PausePending:
                        case ServiceControllerStatus.Paused:
                        case ServiceControllerStatus.Running:
                        case ServiceControllerStatus.StartPending:
                        case ServiceControllerStatus.ContinuePending:
                        {
                            serviceController.Stop();
                            serviceController.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(5));
                        }
                        break;
                    }
                }
            }
            finally
            {
                iLog.Trace("<< StopService()");
            }
        }

        /// <summary>
        /// Returns without doing anything when no service has this display name. Otherwise it stops
        /// the service, deletes it with sc.exe, then removes the registry key. Windows only marks a
        /// running service for deletion until it stops, so stopping comes first.
        /// </summary>
        private void RemoveService(string serviceName)
        {
            try
            {
                iLog.Trace(">> RemoveService()");
                iLog.DebugFormat("-- RemoveService() > serviceName:[{0}]", serviceName);

                if (!DoesLicenseServerExist(serviceName))
                    return;

                StopService(serviceName);
                DeleteService(serviceName);
                RemoveLicenseServiceRegistryEntries(serviceName);
            }
            finally
            {
                iLog.Trace("<< RemoveService()");
            }
        }

        /// <summary>
        /// Create-or-update flow. An existing service is stopped before its License and
        /// LMGRD_LOG_FILE values are rewritten. A new one is created through CreateLicenseServer,
        /// which checks the three strings again. Both paths end with StartService, so the service
        /// runs with the new settings.
        /// </summary>
        private void ConfigureServer(string serviceName, string licenseFile, string logFile, ushort? port)
        {
            try
            {
                iLog.Trace(">> ConfigureServer()");
                iLog.DebugFormat("-- ConfigureServer() > serviceName:[{0}], licenseFile:[{1}], logFile:[{2}], port:[{3}]", serviceName, licenseFile, logFile, port);

                var doesExist = DoesLicenseServerExist(serviceName);

                if (doesExist)
                    StopService(serviceName);

                if (!doesExist)
                    CreateLicenseServer(licenseFile, serviceName, logFile);
                else
                    ResetLicenseAndLogFileNames(serviceName, licenseFile, logFile);

                // Need to compare the current port with the new port
                ushort? currentPort;
                // The port is written only when it changed or no current port could be read.
                // Example: current 27000 and requested 27000 leaves it alone. Requested null
                // against 27000 writes null. Both null compare equal, so nothing is written.
                if (_licenseFolderProvider.TryGetLicenseServerPort(out currentPort))
                {
                    if (port != currentPort)
                        _licenseFolderProvider.SetLicenseServerPort(port);
                }
                else
                {
                    // Set the new port
                    _licenseFolderProvider.SetLicenseServerPort(port);
                }

                StartService(serviceName);
            }
            finally
            {
                iLog.Trace("<< ConfigureServer()");
            }
        }
    }
}
