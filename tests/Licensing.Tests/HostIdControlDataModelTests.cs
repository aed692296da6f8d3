/*
 * Loads the host-id data model on a separate thread that owns a dispatcher. It checks that every
 * property change arrives on that thread, in value-then-flag pairs. The test runs in the
 * HardwareKey collection, apart from the tests that set the hardware-key environment variable, and
 * expects only the composite id to be found.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Windows.Threading;
using Pelrenor.Licensing.HostIdControl;
using Pelrenor.Licensing.HostIdControl.Interfaces;
using Xunit;

namespace Licensing.Tests
{
    [Collection("HardwareKey")]
    public class HostIdControlDataModelTests
    {
        [Fact]
        public void EachIdAnswerRaisesItsValueThenItsHasFlagOnTheModelsDispatcher()
        {
            var raised = new List<string>();
            IHostIdControlDataModel model = null;
            var dispatcherThread = new Thread(() =>
            {
                model = LicensingApiTests.Compose().GetExportedValue<IHostIdControlDataModel>();
                int dispatcherThreadId = Thread.CurrentThread.ManagedThreadId;
                // A change raised on any other thread is recorded as a marker, which breaks the
                // count and index checks.
                model.PropertyChanged += (s, e) => raised.Add(Thread.CurrentThread.ManagedThreadId == dispatcherThreadId ? e.PropertyName : "off the dispatcher");
                var loading = new DispatcherFrame();
                model.LoadData(() => loading.Continue = false);
                Dispatcher.PushFrame(loading);
            }) { IsBackground = true };
            dispatcherThread.Start();

            // Joining waits until LoadData has finished and the frame has returned; the 30-second
            // limit turns a hang into a failure.
            Assert.True(dispatcherThread.Join(TimeSpan.FromSeconds(30)));
            // Eight notifications: one value and one Has flag for each of the four ids.
            Assert.Equal(8, raised.Count);
            foreach (var name in new[] { "CompositeId", "HardwareKeyId", "AmazonEC2EIPId", "AmazonEC2IIDId" })
            {
                // Each Has flag must come directly after its id's value. For example, if
                // HardwareKeyId is at index 2, HasHardwareKeyId must be at 3.
                Assert.Equal(raised.IndexOf(name) + 1, raised.IndexOf("Has" + name));
            }
            Assert.True(model.HasCompositeId);
            Assert.False(model.HasHardwareKeyId || model.HasAmazonEC2EIPId || model.HasAmazonEC2IIDId);
            // With no hardware key id found, the driver version reads the not-installed status
            // text.
            Assert.Equal(HostIdResources.Status_NotInstalled, model.HardwareKeyDriverVersion);
        }
    }
}
