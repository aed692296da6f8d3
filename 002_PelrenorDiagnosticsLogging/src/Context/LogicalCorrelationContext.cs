using System;
using System.Runtime;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Messaging;

namespace Pelrenor.Diagnostics.Logging.Context
{
	/// <summary>
	/// Implements a Correlation Context using the .NET Call Context, 
	/// http://msdn2.microsoft.com/en-us/library/system.runtime.remoting.messaging.callcontext.aspx,
	/// to maintain the correlation state for the current logical thread of execution
	/// </summary>
	public class LogicalCorrelationContext : ICorrelationContext
	{
		#region Member methods and properties
		/// <summary>
		/// Utility method for getting a Guid from the call context
		/// </summary>
		/// <param name="slot">The name of the slot whose data to return</param>
		/// <returns>Returns the current value of the slot, and Guid.Empty if there is no such Guid</returns>
		internal static Guid LogicalGetGuid(String slot)
		{
			// The logical call context flows to asynchronous work started from this one, so values
			// set here are seen by child calls.
			object oldGuidAsObject = CallContext.LogicalGetData(slot);
			Guid oldGuid = Guid.Empty;
			// A slot that is unset or holds another type reads as Guid.Empty, never null and never
			// an exception.
			if (oldGuidAsObject != null)
				if (oldGuidAsObject.GetType() == typeof(Guid))
					oldGuid = (Guid)oldGuidAsObject;
			return oldGuid;
		}

		/// <summary>
		/// Utility method for setting a Guid value in the call context
		/// </summary>
		/// <param name="slot">The name of the slot whose data to set</param>
		/// <param name="newGuid">The new Guid value to set</param>
		/// <returns>Returns the old value of the Guid, previously in the slot</returns>
		internal static Guid LogicalSetGuid(String slot, Guid newGuid)
		{
			// Reads before writing so the value being replaced can be returned.
			Guid oldGuid = LogicalGetGuid(slot);
			CallContext.LogicalSetData(slot, newGuid);
			return oldGuid;
		}
		
		/// <summary>
		/// Utility method for getting a String from the call context
		/// </summary>
		/// <param name="slot">The name of the slot whose data to return</param>
		/// <returns>Returns the current value of the slot, and string.Empty if there is no such String</returns>
		internal static String LogicalGetString(String slot)
		{
			object oldStringAsObject = CallContext.LogicalGetData(slot);
			// Unset or non-string slots read as "".
			String oldString = "";
			if (oldStringAsObject != null)
				if (oldStringAsObject.GetType() == typeof(String))
					oldString = (String)oldStringAsObject;
			return oldString;
		}

		/// <summary>
		/// Utility method for setting a String value in the call context
		/// </summary>
		/// <param name="slot">The name of the slot whose data to set</param>
		/// <param name="newString">The new String value to set</param>
		/// <returns>Returns the old value of the String, previously in the slot</returns>
		internal static String LogicalSetString(String slot, String newString)
		{
			String oldString = LogicalGetString(slot);
			// A null newString is stored as given, but it reads back as "" because the type check
			// fails on null.
			CallContext.LogicalSetData(slot, newString);
			return oldString;
		}
		#endregion

