using System;
using System.Runtime.Remoting.Messaging;

namespace Pelrenor.Diagnostics.Logging.Context
{
	/// <summary>
	/// Logical correlation activity implementation
	/// </summary>
	internal class LogicalCorrelationActivity : IDisposable, ICorrelationActivity
	{
		#region Member variables
		private Guid currentActivity = Guid.Empty;
		private Guid parentActivity = Guid.Empty;
		private String currentActivityName = String.Empty;
		private String parentActivityName = String.Empty;
		private bool stopped = false;
		private Guid oldCurrentActivity = Guid.Empty;
		private Guid oldParentActivity = Guid.Empty;
		private String oldCurrentActivityName = String.Empty;
		private String oldParentActivityName = String.Empty;
		#endregion

		#region Constructors
		/// <summary>
		/// Constructor that generates a new activity ID to add to the call context
		/// and adds it both the slot
		/// </summary>
		internal LogicalCorrelationActivity() : this(Guid.NewGuid(), string.Empty) { }

		/// <summary>
		/// Constructor that generates a new activity ID to add to the call context
		/// and adds it both to the current activity and new activity ID slots
		/// </summary>
		/// <param name="newActivityName">Activity name for the new activity ID</param>
		internal LogicalCorrelationActivity(String newActivityName) : this(Guid.NewGuid(), newActivityName) { }

		/// <summary>
		/// Constructor that uses the new activity ID to add it both to the current
		/// activity and parent activity slots
		/// </summary>
		/// <param name="newActivity">Activity ID to use for this request. Usually received in the call context of a WCF call</param>
		internal LogicalCorrelationActivity(Guid newActivity, string newActivityName)
		{
			// Saves all four slots before overwriting them so that Stop can restore exactly this
			// state.
			oldCurrentActivity = Pelrenor.Diagnostics.Logging.Context.CorrelationContext.Current.CurrentActivityId;
			oldParentActivity = Pelrenor.Diagnostics.Logging.Context.CorrelationContext.Current.ParentActivityId;

			oldCurrentActivityName = Pelrenor.Diagnostics.Logging.Context.CorrelationContext.Current.CurrentActivityName;
			oldParentActivityName = Pelrenor.Diagnostics.Logging.Context.CorrelationContext.Current.ParentActivityName;

			// The old current activity becomes the parent. Example: with current A and parent P,
			// starting B leaves current B and parent A; Stop restores A and P.
			parentActivity = oldCurrentActivity;
			currentActivity = newActivity;

			parentActivityName = oldCurrentActivityName;
			currentActivityName = newActivityName;

			// Writes go through the logical call context directly, not through
			// CorrelationContext.Current, so this activity changes call-context slots even when
			// Current is some other implementation.
			LogicalCorrelationContext.LogicalSetGuid(CorrelationContext.CurrentActivityIdSlot, currentActivity);
			LogicalCorrelationContext.LogicalSetString(CorrelationContext.CurrentActivityNameSlot, currentActivityName);
			LogicalCorrelationContext.LogicalSetGuid(CorrelationContext.ParentActivityIdSlot, parentActivity);
			LogicalCorrelationContext.LogicalSetString(CorrelationContext.ParentActivityNameSlot, parentActivityName);
		}
		#endregion

		#region ICorrelationActivity implementation
		/// <summary>
		/// The Current Activity as defined when this context was created
		/// </summary>
		public Guid CurrentActivity
		{
			get { return currentActivity; }
		}

		/// <summary>
		/// The Parent Activity as defined when this context was created
		/// </summary>
		public Guid ParentActivity
		{
			get { return parentActivity; }
		}

		/// <summary>
		/// The Current Activity Name as defined when this context was created
		/// </summary>
		public string CurrentActivityName
		{
			get { return currentActivityName; }
		}

		/// <summary>
		/// The Parent Activity Name as defined when this context was created
		/// </summary>
		public string ParentActivityName
		{
			get { return parentActivityName; }
		}

		/// <summary>
		/// Stops the CorrelationActivity and returns the Current Activity Id that was in place
		/// when it was constructed. The CurrentActivityId and ParentActivityId states will
		/// have been returned to how they were before this CorrelationActivity was created.
		/// </summary>
		/// <returns></returns>
		public Guid Stop()
		{
			// Only the first call restores; later Stop or Dispose calls change nothing but still
			// return the saved id.
			if (!stopped)
			{
				// Restores what was saved at construction. If scopes are stopped out of order, the
				// outer state is restored over any inner activity still running.
				LogicalCorrelationContext.LogicalSetGuid(CorrelationContext.CurrentActivityIdSlot, oldCurrentActivity);
				LogicalCorrelationContext.LogicalSetString(CorrelationContext.CurrentActivityNameSlot, oldCurrentActivityName);
				LogicalCorrelationContext.LogicalSetGuid(CorrelationContext.ParentActivityIdSlot, oldParentActivity);
				LogicalCorrelationContext.LogicalSetString(CorrelationContext.ParentActivityNameSlot, oldParentActivityName);
				stopped = true;
			}
			return oldCurrentActivity;
		}
		#endregion

		#region IDisposable members
		/// <summary>
		/// Lets a using block end the scope.
		/// </summary>
		public void Dispose()
		{
			Stop();
		}
		#endregion
	} // class LogicalCorrelationActivity
} // namespace Pelrenor.Diagnostics.Logging.Context
