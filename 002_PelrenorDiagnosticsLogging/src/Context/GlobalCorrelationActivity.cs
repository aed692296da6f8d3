using System;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting;

namespace Pelrenor.Diagnostics.Logging.Context
{
	/// <summary>
	/// Global correlation activity implementation
	/// </summary>
	internal class GlobalCorrelationActivity : IDisposable, ICorrelationActivity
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
		/// Constructor that generates a new activity ID to add to the correlation context
		/// and adds it both the slot
		/// </summary>
		internal GlobalCorrelationActivity() : this(Guid.NewGuid(), string.Empty) { }

		/// <summary>
		/// Constructor that uses the new activity ID to add it both to the current
		/// activity and parent activity slots
		/// </summary>
		/// <param name="newActivity">Activity ID to use for this request. Usually received in the call context of a WCF call</param>
		internal GlobalCorrelationActivity(Guid newActivity, string newActivityName)
		{
			// The old values are read through CorrelationContext.Current but written back to the
			// global dictionary; they agree only while Current is a GlobalCorrelationContext.
			oldCurrentActivity = CorrelationContext.Current.CurrentActivityId;
			oldCurrentActivityName = CorrelationContext.Current.CurrentActivityName;
			
			oldParentActivity = CorrelationContext.Current.ParentActivityId;
			oldParentActivityName = CorrelationContext.Current.ParentActivityName;

			// The old current activity becomes the parent. Example: with current A and parent P,
			// starting B gives current B and parent A.
			parentActivity = oldCurrentActivity;
			parentActivityName = oldCurrentActivityName;

			currentActivity = newActivity;
			currentActivityName = newActivityName;

			// Sets all four values under the dictionary lock. Because the state is global, one
			// thread's activity replaces every other thread's view.
			GlobalCorrelationContext.SetActivityState(currentActivity, currentActivityName, parentActivity, parentActivityName);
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
			// Only the first call restores; repeated Stop or Dispose calls just return the saved
			// id.
			if (!stopped)
			{
				// Restores the snapshot taken at construction, overwriting any activity another
				// thread started in the meantime.
				GlobalCorrelationContext.SetActivityState(oldCurrentActivity, oldCurrentActivityName, oldParentActivity, oldParentActivityName);
				stopped = true;
			}
			return oldCurrentActivity;
		}
		#endregion

		#region IDisposable members
		public void Dispose()
		{
			Stop();
		}
		#endregion
	} // public class GlobalCorrelationActivity : IDisposable
} // namespace Pelrenor.Diagnostics.Logging.Context
