/*
 * Exercises the licensing API through a composition container built from a fixed list of parts,
 * turning its callback-style methods into blocking calls. Each test instance gets its own empty
 * temp folder. Licence files are written there before a folder source pointing at it is queried,
 * and the folder is deleted afterwards. The tests cover feature parsing, the listing of feature
 * ids and versions, failure codes from an unreachable server source, and a round trip of the
 * search list through the local machine registry, which is saved and put back around that test.
 */
using System;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.Win32;
using Pelrenor.Licensing.Administrator.Interfaces;
using Pelrenor.Licensing.Administrator.Support;
using Pelrenor.Licensing.HostIdControl.Commands;
using Pelrenor.Licensing.HostIdControl.DataModels;
using Pelrenor.Licensing.HostIdControl.Interfaces;
using Pelrenor.Licensing.HostIdControl.Support;
using Pelrenor.Licensing.Net.Utilities;
using Stubs.Licensing;
using Xunit;

namespace Licensing.Tests
{
    /// <summary>
    /// Sharing the Registry collection with the service job tests keeps xUnit from running these
    /// alongside them, since both write keys under the local machine hive.
    /// </summary>
    [Collection("Registry")]
    public class LicensingApiTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance per test, so each test gets a fresh, uniquely named folder
        /// and a freshly composed API.
        /// </summary>
        private readonly string _folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The cast to the concrete type gives access to RetryLimit and RetrySleepPeriod;
        /// GetExportedValue throws unless exactly one part exports ILicensingAPI.
        /// </summary>
        private readonly LicensingAPI _api = (LicensingAPI)Compose().GetExportedValue<ILicensingAPI>();

        public LicensingApiTests()
        {
            Directory.CreateDirectory(_folder);
        }

        public void Dispose()
        {
            Directory.Delete(_folder, true);
        }

        /// <summary>
        /// The parts of the host-id control's assembly that load without PresentationFramework
        /// (which Mono lacks), so an assembly catalog over it cannot be read here.
        /// </summary>
        internal static CompositionContainer Compose()
        {
            // Only these five types are offered as parts, so every import the API and its helpers
            // need must be met from among them, including the hardware-key driver type.
            return new CompositionContainer(new TypeCatalog(typeof(LicensingAPI), typeof(ConfigureUtility), typeof(HostIdControlDataModel),
                                                            typeof(HostIdControlCommands), typeof(Stubs.HardwareKey.HardwareKeyDriver)));
        }

        /// <summary>
        /// Runs an API method whose result comes back through a callback, and returns the result
        /// and the exception as a pair.
        /// </summary>
        internal static Tuple<T, Exception> Call<T>(Action<Action<T, Exception>> call)
        {
            var answer = new TaskCompletionSource<Tuple<T, Exception>>();
            // SetResult throws if the callback is invoked a second time, so a method that answers
            // twice fails the test.
            call((result, ex) => answer.SetResult(Tuple.Create(result, ex)));
            // If the callback never fires, the test fails after 30 seconds instead of hanging.
            Assert.True(answer.Task.Wait(TimeSpan.FromSeconds(30)));
            return answer.Task.Result;
        }

        [Fact]
        public void ReadsTheFeaturesOfAFolderSourceFromItsLicenceFiles()
        {
            // served.lic has SERVER and VENDOR lines and splits alpha's line with backslash
            // continuations, so ISSUED is only read if continued lines are joined; beta is an
            // INCREMENT whose expiry is long past, uncounted and with HOSTID=ANY.
            File.WriteAllText(Path.Combine(_folder, "served.lic"),
                "SERVER this_host ANY 27000\nVENDOR INGRTS\n" +
                "FEATURE alpha INGRTS 1.0 permanent 5 SIGN=\"0A1B \\\n  2C3D\" \\\n  ISSUED=1-jan-2020\n" +
                "INCREMENT beta INGRTS 2.0 1-jan-2001 uncounted HOSTID=ANY\n");
            // local.lic has no SERVER line, and gamma is expected to be node locked while alpha,
            // from the served file, is not.
            File.WriteAllText(Path.Combine(_folder, "local.lic"), "FEATURE gamma INGRTS 3.0 31-dec-2099 3\n");
            var folder = new Source { Name = _folder, IsFolder = true };

            var features = Call<System.Collections.Generic.IEnumerable<IFeature>>(cb => _api.GetFeatureInformation(folder, cb));

            Assert.Null(features.Item2);
            var byName = features.Item1.ToDictionary(f => f.Name);
            Assert.Equal(new[] { "alpha", "beta", "gamma" }, byName.Keys.OrderBy(n => n));
            // A permanent feature is expected to have an Expiration of DateTime.MaxValue.Date, and
            // IssueDate comes from the ISSUED keyword that sits on a continued line.
            Assert.Equal(new object[] { "1.0", "INGRTS", 5, false, false, DateTime.MaxValue.Date, new DateTime(2020, 1, 1) },
                         new object[] { byName["alpha"].Version, byName["alpha"].Daemon, byName["alpha"].MaxNumberOfLicensesAvailable, byName["alpha"].IsNodeLocked, byName["alpha"].IsExpired, byName["alpha"].Expiration, byName["alpha"].IssueDate });
            // The uncounted beta is expected to have zero licences available and, being expired,
            // zero days left rather than a negative count.
            Assert.Equal(new object[] { true, true, 0, 0 },
                         new object[] { byName["beta"].IsNodeLocked, byName["beta"].IsExpired, byName["beta"].NumberOfDaysLeft, byName["beta"].MaxNumberOfLicensesAvailable });
            // Days left are worked out from today's date when the test runs, so the expected value
            // moves from day to day while the assertion keeps holding.
            Assert.Equal(new object[] { true, false, 3, (new DateTime(2099, 12, 31) - DateTime.Today).Days },
                         new object[] { byName["gamma"].IsNodeLocked, byName["gamma"].IsExpired, byName["gamma"].MaxNumberOfLicensesAvailable, byName["gamma"].NumberOfDaysLeft });
        }

