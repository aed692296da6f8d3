using System;
using System.Diagnostics.CodeAnalysis;

namespace Pelrenor.Diagnostics.Logging.Context
{
	/// <summary>
	/// Implements a disabled version of the correlation context. That is basically just
	/// a housing for null methods so we can turn logging off without adding a lot of clutter to
	/// our code
	/// </summary>
	[ExcludeFromCodeCoverage]
	internal class NullCorrelationContext : ICorrelationContext
	{
		#region Member variables
		/// <summary>
		/// A single shared no-op scope is returned from every StartActivity, so disposing it any
		/// number of times is harmless.
		/// </summary>
		private IDisposable nullDisposable = new NullDisposable();
		#endregion

		#region Member methods and properties
		/// <summary>
		/// Setters discard their values, and getters return "" or Guid.Empty.
		/// </summary>
		public string ApplicationName { get { return ""; } set { ; } }
		public Guid ApplicationInstance { get { return Guid.Empty; } set { ; } }
		public string CurrentActivityName { get { return ""; } set { ; } }
		public Guid CurrentActivityId { get { return Guid.Empty; } set { ; } }
		public string ParentActivityName { get { return ""; } set { ; } }
		public Guid ParentActivityId { get { return Guid.Empty; } set { ; } }

		public IDisposable StartActivity() { return nullDisposable; }
		public IDisposable StartActivity(string activityName) { return nullDisposable; }
		public IDisposable StartActivity(Guid activityId) { return nullDisposable; }
		public IDisposable StartActivity(Guid activityId, string activityName) { return nullDisposable; }
		#endregion

		private class NullDisposable : IDisposable
		{
			#region IDisposable Members
			public void Dispose() { }
			#endregion
		} // private class NullDisposable : IDisposable
	} // class NullCorrelationContext
} // namespace Pelrenor.Diagnostics.Logging.Context
