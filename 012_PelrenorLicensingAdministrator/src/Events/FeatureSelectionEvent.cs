using System.ComponentModel.Composition;
using Pelrenor.Licensing.Administrator.Interfaces;

namespace Pelrenor.Licensing.Administrator.Events
{
	/// <summary>
	/// Represents a feature selection event.
	/// </summary>
	[Export(typeof(ISelectionEvent<IFeatureViewModel>)), PartCreationPolicy(CreationPolicy.NonShared)]
	internal class FeatureSelectionEvent : SelectionEvent<IFeatureViewModel>
	{
	}
}
