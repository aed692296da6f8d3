using System;
using System.Collections.Generic;
using System.Runtime.Remoting.Messaging;

namespace Pelrenor.Diagnostics.Logging.Context
{
	/// <summary>
	/// Implements a Correlation Context using a static dictionary
	/// to maintain the correlation state across logical threads of execution
	/// </summary>
	public class GlobalCorrelationContext : ICorrelationContext
	{
		#region Member variables
		/// <summary>
		/// Internal dictionary to store the correlation context values
		/// By definition, this is globally accessible aross threads.
		/// </summary>
		private static IDictionary<string, object> dict = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);
		#endregion

		#region Member methods and properties
		/// <summary>
		/// Utility method for getting a Guid from the global dictionary
		/// </summary>
		/// <param name="slot">The name of the slot whose data to return</param>
		/// <returns>Returns the current value of the slot, and Guid.Empty if there is no such Guid</returns>
		internal static Guid GetGuid(string slot)
		{
			// All reads and writes lock on the dictionary itself; Dictionary is not safe for
			// concurrent access.
			lock (dict)
			{
				object oldGuidAsObject;
				var oldGuid = Guid.Empty;
				if (dict.TryGetValue(slot, out oldGuidAsObject))
				{
					// A missing key, a null value or a value of another type reads as Guid.Empty.
					if (oldGuidAsObject != null && oldGuidAsObject.GetType() == typeof(Guid))
						oldGuid = (Guid)oldGuidAsObject;
				}
				return oldGuid;
			}
		}

		/// <summary>
		/// Utility method for setting a Guid value in the global dictionary
		/// </summary>
		/// <param name="slot">The name of the slot whose data to set</param>
		/// <param name="newGuid">The new Guid value to set</param>
		/// <returns>Returns the old value of the Guid, previously in the slot</returns>
		internal static Guid SetGuid(string slot, Guid newGuid)
		{
			lock (dict)
			{
				// Calling GetGuid while holding the lock is allowed because C# monitors are
				// re-entrant on the same thread.
				Guid oldGuid = GetGuid(slot);
				dict[slot] = newGuid;
				return oldGuid;
			}
		}

		/// <summary>
		/// Utility method for getting a String from the global dictionary
		/// </summary>
		/// <param name="slot">The name of the slot whose data to return</param>
		/// <returns>Returns the current value of the slot, and string.Empty if there is no such String</returns>
		internal static string GetString(string slot)
		{
			lock (dict)
			{
				object oldStringAsObject;
				var oldString = string.Empty;
				if (dict.TryGetValue(slot, out oldStringAsObject))
				{
					// A missing, null or non-string value reads as string.Empty.
					if (oldStringAsObject != null && oldStringAsObject.GetType() == typeof(String))
						oldString = (String)oldStringAsObject;
				}
				return oldString;
			}
		}

		/// <summary>
		/// Utility method for setting a String value in the global dictionary
		/// </summary>
		/// <param name="slot">The name of the slot whose data to set</param>
		/// <param name="newString">The new String value to set</param>
		/// <returns>Returns the old value of the String, previously in the slot</returns>
		internal static string SetString(string slot, string newString)
		{
			lock (dict)
			{
				string oldString = GetString(slot);
				dict[slot] = newString;
				return oldString;
			}
		}

		/// <summary>
		/// Sets all four activity slots under one lock so other threads never see a half-updated
		/// pair of current and parent.
		/// </summary>
		internal static void SetActivityState(Guid newCurrentActivity, string newCurrentActivityName, Guid newParentActivity, string newParentActivityName)
		{
			lock (dict)
			{
				SetGuid(CorrelationContext.CurrentActivityIdSlot, newCurrentActivity);
				SetString(CorrelationContext.CurrentActivityNameSlot, newCurrentActivityName);
				SetGuid(CorrelationContext.ParentActivityIdSlot, newParentActivity);
				SetString(CorrelationContext.ParentActivityNameSlot, newParentActivityName);
			}
		}
		#endregion

		#region ICorrelationContext implementation
		/// <summary>
		/// The name of the current process to be logged with events
		/// </summary>
		public string ApplicationName
		{
			// Each property maps to one key in the shared dictionary, so a value set on any thread
			// is seen on all of them.
			get { return GetString(CorrelationContext.ApplicationNameSlot); }
			set { SetString(CorrelationContext.ApplicationNameSlot, value); }
		}
		/// <summary>
		/// A unique identifier for this process instance
		/// </summary>
		public Guid ApplicationInstance
		{
			get { return GetGuid(CorrelationContext.ApplicationIdSlot); }
			set { SetGuid(CorrelationContext.ApplicationIdSlot, value); }
		}
		/// <summary>
		/// Gets or sets the current calling activity name
		/// </summary>
		public string CurrentActivityName
		{
			get { return GetString(CorrelationContext.CurrentActivityNameSlot); }
			set { SetString(CorrelationContext.CurrentActivityNameSlot, value); }
		}
		/// <summary>
		/// Gets or sets the current calling activity ID
		/// </summary>
		public Guid CurrentActivityId
		{
			get { return GetGuid(CorrelationContext.CurrentActivityIdSlot); }
			set { SetGuid(CorrelationContext.CurrentActivityIdSlot, value); }
		}

		/// <summary>
		/// Gets or sets the current parent activity name
		/// </summary>
		public string ParentActivityName
		{
			get { return GetString(CorrelationContext.ParentActivityNameSlot); }
			set { SetString(CorrelationContext.ParentActivityNameSlot, value); }
		}
		/// <summary>
		/// Gets or sets the current parent activity ID
		/// </summary>
		public Guid ParentActivityId
		{
			get { return GetGuid(CorrelationContext.ParentActivityIdSlot); }
			set { SetGuid(CorrelationContext.ParentActivityIdSlot, value); }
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
			// The activity writes to this class's static dictionary directly, not through
			// CorrelationContext.Current.
			return new GlobalCorrelationActivity(activityId, activityName);
		}
		#endregion
	} // class GlobalCorrelationContext
} // namespace Pelrenor.Diagnostics.Logging.Context
