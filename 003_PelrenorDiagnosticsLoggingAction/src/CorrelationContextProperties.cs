using Common.Logging;
using Pelrenor.Diagnostics.Logging.LogEvent;
using Pelrenor.Diagnostics.Logging.Services.Contracts;
using System;
using System.Diagnostics.CodeAnalysis;

using Ctx = Pelrenor.Diagnostics.Logging.Context.CorrelationContext;

namespace Pelrenor.Diagnostics.Logging.Action 
{
    /// <summary>
    /// Scope object that copies one received record's application and activity details onto the
    /// shared correlation context and clears them on Dispose, so it is meant to wrap a single write
    /// inside a using block.
    /// </summary>
    internal class CorrelationContextProperties : IDisposable
    {
        #region Correlation Context Property Names

        /// <summary>
        /// We need to put the application name into the ILog properties so that 
        /// the appender can get it from a property on the LogEvent.
        /// </summary>
        internal const string ApplicationNameSlot = "Pelrenor.Diagnostics.Logging.Context.CorrelationContext.ApplicationName";

        /// <summary>
        /// We need to put the application id into the ILog properties so that 
        /// the appender can get it from a property on the LogEvent.
        /// </summary>
        internal const string ApplicationIdSlot = "Pelrenor.Diagnostics.Logging.Context.CorrelationContext.ApplicationId";

        /// <summary>
        /// We need to put the current activity name into the ILog properties so that 
        /// the appender can get it from a property on the LogEvent.
        /// </summary>
        internal const string CurrentActivityNameSlot = "Pelrenor.Diagnostics.Logging.Context.CorrelationContext.CurrentActivityName";

        /// <summary>
        /// We need to put the current activity id into the ILog properties so that 
        /// the appender can get it from a property on the LogEvent.
        /// </summary>
        internal const string CurrentActivityIdSlot = "Pelrenor.Diagnostics.Logging.Context.CorrelationContext.CurrentActivityId";

        /// <summary>
        /// We need to put the parent activity name into the ILog properties so that 
        /// the appender can get it from a property on the LogEvent.
        /// </summary>
        internal const string ParentActivityNameSlot = "Pelrenor.Diagnostics.Logging.Context.CorrelationContext.ParentActivityName";

        /// <summary>
        /// We need to put the parent activity id into the ILog properties so that 
        /// the appender can get it from a property on the LogEvent.
        /// </summary>
        internal const string ParentActivityIdSlot = "Pelrenor.Diagnostics.Logging.Context.CorrelationContext.ParentActivityId";

        #endregion

        #region Correlation Context Log Event Property Names

        /// <summary>
        /// Property name under which the application name is supplied to the appenders.
        /// </summary>
        internal const string ApplicationNameProperty = "Pelrenor.Diagnostics.Logging.CorrelationContext.ApplicationName";

        /// <summary>
        /// Property name under which the application id is supplied to the appenders.
        /// </summary>
        internal const string ApplicationIdProperty = "Pelrenor.Diagnostics.Logging.CorrelationContext.ApplicationId";

        /// <summary>
        /// Property name under which the current activity name is supplied to the appenders.
        /// </summary>
        internal const string CurrentActivityNameProperty = "Pelrenor.Diagnostics.Logging.CorrelationContext.CurrentActivityName";

        /// <summary>
        /// Property name under which the current activity id is supplied to the appenders.
        /// </summary>
        internal const string CurrentActivityIdProperty = "Pelrenor.Diagnostics.Logging.CorrelationContext.CurrentActivityId";

        /// <summary>
        /// Property name under which the parent activity name is supplied to the appenders.
        /// </summary>
        internal const string ParentActivityNameProperty = "Pelrenor.Diagnostics.Logging.CorrelationContext.ParentActivityName";

        /// <summary>
        /// Property name under which the parent activity id is supplied to the appenders.
        /// </summary>
        internal const string ParentActivityIdProperty = "Pelrenor.Diagnostics.Logging.CorrelationContext.ParentActivityId";

        #endregion

        /// <summary>
        /// Null names are stored as empty strings, so the context never holds null text; the ids
        /// are copied as they come, including Guid.Empty.
        /// </summary>
        internal CorrelationContextProperties(Services.Contracts.LogEvent le)
        {
            // Every field is overwritten rather than merged, so details from an earlier record in
            // the same batch never leak into this one.
            Ctx.Current.ApplicationName = le.ApplicationName == null ? string.Empty : le.ApplicationName;
            Ctx.Current.ApplicationInstance = le.ApplicationId;
            Ctx.Current.CurrentActivityName = le.CurrentActivityName == null ? string.Empty : le.CurrentActivityName;
            Ctx.Current.CurrentActivityId = le.CurrentActivityId;
            Ctx.Current.ParentActivityName = le.ParentActivityName == null ? string.Empty : le.ParentActivityName;
            Ctx.Current.ParentActivityId = le.ParentActivityId;
        }

        /// <summary>
        /// Resets to empty values rather than restoring what was there before, so any correlation
        /// details the context held before this scope are lost after it ends.
        /// </summary>
        public void Dispose()
        {
            Ctx.Current.ApplicationName = String.Empty;
            Ctx.Current.ApplicationInstance = Guid.Empty;
            Ctx.Current.CurrentActivityName = String.Empty;
            Ctx.Current.CurrentActivityId = Guid.Empty;
            Ctx.Current.ParentActivityName = String.Empty;
            Ctx.Current.ParentActivityId = Guid.Empty;
        }
    }
}