		#region ICorrelationContext implementation
		/// <summary>
		/// The name of the current process to be logged with events
		/// </summary>
		public string ApplicationName
		{
			// Each property maps to one named call-context slot; the slot names come from
			// CorrelationContext so the WCF inspectors use the same keys.
			get { return LogicalCorrelationContext.LogicalGetString(CorrelationContext.ApplicationNameSlot); }
			set { LogicalCorrelationContext.LogicalSetString(CorrelationContext.ApplicationNameSlot, value); }
		}
		/// <summary>
		/// A unique identifier for this process instance
		/// </summary>
		public Guid ApplicationInstance
		{
			get { return LogicalCorrelationContext.LogicalGetGuid(CorrelationContext.ApplicationIdSlot); }
			set { LogicalCorrelationContext.LogicalSetGuid(CorrelationContext.ApplicationIdSlot, value); }
		}
		/// <summary>
		/// Gets or sets the current calling activity name
		/// </summary>
		public string CurrentActivityName
		{
			get { return LogicalCorrelationContext.LogicalGetString(CorrelationContext.CurrentActivityNameSlot); }
			set { LogicalCorrelationContext.LogicalSetString(CorrelationContext.CurrentActivityNameSlot, value); }
		}
		/// <summary>
		/// Gets or sets the current calling activity ID
		/// </summary>
		public Guid CurrentActivityId
		{
			get { return LogicalCorrelationContext.LogicalGetGuid(CorrelationContext.CurrentActivityIdSlot); }
			set { LogicalCorrelationContext.LogicalSetGuid(CorrelationContext.CurrentActivityIdSlot, value); }
		}

		/// <summary>
		/// Gets or sets the current parent activity name
		/// </summary>
		public string ParentActivityName
		{
			get { return LogicalCorrelationContext.LogicalGetString(CorrelationContext.ParentActivityNameSlot); }
			set { LogicalCorrelationContext.LogicalSetString(CorrelationContext.ParentActivityNameSlot, value); }
		}
		/// <summary>
		/// Gets or sets the current parent activity ID
		/// </summary>
		public Guid ParentActivityId
		{
			get { return LogicalCorrelationContext.LogicalGetGuid(CorrelationContext.ParentActivityIdSlot); }
			set { LogicalCorrelationContext.LogicalSetGuid(CorrelationContext.ParentActivityIdSlot, value); }
		}

		/// <summary>
		/// Starts a new activity scope, with a generated Guid,
		/// and no log-friendly descriptive name
		/// </summary>
		/// <returns>An object describing the scope of the new activity. You must call the Dispose() 
		/// method on this object to release the new activity state and restore the old one. For easier
		/// coding, you can put this in a "using(){}" section</returns>
		public IDisposable StartActivity()
		{
			return StartActivity(Guid.NewGuid(), string.Empty);
		}

		/// <summary>
		/// Starts a new activity scope, using the Guid that is provided,
		/// and no log-friendly descriptive name
		/// </summary>
		/// <param name="activityId">Guid to use as the new activity ID</param>
		/// <returns>An object describing the scope of the new activity. You must call the Dispose() 
		/// method on this object to release the new activity state and restore the old one. For easier
		/// coding, you can put this in a "using(){}" section</returns>
		public IDisposable StartActivity(Guid activityId)
		{
			return StartActivity(activityId, string.Empty);
		}

		/// <summary>
		/// Starts a new activity scope, with a generated Guid, and the 
		/// provided descriptive name
		/// </summary>
		/// <param name="activityName">Name of the activity (for log file reability only)</param>
		/// <returns>An object describing the scope of the new activity. You must call the Dispose() 
		/// method on this object to release the new activity state and restore the old one. For easier
		/// coding, you can put this in a "using(){}" section</returns>
		public IDisposable StartActivity(string activityName)
		{
			return StartActivity(Guid.NewGuid(), activityName);
		}

		/// <summary>
		/// Starts a new activity scope, using the Guid that is provided,
		/// and with the provided log-friendly name
		/// </summary>
		/// <param name="activityId">Guid to use as the new activity ID</param>
		/// <param name="activityName">Name of the activity (for log file reability only)</param>
		/// <returns>An object describing the scope of the new activity. You must call the Dispose() 
		/// method on this object to release the new activity state and restore the old one. For easier
		/// coding, you can put this in a "using(){}" section</returns>
		public IDisposable StartActivity(Guid activityId, string activityName)
		{
			// The activity changes the slots in its constructor; disposing it restores them.
			return new LogicalCorrelationActivity(activityId, activityName);
		}
		#endregion
	} // class LogicalCorrelationContext
} // namespace Pelrenor.Diagnostics.Logging.Context
