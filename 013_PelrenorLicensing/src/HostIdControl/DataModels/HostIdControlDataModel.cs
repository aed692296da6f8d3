using System;
using System.ComponentModel.Composition;
using System.Windows.Threading;
using Common.Logging;
using Pelrenor.ApplicationFramework;
using Pelrenor.Licensing.HostIdControl.Interfaces;
using Stubs.HardwareKey;

namespace Pelrenor.Licensing.HostIdControl.DataModels
{
    /// <summary>
    /// Asks the licensing API for the four host ids; each answer arrives on a pool thread and is
    /// set on this model's dispatcher, raising the value's name and then its Has flag.
    /// </summary>
    [Export(typeof(IHostIdControlDataModel)), Export]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal sealed class HostIdControlDataModel : DataModelBase, IHostIdControlDataModel
    {
        private static readonly ILog iLog = LogManager.GetCurrentClassLogger();
        private readonly ILicensingAPI _licensingAPI;
        private readonly HardwareKeyDriver _hardwareKeyDriver;
        private int _pendingAnswers;

        [ImportingConstructor]
        public HostIdControlDataModel(ILicensingAPI licensingAPI, HardwareKeyDriver hardwareKeyDriver)
        {
            iLog.TraceFormat("** {0}()", GetType().Name);

            if (licensingAPI == null)
            {
                throw new ArgumentNullException("licensingAPI");
            }

            if (hardwareKeyDriver == null)
            {
                throw new ArgumentNullException("hardwareKeyDriver");
            }

            _licensingAPI = licensingAPI;
            _hardwareKeyDriver = hardwareKeyDriver;
            ReadHardwareKeyDriverVersion();
        }

        public bool HasCompositeId { get; private set; }

        public string CompositeId { get; private set; }

        public bool HasHardwareKeyId { get; private set; }

        public string HardwareKeyId { get; private set; }

        public bool HasAmazonEC2EIPId { get; private set; }

        public string AmazonEC2EIPId { get; private set; }

        public bool HasAmazonEC2IIDId { get; private set; }

        public string AmazonEC2IIDId { get; private set; }

        public string HardwareKeyDriverVersion { get; private set; }

        /// <summary>
        /// Reads the installed hardware key driver's version again (after an install).
        /// </summary>
        internal void ReadHardwareKeyDriverVersion()
        {
            HardwareKeyDriverVersion = _hardwareKeyDriver.InstalledVersion ?? HostIdResources.Status_NotInstalled;
            OnPropertyChanged("HardwareKeyDriverVersion");
        }

        protected override void DoLoadData()
        {
            _pendingAnswers = 4;
            _licensingAPI.GetCompositeId(OnAnswer("CompositeId", (id, present) => { CompositeId = id; HasCompositeId = present; }));
            _licensingAPI.GetAmazonEC2EIPId(OnAnswer("AmazonEC2EIPId", (id, present) => { AmazonEC2EIPId = id; HasAmazonEC2EIPId = present; }));
            _licensingAPI.GetAmazonEC2IIDId(OnAnswer("AmazonEC2IIDId", (id, present) => { AmazonEC2IIDId = id; HasAmazonEC2IIDId = present; }));
            _licensingAPI.GetHardwareKeyId(OnAnswer("HardwareKeyId", (id, present) => { HardwareKeyId = id; HasHardwareKeyId = present; }));
        }

        /// <summary>
        /// An id is present when it came back without an error and not empty. The load is complete
        /// once all four have answered.
        /// </summary>
        private Action<string, Exception> OnAnswer(string name, Action<string, bool> set)
        {
            return (id, ex) => Dispatcher.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                if (ex != null)
                {
                    iLog.Error(name, ex);
                }

                set(id, ex == null && !string.IsNullOrEmpty(id));
                OnPropertyChanged(name);
                OnPropertyChanged("Has" + name);

                if (--_pendingAnswers == 0)
                {
                    OnDataLoaded();
                }
            }));
        }
    }
}
