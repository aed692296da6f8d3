using System;

namespace Pelrenor.Diagnostics.Logging.Context
{
	/// <summary>
	/// Provides the common interface for a correlation activity
	/// </summary>
	public interface ICorrelationActivity
	{
		/// <summary>
		/// The Current Activity as defined when this context was created
		/// </summary>
		Guid CurrentActivity { get; }
		/// <summary>
		/// The Current Activity Name as defined when this context was created
		/// </summary>
		string CurrentActivityName { get; }
		/// <summary>
		/// The Parent Activity as defined when this context was created
		/// </summary>
		Guid ParentActivity { get; }
		/// <summary>
		/// The Parent Activity Name as defined when this context was created
		/// </summary>
		string ParentActivityName { get; }

		/// <summary>
		/// Stops the CorrelationActivity and returns the Current Activity Id that was in place
		/// when it was constructed. The CurrentActivityId and ParentActivityId states will
		/// have been returned to how they were before this CorrelationActivity was created.
		/// </summary>
		/// <returns></returns>
		Guid Stop();
	} // public interface ICorrelationActivity
}
