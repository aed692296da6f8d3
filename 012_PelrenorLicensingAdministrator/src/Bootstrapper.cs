/*
 * Adjusts the startup steps of the application framework's BootstrapperBase, and each override
 * runs the base step first and then adds to it. The composition catalog gains this assembly and
 * the HostIdControl assembly, so parts exported from either can be found. The HostIdControl
 * resource dictionary is merged into the application resources, and a Window shell is given a
 * fixed name.
 */
using System;
using System.ComponentModel.Composition.Hosting;
using System.Windows;
using Common.Logging;
using Pelrenor.ApplicationFramework;
using Pelrenor.Licensing.HostIdControl;


namespace Pelrenor.Licensing.Administrator
{
    class Bootstrapper : BootstrapperBase
    {
        private readonly ILog iLog = LogManager.GetCurrentClassLogger();

        protected override void ConfigureCatalog()
        {
            try
            {
                this.iLog.Trace(">> ConfigureCatalog()");
                base.ConfigureCatalog();
                base.Catalog.Catalogs.Add(new AssemblyCatalog(typeof(Bootstrapper).Assembly));
                base.Catalog.Catalogs.Add(new AssemblyCatalog(typeof(HostIdResources).Assembly));
            }
            catch (Exception ex)
            {
                iLog.Error(ex);
                // The error is logged and then rethrown unchanged, so startup still fails with the
                // original exception.
                throw;
            }
            finally
            {
                this.iLog.Trace("<< ConfigureCatalog()");
            }
        }


        protected override void MergeResources()
        {
            try
            {
                this.iLog.Trace(">> MergeResources()");
                base.MergeResources();
                // This relative pack URI has the form /AssemblyName;component/path, so the XAML
                // loads from the HostIdControl assembly rather than from this one.
                string p = "/Pelrenor.Licensing.HostIdControl;component/HostIdControlResources.xaml";
                Uri u = new Uri(p, UriKind.Relative);
                ResourceDictionary hostIdRD = new ResourceDictionary();
                hostIdRD.Source = u;
                Application.Current.Resources.MergedDictionaries.Add(hostIdRD);
            }
            catch (Exception ex)
            {
                iLog.Error(ex);
                throw;
            }
            finally
            {
                this.iLog.Trace("<< MergeResources()");
            }
        }


        protected override void InitializeShell()
        {
            base.InitializeShell();
            Window window = this.Shell as Window;

            // A shell that is not a Window is left unnamed.
            if (window != null)
            {
                window.Name = "LicenseAdministratorShell";
                window.Uid = "LicenseAdministratorShell";
            }
        }
    }
}
