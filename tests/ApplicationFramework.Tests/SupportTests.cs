/*
 * Covers several framework helpers in turn: the message bus, ordered insertion into an
 * ObservableCollection, SmartDispatcher, the culture-aware help lookup and the notification
 * presenter. Small recording classes implement IHelp, IFile and IAssembly and are passed to
 * HelpProviderImp's constructor. The help test then only chooses which paths exist and reads what
 * was shown. The UI culture is restored in finally, and the dispatcher thread is shut down and
 * joined before its assertions.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition.Hosting;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Threading;
using Pelrenor.ApplicationFramework.Interfaces;
using Pelrenor.ApplicationFramework.Support;
using Pelrenor.ApplicationFramework.SystemWrapper;
using Pelrenor.ApplicationFramework.ViewModels;
using Xunit;

namespace ApplicationFramework.Tests
{
    public class SupportTests
    {
        /// <summary>
        /// Message type; subscribers receive messages of this type.
        /// </summary>
        private class Selected
        {
            public string Name;
        }

        [Fact]
        public void MessageBusHandsMessagesOfTheSubscribedTypeToSubscribersUntilTheyUnsubscribe()
        {
            IMessageBus bus = new MessageBus();
            var received = new List<string>();
            Action<Selected> handler = m => received.Add(m.Name);
            bus.Subscribe(handler);

            bus.Publish(new Selected { Name = "generic" });
            // Published as object yet still delivered, so delivery goes by the runtime type.
            bus.Publish((object)new Selected { Name = "by runtime type" });
            // There is no string subscriber, so this message is dropped without error.
            bus.Publish("a string nobody listens to");
            bus.Unsubscribe(handler);
            bus.Publish(new Selected { Name = "after unsubscribe" });

            // The message published after Unsubscribe is not seen.
            Assert.Equal(new[] { "generic", "by runtime type" }, received);

            Action<Selected> once = null;
            // Unsubscribes itself while the bus is delivering to it.
            once = m => { received.Add("once " + m.Name); bus.Unsubscribe(once); };
            bus.Subscribe(once);
            bus.Subscribe(handler);
            bus.Publish(new Selected { Name = "a" });
            bus.Publish((object)new Selected { Name = "b" });
            // Skip(2) drops the first part's entries. For "a" both handlers run, once first. For
            // "b" only handler runs, because once removed itself during the first delivery.
            Assert.Equal(new[] { "once a", "a", "b" }, received.Skip(2));
        }

        [Fact]
        public void InsertKeepsTheCollectionOrderedByKey()
        {
            var names = new ObservableCollection<string> { "b", "d" };

            // Insert takes the item and a key selector and places the item by key, here between
            // "b" and "d".
            names.Insert("c", n => n);
            // Each item of an unsorted batch is placed by key, and the duplicate "b" is kept
            // beside the existing one.
            names.Insert(new[] { "e", "a", "b" }, n => n);

            Assert.Equal(new[] { "a", "b", "b", "c", "d", "e" }, names);
        }

        [Fact]
        public void SmartDispatcherRunsTheActionOnTheDispatchersThread()
        {
            Dispatcher dispatcher = null;
            var started = new ManualResetEventSlim();
            // The thread creates its own dispatcher, publishes it, then runs the loop.
            // IsBackground keeps a stuck loop from holding the process open.
            var thread = new Thread(() => { dispatcher = Dispatcher.CurrentDispatcher; started.Set(); Dispatcher.Run(); }) { IsBackground = true };
            thread.Start();
            // Waiting ensures the dispatcher field is set before it is used below. The ten-second
            // limits make a hang fail the test instead of blocking it.
            Assert.True(started.Wait(TimeSpan.FromSeconds(10)));

            var ranOn = new List<Thread>();
            var done = new ManualResetEventSlim();
            SmartDispatcher.BeginInvoke(dispatcher, () => ranOn.Add(Thread.CurrentThread));
            // Shut down from the dispatcher's own thread: Mono's dispatcher can miss a shutdown asked
            // for from another thread.
            dispatcher.BeginInvoke(() => { ranOn.Add(Thread.CurrentThread); Dispatcher.CurrentDispatcher.InvokeShutdown(); done.Set(); });

            Assert.True(done.Wait(TimeSpan.FromSeconds(10)));
            Assert.True(thread.Join(TimeSpan.FromSeconds(10)));
            // Both actions ran on the dispatcher thread, not on the test thread.
            Assert.Equal(new[] { thread, thread }, ranOn);
        }

        private class Help : IHelp
        {
            /// <summary>
            /// Records each request as url, or as url#keyword.
            /// </summary>
            public readonly List<string> Shown = new List<string>();
            public void ShowHelp(string url, string keyword) { Shown.Add(url + "#" + keyword); }
            public void ShowHelp(string url) { Shown.Add(url); }
        }

        private class Files : IFile
        {
            /// <summary>
            /// Only paths added here exist.
            /// </summary>
            public readonly HashSet<string> Existing = new HashSet<string>();
            public bool Exists(string path) { return Existing.Contains(path); }
            public void Copy(string sourceFileName, string destFileName) { }
            public void Copy(string sourceFileName, string destFileName, bool overwrite) { }
            public void Delete(string path) { }
            public System.IO.FileAttributes GetAttributes(string path) { return 0; }
            public void SetAttributes(string path, System.IO.FileAttributes fileAttributes) { }
        }

        private class Assembly : IAssembly
        {
            public void Initialize(System.Reflection.Assembly assembly) { }
            public System.Reflection.Assembly AssemblyInstance { get { return null; } }
            public string CodeBase { get { return null; } }
            public string FullName { get { return null; } }
            public IAssembly GetCallingAssembly() { return this; }
            public IAssembly GetExecutingAssembly() { return this; }
            /// <summary>
            /// Executable location; help folders are looked up relative to its directory.
            /// </summary>
            public string Location { get { return "/app/bin/Program.exe"; } }
        }

        [Fact]
        public void HelpIsLookedUpInTheCultureThenTheLanguageThenTheEnglishFolder()
        {
            var help = new Help();
            var files = new Files();
            var provider = new HelpProviderImp(help, new Assembly(), new PathWrap(), files);
            CultureInfo saved = Thread.CurrentThread.CurrentUICulture;
            // de-AT has culture folder de-AT and language folder de; only en and de are made to
            // exist below.
            Thread.CurrentThread.CurrentUICulture = new CultureInfo("de-AT");
            try
            {
                // Expected paths are built with the same PathWrap, so the separators match the
                // platform.
                string english = new PathWrap().Combine("/app/bin", "..", "en", "Admin.chm");
                string german = new PathWrap().Combine("/app/bin", "..", "de", "Admin.chm");
                files.Existing.Add(english);
                // Only the English file exists, so neither de-AT nor de is found. The keyword is
                // sent with ".htm" appended.
                provider.ShowHelp("Admin.chm", "Sources");
                files.Existing.Add(german);
                // Now de exists and is taken before en. With no keyword, the bare path is shown.
                provider.ShowHelp("Admin.chm");
                // A blank file name and a file found in no folder both show nothing, so two
                // entries are expected in all.
                provider.ShowHelp(" ", "Sources");
                provider.ShowHelp("Missing.chm", "Sources");

                Assert.Equal(new[] { english + "#Sources.htm", german }, help.Shown);
            }
            finally
            {
                // CurrentUICulture is thread state, so it is put back even when an assertion
                // fails.
                Thread.CurrentThread.CurrentUICulture = saved;
            }
        }

        [Fact]
        public void NotificationsAreShownByThePresenterAndRemovedByTheirCloseCommand()
        {
            var container = new CompositionContainer(new TypeCatalog(typeof(NotificationPresenterViewModel), typeof(NotificationViewModel)));
            // The static presenter is bound to this container, which supplies both view models.
            NotificationPresenter.Initialize(container);
            var presenter = container.GetExportedValue<INotificationPresenterViewModel>();

            NotificationPresenter.AddNotification(NotificationType.Error, "Title", "Message");
            // With a single text argument, that text becomes the notification's Message, as the
            // last assertion shows.
            NotificationPresenter.AddNotification(NotificationType.Information, "Other");
            // First is the Error notification, which was added first.
            var notification = presenter.Notifications.First();
            Assert.Equal(2, presenter.Notifications.Count);
            Assert.Equal("Message", notification.Message);
            Assert.Equal("Error", ((NotificationViewModel)notification).NotificationLabel);

            // Closing removes it from the presenter, leaving only "Other".
            notification.CloseCommand.Execute(null);
            Assert.Equal("Other", presenter.Notifications.Single().Message);
        }
    }
}
