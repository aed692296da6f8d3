using System.ComponentModel.Composition;
using Pelrenor.Licensing.Administrator.Interfaces;

namespace Pelrenor.Licensing.Administrator.Events
{
	/// <summary>
	/// Represents a license source selection event.
	/// </summary>
	[Export(typeof(ISelectionEvent<ILicenseSourceViewModel>)), PartCreationPolicy(CreationPolicy.NonShared)]
	internal class LicenseSourceSelectionEvent : SelectionEvent<ILicenseSourceViewModel>
	{
	}
}