        [Fact]
        public void ListsTheFeatureIdsAndOneFeaturesVersionsOfAFolderSource()
        {
            // alpha appears twice, as a FEATURE at 1.0 and an INCREMENT at 2.0, to check that ids
            // come back once per name while versions come back once per line.
            File.WriteAllText(Path.Combine(_folder, "a.lic"),
                "FEATURE alpha INGRTS 1.0 permanent 5\nINCREMENT alpha INGRTS 2.0 permanent 2\nFEATURE beta INGRTS 1.0 permanent 1\n");
            var folder = new Source { Name = _folder, IsFolder = true };

            var ids = Call<System.Collections.Generic.IEnumerable<IFeature>>(cb => _api.GetFeatureIds(folder, cb)).Item1;
            // ids.First() is alpha because the ids are expected in the order alpha, beta.
            var alpha = Call<System.Collections.Generic.IEnumerable<IFeature>>(cb => _api.GetFeatureAndUserInformation(ids.First(), cb)).Item1;

            Assert.Equal(new[] { "alpha", "beta" }, ids.Select(f => f.Name));
            Assert.Equal(new[] { "1.0", "2.0" }, alpha.Select(f => f.Version));
            // A folder source has no server to report users, so every version is expected with an
            // empty UserDetails.
            Assert.All(alpha, f => Assert.Empty(f.UserDetails));
        }

        [Fact]
        public void AServerSourceIsRefusedAfterTheRetries()
        {
            // Three tries with a sleep period of 1 keep the failing calls short.
            _api.RetryLimit = 3;
            _api.RetrySleepPeriod = 1;
            // The test expects nothing on localhost port 27000 to answer as a licence server.
            var server = new Source { Name = "localhost", HasPort = true, Port = 27000 };

            var features = Call<System.Collections.Generic.IEnumerable<IFeature>>(cb => _api.GetFeatureInformation(server, cb));
            // RefreshFeatureSourceCache reports only an exception, so the lambda adapts it to
            // Call's result-and-exception callback with a null result.
            var refresh = Call<object>(cb => _api.RefreshFeatureSourceCache(server, ex => cb(null, ex)));

            // Both calls are expected to fail with LicensingErrorCode -15, and the feature list
            // still comes back as an empty sequence, not null.
            Assert.Equal(-15, Assert.IsType<LicenseException>(features.Item2).LicensingErrorCode);
            Assert.Empty(features.Item1);
            Assert.Equal(-15, Assert.IsType<LicenseException>(refresh.Item2).LicensingErrorCode);
        }

        [Fact]
        public void TheSearchListIsSavedAndReadBackInOrder()
        {
            bool existed;
            object saved;
            // The current search path setting, or its absence, is read first so that the finally
            // block can put the machine back as it was.
            using (var key = Registry.LocalMachine.OpenSubKey(ConfigureUtility.SearchPathKey))
            {
                existed = key != null;
                saved = existed ? key.GetValue(ConfigureUtility.SearchPathValue) : null;
            }

            try
            {
                // There is one source of each shape: a server with a port, a folder, and a server
                // without a port.
                var sources = new ISource[]
                {
                    new Source { Name = "licserver", HasPort = true, Port = 27001 },
                    new Source { Name = _folder, IsFolder = true },
                    new Source { Name = "otherserver" }
                };
                Assert.Null(Call<object>(cb => _api.SetFeatureSources(sources, ex => cb(null, ex))).Item2);

                var read = Call<System.Collections.Generic.IEnumerable<ISource>>(cb => _api.GetFeatureSources(cb)).Item1.ToList();

                // Sources are compared field by field and in order, so the write and the read must
                // keep both the list order and each flag.
                Assert.Equal(sources.Select(s => Tuple.Create(s.Name, s.IsFolder, s.HasPort, s.Port)),
                             read.Select(s => Tuple.Create(s.Name, s.IsFolder, s.HasPort, s.Port)));
            }
            finally
            {
                if (!existed)
                {
                    // The key did not exist before, so it is removed with its subtree; the false
                    // argument avoids an error if the write never created it.
                    Registry.LocalMachine.DeleteSubKeyTree(ConfigureUtility.SearchPathKey, false);
                }
                else
                {
                    using (var key = Registry.LocalMachine.CreateSubKey(ConfigureUtility.SearchPathKey))
                    {
                        if (saved == null)
                        {
                            // The key existed but lacked the value, so only the value that the
                            // test wrote is removed.
                            key.DeleteValue(ConfigureUtility.SearchPathValue, false);
                        }
                        else
                        {
                            key.SetValue(ConfigureUtility.SearchPathValue, saved);
                        }
                    }
                }
            }
        }
    }
}
