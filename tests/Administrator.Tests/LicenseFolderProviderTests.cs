/*
 * Tests the licence folder provider taken from the shared container. Importing copies a file into
 * the default licence folder under a fresh name, and the copy is then listed as node-locked.
 * Setting the server port rewrites the port on the first SERVER line of each concurrent file and
 * leaves every other file untouched. Clearing the port with null strips it from those lines again.
 */
using System.IO;
using System.Linq;
using Pelrenor.Licensing.Administrator.Interfaces;
using Xunit;

namespace Administrator.Tests
{
    public class LicenseFolderProviderTests : Setup
    {
        readonly ILicenseFolderProvider _provider;

        public LicenseFolderProviderTests()
        {
            _provider = Container.GetExportedValue<ILicenseFolderProvider>();
        }

        [Fact]
        public void ImportCopiesTheFileIntoTheDefaultLicenceFolderUnderAUniqueName()
        {
            // The source is written under Store, outside the licence folder, so the only .lic
            // files in LicenseFolder are the imported copies.
            string source = WriteLicenseFile(Path.Combine(Store, "incoming"), "site.lic", "FEATURE alpha INGRTS 1.0 permanent uncounted HOSTID=ANY\n");

            _provider.ImportLicenseFile(source);
            // Importing the same file twice gives two copies, because each copy gets a new braced
            // 36-character GUID suffix, as in site-{…}.lic, so neither import overwrites the
            // other.
            _provider.ImportLicenseFile(source);

            var imported = Directory.GetFiles(LicenseFolder, "*.lic");
            Assert.Equal(2, imported.Length);
            Assert.All(imported, f => Assert.Matches(@"^site-\{[0-9a-f-]{36}\}\.lic$", Path.GetFileName(f)));
            Assert.All(imported, f => Assert.Equal(File.ReadAllText(source), File.ReadAllText(f)));
            // The provider's paths are made full and both sides are sorted, so only the set of
            // files is compared and not their order; a FEATURE line marked uncounted with no
            // SERVER line counts as node-locked.
            Assert.Equal(imported.OrderBy(f => f), _provider.GetNodelockLicenseFiles().Select(Path.GetFullPath).OrderBy(f => f));
            Assert.Empty(_provider.GetConcurrentLicenseFiles());
        }

        [Fact]
        public void ThePortIsSetOnTheFirstServerLineOfEachConcurrentFile()
        {
            string withPort = WriteLicenseFile(LicenseFolder, "a.lic", "SERVER host1 0123456789ab 27000\nSERVER host2 ANY 27001\nVENDOR INGRTS\nFEATURE alpha INGRTS 1.0 permanent 5\n");
            string withoutPort = WriteLicenseFile(LicenseFolder, "b.lic", "# comment\nSERVER host1 ANY\nVENDOR INGRTS port=1234\n");
            string nodeLocked = WriteLicenseFile(LicenseFolder, "c.lic", "VENDOR INGRTS\nSERVER ignored ANY 1\nFEATURE beta INGRTS 1.0 permanent uncounted HOSTID=ANY\n");
            ushort? port;

            // No port is reported before SetLicenseServerPort has been called, even though a.lic's
            // first SERVER line already names 27000.
            Assert.False(_provider.TryGetLicenseServerPort(out port));
            // c.lic has a SERVER line, but its first line is VENDOR, and it is not treated as
            // concurrent.
            Assert.False(_provider.IsConcurrentFile(nodeLocked));

            // Expected results: in a.lic only the first SERVER line changes (27000 becomes 27009)
            // and host2 keeps 27001; in b.lic the comment is skipped, 27009 is appended to the
            // SERVER line and VENDOR's port=1234 is kept; c.lic stays byte-for-byte the same,
            // trailing newline included.
            _provider.SetLicenseServerPort(27009);

            Assert.True(_provider.TryGetLicenseServerPort(out port));
            Assert.Equal((ushort)27009, port);
            Assert.Equal(new[] { "SERVER host1 0123456789ab 27009", "SERVER host2 ANY 27001", "VENDOR INGRTS", "FEATURE alpha INGRTS 1.0 permanent 5" }, File.ReadAllLines(withPort));
            Assert.Equal(new[] { "# comment", "SERVER host1 ANY 27009", "VENDOR INGRTS port=1234" }, File.ReadAllLines(withoutPort));
            Assert.Equal("VENDOR INGRTS\nSERVER ignored ANY 1\nFEATURE beta INGRTS 1.0 permanent uncounted HOSTID=ANY\n", File.ReadAllText(nodeLocked));

            // Null still counts as a set value, because TryGetLicenseServerPort returns true with
            // a null port, and it drops the port from the first SERVER line while keeping its host
            // and host id.
            _provider.SetLicenseServerPort(null);

            Assert.True(_provider.TryGetLicenseServerPort(out port));
            Assert.Null(port);
            Assert.Equal("SERVER host1 0123456789ab", File.ReadLines(withPort).First());
        }
    }
}
