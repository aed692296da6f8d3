/*
 * Wraps an injected ILicenseProvider in two ways: synchronous pass-through methods that reject
 * blank string arguments before delegating, and ...Async methods that run the wrapped provider's
 * call on a thread pool thread and report the outcome through a caller-supplied callback. Each
 * Async method wraps the provider method in a private delegate and calls BeginInvoke. It passes
 * the calling thread's Dispatcher plus the callback as the async state. When the work finishes,
 * the matching ...Callback method unpacks that state and hands a lambda holding EndInvoke and the
 * user callback, together with that Dispatcher, to SmartDispatcher.BeginInvoke. The only state
 * shared across calls is the wrapped provider and the static logger.
 */
using System;
using System.ComponentModel.Composition;
using System.Runtime.Remoting.Messaging;
using System.Windows.Threading;
using Common.Logging;
using Pelrenor.ApplicationFramework.Support;
using Pelrenor.Licensing.Administrator.Interfaces;

namespace Pelrenor.Licensing.Administrator.Providers
    {
    /// <summary>
    /// The AsyncLicenseProvider allows service methods to be invoked asynchronously, and provides callback overloads for each method
    /// where the return parameters of the underlying service are provided as parameters for the callback method.
    /// </summary>
    [PartCreationPolicy(CreationPolicy.Shared)]
    [Export(typeof(IAsyncLicenseProvider))]
    class AsyncLicenseProvider : IAsyncLicenseProvider, ILicenseProvider
        {
        #region Private Fields

        /// <summary>
        /// Wrapped provider that does the real work. It is set once in the constructor and is never
        /// null afterwards, because the constructor rejects null. Both the synchronous methods and
        /// the asynchronous delegates call straight into it.
        /// </summary>
        private ILicenseProvider _licenseProvider;

        #endregion

        #region Constructors

        /// <summary>
        /// MEF builds this part once per container because of the shared creation policy. It
        /// exports the part only under IAsyncLicenseProvider, so the ILicenseProvider supplied here
        /// comes from some other export, not from this class.
        /// </summary>
        [ImportingConstructor]
        public AsyncLicenseProvider(ILicenseProvider licenseProvider)
            {
            // iLog is a static field, so its initializer has run before any instance constructor,
            // even though the field is declared at the end of the class.
            iLog.TraceFormat("** {0}()", this.GetType().Name);

            if (licenseProvider == null)
                {
                throw new ArgumentNullException("licenseProvider");
                }

            _licenseProvider = licenseProvider;
            }

        #endregion

        #region Public Methods

        /// <summary>
        /// Returns as soon as the call is queued. The callback later receives (result, null) on
        /// success or (false, exception) on failure. The delegate targets the wrapped provider
        /// directly, so the blank-name check in this class's DoesLicenseServerExist does not run on
        /// this path. Any argument problem comes from the wrapped provider and arrives as the
        /// callback's exception.
        /// </summary>
        public void DoesLicenseServerExistAsync(string serviceName, Action<bool, Exception> callback)
            {
            try
                {
                iLog.Trace(">> DoesLicenseServerExistAsync()");

                // Wrapping the provider method in a delegate gives access to the
                // compiler-generated BeginInvoke, which runs the method on a thread pool thread.
                DoesLicenseServerExistDelegate caller = new DoesLicenseServerExistDelegate(_licenseProvider.DoesLicenseServerExist);
                // Dispatcher.CurrentDispatcher must be read here, on the calling thread; read
                // inside the completion callback it would give the thread pool thread's dispatcher
                // instead. Every ...Callback method casts data[0] to Dispatcher and data[1] to the
                // callback, so this array order must be kept.
                caller.BeginInvoke(serviceName, new AsyncCallback(DoesLicenseServerExistCallback), new object[] { Dispatcher.CurrentDispatcher, callback });
                }
            finally
                {
                // Logged right after BeginInvoke queues the work, not when the work completes.
                iLog.Trace("<< DoesLicenseServerExistAsync()");
                }
            }

        /// <summary>
        /// Same pattern as DoesLicenseServerExistAsync. The callback gets (isRunning, null) or
        /// (false, exception), and the wrapped provider is called without this class's blank-name
        /// check.
        /// </summary>
        public void IsLicenseServerRunningAsync(string serviceName, Action<bool, Exception> callback)
            {
            try
                {
                iLog.Trace(">> IsLicenseServerRunningAsync()");

                IsLicenseServerRunningDelegate caller = new IsLicenseServerRunningDelegate(_licenseProvider.IsLicenseServerRunning);
                caller.BeginInvoke(serviceName, new AsyncCallback(IsLicenseServerRunningCallback), new object[] { Dispatcher.CurrentDispatcher, callback });
                }
            finally
                {
                iLog.Trace("<< IsLicenseServerRunningAsync()");
                }
            }

        /// <summary>
        /// The callback receives null on success or the exception thrown by the wrapped
        /// CreateLicenseServer. Arguments go in the order licenseFile, serviceName, logFile, which
        /// differs from ConfigureLicenseServerAsync's serviceName-first order.
        /// </summary>
        public void CreateLicenseServerAsync(string licenseFile, string serviceName, string logFile, Action<Exception> callback)
            {
            try
                {
                iLog.Trace(">> CreateLicenseServerAsync()");

                CreateLicenseServerDelegate caller = new CreateLicenseServerDelegate(_licenseProvider.CreateLicenseServer);
                caller.BeginInvoke(licenseFile, serviceName, logFile, new AsyncCallback(CreateLicenseServerCallback), new object[] { Dispatcher.CurrentDispatcher, callback });
                }
            finally
                {
                iLog.Trace("<< CreateLicenseServerAsync()");
                }
            }

        /// <summary>
        /// Single-argument, exception-only variant. The callback gets null on success or the caught
        /// exception, and the name reaches the wrapped provider unchecked.
        /// </summary>
        public void StartLicenseServerAsync(string serviceName, Action<Exception> callback)
            {
            try
                {
                iLog.Trace(">> StartLicenseServerAsync()");

                StartLicenseServerDelegate caller = new StartLicenseServerDelegate(_licenseProvider.StartLicenseServer);
                caller.BeginInvoke(serviceName, new AsyncCallback(StartLicenseServerCallback), new object[] { System.Windows.Threading.Dispatcher.CurrentDispatcher, callback });
                }
            finally
                {
                iLog.Trace("<< StartLicenseServerAsync()");
                }
            }

        /// <summary>
        /// Same shape as StartLicenseServerAsync, bound to the wrapped StopLicenseServer.
        /// </summary>
        public void StopLicenseServerAsync(string serviceName, Action<Exception> callback)
            {
            try
                {
                iLog.Trace(">> StopLicenseServerAsync()");

                StopLicenseServerDelegate caller = new StopLicenseServerDelegate(_licenseProvider.StopLicenseServer);
                caller.BeginInvoke(serviceName, new AsyncCallback(StopLicenseServerCallback), new object[] { System.Windows.Threading.Dispatcher.CurrentDispatcher, callback });
                }
            finally
                {
                iLog.Trace("<< StopLicenseServerAsync()");
                }
            }

        /// <summary>
        /// Same shape as StartLicenseServerAsync, bound to the wrapped RemoveLicenseServer.
        /// </summary>
        public void RemoveLicenseServerAsync(string serviceName, Action<Exception> callback)
            {
            try
                {
                iLog.Trace(">> RemoveLicenseServerAsync()");

                RemoveLicenseServerDelegate caller = new RemoveLicenseServerDelegate(_licenseProvider.RemoveLicenseServer);
                caller.BeginInvoke(serviceName, new AsyncCallback(RemoveLicenseServerCallback), new object[] { System.Windows.Threading.Dispatcher.CurrentDispatcher, callback });
                }
            finally
                {
                iLog.Trace("<< RemoveLicenseServerAsync()");
                }
            }

        /// <summary>
        /// port is passed on as ushort? unchanged, so null reaches the wrapped provider as is. The
        /// callback gets null or the exception.
        /// </summary>
        public void ConfigureLicenseServerAsync(string serviceName, string licenseFile, string logFile, ushort? port, Action<Exception> callback)
            {
            try
                {
                iLog.Trace(">> ConfigureLicenseServerAsync()");

                ConfigureLicenseServerDelegate caller = new ConfigureLicenseServerDelegate(_licenseProvider.ConfigureLicenseServer);
                caller.BeginInvoke(serviceName, licenseFile, logFile, port, new AsyncCallback(ConfigureLicenseServerCallback), new object[] { System.Windows.Threading.Dispatcher.CurrentDispatcher, callback });
                }
            finally
                {
                iLog.Trace("<< ConfigureLicenseServerAsync()");
                }            
            }

        /// <summary>
        /// Synchronous, although it sits among the Async methods. Only licenseFileName and
        /// logFileName are checked; serviceName goes to the wrapped provider unchecked. The license
        /// name is tested first, so if both names are blank the message names LicenseFileName.
        /// </summary>
        public void ResetLicenseAndLogFileNames(string serviceName, string licenseFileName, string logFileName)
            {
            try
                {
                iLog.Trace(">> ResetLicenseAndLogFileNames()");

                // IsNullOrWhiteSpace rejects null, "" and "   " alike, and the throw happens
                // before the wrapped provider is touched.
                if (String.IsNullOrWhiteSpace(licenseFileName))
                    {
                    throw new ArgumentException("LicenseFileName cannot be null or empty");
                    }

                if (String.IsNullOrWhiteSpace(logFileName))
                    {
                    throw new ArgumentException("LogFileName cannot be null or empty");
                    }

                _licenseProvider.ResetLicenseAndLogFileNames(serviceName, licenseFileName, logFileName);
                }
            finally
                {
                iLog.Trace("<< ResetLicenseAndLogFileNames()");
                }
            }

        /// <summary>
        /// Synchronous pass-through. A blank serviceName throws ArgumentException here. Otherwise
        /// the wrapped provider's answer or exception comes back unchanged, and the finally block
        /// traces the exit in both cases.
        /// </summary>
        public bool DoesLicenseServerExist(string serviceName)
            {
            try
                {
                iLog.Trace(">> DoesLicenseServerExist()");

                if (String.IsNullOrWhiteSpace(serviceName))
                    {
                    throw new ArgumentException("Service name cannot be null or empty");
                    }

                return _licenseProvider.DoesLicenseServerExist(serviceName);
                }
            finally
                {
                iLog.Trace("<< DoesLicenseServerExist()");
                }            
            }

        /// <summary>
        /// Same validation and pass-through as DoesLicenseServerExist, for the running check.
        /// </summary>
        public bool IsLicenseServerRunning(string serviceName)
            {
            try
                {
                iLog.Trace(">> IsLicenseServerRunning()");

                if (String.IsNullOrWhiteSpace(serviceName))
                    {
                    throw new ArgumentException("Service name cannot be null or empty");
                    }

                return _licenseProvider.IsLicenseServerRunning(serviceName);
                }
            finally
                {
                iLog.Trace("<< IsLicenseServerRunning()");
                }
            }

        /// <summary>
        /// Checks run licenseFile, serviceName, logFile in that order, and the first blank one
        /// decides the message. For example, ("", "", "log.txt") reports the license file, not the
        /// service name.
        /// </summary>
        public void CreateLicenseServer(string licenseFile, string serviceName, string logFile)
            {
            try
                {
                iLog.Trace(">> CreateLicenseServer()");

                if (String.IsNullOrWhiteSpace(licenseFile))
                    {
                    throw new ArgumentException("License file cannot be null or empty");
                    }

                if (String.IsNullOrWhiteSpace(serviceName))
                    {
                    throw new ArgumentException("Service name cannot be null or empty");
                    }

                if (String.IsNullOrWhiteSpace(logFile))
                    {
                    throw new ArgumentException("Log file cannot be null or empty");
                    }

                _licenseProvider.CreateLicenseServer(licenseFile, serviceName, logFile);
                }
            finally
                {
                iLog.Trace("<< CreateLicenseServer()");
                }
            }

        /// <summary>
        /// Start, stop and remove share one shape: a single blank-name check, then a direct call to
        /// the wrapped provider.
        /// </summary>
        public void StartLicenseServer(string serviceName)
            {
            try
                {
                iLog.Trace(">> StartLicenseServer()");

                if (String.IsNullOrWhiteSpace(serviceName))
                    {
                    throw new ArgumentException("Service name cannot be null or empty");
                    }

                _licenseProvider.StartLicenseServer(serviceName);
                }
            finally
                {
                iLog.Trace("<< StartLicenseServer()");
                }
            }

        public void StopLicenseServer(string serviceName)
            {
            try
                {
                iLog.Trace(">> StopLicenseServer()");

                if (String.IsNullOrWhiteSpace(serviceName))
                    {
                    throw new ArgumentException("Service name cannot be null or empty");
                    }

                _licenseProvider.StopLicenseServer(serviceName);
                }
            finally
                {
                iLog.Trace("<< StopLicenseServer()");
                }            
            }

        public void RemoveLicenseServer(string serviceName)
            {
            try
                {
                iLog.Trace(">> RemoveLicenseServer()");

                if (String.IsNullOrWhiteSpace(serviceName))
                    {
                    throw new ArgumentException("Service name cannot be null or empty");
                    }

                _licenseProvider.RemoveLicenseServer(serviceName);
                }
            finally
                {
                iLog.Trace("<< RemoveLicenseServer()");
                }            
            }

        /// <summary>
        /// All three strings must be non-blank, checked serviceName first, then licenseFile, then
        /// logFile. port is not checked and may be null.
        /// </summary>
        public void ConfigureLicenseServer(string serviceName, string licenseFile, string logFile, ushort? port)
            {
            try
                {
                iLog.Trace(">> ConfigureLicenseServer()");

                if (String.IsNullOrWhiteSpace(serviceName))
                    {
                    throw new ArgumentException("Service name cannot be null or empty");
                    }

                if (String.IsNullOrWhiteSpace(licenseFile))
                    {
                    throw new ArgumentException("License file cannot be null or empty");
                    }

                if (String.IsNullOrWhiteSpace(logFile))
                    {
                    throw new ArgumentException("Log file cannot be null or empty");
                    }

                _licenseProvider.ConfigureLicenseServer(serviceName, licenseFile, logFile, port);
                }
            finally
                {
                iLog.Trace("<< ConfigureLicenseServer()");
                }
            }

        #endregion

        #region Private Methods

        #region Delegates

        /// <summary>
        /// Private delegate types matching the wrapped provider's signatures. Each exists so
        /// BeginInvoke and EndInvoke can be used for that operation, and each ...Callback casts
        /// AsyncDelegate back to the same type. A signature change must therefore be made to the
        /// provider method, its delegate and its callback together.
        /// </summary>
        private delegate bool DoesLicenseServerExistDelegate(string serviceName);
        private delegate bool IsLicenseServerRunningDelegate(string serviceName);
        private delegate void CreateLicenseServerDelegate(string licenseFile, string serviceName, string logFile);
        private delegate void StartLicenseServerDelegate(string serviceName);
        private delegate void StopLicenseServerDelegate(string serviceName);
        private delegate void RemoveLicenseServerDelegate(string serviceName);
        private delegate void ConfigureLicenseServerDelegate(string serviceName, string licenseFile, string logFile, ushort? port);

        #endregion Delegates

        #region Callbacks

        /// <summary>
        /// Runs on a thread pool thread when the BeginInvoke work completes. It does not finish the
        /// call itself; EndInvoke is left to the lambda passed to SmartDispatcher together with the
        /// originating dispatcher.
        /// </summary>
        private void DoesLicenseServerExistCallback(IAsyncResult results)
            {
            iLog.Trace(">> DoesLicenseServerExistCallback()");

            // The IAsyncResult returned by a delegate's BeginInvoke is a remoting AsyncResult,
            // which exposes the delegate the call was started with through AsyncDelegate.
            AsyncResult ar = (AsyncResult)results;
            DoesLicenseServerExistDelegate caller = (DoesLicenseServerExistDelegate)ar.AsyncDelegate;
            // Unpacks the [dispatcher, callback] array built in DoesLicenseServerExistAsync.
            object[] data = (object[])ar.AsyncState;

            Dispatcher dispatcher = (Dispatcher)data[0];
            Action<bool, Exception> callback = (Action<bool, Exception>)data[1];

            // The lambda, not this method, calls EndInvoke and the user callback. It is handed
            // over together with the dispatcher captured when the call started.
            SmartDispatcher.BeginInvoke(dispatcher, () =>
                {
                // Stays false when EndInvoke throws, so callers must look at the error argument
                // before trusting the bool.
                bool exists = false;
                Exception error = null;

                try
                    {
                    // EndInvoke rethrows any exception the wrapped provider threw on the worker
                    // thread. Catching it here turns the failure into the callback's second
                    // argument rather than letting it escape the lambda.
                    exists = caller.EndInvoke(results);
                    }
                catch (Exception ex)
                    {
                    error = ex;
                    }

                // EndInvoke has already been called by this point, so a null callback still
                // completes the asynchronous call and the result is simply dropped.
                if (callback != null)
                    {
                    callback(exists, error);
                    }
                });

            iLog.Trace("<< DoesLicenseServerExistCallback()");            
            }

        /// <summary>
        /// Same flow as DoesLicenseServerExistCallback, reading the state built in
        /// IsLicenseServerRunningAsync.
        /// </summary>
        private void IsLicenseServerRunningCallback(IAsyncResult results)
            {
            iLog.Trace(">> IsLicenseServerRunningCallback()");

            AsyncResult ar = (AsyncResult)results;
            IsLicenseServerRunningDelegate caller = (IsLicenseServerRunningDelegate)ar.AsyncDelegate;
            object[] data = (object[])ar.AsyncState;

            Dispatcher dispatcher = (Dispatcher)data[0];
            Action<bool, Exception> callback = (Action<bool, Exception>)data[1];

            SmartDispatcher.BeginInvoke(dispatcher, () =>
                {
                bool isRunning = false;
                Exception error = null;

                try
                    {
                    // Any exception thrown by the wrapped IsLicenseServerRunning surfaces here and
                    // is passed on as error, with isRunning left false.
                    isRunning = caller.EndInvoke(results);
                    }
                catch (Exception ex)
                    {
                    error = ex;
                    }

                if (callback != null)
                    {
                    callback(isRunning, error);
                    }
                });

            iLog.Trace("<< IsLicenseServerRunningCallback()");
            }

        /// <summary>
        /// Exception-only variant: EndInvoke returns nothing, so the callback gets only null on
        /// success or the caught exception. The start, stop, remove and configure callbacks below
        /// follow this exact shape with their own delegate type.
        /// </summary>
        private void CreateLicenseServerCallback(IAsyncResult results)
            {
            iLog.Trace(">> CreateLicenseServerCallback()");

            AsyncResult ar = (AsyncResult)results;
            CreateLicenseServerDelegate caller = (CreateLicenseServerDelegate)ar.AsyncDelegate;
            object[] data = (object[])ar.AsyncState;

            Dispatcher dispatcher = (Dispatcher)data[0];
            Action<Exception> callback = (Action<Exception>)data[1];

            SmartDispatcher.BeginInvoke(dispatcher, () =>
                {
                Exception error = null;

                try
                    {
                    // Called only for its rethrow; a completed call with no exception leaves error
                    // null.
                    caller.EndInvoke(results);
                    }
                catch (Exception ex)
                    {
                    error = ex;
                    }

                if (callback != null)
                    {
                    callback(error);
                    }
                });

            iLog.Trace("<< CreateLicenseServerCallback()");
            }

        /// <summary>
        /// Completes StartLicenseServerAsync; the data array holds the dispatcher and an
        /// Action&lt;Exception&gt;.
        /// </summary>
        private void StartLicenseServerCallback(IAsyncResult results)
            {
            iLog.Trace(">> StartLicenseServerCallback()");

            AsyncResult ar = (AsyncResult)results;
            StartLicenseServerDelegate caller = (StartLicenseServerDelegate)ar.AsyncDelegate;
            object[] data = (object[])ar.AsyncState;

            Dispatcher dispatcher = (Dispatcher)data[0];
            Action<Exception> callback = (Action<Exception>)data[1];

            SmartDispatcher.BeginInvoke(dispatcher, () =>
                {
                Exception error = null;

                try
                    {
                    caller.EndInvoke(results);
                    }
                catch (Exception ex)
                    {
                    error = ex;
                    }

                if (callback != null)
                    {
                    callback(error);
                    }
                });

            iLog.Trace("<< StartLicenseServerCallback()");
            }

        /// <summary>
        /// Completes StopLicenseServerAsync in the same way.
        /// </summary>
        private void StopLicenseServerCallback(IAsyncResult results)
            {
            iLog.Trace(">> StopLicenseServerCallback()");

            AsyncResult ar = (AsyncResult)results;
            StopLicenseServerDelegate caller = (StopLicenseServerDelegate)ar.AsyncDelegate;
            object[] data = (object[])ar.AsyncState;

            Dispatcher dispatcher = (Dispatcher)data[0];
            Action<Exception> callback = (Action<Exception>)data[1];

            SmartDispatcher.BeginInvoke(dispatcher, () =>
                {
                Exception error = null;

                try
                    {
                    caller.EndInvoke(results);
                    }
                catch (Exception ex)
                    {
                    error = ex;
                    }

                if (callback != null)
                    {
                    callback(error);
                    }
                });

            iLog.Trace("<< StopLicenseServerCallback()");
            }

        /// <summary>
        /// Completes RemoveLicenseServerAsync in the same way.
        /// </summary>
        private void RemoveLicenseServerCallback(IAsyncResult results)
            {
            iLog.Trace(">> RemoveLicenseServerCallback()");

            AsyncResult ar = (AsyncResult)results;
            RemoveLicenseServerDelegate caller = (RemoveLicenseServerDelegate)ar.AsyncDelegate;
            object[] data = (object[])ar.AsyncState;

            Dispatcher dispatcher = (Dispatcher)data[0];
            Action<Exception> callback = (Action<Exception>)data[1];

            SmartDispatcher.BeginInvoke(dispatcher, () =>
                {
                Exception error = null;

                try
                    {
                    caller.EndInvoke(results);
                    }
                catch (Exception ex)
                    {
                    error = ex;
                    }

                if (callback != null)
                    {
                    callback(error);
                    }
                });

            iLog.Trace("<< RemoveLicenseServerCallback()");
            }

        /// <summary>
        /// Completes ConfigureLicenseServerAsync in the same way; the port and file names are not
        /// needed here because EndInvoke takes only the async result.
        /// </summary>
        private void ConfigureLicenseServerCallback(IAsyncResult results)
            {
            iLog.Trace(">> ConfigureLicenseServerCallback()");

            AsyncResult ar = (AsyncResult)results;
            ConfigureLicenseServerDelegate caller = (ConfigureLicenseServerDelegate)ar.AsyncDelegate;
            object[] data = (object[])ar.AsyncState;

            Dispatcher dispatcher = (Dispatcher)data[0];
            Action<Exception> callback = (Action<Exception>)data[1];

            SmartDispatcher.BeginInvoke(dispatcher, () =>
                {
                Exception error = null;

                try
                    {
                    caller.EndInvoke(results);
                    }
                catch (Exception ex)
                    {
                    error = ex;
                    }

                if (callback != null)
                    {
                    callback(error);
                    }
                });

            iLog.Trace("<< ConfigureLicenseServerCallback()");
            }

        #endregion Callbacks

        #endregion Private Methods

        #region Private Fields

        /// <summary>
        /// Logger shared by all instances. Because it is static, it is ready before the
        /// constructor's first trace.
        /// </summary>
        private static readonly ILog iLog = LogManager.GetCurrentClassLogger();

        #endregion

        }
    }
