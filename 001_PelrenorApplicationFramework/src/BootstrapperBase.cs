using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Linq;
using System.Windows;

using Pelrenor.ApplicationFramework;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.ApplicationFramework
{
    /// <summary>
    /// This is the generic <c>IBootstrapper</c> implementation.  You can derive from this class to cover more
    /// specific bootstrapping scenarios.  The derived classes can selectively override individual methods to deal 
    /// with specific needs or just accept the defaults.
    /// </summary>
    public abstract class BootstrapperBase : IDisposable
    {
        /// <summary>
        /// Current Bootstrapper's Catalog
        /// </summary>
        public AggregateCatalog Catalog { get; protected set; }

        /// <summary>
        /// Curren Bootstrapper's Container
        /// </summary>
        public CompositionContainer Container { get; protected set; }

        /// <summary>
        /// Current Bootsrapper's Shell view
        /// </summary>
        public DependencyObject Shell { get; protected set; }

        readonly Common.Logging.ILog iLog = Common.Logging.LogManager.GetCurrentClassLogger();

        /// <summary>
        /// Initializes a new instance of the <c>Bootstrapper</c> class.
        /// </summary>
        public BootstrapperBase()
        {
            // GetType() reports the derived class's name, not BootstrapperBase.
            iLog.TraceFormat("** {0}()", new object[] { GetType().Name });
        }

        /// <summary>
        /// This method Runs the Methods to create the Catalog, Container and Shell Views.
        /// </summary>
        public void Run()
        {
            // Steps run in a fixed order. Resources are merged before the shell is created so the
            // shell can resolve them, and each step reads the property set by the one before it.
            try
            {
                iLog.Trace(">> Run()");

                MergeResources();

                this.Catalog = CreateCatalog();
                ConfigureCatalog();
                // Container must be assigned before ConfigureContainer, because
                // RegisterBootstrapperProvidedTypes reads this.Container and this.Catalog.
                this.Container = CreateContainer();
                ConfigureContainer();

                // This convenience class enables simple access to parts through out the application 
                MEFContext.Container = this.Container;

                // Shell must be assigned before InitializeShell, which composes and initializes
                // this.Shell.
                this.Shell = CreateShell();
                InitializeShell();

                // Only an IShell is shown. Any other shell is created and initialized, but Run
                // never shows it.
                IShell shell = this.Shell as IShell;
                if (shell != null)
                {
                    // show the shell shell
                    shell.Show();
                }
            }
            catch (Exception ex)
            {
                // Every step logs its own exception and rethrows, so one failure is logged twice:
                // once in the step and once here. A bare throw keeps the original stack trace.
                iLog.Error(ex);
                throw;
            }
            finally
            {
                iLog.Trace("<< Run()");
            }
        }

        /// <summary>
        /// This virtual methods merges the resources.
        /// </summary>
        protected virtual void MergeResources()
        {
            try
            {
                iLog.Trace(">> MergeResources()");

                string myAssemblyName = "/Pelrenor.ApplicationFramework;component/ApplicationFrameworkResources.xaml";
                Uri resourceUri = new Uri(myAssemblyName, UriKind.Relative);
                ResourceDictionary uiResourceDictionary = new ResourceDictionary();
                // Setting Source loads the XAML at once, so a missing or malformed resource file
                // fails here rather than at first use.
                uiResourceDictionary.Source = resourceUri;

                // This needs a running Application. If Application.Current is null, this throws
                // and Run rethrows the exception, unlike InitializeShell, which checks for null.
                Application.Current.Resources.MergedDictionaries.Add(uiResourceDictionary);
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
        /// This virtual methods returns a new, empty catalog.
        /// Derived classes can override this method to provide a catalog with additional parts.
        /// </summary>
        /// <returns>re-initialized catalog</returns>
        protected virtual AggregateCatalog CreateCatalog()
        {
            try
            {
                iLog.Trace(">> CreateCatalog()");
                return new AggregateCatalog();
            }
            catch (Exception ex)
            {
                iLog.Error(ex);
                throw;
            }
            finally
            {
                iLog.Trace("<< CreateCatalog()");
            }
        }

        /// <summary>
        /// This virtual methods adds the default catalog to the master catalog which only contains the defualt bits
        /// from the Bootstrapper assembly.
        /// Derived classes can override this method to provide a catalog with additional parts.
        /// </summary>
        protected virtual void ConfigureCatalog()
        {
            try
            {
                iLog.Trace(">> ConfigureCatalog()");
                // This adds only the parts from the framework's own assembly. An override that
                // skips the base call loses them unless it adds them itself.
                AssemblyCatalog thisAssemblyCatalog = new AssemblyCatalog(typeof(BootstrapperBase).Assembly);
                this.Catalog.Catalogs.Add(thisAssemblyCatalog);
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

        /// <summary>
        /// This virtual method simply initializes a <c>CompositionContainer</c> with the catalog assigned
        /// in the <c>Catalog</c> property.
        /// </summary>
        /// <returns>re-initialized contaier</returns>
        protected virtual CompositionContainer CreateContainer()
        {
            try
            {
                iLog.Trace(">> CreateContainer()");
                // The container is built over the Catalog property, so CreateCatalog must have run
                // first.
                return new CompositionContainer(this.Catalog);
            }
            catch (Exception ex)
            {
                iLog.Error(ex);
                throw;
            }
            finally
            {
                iLog.Trace("<< CreateContainer()");
            }
        }

        /// <summary>
        /// This virtual method by default registers any relevant types provided by the bootstrapper
        /// itself, including the <c>CompositionContainer</c> and the <c>AggregateCatalog</c>.
        /// </summary>
        protected virtual void ConfigureContainer()
        {
            iLog.Trace(">> ConfigureContainer()");

            this.RegisterBootstrapperProvidedTypes();

            iLog.Trace("<< ConfigureContainer()");
        }

        /// <summary>
        /// This exports the container and catalog so parts can import them. An override of
        /// ConfigureContainer that omits this call removes those exports.
        /// </summary>
        protected void RegisterBootstrapperProvidedTypes()
        {
            iLog.Trace(">> RegisterBootstrapperProvidedTypes()");

            CompositionBatch batch = new CompositionBatch();

            batch.AddExportedValue<CompositionContainer>(this.Container);
            batch.AddExportedValue<AggregateCatalog>(this.Catalog);

            this.Container.Compose(batch);

            iLog.Trace("<< RegisterBootstrapperProvidedTypes()");
        }

        /// <summary>
        /// This method creates the shell view instance to use
        /// </summary>
        /// <returns></returns>
        protected virtual DependencyObject CreateShell()
        {
            try
            {
                iLog.Trace(">> CreateShell()");

                Shell shell = new Shell();
                return shell;
            }
            catch (Exception ex)
            {
                iLog.Error(ex);
                throw;
            }
            finally
            {
                iLog.Trace("<< CreateShell()");
            }
        }

        /// <summary>
        /// This virtual method performs some basic service integration for the shell view and IShellView view,
        /// if the view implements that interface.  At this point, it
        /// calls Initialize and ResolveRegions.
        /// </summary>
        protected virtual void InitializeShell()
        {
            try
            {
                iLog.Trace(">> InitializeShell()");

                // Normally this bootstrapping code run directly after AggregateCatalog construction which
                // is before WPF Application class become available i.e. Application.Current will return null
                // in those situation

                // The shell gets a chance to satisfy its own imports.
                AttributedModelServices.ComposeParts(this.Container, this.Shell);

                // If the view implements the ISHellView interface, we call any relevant methods..
                //
                IShell shellView = this.Shell as IShell;
                // Initialize runs before ResolveRegions, so region setup can rely on whatever
                // Initialize prepared.
                if (shellView != null)
                {
                    shellView.Initialize();

                    // calls ResolveRegions in the Shell subclass, to setup the show layout and resolve regions.
                    shellView.ResolveRegions();
                }

                // The framework replaces the main window with the shell window that is ultimately shown.
                if (Application.Current != null)
                {
                    Window currentMainWindow = Application.Current.MainWindow;

                    // This is a reference comparison, so MainWindow is reassigned only when it is
                    // not already this shell instance.
                    if (currentMainWindow != this.Shell)
                    {
                        iLog.Trace("Replacing MainWindow with the shell window.");
                        Application.Current.MainWindow = this.Shell as Window;
                    }
                }
            }
            catch (Exception ex)
            {
                iLog.Error(ex);
                throw;
            }
            finally
            {
                iLog.Trace("<< InitializeShell()");
            }
        }


        /// <summary>
        /// Dispose method in IDisposable
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Private Dispose method of IDisposable
        /// </summary>
        /// <param name="disposing"></param>
        private void Dispose(bool disposing)
        {
            // Only Dispose() calls this, always with true, so the false branch does nothing.
            if (disposing)
            {
                iLog.TraceFormat("?? {0}()", new object[] { GetType().Name });

                // The container is disposed before the catalog it was built over. Nulling both
                // makes a second Dispose call do nothing.
                if (this.Container != null)
                {
                    this.Container.Dispose();
                    this.Container = null;
                }

                if (this.Catalog != null)
                {
                    this.Catalog.Dispose();
                    this.Catalog = null;
                }
            }
        }
    }
}
