using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Windows;
using System.Windows.Input;

using Common.Logging;

using GongSolutions.Wpf.DragDrop;

using Pelrenor.ApplicationFramework;
using Pelrenor.ApplicationFramework.Interfaces;
using Pelrenor.Licensing.Administrator.Interfaces;

namespace Pelrenor.Licensing.Administrator.ViewModels
{
	/// <summary>
	/// The view model for the collection of license sources.
	/// </summary>
	[PartCreationPolicy(CreationPolicy.Shared)]
	[Export(typeof(ILicenseSourcesViewModel))]
	internal sealed class LicenseSourcesViewModel : ViewModelBase, ILicenseSourcesViewModel, IDropTarget
	{
		// Constants/Enumerations
		private static readonly ILog iLog = LogManager.GetCurrentClassLogger();

		// Member variables
		private readonly	CompositionContainer											_container;								// The container from which to retrieve instances
		private readonly	ObservableCollection<ILicenseSourceViewModel>	_sources;									// Collection of actual license sources
		private						ILicenseSourceViewModel												_dummyChild;							// The "empty" child when no license sources are present
		private						ILicenseSourcesCommands												_commands;								// The license administrator's commands

		#region Constructor
		/// <summary>
		/// Constructor.
		/// </summary>
		[ImportingConstructor]
		public LicenseSourcesViewModel(
			CompositionContainer			container,
			ILicenseSourcesDataModel	licenseSourcesDataModel,
			ILicenseSourcesCommands		commands)
		{
			iLog.TraceFormat("** {0}()", GetType().Name);
			// Validate parameters
			if (container == null) throw new ArgumentNullException("container");
			if (licenseSourcesDataModel == null) throw new ArgumentNullException("licenseSourcesDataModel");
			if (commands == null) throw new ArgumentNullException("commands");

			_container = container;
			_sources = new ObservableCollection<ILicenseSourceViewModel>();
			_commands = commands;

			// Create a dummy child so that the container is always expandable
			_dummyChild = _container.GetExportedValue<ILicenseSourceViewModel>();  // No need for a catalog
			// The placeholder is a normal source view model whose only change is its display name.
			_dummyChild.Name = ModuleResources.LabelEmptyTreeView;
			_sources.Add(_dummyChild);
			DataModel = licenseSourcesDataModel;
		}
		#endregion
		#region Overrides
		public override IDataModel DataModel
		{
			get { return base.DataModel; }
			set
			{
				// Are we already set to the incoming data model?
				if (DataModel == value) return;

				ILicenseSourcesDataModel dataModel = value as ILicenseSourcesDataModel;
				if (dataModel == null) throw new InvalidCastException();
				base.DataModel = dataModel;
				// Loading starts as soon as the data model is assigned; the sources are added when
				// the callback runs.
				if (dataModel != null) dataModel.LoadData(DoLoadLicenseSources);
				OnPropertyChanged("DataModel");
			}
		}
		#endregion
		#region ILicenseSourcesViewModel Members
		public ILicenseSourceViewModel					SelectedItem
		{
			// The placeholder is never reported as the selection, even when it is the selected
			// node.
			get { return _sources.Where(s => s != _dummyChild).Where(s => s.IsSelected).FirstOrDefault(); }
		}

		public ObservableCollection<ILicenseSourceViewModel>	Sources { get { return _sources; } }
		public ICommand																				RemoveCommand { get { return _commands.RemoveLicenseSourceCommand; } }
		#endregion
		#region Helper methods
		/// <summary>
		/// Called back by the data model once its sources are loaded. The handler is added each
		/// time this runs, so loading twice would mirror every later change twice.
		/// </summary>
		private void DoLoadLicenseSources()
		{
			iLog.Trace("<< DoLoadLicenseSources()");
			ILicenseSourcesDataModel datamodel = DataModel as ILicenseSourcesDataModel;

			// Remove the dummy child if loading the collection populates the list
			if (datamodel.Sources.Count > 0 && _sources.Contains(_dummyChild))
				_sources.Remove(_dummyChild);

			// Add each of the license sources
			foreach (ILicenseSourceDataModel source in datamodel.Sources)
			{
				_sources.Add(WrapDataModel(source));
			}

			// Monitor the data models' collection
			datamodel.Sources.CollectionChanged += OnLicenseSourcesCollectionChanged;
			iLog.Trace("<< DoLoadLicenseSources()");
		}

