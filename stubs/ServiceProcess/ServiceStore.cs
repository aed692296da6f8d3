// Stand-in for the Windows service control manager's database: one file per service, holding its
// settings and status, in the folder that PELRENOR_SERVICE_STORE names (by default
// Pelrenor/ServiceStore under the user's local data folder). Shared by the ServiceController
// stand-in and the sc.exe stand-in.
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.ServiceProcess
{
    internal class ServiceRecord
    {
        public string Name;
        public string DisplayName;
        public string BinaryPath;
        public string StartType;
        public string Dependencies;
        public string Account;
        public string Description;
        public string Status;
    }

    internal static class ServiceStore
    {
        public const string FolderVariable = "PELRENOR_SERVICE_STORE";

        public static string Folder
        {
            get
            {
                var folder = Environment.GetEnvironmentVariable(FolderVariable);
                if (string.IsNullOrEmpty(folder))
                    folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData),
                                          "Pelrenor", "ServiceStore");
                Directory.CreateDirectory(folder);
                return folder;
            }
        }

        public static List<ServiceRecord> All()
        {
            return Directory.GetFiles(Folder, "*.service").Select(Read).ToList();
        }

        /// <summary>
        /// Service names and display names are matched ignoring case, as Windows does.
        /// </summary>
        public static ServiceRecord Find(string name)
        {
            var services = All();
            return services.FirstOrDefault(s => string.Equals(s.Name, name, StringComparison.OrdinalIgnoreCase)) ??
                   services.FirstOrDefault(s => string.Equals(s.DisplayName, name, StringComparison.OrdinalIgnoreCase));
        }

        public static void Save(ServiceRecord service)
        {
            File.WriteAllLines(FileOf(service.Name), new[]
            {
                "Name=" + service.Name, "DisplayName=" + service.DisplayName, "BinaryPath=" + service.BinaryPath,
                "StartType=" + service.StartType, "Dependencies=" + service.Dependencies,
                "Account=" + service.Account, "Description=" + service.Description, "Status=" + service.Status
            });
        }

        public static void Delete(ServiceRecord service)
        {
            File.Delete(FileOf(service.Name));
        }

        static string FileOf(string name)
        {
            return Path.Combine(Folder, name.ToLowerInvariant() + ".service");
        }

        static ServiceRecord Read(string file)
        {
            var values = File.ReadAllLines(file).Select(l => l.Split(new[] { '=' }, 2))
                             .ToDictionary(p => p[0], p => p.Length > 1 ? p[1] : "");
            return new ServiceRecord
            {
                Name = values["Name"], DisplayName = values["DisplayName"], BinaryPath = values["BinaryPath"],
                StartType = values["StartType"], Dependencies = values["Dependencies"], Account = values["Account"],
                Description = values["Description"], Status = values["Status"]
            };
        }
    }
}
