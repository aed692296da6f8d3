/*
 * Base class for every test class. xUnit builds one instance per test, so each test gets a fresh
 * temporary Store, the service store pointed at it, a licence folder, the original search list
 * saved and a new container. Dispose undoes each of these steps and also deletes the licence
 * server programs a test placed. Parallel test runs are disabled for the assembly because all
 * tests share the same registry keys, the licence folder and the program folder.
 */
using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Input;
using System.Windows.Threading;
using Microsoft.Win32;
using Pelrenor.ApplicationFramework.Support;
using Pelrenor.ApplicationFramework.SystemWrapper;
using Pelrenor.Licensing.Administrator.DataModels;
using Pelrenor.Licensing.Administrator.Events;
using Pelrenor.Licensing.Administrator.Interfaces;
using Pelrenor.Licensing.Administrator.Providers;
using Pelrenor.Licensing.Administrator.Support;
using Pelrenor.Licensing.Administrator.ViewModels;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Administrator.Tests
{
    /// <summary>
    /// The Administrator's parts below its views, composed as its Bootstrapper joins them, over Mono's
    /// registry, the service-manager and sc.exe stand-ins (store in a temp folder, sc.exe beside the
    /// tests) and the licensing-library stand-in (its licence folder "Licenses" in the test folder).
    /// An assembly catalog cannot be read here: the views need PresentationFramework, which Mono lacks.
    /// </summary>
    public abstract class Setup : IDisposable
    {
        public const string ServiceName = "Pelrenor Licensing Service";
        /// <summary>
        /// Dispose deletes this key with its whole subtree, so no service configuration outlives a
        /// test.
        /// </summary>
        public const string ServiceKey = @"Software\FLEXlm License Manager\" + ServiceName;
        const string SearchPathKey = @"Software\FLEXlm License Manager";

        /// <summary>
        /// The N format gives 32 hex digits with no dashes, so each instance's folder name is
        /// unique.
        /// </summary>
        protected readonly string Store = Path.Combine(Path.GetTempPath(), "pelrenor-admin-" + Guid.NewGuid().ToString("N"));
        /// <summary>
        /// The program folder is where PlaceLicenseServerPrograms writes the programs and where
        /// Dispose deletes them.
        /// </summary>
        protected readonly string ProgramFolder = Path.GetDirectoryName(typeof(LicenseProvider).Assembly.Location);
        protected readonly CompositionContainer Container;
        /// <summary>
        /// Holds the search list as it was before the test, or null when it was absent, so Dispose
        /// can restore it or delete it.
        /// </summary>
        readonly object _searchPath;

        protected Setup()
        {
            // LicenseFolder resolves the relative path Licenses, so the current directory is fixed
            // to the test folder first.
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            Environment.SetEnvironmentVariable("PELRENOR_SERVICE_STORE", Store);
            Directory.CreateDirectory(LicenseFolder);
            // CreateSubKey makes sure the key exists. The SearchPath getter and Dispose both open
            // this key and use the result without a null check.
            _searchPath = Registry.LocalMachine.CreateSubKey(SearchPathKey).GetValue("INGRTS_LICENSE_FILE");

            // These two types only select the assemblies from which Part loads its types by name.
            Type framework = typeof(FileWrap), licensing = typeof(Source);
            Container = new CompositionContainer(new TypeCatalog(
                typeof(LicenseProvider), typeof(AsyncLicenseProvider), typeof(LicenseFolderProvider), typeof(ExceptionHelper),
                typeof(LicensingAPISourceStorage), typeof(LicenseSourcesDataModel), typeof(LicenseSourceDataModel),
                typeof(ServerLicenseSourceDataModel), typeof(LocalLicenseSourceDataModel), typeof(FeatureDataModel),
                typeof(UsageSummaryDataModel), typeof(LicenseServiceStatusChanged), Part(licensing, "Pelrenor.Licensing.HostIdControl.Support.LicensingAPI"),
                Part(licensing, "Stubs.Licensing.ConfigureUtility"), Part(framework, "Providers.CommandLineProcessor"),
                Part(framework, "Support.MessageBus"), Part(framework, "ViewModels.NotificationPresenterViewModel"),
                Part(framework, "ViewModels.NotificationViewModel"), typeof(IdentityHelper),
                typeof(RegistryWrap), typeof(EnvironmentWrap), typeof(ServiceControllerWrap), framework, typeof(DirectoryWrap),
                typeof(LicenseSourceViewModel), typeof(WorkspaceViewModel), typeof(UsageSummaryViewModel), typeof(LicenseSourceSelectionEvent)));
            var batch = new CompositionBatch();
            // The container exports itself, so parts that import a CompositionContainer get this
            // one.
            batch.AddExportedValue(Container);
            Container.Compose(batch);
            // A licence server's refusal is retried; one try, without a pause, is enough here.
            var api = Container.GetExportedValue<Pelrenor.Licensing.HostIdControl.Interfaces.ILicensingAPI>();
            api.GetType().GetProperty("RetryLimit").SetValue(api, 1);
            api.GetType().GetProperty("RetrySleepPeriod").SetValue(api, 1);
        }

        /// <summary>
        /// Names that start with Pelrenor or Stubs are used as given, and the rest get
        /// Pelrenor.ApplicationFramework. in front: Support.MessageBus becomes
        /// Pelrenor.ApplicationFramework.Support.MessageBus. Passing true makes a misspelled name
        /// throw at construction instead of dropping the part.
        /// </summary>
        static Type Part(Type anchor, string name)
        {
            return anchor.Assembly.GetType(name.StartsWith("Pelrenor") || name.StartsWith("Stubs") ? name : "Pelrenor.ApplicationFramework." + name, true);
        }

        /// <summary>
        /// The tree's commands show WPF message boxes, which Mono lacks; a node only hands on its
        /// remove command.
        /// </summary>
        protected class Commands : ILicenseSourcesCommands
        {
            /// <summary>
            /// No command is ever assigned, so every property returns null.
            /// </summary>
            public ICommand ImportLicenseFileCommand { get; }
            public ICommand OpenLicenseFileCommand { get; }
            public ICommand ConfigureLicensePortCommand { get; }
            public ICommand ExitCommand { get; }
            public ICommand StartLocalLicenseServerCommand { get; }
            public ICommand StopLocalLicenseServerCommand { get; }
            public ICommand RemoveLocalLicenseServerCommand { get; }
            public ICommand AddRemoteSourceCommand { get; }
            public ICommand AddNodeLockedLicenseSourceCommand { get; }
            public ICommand RemoveLicenseSourceCommand { get; }
            public ICommand PromoteLicenseSourceCommand { get; }
            public ICommand DemoteLicenseSourceCommand { get; }
            public ICommand ReviewUsageSummaryCommand { get; }
            public ICommand FeatureUsageDataCommand { get; }
            public ICommand ShowSysIdCommand { get; }
            public ICommand HelpContentsCommand { get; }
        }

        protected string LicenseFolder
        {
            // The path is resolved again on each read, against the current directory set in the
            // constructor.
            get { return Path.GetFullPath("Licenses"); }
        }

        /// <summary>
        /// The licensing library's search list as the registry holds it.
        /// </summary>
        protected static string SearchPath
        {
            // Returns null when the value is missing or is not a string.
            get { return Registry.LocalMachine.OpenSubKey(SearchPathKey).GetValue("INGRTS_LICENSE_FILE") as string; }
            set { Registry.LocalMachine.CreateSubKey(SearchPathKey).SetValue("INGRTS_LICENSE_FILE", value); }
        }

        /// <summary>
        /// The licence server programs (empty here) beside the program, where the provider looks first.
        /// </summary>
        protected void PlaceLicenseServerPrograms()
        {
            // Empty files are enough here, because the provider only needs the files to exist for
            // these tests to pass.
            File.WriteAllText(Path.Combine(ProgramFolder, "lmutil.exe"), string.Empty);
            File.WriteAllText(Path.Combine(ProgramFolder, "lmgrd.exe"), string.Empty);
        }

        protected string WriteLicenseFile(string folder, string name, string text)
        {
            // Creates the folder if needed and overwrites a file of the same name.
            Directory.CreateDirectory(folder);
            string file = Path.Combine(folder, name);
            File.WriteAllText(file, text);
            return file;
        }

        /// <summary>
        /// Runs start on a thread with a running dispatcher, as the program's UI thread is, and waits
        /// until it calls done.
        /// </summary>
        protected static void OnDispatcher(Action<Action> start)
        {
            var finished = new ManualResetEventSlim();
            DispatcherFrame frame = null;
            Exception failure = null;
            var thread = new Thread(() =>
            {
                try
                {
                    // The done callback is finished.Set. It may be called inside start or later
                    // from work queued on the dispatcher.
                    start(finished.Set);
                    frame = new DispatcherFrame();
                    // Pushing the frame runs this thread's dispatcher until frame.Continue is set
                    // to false.
                    Dispatcher.PushFrame(frame);
                }
                catch (Exception e)
                {
                    // An exception from start or from the frame is stored, and finished is set so
                    // the test thread does not wait out the full minute.
                    failure = e;
                    finished.Set();
                }
            }) { IsBackground = true };
            thread.Start();
            Assert.True(finished.Wait(TimeSpan.FromSeconds(60)));
            // The stop request is queued on the thread's own dispatcher, so it runs after frame
            // has been assigned, even when done was called inside start. FromThread gives null
            // when no dispatcher was ever created on that thread.
            Dispatcher.FromThread(thread)?.BeginInvoke(DispatcherPriority.Normal, new Action(() => frame.Continue = false));
            // The thread is a background thread, so a hung one cannot keep the test process alive
            // after this assertion fails.
            Assert.True(thread.Join(TimeSpan.FromSeconds(60)));
            // An exception from the dispatcher thread is raised again here as a failure of the
            // test.
            Assert.Null(failure);
        }

        public virtual void Dispose()
        {
            Container.Dispose();
            // Passing false means a missing key is not an error.
            Registry.LocalMachine.DeleteSubKeyTree(ServiceKey, false);
            // A value that did not exist before is deleted again, and otherwise the saved text is
            // written back.
            if (_searchPath == null) Registry.LocalMachine.OpenSubKey(SearchPathKey, true).DeleteValue("INGRTS_LICENSE_FILE", false);
            else SearchPath = (string)_searchPath;
            Directory.Delete(LicenseFolder, true);
            // Only the two program files that were placed are deleted, and files that are absent
            // are skipped.
            foreach (var file in new[] { "lmutil.exe", "lmgrd.exe" }.Select(f => Path.Combine(ProgramFolder, f)).Where(File.Exists))
            {
                File.Delete(file);
            }
            // Store may never have been created when no service record was saved, so its existence
            // is checked first.
            if (Directory.Exists(Store)) Directory.Delete(Store, true);
        }
    }
}
