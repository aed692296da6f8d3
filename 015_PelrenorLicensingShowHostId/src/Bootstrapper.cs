namespace Pelrenor.Licensing.ShowHostId
{
    using System;
    using System.ComponentModel.Composition.Hosting;

    using Pelrenor.ApplicationFramework;
    using Pelrenor.Licensing.HostIdControl;

    using Common.Logging;

    //
    // Implementation of the BootstrapperBase class (Pelrenor.ApplicationFramework).
    // The bootstrapper performs all the wiring-up between the application and the MEF 
    // imports.  The bootstrapper is called during application startup. 
    //
    internal class Bootstrapper : BootstrapperBase
    {
        /// <summary>
        /// The current instance of <see cref="ILog"/>.
        /// </summary>
        private readonly ILog iLog = LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Instantiates the instance of <see cref="Pelrenor.Licensing.ShowHostId.Bootstrapper"/>.
        /// </summary>
        public Bootstrapper()
        {
        }

        /// <summary>
        /// Configures the <see cref="AggregateCatalog"/> used by MEF.
        /// </summary>
        protected override void ConfigureCatalog()
        {
            // The catch logs and rethrows, so a catalog failure still stops startup. The finally
            // block writes the exit trace on both the normal and the failing path.
            try
            {
                iLog.Trace(">> ConfigureCatalog()");

                // Be sure to call base class 
                base.ConfigureCatalog();

                // Add other part types that export values or imports values.
                Catalog.Catalogs.Add(new AssemblyCatalog(typeof(Bootstrapper).Assembly));

                // Add the parts of the host id control's assembly
                Catalog.Catalogs.Add(new AssemblyCatalog(typeof(HostIdResources).Assembly));
            }
            catch (Exception ex)
            {
                iLog.Error(ex);
                throw;
            }
            finally
            {
                iLog.Trace("<< ConfigureCatalog()");
            }
        }

        protected override void MergeResources()
        {
            try
            {
                iLog.Trace(">> MergeResources()");

                // Called after the Shell has been created. This method
                // will merge a current style resource dictionary into the 
                // global application resource dictionary.
                base.MergeResources();

                // Relative pack-style URI: the assembly short name, then ";component/", then the
                // path inside that assembly. Renaming the HostIdControl assembly or moving the
                // XAML file breaks this lookup.
                string source = "/Pelrenor.Licensing.HostIdControl;component/HostIdControlResources.xaml";

                Uri resourceUri = new Uri(source, UriKind.Relative);

                System.Windows.ResourceDictionary resource = new System.Windows.ResourceDictionary();

                // Setting Source loads and parses the dictionary at once. A missing or malformed
                // resource throws here and is logged and rethrown below.
                resource.Source = resourceUri;

                // This is added after base.MergeResources. Later merged dictionaries take
                // precedence in WPF lookup, so on a duplicate key these host-id styles win.
                System.Windows.Application.Current.Resources.MergedDictionaries.Add(resource);
            }
            catch (Exception ex)
            {
                iLog.Error(ex);
                throw;
            }
            finally
            {
                iLog.Trace("<< MergeResources()");
            }
        }

        /// <summary>
        /// Initializes the Shell object.
        /// </summary>
        protected override void InitializeShell()
        {
            base.InitializeShell();

            // The shell may not be a Window. In that case the window settings below are skipped.
            System.Windows.Window window = this.Shell as System.Windows.Window;
            
            if (window != null)
            {
                // NoResize keeps the window at its laid-out size.
                window.ResizeMode = System.Windows.ResizeMode.NoResize;
                // Name and Uid are set to the same fixed identifier.
                window.Name = "HostIDShell";
                window.Uid = "HostIDShell";
            }
        }
    }
}
