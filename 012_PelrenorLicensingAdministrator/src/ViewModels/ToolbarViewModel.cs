/*
 * Exposes the application's command objects as toolbar-bindable properties through a single shared
 * MEF export, so every importer of IToolbarViewModel receives the same instance. The constructor
 * copies each command once from the injected ILicenseSourcesCommands, and the toolbar binds to
 * these properties; later changes to the commands object's properties are not picked up here.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows.Input;

using Common.Logging;

using Pelrenor.ApplicationFramework;
using Pelrenor.Licensing.Administrator.Interfaces;

namespace Pelrenor.Licensing.Administrator.ViewModels
{
	/// <summary>
	/// The view model for the toolbar.
	/// </summary>
	[PartCreationPolicy(CreationPolicy.Shared)]
	[Export(typeof(IToolbarViewModel))]
	internal class ToolbarViewModel : ViewModelBase, IToolbarViewModel
	{
		private static readonly ILog iLog = LogManager.GetCurrentClassLogger();

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name = "commands">A reference to the <see cref="ILicenseSourcesCommands" /> instance defining the various application commands.</param>
		[ImportingConstructor]
		public ToolbarViewModel(ILicenseSourcesCommands commands)
		{
			// Logged before validation, so a construction attempt is traced even when commands
			// turns out to be null.
			iLog.TraceFormat("** {0}()", GetType().Name);

			// Validate parameter(s)
			if (commands == null) throw new ArgumentNullException("commands");

			// Retrieve the user commands
			ImportLicenseFileCommand = commands.ImportLicenseFileCommand;
			// Several property names differ from their source names (ConfigureLicensePortCommand,
			// AddRemoteSourceCommand, AddNodeLockedLicenseSourceCommand), so search by the source
			// name when tracing a toolbar binding.
			ConfigureLicenseServerPortCommand = commands.ConfigureLicensePortCommand;
			ExitCommand = commands.ExitCommand;
			HelpContentsCommand = commands.HelpContentsCommand;
			StartLocalLicenseServerCommand = commands.StartLocalLicenseServerCommand;
			StopLocalLicenseServerCommand = commands.StopLocalLicenseServerCommand;
			RemoveLocalLicenseServerCommand = commands.RemoveLocalLicenseServerCommand;
			AddRemoteServerCommand = commands.AddRemoteSourceCommand;
			AddNodelockedLicenseSourceCommand = commands.AddNodeLockedLicenseSourceCommand;
			FeatureUsageDataCommand = commands.FeatureUsageDataCommand;
			// The same command object that LicenseSourcesViewModel exposes as RemoveCommand, so
			// the toolbar and the sources tree share its state.
			RemoveLicenseSourceCommand = commands.RemoveLicenseSourceCommand;
			PromoteLicenseSourceCommand = commands.PromoteLicenseSourceCommand;
			DemoteLicenseSourceCommand = commands.DemoteLicenseSourceCommand;
			ShowSysIdCommand = commands.ShowSysIdCommand;
		}

		/// <summary>
		/// These auto-properties raise no property-change notification, so reassigning one after
		/// construction would not update bindings that have already read it.
		/// </summary>
		public ICommand ImportLicenseFileCommand { get; protected set; }	// The command to add a license file to the collection
		public ICommand ConfigureLicenseServerPortCommand { get; protected set; }
		public ICommand ExitCommand { get; protected set; }							// The command to exit the application
		public ICommand AddRemoteServerCommand { get; protected set; }
		public ICommand AddNodelockedLicenseSourceCommand { get; protected set; }
		public ICommand StartLocalLicenseServerCommand { get; protected set; }
		public ICommand StopLocalLicenseServerCommand { get; protected set; }
		public ICommand RemoveLocalLicenseServerCommand { get; protected set; }
		public ICommand RemoveLicenseSourceCommand { get; protected set; }
		public ICommand PromoteLicenseSourceCommand { get; protected set; }
		public ICommand DemoteLicenseSourceCommand { get; protected set; }
		public ICommand FeatureUsageDataCommand { get; protected set; }
		public ICommand ShowSysIdCommand { get; protected set; }
		public ICommand HelpContentsCommand { get; protected set; }
	}
}
