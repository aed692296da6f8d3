/*
 * Tests the shared list of licence sources. The tests cover loading the registry search list,
 * reordering and validating entries on a list that was never loaded, and importing licence files.
 * A concurrent file sets up the local service and adds a local source, or posts an error
 * notification when it cannot. A node-locked file adds the default folder source. Tests that load
 * or import run on a dispatcher thread through OnDispatcher, wait for a completion callback and
 * then assert on the test thread.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.IO;
using System.Linq;
using System.Windows.Threading;
using Pelrenor.ApplicationFramework.Interfaces;
using Pelrenor.ApplicationFramework.Support;
using Pelrenor.Licensing.Administrator;
using Pelrenor.Licensing.Administrator.Interfaces;
using Pelrenor.Licensing.Administrator.Support;
using Xunit;

namespace Administrator.Tests
{
    /// <summary>
    /// Once loaded, every change to the list is saved by Save, which reads the WPF Application and so
    /// cannot run under Mono: the changes below are made on a list that was not loaded.
    /// </summary>
    public class LicenseSourcesDataModelTests : Setup
    {
        /// <summary>
        /// Shared, and bound to the dispatcher of the thread that first asks for it.
        /// </summary>
        ILicenseSourcesDataModel Model
        {
            get { return Container.GetExportedValue<ILicenseSourcesDataModel>(); }
        }

        static ISource Folder(string name)
        {
            // A folder source lets the list tests skip both ports and server lookups.
            return new Source { Name = name, IsFolder = true };
        }

        [Fact]
        public void LoadsTheSearchListAsFolderServerAndLocalSourcesAndAServerThatRefusesIsUnavailable()
        {
            // The entries are separated by semicolons: a folder path; 27001@remotehost, a server
            // on port 27001; and @ followed by this machine's name, with no port, which is loaded
            // as the local source.
            SearchPath = LicenseFolder + ";27001@remotehost;@" + Environment.MachineName;
            ILicenseSourcesDataModel model = null;
            ILicenseServiceStatusChanged status = null;

            OnDispatcher(done =>
            {
                Container.GetExportedValue<IMessageBus>().Subscribe<ILicenseServiceStatusChanged>(s => status = s);
                model = Container.GetExportedValue<ILicenseSourcesDataModel>();
                // The list loads first, then its second and third sources in turn, and done is
                // passed only to the last one, so the assertions see all three loaded.
                model.LoadData(() => model.Sources[1].LoadData(() => model.Sources[2].LoadData(done)));
            });

            Assert.Equal(new[] { LicenseFolder, "remotehost", Environment.MachineName }, model.Sources.Select(s => s.Name));
            Assert.False(model.Sources[0] is IServerLicenseSourceDataModel);
            var server = Assert.IsAssignableFrom<IServerLicenseSourceDataModel>(model.Sources[1]);
            Assert.False(server is ILocalLicenseSourceDataModel);
            // The source name drops the port@ prefix, and the port is kept separately with HasPort
            // set.
            Assert.Equal(Tuple.Create(true, (ushort)27001), Tuple.Create(server.HasPort, server.Port));
            Assert.IsAssignableFrom<ILocalLicenseSourceDataModel>(model.Sources[2]);
            // The folder is available. The remote host refuses the connection and is given up
            // after the single retry set in Setup. The local source is unavailable because no
            // service exists. None of the sources is still busy.
            Assert.Equal(new[] { true, false, false }, model.Sources.Select(s => s.IsAvailable));
            Assert.Equal(new[] { false, false, false }, model.Sources.Select(s => s.IsBusy));
            // This line assumes that at least one status message was published during loading,
            // since status would otherwise still be null; that message reports the local service
            // as neither existing nor running.
            Assert.False(status.Exists || status.IsRunning);
        }

        [Fact]
        public void SourcesAreAddedRemovedAndMovedWithinTheList()
        {
            // How the order changes: a,b,c,d → promote c → a,c,b,d → demote a → c,a,b,d → move d
            // to 0 → d,c,a,b → remove b → d,c,a.
            foreach (var name in new[] { "a", "b", "c", "d" }) Model.AddLicenseSource(Folder(name));
            // Each lookup runs again when it is called, so it finds the source's current position
            // in the list.
            Func<ILicenseSourceDataModel> named(string n) => () => Model.Sources.Single(s => s.Name == n);

            Model.PromoteLicenseSource(named("c")());
            Model.DemoteLicenseSource(named("a")());
            Model.MoveLicenseSource(named("d")(), 0);
            Model.RemoveLicenseSource(named("b")());

            Assert.Equal(new[] { "d", "c", "a" }, Model.Sources.Select(s => s.Name));
            // The failing cases are: promoting the first source, demoting the last, moving to
            // index 3 in a list of three, adding a blank name and adding a server with port 0.
            // None of them changes the count.
            Assert.Throws<InvalidOperationException>(() => Model.PromoteLicenseSource(named("d")()));
            Assert.Throws<InvalidOperationException>(() => Model.DemoteLicenseSource(named("a")()));
            Assert.Throws<ArgumentOutOfRangeException>(() => Model.MoveLicenseSource(named("a")(), 3));
            Assert.Throws<ArgumentException>(() => Model.AddLicenseSource(Folder(" ")));
            Assert.Throws<ArgumentException>(() => Model.AddLicenseSource(new Source { Name = "server", HasPort = true, Port = 0 }));
            Assert.Equal(3, Model.Sources.Count);
        }

        /// <summary>
        /// Needs administrator rights: under Mono, root's.
        /// </summary>
        [Fact]
        public void AConcurrentImportConfiguresAndStartsTheLocalServiceAndAddsItsSource()
        {
            // The empty program files are needed because creating the local service fails without
            // them.
            PlaceLicenseServerPrograms();
            string file = WriteLicenseFile(Store, "served.lic", "SERVER this_host ANY 27000\nVENDOR INGRTS\nFEATURE alpha INGRTS 1.0 permanent 5\n");
            ILicenseSourcesDataModel model = null;
            ILicenseServiceStatusChanged status = null;

            OnDispatcher(done =>
            {
                Container.GetExportedValue<IMessageBus>().Subscribe<ILicenseServiceStatusChanged>(s =>
                {
                    status = s;
                    // Done is queued at Background priority instead of being called at once, so
                    // work already queued at higher priority on this dispatcher runs before the
                    // wait ends.
                    Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.Background, done);
                });
                // The model is first read on the dispatcher thread, so the shared model binds to
                // that thread's dispatcher and not to the test thread's.
                model = Model;
                model.ImportLicenseFile(file);
            });

            Assert.True(status.Exists && status.IsRunning);
            var local = Assert.IsAssignableFrom<ILocalLicenseSourceDataModel>(Assert.Single(model.Sources));
            Assert.Equal(Environment.MachineName, local.Name);
            Assert.True(Container.GetExportedValue<ILicenseProvider>().IsLicenseServerRunning(ServiceName));
            // The imported copy keeps the served prefix, and the port is removed from its first
            // SERVER line.
            string imported = Assert.Single(Directory.GetFiles(LicenseFolder, "served-*.lic"));
            Assert.StartsWith("SERVER this_host ANY\n", File.ReadAllText(imported));
        }

        /// <summary>
        /// Without the licence server programs the local service cannot be created: the error is
        /// shown as a notification and no local source is added.
        /// </summary>
        [Fact]
        public void AConcurrentImportThatCannotConfigureTheLocalServiceShowsAnErrorNotification()
        {
            string file = WriteLicenseFile(Store, "served.lic", "SERVER this_host ANY 27000\nVENDOR INGRTS\nFEATURE alpha INGRTS 1.0 permanent 5\n");
            // The presenter is built over the test container, so errors raised by its parts appear
            // as notifications.
            NotificationPresenter.Initialize(Container);
            var presenter = Container.GetExportedValue<INotificationPresenter>();
            // The Notifications collection is read by reflection, and its first CollectionChanged
            // event ends the wait.
            var notifications = presenter.GetType().GetProperty("Notifications").GetValue(presenter);
            ILicenseSourcesDataModel model = null;

            OnDispatcher(done =>
            {
                ((INotifyCollectionChanged)notifications).CollectionChanged += (s, e) => done();
                model = Model;
                model.ImportLicenseFile(file);
            });

            Assert.Equal(ModuleResources.ErrorConfiguringLicenseService, Assert.Single((IEnumerable<INotification>)notifications).Message);
            Assert.Empty(model.Sources);
        }

        [Fact]
        public void ANodeLockedImportAddsTheDefaultFolderSourceOnce()
        {
            string file = WriteLicenseFile(Store, "nodelocked.lic", "FEATURE alpha INGRTS 1.0 permanent uncounted HOSTID=ANY\n");

            // Two node-locked imports create two files, but the default folder source is added
            // only once.
            Model.ImportLicenseFile(file);
            Model.ImportLicenseFile(file);

            var folder = Assert.Single(Model.Sources);
            // The source takes the folder's short name, Licenses, and not the full path that the
            // search-list test uses.
            Assert.Equal("Licenses", folder.Name);
            Assert.False(folder is IServerLicenseSourceDataModel);
        }
    }
}
