// Stand-in for sc.exe off Windows: create, delete and description over the service control
// manager stand-in's store (see ../ServiceProcess/ServiceStore.cs), printing what sc.exe prints.
using System;
using System.Collections.Generic;
using System.ServiceProcess;

namespace ServiceControlStandIn
{
    /// <summary>
    /// Implements only sc.exe's create, delete and description commands, unlike sc.exe, which also
    /// takes a leading \\server name and many more commands; anything else, or fewer than two
    /// arguments, prints the usage text and exits with 87. Each failure prints sc.exe's FAILED form
    /// and exits with that error code, and each success exits with 0.
    /// </summary>
    static class Program
    {
        static int Main(string[] args)
        {
            var command = args.Length > 1 ? args[0].ToLowerInvariant() : "";
            var service = args.Length > 1 ? ServiceStore.Find(args[1]) : null;
            switch (command)
            {
                case "create":
                    var options = Options(args);
                    if (!options.ContainsKey("binpath"))
                        return Fail("CreateService", 87, "The parameter is incorrect.");
                    if (service != null)
                        return Fail("CreateService", 1073, "The specified service already exists.");
                    ServiceStore.Save(new ServiceRecord
                    {
                        Name = args[1],
                        DisplayName = Option(options, "displayname", args[1]),
                        BinaryPath = options["binpath"],
                        StartType = Option(options, "start", "demand"),
                        Dependencies = Option(options, "depend", ""),
                        Account = Option(options, "obj", "LocalSystem"),
                        Description = "",
                        Status = "Stopped"
                    });
                    return Succeed("CreateService");
                case "delete":
                    if (service == null)
                        return Fail("OpenService", 1060, "The specified service does not exist as an installed service.");
                    ServiceStore.Delete(service);
                    return Succeed("DeleteService");
                case "description":
                    if (service == null)
                        return Fail("OpenService", 1060, "The specified service does not exist as an installed service.");
                    service.Description = args.Length > 2 ? args[2] : "";
                    ServiceStore.Save(service);
                    return Succeed("ChangeServiceConfig2");
                default:
                    Console.WriteLine("Usage: sc create NAME binPath= PATH [DisplayName= NAME] [start= TYPE] [depend= LIST] [obj= ACCOUNT]");
                    Console.WriteLine("       sc delete NAME");
                    Console.WriteLine("       sc description NAME TEXT");
                    return 87;
            }
        }

        /// <summary>
        /// Options come as "name=" followed by the value, the name in any case.
        /// </summary>
        static Dictionary<string, string> Options(string[] args)
        {
            var options = new Dictionary<string, string>();
            for (int i = 2; i + 1 < args.Length; i += 2)
                options[args[i].TrimEnd('=').ToLowerInvariant()] = args[i + 1];
            return options;
        }

        static string Option(Dictionary<string, string> options, string name, string defaultValue)
        {
            string value;
            return options.TryGetValue(name, out value) ? value : defaultValue;
        }

        static int Succeed(string operation)
        {
            Console.WriteLine("[SC] {0} SUCCESS", operation);
            return 0;
        }

        static int Fail(string operation, int code, string message)
        {
            Console.WriteLine("[SC] {0} FAILED {1}:", operation, code);
            Console.WriteLine();
            Console.WriteLine(message);
            return code;
        }
    }
}
