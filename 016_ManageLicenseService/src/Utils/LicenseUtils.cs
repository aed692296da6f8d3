/*
 * Helpers that manage a Windows service whose name and executable path are kept as values under
 * one registry key. Most service methods read the "Service" value and fall back to
 * LicenseServiceName when it is empty; they then act through ServiceController or by running
 * sc.exe hidden and waiting for it. Writing a new "Lmgrd" path and calling stop, delete, create
 * and start in that order rebuilds the service on that executable. Version helpers derive a label
 * from the Lmgrd path and rank it against the current and previous versions.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using System.Windows.Forms;
using Microsoft.Win32;

namespace ManageLicenseService.Utils
{
    class LicenseUtils
    {
        #region Public methods
        /// <summary>
        /// Looks first beside the running executable, then in two fixed install folders for the
        /// current version (x86 first), and returns "" if none exists. For example,
        /// C:\Tools\ManageLicenseService.exe becomes c:\tools\lmgrd.exe.
        /// </summary>
        public static string GetPathToCurrentLmgrd()
        {
            #region Declarations
            string licFolderPath = "";
            #endregion Declarations

            licFolderPath = Application.ExecutablePath;
            // Lowercasing lets the file-name replacement match whatever case the executable has,
            // so a path found this way is returned in lowercase.
            licFolderPath = licFolderPath.ToLower();
            licFolderPath = licFolderPath.Replace("managelicenseservice.exe", "lmgrd.exe");

            if (!File.Exists(licFolderPath))
            {
                licFolderPath = "C:\\Program Files (x86)\\Pelrenor\\Licensing\\" +
                                Constants.CurrentLicenseVersion + "\\Program\\lmgrd.exe";
                if (!File.Exists(licFolderPath))
                {
                    licFolderPath = "C:\\Program Files\\Pelrenor\\Licensing\\" +
                                    Constants.CurrentLicenseVersion + "\\Program\\lmgrd.exe";
                    if (!File.Exists(licFolderPath))
                    {
                        // An empty string signals that nothing was found; callers test Length > 0
                        // before using the result.
                        licFolderPath = "";
                    }
                }
            }

            return licFolderPath;
        }

        /// <summary>
        /// Returns true when both the "Service" and "Lmgrd" values are non-empty, whether or not sc
        /// ran. The result does not reflect sc's exit code or whether a service was actually
        /// created.
        /// </summary>
        public static Boolean CreateServiceBasedOnRegistry()
        {
            #region Declarations
            bool bRetVal = false;

            string parseString = "";
            string serviceName = "";
            string sValue = "";
            #endregion Declarations

            #region get the service name from the registry
            parseString = GetLicServiceValueFromRegistry("Service");
            #endregion get the service name from the registry

            #region if there is something in the service key of the registry, then parse it and create the service
            if ((parseString != null) && (parseString.Length > 0))
            {
                #region get the path to the lmgrd executable
                sValue = GetLicServiceValueFromRegistry("Lmgrd");
                #endregion get the path to the lmgrd executable

                #region create the lmgrd service
                if ((sValue != null) && (sValue.Length > 0))
                {
                    #region get the service name
                    serviceName = parseString;
                    #endregion get the service name

                    #region create the service if it isn't already created
                    // Creation is skipped for an existing service, so callers must delete an old
                    // service first for a new binPath to apply.
                    if (!DoesServiceExist())
                    {
                        // sc.exe expects a space after each "name=" option. StripQuotes keeps
                        // embedded quotes from breaking the quoted name and path. A typical
                        // command is: create "Name" DisplayName= "Name" binPath=
                        // "C:\...\lmgrd.exe" start= delayed-auto depend= "+NetworkProvider" obj=
                        // LocalSystem.
                        ProcessStartInfo processStartInfo = new ProcessStartInfo("sc.exe")
                        {
                            WindowStyle = ProcessWindowStyle.Hidden,

                            Arguments = "create \"" + StripQuotes(serviceName) + "\"" + " DisplayName= \"" +
                                         StripQuotes(serviceName) + "\"" + " binPath= "
                        };

                        processStartInfo.Arguments = processStartInfo.Arguments + "\"" + StripQuotes(sValue) + "\"";

                        // Delayed automatic start is available from Windows major version 6
                        // onward; older systems get plain automatic start. In sc's depend= option,
                        // the + prefix names a load order group rather than a service.
                        if (Environment.OSVersion.Version.Major < 6)
                        {
                            processStartInfo.Arguments = processStartInfo.Arguments + " start= auto" +
                                                      " depend= \"+NetworkProvider\"" + " obj= LocalSystem";
                        }
                        else
                        {
                            processStartInfo.Arguments = processStartInfo.Arguments + " start= delayed-auto" +
                                                      " depend= \"+NetworkProvider\"" + " obj= LocalSystem";
                        }

                        // Waiting for sc to finish lets a following StartService see the newly
                        // created service.
                        using (Process process = Process.Start(processStartInfo))
                        {
                            process.WaitForExit();
                        }
                    }
                    #endregion create the service if it isn't already created

                    bRetVal = true;
                }
                #endregion create the lmgrd service
            }
            #endregion if there is something in the service key of the registry, then parse it and create the service

            return bRetVal;
        }

        /// <summary>
        /// Registry.GetValue returns null when the key is missing and the "0" default when the key
        /// exists but the named value does not. Callers only test for null or empty.
        /// </summary>
        public static string GetLicServiceValueFromRegistry(string ValToRead)
        {
            string sValue = "";

            sValue = (string)Microsoft.Win32.Registry.GetValue(Constants.LicServiceRegLocation, ValToRead, "0");

            return sValue;
        }

        /// <summary>
        /// Registry.SetValue creates the key if needed and stores the string. The result is always
        /// true; failures surface as exceptions instead.
        /// </summary>
        public static Boolean SetLicServiceValueInRegistry(string ValToWrite, string value)
        {
            bool bRetVal = true;

            Microsoft.Win32.Registry.SetValue(Constants.LicServiceRegLocation, ValToWrite, value);

            return bRetVal;
        }

		/// <summary>
		/// Ranks a version label by exact string match: "11.11.1" gives 0 and "11.10.2" gives -1.
		/// Any other label, such as "laterVersion" or "11.12.0", gives 1.
		/// </summary>
		public static int VersionCompare(string compareVersion)
        {
            int retVal = 1;

            if (compareVersion == Constants.CurrentLicenseVersion)
            {
                retVal = 0;
            }
            else
            {
                foreach (string prevVersion in Constants.PreviousVersions)
                {
                    if (compareVersion == prevVersion)
                    {
                        retVal = -1;
                    }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Returns "" when no Lmgrd path is recorded. Otherwise it returns the current version if
        /// it appears anywhere in the path, else a listed previous version found in the path, else
        /// "laterVersion".
        /// </summary>
        public static string GetVersionConfiguredOnSystem()
        {
            string lmGetPath = "";
            string foundAVersion = "";

            lmGetPath = GetLicServiceValueFromRegistry("Lmgrd");
            if ((lmGetPath != null) && (lmGetPath.Length > 0))
            {
                // A substring test anywhere in the path, such as the ...\11.10.1\Program\lmgrd.exe
                // folder, identifies the version. The current version is checked first, so it wins
                // when present.
                int found = lmGetPath.IndexOf(Constants.CurrentLicenseVersion);
                if (found == -1)
                {
                    // The loop does not stop at a match, so if several previous versions appear in
                    // the path, the one listed last in PreviousVersions is kept.
                    foreach (string prevVersion in Constants.PreviousVersions)
                    {
                        found = lmGetPath.IndexOf(prevVersion);
                        if (found >= 0)
                        {
                            foundAVersion = prevVersion;
                        }
                    }
                }
                else
                {
                    foundAVersion = Constants.CurrentLicenseVersion;
                }

                if (foundAVersion == "")
                {
                    // A recorded path naming no known version, including the "0" default for a
                    // missing value, yields "laterVersion", which VersionCompare ranks as 1.
                    foundAVersion = "laterVersion";
                }
            }

            return foundAVersion;
        }

        /// <summary>
        /// Starts the service only from Stopped, StopPending, Paused or PausePending, then waits up
        /// to 5 seconds for Running. It returns false if the service was already running or pending
        /// start. It also returns false if reading the status, starting or the wait throws, for
        /// example when no such service exists or the timeout expires.
        /// </summary>
        public static Boolean StartService()
        {
            #region Declarations
            Boolean retVal = false;
            String sValue = "";
            #endregion Declarations

            #region get the value of the service name we want
            sValue = GetLicServiceValueFromRegistry("Service");
            if ((sValue == null) || (sValue.Length <= 0))
            {
                sValue = Constants.LicenseServiceName;
            }
            #endregion get the value of the service name we want

            try
            {
                using (ServiceController serviceController = new ServiceController(sValue))
                {
                    switch (serviceController.Status)
                    {
                        #region case ServiceControllerStatus.Stopped:
                        case ServiceControllerStatus.Stopped:
                        case ServiceControllerStatus.StopPending:
                        case ServiceControllerStatus.Paused:
                        case ServiceControllerStatus.PausePending:
                            {
                                serviceController.Start();
                                serviceController.WaitForStatus(ServiceControllerStatus.Running,
                                                                TimeSpan.FromSeconds(5));
                                retVal = true;
                                break;
                            }
                        #endregion case ServiceControllerStatus.Stopped:
                    }
                }
            }
            catch (Exception e)
            {
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Returns true only when a service with exactly this name was found in a running,
        /// starting, paused or continuing state and reached Stopped within 60 seconds. It returns
        /// false when no such service is found, the service is already stopped, or an exception
        /// occurs. ForceToSpecifiedVersion deletes the service only on true.
        /// </summary>
        public static Boolean StopService()
        {
            #region Declarations
            Boolean retVal = false;
            String sValue = "";
            #endregion Declarations

            #region get the value of the service name we want
            sValue = GetLicServiceValueFromRegistry("Service");
            if ((sValue == null) || (sValue.Length <= 0))
            {
                sValue = Constants.LicenseServiceName;
            }
            #endregion get the value of the service name we want

            try
            {
                foreach (ServiceController serviceController in ServiceController.GetServices())
                {
                    // The name comparison is ordinal and case-sensitive, so a service registered
                    // under different casing is not matched.
                    if (serviceController.ServiceName == sValue)
                    {
                        switch (serviceController.Status)
                        {
                            #region case ServiceControllerStatus.Running:
                            case ServiceControllerStatus.Running:
                            case ServiceControllerStatus.StartPending:
                            case ServiceControllerStatus.Paused:
                            case ServiceControllerStatus.PausePending:
                            case ServiceControllerStatus.ContinuePending:
                                {
                                    serviceController.Stop();
                                    serviceController.WaitForStatus(ServiceControllerStatus.Stopped,
                                                                    new TimeSpan(0, 0, 60));
                                    retVal = true;
                                    break;
                                }
                                #endregion case ServiceControllerStatus.Running:
                        }
                    }
                }
            }
            catch (Exception e)
            {
                retVal = false;
            }

            return retVal;
        }

        /// <summary>
        /// Runs sc delete for each service whose name matches exactly and waits for sc to exit.
        /// Nothing happens if no service matches. Exceptions from enumeration or from starting sc
        /// are not caught here.
        /// </summary>
        public static void DeleteService()
        {
            #region Declarations
            String sValue = "";
            ProcessStartInfo processStartInfo;
            Process process;
            #endregion Declarations

            #region get the value of the service name we want
            sValue = GetLicServiceValueFromRegistry("Service");
            if ((sValue == null) || (sValue.Length <= 0))
            {
                sValue = Constants.LicenseServiceName;
            }
            #endregion get the value of the service name we want

            foreach (ServiceController serviceController in ServiceController.GetServices())
            {
                if (serviceController.ServiceName == sValue)
                {
                    processStartInfo = new ProcessStartInfo("sc.exe");
                    processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    processStartInfo.Arguments = "delete \"";
                    processStartInfo.Arguments = processStartInfo.Arguments + StripQuotes(sValue) + "\"";
                    process = Process.Start(processStartInfo);
                    process.WaitForExit();
                }
            }
        }

        /// <summary>
        /// Sets the description text through sc description, quoting the name and text. It does
        /// nothing when no service of that name exists.
        /// </summary>
        public static void AddDescriptionToService()
        {
            #region Declarations
            String sValue = "";
            ProcessStartInfo processStartInfo;
            Process process;
            #endregion Declarations

            #region get the value of the service name we want
            sValue = GetLicServiceValueFromRegistry("Service");
            if ((sValue == null) || (sValue.Length <= 0))
            {
                sValue = Constants.LicenseServiceName;
            }
            #endregion get the value of the service name we want

            foreach (ServiceController serviceController in ServiceController.GetServices())
            {
                if (serviceController.ServiceName == sValue)
                {
                    processStartInfo = new ProcessStartInfo("sc.exe");
                    processStartInfo.WindowStyle = ProcessWindowStyle.Hidden;
                    processStartInfo.Arguments = "description \"";
                    processStartInfo.Arguments = processStartInfo.Arguments + StripQuotes(sValue) + "\"";
                    processStartInfo.Arguments = processStartInfo.Arguments + " \"" +
                                                 Constants.LicenseServiceDescription + "\"";
                    process = Process.Start(processStartInfo);
                    process.WaitForExit();
                }
            }
        }

        /// <summary>
        /// Checks the full service list for an exact, case-sensitive name match. Create and Main
        /// use it to decide whether creating or starting is needed.
        /// </summary>
        public static Boolean DoesServiceExist()
        {
            #region Declarations
            Boolean retVal = false;
            String sValue = "";
            #endregion Declarations

            #region get the value of the service name we want
            sValue = GetLicServiceValueFromRegistry("Service");
            if ((sValue == null) || (sValue.Length <= 0))
            {
                sValue = Constants.LicenseServiceName;
            }
            #endregion get the value of the service name we want

            foreach (ServiceController serviceController in ServiceController.GetServices())
            {
                if (serviceController.ServiceName == sValue)
                {
                    retVal = true;
                }
            }

            return retVal;
        }

        /// <summary>
        /// Start, pause and continue transitions count as running here, as do paused services. Main
        /// uses this result to skip all work outside installer runs.
        /// </summary>
        public static Boolean IsServiceRunning()
        {
            #region Declarations
            Boolean retVal = false;
            String sValue = "";
            #endregion Declarations

            #region get the value of the service name we want
            sValue = GetLicServiceValueFromRegistry("Service");
            if ((sValue == null) || (sValue.Length <= 0))
            {
                sValue = Constants.LicenseServiceName;
            }
            #endregion get the value of the service name we want

            foreach (ServiceController serviceController in ServiceController.GetServices())
            {
                if (serviceController.ServiceName == sValue)
                {
                    switch (serviceController.Status)
                    {
                        #region case ServiceControllerStatus.Running:
                        case ServiceControllerStatus.Running:
                        case ServiceControllerStatus.StartPending:
                        case ServiceControllerStatus.Paused:
                        case ServiceControllerStatus.PausePending:
                        case ServiceControllerStatus.ContinuePending:
                            {
                                retVal = true;
                                break;
                            }
                            #endregion case ServiceControllerStatus.Running:
                    }
                }
            }

            return retVal;
        }

        public static void SetInstallShieldValue(string regVal)
        {
            string serviceKey = "";

            // The path omits the hive because it is opened relative to Registry.LocalMachine;
            // CreateSubKey opens the key or creates it if absent.
            serviceKey = "SOFTWARE\\Pelrenor\\Licensing\\" + Constants.CurrentLicenseVersion + "\\LicenseServiceConfig";
            RegistryKey rk = Registry.LocalMachine.CreateSubKey(serviceKey);
            rk.SetValue("Status", regVal);
            rk.Close();
        }

        /// <summary>
        /// Reads the flag written by SetInstallShieldValue from the same versioned key.
        /// Registry.GetValue needs the full path including the hive name. The method returns "0"
        /// when the key or the value is missing.
        /// </summary>
        public static string GetInstallShieldValue()
        {
            string sValue = "";
            string regKey = "";

            regKey = "HKEY_LOCAL_MACHINE\\SOFTWARE\\Pelrenor\\Licensing\\" + Constants.CurrentLicenseVersion + "\\LicenseServiceConfig";

            sValue = (string)Microsoft.Win32.Registry.GetValue(regKey, "Status", "0");
            if (sValue == null) sValue = "0";

            return sValue;
        }

        /// <summary>
        /// Points Lmgrd at the given version's executable and rebuilds the service on it. For
        /// "11.10.2", the path is the fixed Program Files (x86) licensing folder with an 11.10.2
        /// version folder, ending in \Program\lmgrd.exe. The file's existence is not checked.
        /// </summary>
        public static void ForceToSpecifiedVersion(string version)
        {
            string lmGetPath = "";

            lmGetPath = "C:\\Program Files (x86)\\Pelrenor\\Licensing\\" +
                         version + "\\Program\\lmgrd.exe";
            SetLicServiceValueInRegistry("Lmgrd", lmGetPath);

            // The delete runs only when StopService reports that it stopped a running service.
            // Create and start follow in either case.
            if (LicenseUtils.StopService())
            {
                LicenseUtils.DeleteService();
            }
            LicenseUtils.CreateServiceBasedOnRegistry();
            LicenseUtils.StartService();
        }
        #endregion Public methods

        #region Private methods
        /// <summary>
        /// Removes every double quote so values can be wrapped in quotes on an sc command line.
        /// Null is returned unchanged.
        /// </summary>
        private static string StripQuotes(string value)
        {
            if (value == null) return value;

            return value.Replace("\"", "");
        }
        #endregion Private methods
    }
}
