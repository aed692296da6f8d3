using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Globalization;
using System.IO;
using System.Linq;
using Common.Logging;
using Pelrenor.ApplicationFramework.Interfaces;
using Pelrenor.ApplicationFramework.SystemWrapper;
using Pelrenor.Licensing.Administrator;
using Pelrenor.Licensing.Administrator.Interfaces;
using Pelrenor.Licensing.HostIdControl.Interfaces;

namespace Pelrenor.Licensing.Administrator.Providers {
    /// <summary>
    /// One shared instance serves every importer, so the wrapper properties set here are seen by
    /// all of them.
    /// </summary>
    [Export(typeof(ILicenseFolderProvider))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class LicenseFolderProvider : ILicenseFolderProvider {
        #region Private Data
        private static readonly ILog iLog = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Index of the first token that may hold the port: SERVER, host and hostid take positions
        /// 0 to 2.
        /// </summary>
        private const int PORT_POSITION = 3;
        private ILicensingAPI _licensingAPI;
        #endregion Private Data

        #region Public Properties
        public IFile File { get; set; }
        public IDirectory Directory { get; set; }
        public IPath Path { get; set; }
        public IRegistry Registry { get; set; }
        public IStreamReaderFactory StreamReaderFactory { get; set; }
        public IStreamWriterFactory StreamWriterFactory { get; set; }
        #endregion Public Properties

        #region Constructor
        [ImportingConstructor]
        public LicenseFolderProvider(ILicensingAPI licensingAPI) {
            iLog.TraceFormat("** {0}()", GetType().Name);

            if (licensingAPI == null) 
                throw new ArgumentNullException("licensingAPI");

            _licensingAPI = licensingAPI;

            // Default wrappers over the real file system, registry and streams; callers may
            // replace them after construction to redirect all I/O.
            File = new FileWrap();
            Directory = new DirectoryWrap();
            Path = new PathWrap();
            Registry = new RegistryWrap();
            StreamReaderFactory = new StreamReaderFactory();
            StreamWriterFactory = new StreamWriterFactory();
        }
        #endregion Constructor

        #region Public Methods
        public string GetLicenseFolder() {
            iLog.Trace(">> GetLicenseFolder()");
            string licenseFolder = _licensingAPI.GetDefaultFolder();
            iLog.Trace("<< GetLicenseFolder()");
            return licenseFolder;
        }

        public string GetLicenseLogFile() {
            iLog.Trace(">> GetLicenseLogFile()");
            string logFile = GetLicenseLogFileOrDefault();
            iLog.Trace("<< GetLicenseLogFile()");
            return logFile;
        }

        public void ImportLicenseFile(string filename) {
            iLog.Trace(">> ImportLicenseFile()");

            CopyFileToLicenseRepository(filename);

            iLog.Trace("<< ImportLicenseFile()");
        }

        /*
         * Concurrent license files have a "server line" that may contain a port.  For example:
         * SERVER license_host 000bcdfe1234 2345
         * 
         * The last "2345" is the port for the concurrent license server.  The second token "license_host" is the hostname of license server.
         * The port is optional.
         */
        public IEnumerable<string> GetConcurrentLicenseFiles() {
            iLog.Trace(">> GetConcurrentLicenseFiles()");
            // The filter runs lazily, so each enumeration reopens every .lic file to look for a
            // server line.
            IEnumerable<string> concurrentLicenseFiles = GetLicenseFiles(f => IsConcurrentFile(f));
            iLog.Trace("<< GetConcurrentLicenseFiles()");
            return concurrentLicenseFiles;
        }

        /*
         * Node-locked license files do not have a "server line".
         */
        public IEnumerable<string> GetNodelockLicenseFiles() {
            iLog.Trace(">> GetNodelockLicenseFiles()");
            // A file that cannot be read counts as node-locked here, because IsConcurrentFile
            // returns false on any read error.
            IEnumerable<string> nodelockLicenseFiles = GetLicenseFiles(f => !IsConcurrentFile(f));
            iLog.Trace("<< GetNodelockLicenseFiles()");
            return nodelockLicenseFiles;
        }

        /*
         * Returns the concurrent license server port according to the concurrent license files.
         * 
         * Returns true if all of the concurrent license files were correctly configured and have the same port. 
         * Does not take nodelock license files into account.
         */
        public bool TryGetLicenseServerPort(out ushort? port) {
            iLog.Trace(">> TryGetLicenseServerPort()");
            port = null;
            bool foundPort = TryGetPort(out port);
            iLog.Trace("<< TryGetLicenseServerPort()");
            return foundPort;
        }

        /*
         * Sets the concurrent license server port.
         * 
         * This will update all of the concurrent license file (but not touch node locked license files).
         * 
         * Note: This is not the port that the desktop client will use, but should be configured
         * to the port the application server will use.
         * 
         * For example: 
         *     If one license manager runs on the application server and desktop clients license from it,
         *     configure the concurrent license server port here.  This port should be open on the application server
         *     and blocked on the desktop clients.  This will allow the desktop apps to license from the app server 
         *     and not from themselves.
         */
        public void SetLicenseServerPort(ushort? port) {
            iLog.Trace(">> SetLicenseServerPort()");
            iLog.DebugFormat("-- SetLicenseServerPort() > port:[{0}]", port.HasValue ? port.Value.ToString() : "null");

            SetLicenseServerPortInternal(port);

            iLog.Trace("<< SetLicenseServerPort()");
        }

        private void SetLicenseServerPortInternal(ushort? port) {
            iLog.Trace(">> SetLicenseServerPortInternal()");

            // Every concurrent file is rewritten one after another; if one rewrite throws, the
            // files before it keep the new port and the files after it keep the old one.
            foreach (string f in GetConcurrentLicenseFiles()) {
                SetPortInFile(f, port);
            }

            iLog.Trace("<< SetLicenseServerPortInternal()");
        }

        public bool IsConcurrentFile(string filename) {
            iLog.Trace("<< IsConcurrentFile()");
            iLog.DebugFormat("-- IsConcurrentFile() > filename:[{0}]", filename);
            string serverLine = string.Empty;
            // A file counts as concurrent only when a SERVER line appears before its first VENDOR
            // line.
            bool isaConcurrentFile = TryGetServerLineFromFile(filename, out serverLine);
            iLog.Trace("<< IsConcurrentFile()");
            return isaConcurrentFile;
        }

        private IEnumerable<string> GetLicenseFiles(Predicate<string> filter) {
            iLog.Trace(">> GetLicenseFiles()");

            if (filter == null)
                throw new ArgumentException("filter");

            IEnumerable<string> licenseFiles = null;
            string licenseFolder = GetLicenseFolder();

            // A missing or empty folder yields an empty sequence rather than an exception, so
            // callers iterating the result see no files.
            if (string.IsNullOrEmpty(licenseFolder) || !Directory.Exists(licenseFolder)) {
                licenseFiles = new List<string>().AsEnumerable<string>();
            }
            else {
                // Deferred: the folder is listed and filtered only when the result is enumerated,
                // not when this method returns.
                licenseFiles = Directory.EnumerateFiles(licenseFolder, "*.lic")
                                        .Where(f => filter(f));
            }

            iLog.Trace("<< GetLicenseFiles()");
            return licenseFiles;
        }

        private bool TryGetLicenseServiceRegistryValue(string valueName, out string regValue) {
            iLog.Trace(">> TryGetLicenseServiceRegistryValue()");
            regValue = string.Empty;
            string serviceName = ModuleResources.ServiceName;
            // The key sits under HKLM, so the value is machine-wide and keyed by the configured
            // service name.
            string regPath = string.Format(CultureInfo.InvariantCulture, @"Software\FLEXlm License Manager\{0}", serviceName);

            // Both early returns leave regValue empty and skip the exit trace.
            using (IRegistryKey regKey = Registry.LocalMachine.OpenSubKey(regPath)) {
                if (regKey == null)
                    return false;

                object regObj = regKey.GetValue(valueName);

                if (regObj == null)
                    return false;

                regValue = regObj.ToString();
            }

            iLog.Trace("<< TryGetLicenseServiceRegistryValue()");
            return true;
        }

        /// <summary>
        /// Succeeds only when every concurrent file has a server line and all the parsed ports are
        /// equal; a null port (none on the line) counts as a value, so files that all lack one
        /// yield true with null.
        /// </summary>
        private bool TryGetPort(out ushort? port) {
            iLog.Trace(">> TryGetPort()");

            bool foundPort = false;
            port = null;
            ushort? portFound = null;
            ushort? portToReturn = null;
            bool firstTime = true;

            // With no concurrent files the loop never runs, foundPort stays false and the result
            // is false with a null port.
            foreach (string f in GetConcurrentLicenseFiles()) {
                foundPort = TryGetPortFromFile(f, out portFound);

                if (!foundPort)
                    break;

                if (firstTime) {
                    portToReturn = portFound;
                    firstTime = false;
                    continue;
                }

                // Nullable comparison: 2345 against null differs, so a file without a port among
                // files with one fails the match.
                if (portFound != portToReturn) {
                    foundPort = false;
                    break;
                }
            }

            if (foundPort) {
                port = portToReturn;
            }

            iLog.Trace("<< TryGetPort()");
            return foundPort;
        }

        private bool TryGetPortFromFile(string filename, out ushort? port) {
            iLog.Trace(">> TryGetPortFromFile()");
            port = null;
            string serverLine = string.Empty;
            bool foundPort = false;

            // Assignment inside the condition: the result is true for any server line, even one
            // that holds no port, in which case port stays null.
            if (foundPort = TryGetServerLineFromFile(filename, out serverLine)) {
                port = GetPortFromServerLine(serverLine);
            }

            iLog.Trace("<< TryGetPortFromFile()");
            return foundPort;
        }

        private bool TryGetServerLineFromFile(string filename, out string serverLine) {
            iLog.Trace(">> TryGetServerLineFromFile()");
            iLog.DebugFormat("-- TryGetServerLineFromFile() > filename:[{0}]", filename);

            serverLine = string.Empty;
            bool foundServerLine = false;

            // Any read or open failure is logged and reported as no server line rather than
            // thrown.
            try {
                using (IStreamReader sr = StreamReaderFactory.CreateStreamReader(filename)) {
                    // The server line (if present) has to appear before any VENDOR line.
                    // Lines from the first VENDOR line on are ignored.

                    serverLine = sr.ReadLines()
                                   .TakeWhile(l => !IsVendorLine(l))
                                   .FirstOrDefault(l => IsServerLine(l));

                    iLog.DebugFormat("-- TryGetServerLineFromFile() > SERVER line {0}found: [{1}]", string.IsNullOrEmpty(serverLine) ? "NOT " : "", serverLine);

                    if (!string.IsNullOrEmpty(serverLine))
                        foundServerLine = true;
                }
            }
            catch (Exception exc) {
                // The exception goes in as a format argument, but the format string has no
                // placeholder for it.
                iLog.ErrorFormat("-- TryGetServerLineFromFile()", exc);
            }

            iLog.Trace("<< TryGetServerLineFromFile()");
            return foundServerLine;
        }

        private void SetPortInFile(string licenseFile, ushort? port) {
            iLog.Trace(">> SetPortInFile()");

            if (string.IsNullOrWhiteSpace(licenseFile)) { throw new ArgumentNullException("licenseFile"); }
            if (!File.Exists(licenseFile)) { throw new FileNotFoundException("license file does not exist"); }
            
            iLog.DebugFormat("-- SetPortInFile() > licenseFile:[{0}]", licenseFile);

            ushort? curPort = null;

            // The file is rewritten only when its port differs or it has no readable server line;
            // an unchanged port leaves it untouched.
            if (!TryGetPortFromFile(licenseFile, out curPort) || curPort != port) {
                ReconfigurePortOnServerLine(licenseFile, port);
            }

            iLog.Trace("<< SetPortInFile()");
        }

        private void ReconfigurePortOnServerLine(string filename, ushort? port) {
            iLog.Trace(">> ReconfigurePortOnServerLine()");
            iLog.DebugFormat("-- ReconfigurePortOnServerLine() > filename:[{0}]", filename);
            

            // We will not update the original file directly.  We create a temp file, and if all is well with the update,
            // we will then copy the temp file over the orignal file.  This will insure that in case there is a failure
            // during the update, we won't leave a partial and unusable file on disk.
            string tempFile = Path.GetTempFileName();

            // The temp file is closed before it is copied, because the using blocks end first.
            try {
                using (IStreamReader sr = StreamReaderFactory.CreateStreamReader(filename)) {
                    using (IStreamWriter sw = StreamWriterFactory.CreateStreamWriter(tempFile)) {
                        // Copy lines from source file to dest file, making sure to reconfigure the SERVER line as needed.

                        // The only change we will make to the license file is the port on the SERVER line - everything else will be copied over.
                        
                        // Existing license files can have multiple SERVER lines.  Only the first SERVER line is reconfigured.

                        string line = null;
                        // Guards against rewriting any SERVER line after the first one.
                        bool serverLineChanged = false;

                        while ((line = sr.ReadLine()) != null) {
                            iLog.Debug(line);

                            if (!serverLineChanged) {
                                if (IsServerLine(line)) {
                                    serverLineChanged = true;
                                    iLog.DebugFormat("-- ReconfigurePortOnServerLine() > SERVER line found: [{0}]", line);
                                    string newServerLine = ReplacePortInServerLine(line, port);
                                    line = newServerLine;
                                }
                            }

                            sw.WriteLine(line);
                        }
                    }
                }

                // File.Copy with overwrite fails on a read-only target, so the flag is cleared
                // first. It is not restored afterwards.
                FileAttributes fileAttrs = File.GetAttributes(filename);
                bool fileIsReadOnly = fileAttrs.HasFlag(FileAttributes.ReadOnly);
                FileAttributes newFileAttributes = fileAttrs & ~FileAttributes.ReadOnly;

                if (fileIsReadOnly) {
                    iLog.DebugFormat("-- ReconfigurePortOnServerLine() > Clearing ReadOnly flag on filename:[{0}]", filename);
                    File.SetAttributes(filename, newFileAttributes);
                }

                iLog.DebugFormat("-- ReconfigurePortOnServerLine() > copying tempFile:[{0}] to filename:[{1}]", tempFile, filename);
                // Copying rather than moving keeps the target's own identity and attributes, apart
                // from ReadOnly, which has been cleared.
                File.Copy(tempFile, filename, true);
            }
            catch (Exception exc) {
                iLog.ErrorFormat("-- ReconfigurePortOnServerLine()", exc);
                throw;
            }
            finally {
                // Runs on both success and failure, so the temp file never outlives the call.
                if (File.Exists(tempFile)) {
                    File.Delete(tempFile);
                }
            }

            iLog.Trace("<< ReconfigurePortOnServerLine()");
        }

        private bool IsServerLine(string line) {
            return IsKeyLine(line, "SERVER");
        }

        private bool IsVendorLine(string line) {
            return IsKeyLine(line, "VENDOR");
        }

        private bool IsKeyLine(string line, string keyword) {
            if (string.IsNullOrWhiteSpace(line))
                return false;

            // Split() with no arguments splits on any whitespace. A leading space produces an
            // empty first token, so an indented keyword line is not matched.
            string[] tokens = line.Split();

            if (tokens.Count() > 0) {
                // The match is case-insensitive, so "server" and "Server" count too.
                if (string.CompareOrdinal(tokens[0].ToLowerInvariant(), keyword.ToLowerInvariant()) == 0)
                    return true;
            }

            return false;
        }

        private void GetPortPositionAndPortFromServerLine(string serverLine, out int? portPosition, out ushort? port) {
            iLog.Trace(">> GetPortPositionAndPortFromServerLine()");
            iLog.DebugFormat("-- GetPortPositionAndPortFromServerLine() > serverLine:[{0}]", serverLine);
            portPosition = null;
            port = null;
            ushort portValue;

            // Split() with no arguments keeps empty tokens between repeated spaces, so those
            // empties shift token positions.
            string[] tokens = serverLine.Split();

            if (tokens.Count() > PORT_POSITION) {
                // The port is the first token from index 3 on that parses as 0–65535. For "SERVER
                // h 000bcdfe1234 2345" that is 2345 at index 3; 70000 is skipped.
                for (int pos = PORT_POSITION; pos < tokens.Count(); pos++) {
                    if (ushort.TryParse(tokens[pos], NumberStyles.Integer, CultureInfo.InvariantCulture, out portValue)) {
                        port = portValue;
                        portPosition = pos;
                        break;
                    }
                }
            }

            iLog.Trace("<< GetPortPositionAndPortFromServerLine()");
        }

        /*
         * FlexNet server lines have the following format:
         *                SERVER this_host hostid [port]
         * 
         * The first token is the keyword 'SERVER'.
         * The second token is the hostname of the license server.
         * The third token is the hostid of the machine hosting the license server.
         * The fourth token is an optional token. It is the port on the license server that will be contacted by 
         * the client for concurrent licenses.  
         * The port is the first numeric token from the fourth token on.
         */
        private int? GetPortPositionInServerLine(string serverLine) {
            iLog.Trace(">> GetPortPositionInServerLine()");
            iLog.DebugFormat("-- GetPortPositionInServerLine() > serverLine:[{0}]", serverLine);
            int? portPosition = null;
            ushort? port = null;

            GetPortPositionAndPortFromServerLine(serverLine, out portPosition, out port);

            iLog.Trace("<< GetPortPositionInServerLine()");
            return portPosition;
        }

        private ushort? GetPortFromServerLine(string serverLine) {
            iLog.Trace(">> GetPortFromServerLine()");
            iLog.DebugFormat("-- GetPortFromServerLine() > serverLine:[{0}]", serverLine);
            int? portPosition = null;
            ushort? port = null;

            GetPortPositionAndPortFromServerLine(serverLine, out portPosition, out port);

            iLog.Trace("<< GetPortFromServerLine()");
            return port;
        }

        private string ReplacePortInServerLine(string line, ushort? newPort) {
            iLog.Trace(">> ReplacePortInServerLine()");
            iLog.DebugFormat("-- ReplacePortInServerLine() > line:[{0}]", line);

            int? portPos = GetPortPositionInServerLine(line);
            string[] tokens = line.Split();
            // Drops the old port token when one exists. When portPos is null the second test keeps
            // every token, because GetValueOrDefault would otherwise drop index 0.
            var serverLineParts = tokens.Where((_, pos) => pos != portPos.GetValueOrDefault() || portPos == null)
                                        .Select(p => p)
                                        .ToList();

            if (newPort.HasValue) {
                // The new port always goes in at index 3, even when the old port stood further
                // right. This throws if the line has fewer than three tokens.
                serverLineParts.Insert(PORT_POSITION, newPort.ToString());
            }

            // Rejoined with single spaces, so the rewritten server line loses its original spacing
            // and tabs.
            string newServerLine = string.Join(" ", serverLineParts.Select(p => p.ToString()));

            iLog.Trace("<< ReplacePortInServerLine()");
            return newServerLine;
        }
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// Throws if the source file is missing. The GUID suffix keeps two imports of the same name
        /// from overwriting each other.
        /// </summary>
        private void CopyFileToLicenseRepository(string source) {
            // a GUID is added to ensure license filename doesn't collide with an existing filename.
            string repoFolder = GetLicenseFolder();

            if (!Directory.Exists(repoFolder))
                Directory.CreateDirectory(repoFolder);

            string sourceFilename = Path.GetFileNameWithoutExtension(source);
            // Doubled braces are literal braces, so this gives for example "site-{3f2a...}.lic".
            string filename = string.Format("{0}-{{{1}}}.lic", sourceFilename, Guid.NewGuid().ToString());
            string dest = Path.Combine(repoFolder, filename);

            File.Copy(source, dest); 
        }

        public string GetLicenseLogFileOrDefault() {
            iLog.Trace(">> GetLicenseLogFileOrDefault()");
            string logFile = string.Empty;

            if (TryGetLicenseServiceRegistryValue("LMGRD_LOG_FILE", out logFile)) {
                // Side effect: the log directory, or the license folder if the registry value is
                // absent, is created when it does not yet exist.
                string logDir = Path.GetDirectoryName(logFile);

                if (!Directory.Exists(logDir))
                    Directory.CreateDirectory(logDir);
            }
            else {
                string defaultLogDir = GetLicenseFolder();

                if (!Directory.Exists(defaultLogDir)) {
                    Directory.CreateDirectory(defaultLogDir);
                }

                logFile = Path.Combine(defaultLogDir, ModuleResources.DefaultLogFilename);
            }

            iLog.Trace("<< GetLicenseLogFileOrDefault()");
            return logFile;
        }
        #endregion Private Methods
    }
}
