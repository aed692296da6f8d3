using System;

namespace Pelrenor.Diagnostics.Logging.Context
{
	/// <summary>
	/// A static singleton that wraps a LogicalCorrelationContext
	/// instance
	/// </summary>
	public static class CorrelationContext
	{
		#region Member variables
		/// <summary>
		/// These names serve both as call-context slot keys and as SOAP header names, so changing
		/// one breaks the link between clients and services built with different values. The fields
		/// are public and writable.
		/// </summary>
		public static string Namespace = "Pelrenor.Diagnostics.Logging.Context.CorrelationContext";
		public static string ApplicationNameSlot = "Pelrenor.Diagnostics.Logging.Context.CorrelationContext.ApplicationName";
		public static string ApplicationIdSlot = "Pelrenor.Diagnostics.Logging.Context.CorrelationContext.ApplicationId";
		public static string CurrentActivityNameSlot = "Pelrenor.Diagnostics.Logging.Context.CorrelationContext.CurrentActivityName";
		public static string CurrentActivityIdSlot = "Pelrenor.Diagnostics.Logging.Context.CorrelationContext.CurrentActivityId";
		public static string ParentActivityNameSlot = "Pelrenor.Diagnostics.Logging.Context.CorrelationContext.ParentActivityName";
		public static string ParentActivityIdSlot = "Pelrenor.Diagnostics.Logging.Context.CorrelationContext.ParentActivityId";

		/// <summary>
		/// The correlation context being wrapped by the
		/// static CorrelationContext
		/// </summary>
		static ICorrelationContext correlationContext = new LogicalCorrelationContext();
		/// <summary>
		/// Fallback used whenever Current has been set to null, so callers never get null from
		/// Current.
		/// </summary>
		static ICorrelationContext nullCorrelationContext = new NullCorrelationContext();
		#endregion

		#region Member methods
		/// <summary>
		/// Gets or sets the current correlation context
		/// </summary>
		public static ICorrelationContext Current
		{
			// Setting Current to null turns correlation off: values read as empty and writes are
			// ignored.
			get
			{
				if (correlationContext != null)
					return correlationContext;
				else
					return nullCorrelationContext;
			}
			set
			{
				// The replacement is process-wide, since this is a static field shared by every
				// thread.
				correlationContext = value;
			}
		}
		#endregion
	} // class CorrelationContext
} // namespace Pelrenor.Diagnostics.Logging.Context
