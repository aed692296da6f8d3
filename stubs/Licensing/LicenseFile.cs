// Stand-in for the licensing library (not available here): reads the FEATURE and INCREMENT lines of
// licence files (*.lic) in a folder. Compiled into Pelrenor.Licensing.HostIdControl.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using Pelrenor.Licensing.Net.Utilities;

namespace Stubs.Licensing
{
    /// <summary>
    /// Line format: FEATURE|INCREMENT name vendor version expiry count [KEY=value ...], where expiry
    /// is d-mmm-yyyy or "permanent" and count a number or "uncounted"; a line ending in a backslash
    /// continues on the next one.
    /// </summary>
    internal static class LicenseFile
    {
        private static readonly Regex Token = new Regex("\\S+?=\"[^\"]*\"|\"[^\"]*\"|\\S+");

        public static IEnumerable<FeatureAndUserInformation> ReadFolder(FeatureSource source)
        {
            if (!Directory.Exists(source.Name))
            {
                return Enumerable.Empty<FeatureAndUserInformation>();
            }

            return Directory.EnumerateFiles(source.Name, "*.lic").OrderBy(f => f, StringComparer.Ordinal)
                            .SelectMany(f => Read(source, File.ReadAllText(f))).ToList();
        }

        private static IEnumerable<FeatureAndUserInformation> Read(FeatureSource source, string text)
        {
            var lines = Regex.Replace(text, "\\\\[ \\t]*\\r?\\n", " ")
                             .Split(new[] { '\n' })
                             .Select(l => Token.Matches(l).Cast<Match>().Select(m => m.Value).ToList())
                             .Where(t => t.Count > 0)
                             .ToList();
            bool hasServer = lines.Any(t => t[0].Equals("SERVER", StringComparison.OrdinalIgnoreCase));

            return lines.Where(t => t.Count >= 6 && (t[0].Equals("FEATURE", StringComparison.OrdinalIgnoreCase) || t[0].Equals("INCREMENT", StringComparison.OrdinalIgnoreCase)))
                        .Select(t => ToFeature(source, t, hasServer)).ToList();
        }

        private static FeatureAndUserInformation ToFeature(FeatureSource source, List<string> t, bool hasServer)
        {
            var attributes = t.Skip(6).Where(a => a.Contains('='))
                              .Select(a => a.Split(new[] { '=' }, 2))
                              .GroupBy(a => a[0].ToUpperInvariant())
                              .ToDictionary(g => g.Key, g => g.First()[1].Trim('"'));
            string issued;
            int count;
            bool uncounted = !int.TryParse(t[5], out count) || count == 0;
            DateTime expires = ParseDate(t[4]);

            return new FeatureAndUserInformation
            {
                Id = new FeatureIdentification(source, t[1]),
                Daemon = t[2],
                Version = t[3],
                ExpireDate = expires,
                IssueDate = attributes.TryGetValue("ISSUED", out issued) ? ParseDate(issued) : DateTime.MinValue,
                IsExpired = expires < DateTime.Today,
                NumberOfDaysLeft = Math.Max(0, (expires - DateTime.Today).Days),
                IsNodeLocked = (attributes.ContainsKey("HOSTID") && uncounted) || !hasServer,
                MaxNumberOfLicensesAvailable = uncounted ? 0 : count,
                Users = Enumerable.Empty<FeatureUserInformation>()
            };
        }

        private static DateTime ParseDate(string value)
        {
            if (value.Equals("permanent", StringComparison.OrdinalIgnoreCase) || Regex.IsMatch(value, "-0+$"))
            {
                return DateTime.MaxValue.Date;
            }

            return DateTime.ParseExact(value, "d-MMM-yyyy", CultureInfo.InvariantCulture);
        }
    }
}
