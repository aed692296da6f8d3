/*
 * Checks the validation rules of the add-server dialog and the port dialog through their view
 * models. Validate gives the overall result, and the indexer returns the error text for the named
 * property.
 */
using System.Net;
using System.Net.Sockets;
using Pelrenor.Licensing.Administrator;
using Pelrenor.Licensing.Administrator.Interfaces;
using Pelrenor.Licensing.Administrator.Support;
using Pelrenor.Licensing.Administrator.ViewModels;
using Xunit;

namespace Administrator.Tests
{
    /// <summary>
    /// The rules behind the add-server and port dialogs, through their view models' validation.
    /// </summary>
    public class RulesTests : Setup
    {
        [Fact]
        public void AServerNeedsAUniqueNameAndAPortInRange()
        {
            var sources = Container.GetExportedValue<ILicenseSourcesDataModel>();
            sources.AddLicenseSource(new Source { Name = "Server1", IsFolder = true });
            // The dialog validates against a list that already holds Server1 as a folder source.
            var dialog = new EditableLicenseSourceViewModel(sources);

            dialog.Name = " ";
            Assert.False(dialog.Validate());
            Assert.Equal(ModuleResources.LicenseSourceNameCannotBeNull, dialog["Name"]);
            // The name check ignores case, and folder sources count too, so SERVER1 clashes with
            // Server1.
            dialog.Name = "SERVER1";
            Assert.False(dialog.Validate());
            Assert.Equal(ModuleResources.LicenseSourceNameIsNotUnique, dialog["Name"]);

            dialog.Name = "server2";
            // Port 0 is refused, 27000 is accepted, and no port at all (null) is also accepted.
            dialog.Port = 0;
            Assert.False(dialog.Validate());
            Assert.Equal(ModuleResources.ErrorInvalidPort, dialog["Port"]);
            dialog.Port = 27000;
            Assert.True(dialog.Validate());
            dialog.Port = null;
            Assert.True(dialog.Validate());
        }

        [Fact]
        public void APortInUseIsRefusedUnlessTheRunningLocalServerHoldsIt()
        {
            // Binding to port 0 makes the system pick a free port, which the listener then holds
            // as a port in use.
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            try
            {
                ushort port = (ushort)((IPEndPoint)listener.LocalEndpoint).Port;
                var dialog = new ConfigureLicensePortViewModel { Port = port };

                Assert.False(dialog.Validate());
                Assert.Equal(ModuleResources.ErrorPortInUse, dialog["Port"]);
                // The indexer is read without calling Validate, and for 0 it reports an invalid
                // port rather than a port in use.
                dialog.Port = 0;
                Assert.Equal(ModuleResources.ErrorInvalidPort, dialog["Port"]);
                dialog.Port = port;
                // Matching the current port alone is not enough. The dialog accepts the port only
                // when it is also told that the local server is running.
                dialog.CurrentPort = port;
                Assert.False(dialog.Validate());
                dialog.IsLocalLicenseServerRunning = true;
                Assert.True(dialog.Validate());
            }
            finally
            {
                // The listener is stopped even when an assertion fails, so the port is released.
                listener.Stop();
            }
        }
    }
}