		private ILicenseSourceViewModel WrapDataModel(ILicenseSourceDataModel licenseSource)
		{
			ILicenseSourceViewModel licenseSourceVM = null;

			iLog.Trace(">> WrapDataModel()");

			// Validate parameter(s)
			if (licenseSource == null) throw new ArgumentNullException("licenseSource");
			iLog.DebugFormat("-- WrapDataModel() > name:[{0}]", licenseSource.Name);
			
			// Create a view model and specify the incoming 
			// license source data model as its data model
			licenseSourceVM = _container.GetExportedValue<ILicenseSourceViewModel>();
			licenseSourceVM.DataModel = licenseSource;

			iLog.Trace("<< WrapDataModel()");
			return licenseSourceVM;
		}

		// When the data model's collection changes (via add or remove), the VM's collection
		// needs to reflect the changes as well.
		private void OnLicenseSourcesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
			if (iLog.IsTraceEnabled) iLog.Trace(">> OnLicenseSourcesCollectionChanged()");
			// Move reuses the data model's indexes directly, which assumes the view collection
			// mirrors the data model one-to-one with no dummy child present.
			if (e.Action == NotifyCollectionChangedAction.Move)
				_sources.Move(e.OldStartingIndex, e.NewStartingIndex);
			else if (e.Action == NotifyCollectionChangedAction.Add)
			{
				if (e.NewItems != null && e.NewItems.Count > 0)
				{
					// Remove the dummy child if the model is populating the list
					if (_sources.Count == 1 && _sources.Contains(_dummyChild)) _sources.Remove(_dummyChild);

					// Start at the incoming index
					int index = e.NewStartingIndex;

					// Insert any newly created license sources
					foreach (object item in e.NewItems)
					{
						ILicenseSourceDataModel dm = item as ILicenseSourceDataModel;
						if (dm == null)
							throw new InvalidOperationException("Not a license source!");

						// Insert incrementing the index
						_sources.Insert(index++, WrapDataModel(dm));
					}
				}
			}
			else if (e.Action == NotifyCollectionChangedAction.Remove)
			{
				if (e.OldItems != null && e.OldItems.Count > 0)
				{
					// As there's no index informoation, iterate over each item 
					foreach (ILicenseSourceDataModel dm in e.OldItems.Cast<ILicenseSourceDataModel>())
					{
						// Retrieve the associated view model
						ILicenseSourceViewModel vm = _sources
							.Where(source => source.DataModel.Equals(dm))
							.FirstOrDefault();
						// Remove if found
						if (vm != null) _sources.Remove(vm);
					}

					// And don't forget the dummy child
					if (_sources.Count == 0) _sources.Add(_dummyChild);
				}
			}
			if (iLog.IsTraceEnabled) iLog.Trace("<< OnLicenseSourcesCollectionChanged()");
		}
		#endregion
		#region IDropTarget Members
		void IDropTarget.DragOver(DropInfo dropInfo)
		{
			// Validate parameters
			if (dropInfo == null) throw new ArgumentNullException("dropInfo");

			// Only a source dropped onto another source shows the insert marker and allows a move;
			// dropping it on itself is ignored.
			if (dropInfo.Data is ILicenseSourceViewModel &&
					dropInfo.TargetItem is ILicenseSourceViewModel &&
					!(dropInfo.Data.Equals(dropInfo.TargetItem)))
			{
				dropInfo.DropTargetAdorner = DropTargetAdorners.Insert;
				dropInfo.Effects = DragDropEffects.Move;
			}
		}
		void IDropTarget.Drop(DropInfo dropInfo)
		{
			// Validate parameters
			if (dropInfo == null) throw new ArgumentNullException("dropInfo");

			ILicenseSourcesDataModel datamodel = DataModel as ILicenseSourcesDataModel;

			if (datamodel != null)
			{
				// Retrieve the data model instances
				ILicenseSourceDataModel draggedSource = ((dropInfo.Data as ILicenseSourceViewModel).DataModel as ILicenseSourceDataModel);

				// Retrieve the dragged and target indexes
				int draggedIndex = _sources.IndexOf(dropInfo.Data as ILicenseSourceViewModel);
				// If the target index is below the dragged index, the index then
				// needs to be decremented
				int targetIndex = dropInfo.InsertIndex;
				// Removing the dragged item first shifts later items up by one. Dragging index 1
				// to insert index 4 therefore moves it to index 3; dragging upwards needs no
				// adjustment.
				if (draggedIndex < dropInfo.InsertIndex) targetIndex--;

				// Only the data model is moved here; the view collection follows through the Move
				// notification.
				datamodel.MoveLicenseSource(draggedSource, targetIndex);
			}
		}
		#endregion
	}  // Class
}  // Namespace
