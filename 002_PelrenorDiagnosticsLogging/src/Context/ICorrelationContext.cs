using System;

namespace Pelrenor.Diagnostics.Logging.Context
{
	/// <summary>
	/// Defines the common interface for all correlation contexts
	/// within the 3D Platform. Also, supports having multiple correlation context
	/// implementations within the same process, ie GlobalCorrelationContext and
	/// LogicalCorrelationContext
	/// </summary>
	public interface ICorrelationContext
	{
		/// <summary>
		/// The name of the current process to be logged with events
		/// </summary>
		string ApplicationName { get; set; }
		/// <summary>
		/// A unique identifier for this process instance
		/// </summary>
		Guid ApplicationInstance { get; set; }
		/// <summary>
		/// Gets or sets the current calling activity name
		/// </summary>
		string CurrentActivityName { get; set; }
		/// <summary>
		/// Gets or sets the current calling activity ID
		/// </summary>
		Guid CurrentActivityId { get; set; }
		/// <summary>
		/// Gets or sets the current parent activity name
		/// </summary>
		string ParentActivityName { get; set; }
		/// <summary>
		/// Gets or sets the current parent activity ID
		/// </summary>
		Guid ParentActivityId { get; set; }

		/// <summary>
		/// Starts a new activity scope, with a generated Guid,
		/// and no log-friendly descriptive name
		/// </summary>
		/// <returns>An object describing the scope of the new activity. You must call the Dispose() 
		/// method on this object to release the new activity state and restore the old one. For easier
		/// coding, you can put this in a "using(){}" section</returns>
		IDisposable StartActivity();
		/// <summary>
		/// Starts a new activity scope, with a generated Guid, and the 
		/// provided descriptive name
		/// </summary>
		/// <param name="ActivityName">Name of the activity (for log file reability only)</param>
		/// <returns>An object describing the scope of the new activity. You must call the Dispose() 
		/// method on this object to release the new activity state and restore the old one. For easier
		/// coding, you can put this in a "using(){}" section</returns>
		IDisposable StartActivity(string ActivityName);
		/// <summary>
		/// Starts a new activity scope, using the Guid that is provided,
		/// and no log-friendly descriptive name
		/// </summary>
		/// <param name="activityId">Guid to use as the new activity ID</param>
		/// <returns>An object describing the scope of the new activity. You must call the Dispose() 
		/// method on this object to release the new activity state and restore the old one. For easier
		/// coding, you can put this in a "using(){}" section</returns>
		IDisposable StartActivity(Guid activityId);
		/// <summary>
		/// Starts a new activity scope, using the Guid that is provided,
		/// and with the provided log-friendly name
		/// </summary>
		/// <param name="activityId">Guid to use as the new activity ID</param>
		/// <param name="ActivityName">Name of the activity (for log file reability only)</param>
		/// <returns>An object describing the scope of the new activity. You must call the Dispose() 
		/// method on this object to release the new activity state and restore the old one. For easier
		/// coding, you can put this in a "using(){}" section</returns>
		IDisposable StartActivity(Guid activityId, string ActivityName);
	} // public interface ICorrelationContext
} // namespace Pelrenor.Diagnostics.Logging.Context
