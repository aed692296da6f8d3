/*
 * Defines the data a logging client sends: a LogLevel severity scale and a LogEvent record with
 * message, timing, identity, process, thread, activity and exception details, plus a free-form
 * string dictionary. Both types are data contracts, so only members marked EnumMember or
 * DataMember are serialized. LogEvent holds no logic. Each property only reads or writes its
 * private backing field, so any value never assigned keeps its CLR default.
 */
using System;
using System.Collections;
using System.Runtime.Serialization;
using System.Collections.Generic;

namespace Pelrenor.Diagnostics.Logging.Services.Contracts
{
	/// <summary>
	/// Log level indicators
	/// </summary>
    [DataContract]
    public enum LogLevel
	{
		/// <summary>
		/// The members have no explicit values, so they are numbered from 0 here up to Off at 7.
		/// All is the lowest value and Off the highest, and reordering the members changes these
		/// numbers.
		/// </summary>
		[EnumMember]
		All,
		[EnumMember]
		Trace,
		[EnumMember]
		Debug,
		[EnumMember]
		Info,
		[EnumMember]
		Warn,
		[EnumMember]
		Error,
		[EnumMember]
		Fatal,
		[EnumMember]
		Off,
	}

	/// <summary>
	/// The basic logging event.
	/// </summary>
    [DataContract]
    public class LogEvent
	{
        /// <summary>
        /// The backing fields have no DataMember attribute, so serialization goes through the
        /// public properties, and a field with no marked property is not serialized.
        /// </summary>
        private DateTime dateTime;
        private LogLevel level;
        private string loggerName;
        private string message;
        private int eventId;
        private string applicationName;
        /// <summary>
        /// A Guid field that is never set stays Guid.Empty, and the serializer still writes it as a
        /// value.
        /// </summary>
        private Guid applicationId;
        private string currentActivityName;
        private Guid currentActivityId;
        private string machineName;
        private string appDomainName;
        /// <summary>
        /// Process and thread identifiers are stored as strings, so callers format numeric IDs
        /// themselves before assigning them.
        /// </summary>
        private string processId;
        private string processName;
        private string managedThreadName;
        private string managedThreadId;
        private Guid activityId;
        private string parentActivityName;
        private Guid parentActivityId;
        private string win32ThreadId;
        private string principalName;
        private string windowsIdentityName;
        private string exceptionString;

        /// <summary>
        /// Additional custom entries
        /// </summary>
        IDictionary<string, string> properties;

        #region Properties

        /// <summary>
        /// DataMember without a Name uses the property name as the serialized name, so renaming any
        /// property here breaks compatibility with existing senders and receivers.
        /// </summary>
        [DataMember]
        public DateTime DateTime
        {
            // If never set, this holds DateTime.MinValue. The getter returns the stored value
            // unchanged, including its Kind.
            get { return dateTime; }
            set { dateTime = value; }
        }

        /// <summary>
        /// Defaults to LogLevel.All, value 0, when never set.
        /// </summary>
        [DataMember]
        public LogLevel Level
        {
            get { return level; }
            set { level = value; }
        }

        [DataMember]
        public string LoggerName
        {
            get { return loggerName; }
            set { loggerName = value; }
        }

        /// <summary>
        /// A short description of the event.
        /// </summary>
        [DataMember]
        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        /// <summary>
        /// An event unique identifier
        /// </summary>
        [DataMember]
        public int EventId
        {
            // A plain int that defaults to 0. Nothing here assigns it or checks that it is unique.
            get { return eventId; }
            set { eventId = value; }
        }

        [DataMember]
        public string ApplicationName
        {
            get { return applicationName; }
            set { applicationName = value; }
        }

        [DataMember]
        public Guid ApplicationId
        {
            get { return applicationId; }
            set { applicationId = value; }
        }

        [DataMember]
        public string CurrentActivityName
        {
            get { return currentActivityName; }
            set { currentActivityName = value; }
        }

        [DataMember]
        public Guid CurrentActivityId
        {
            get { return currentActivityId; }
            set { currentActivityId = value; }
        }

        [DataMember]
        public string ParentActivityName
        {
            get { return parentActivityName; }
            set { parentActivityName = value; }
        }

        [DataMember]
        public Guid ParentActivityId
        {
            get { return parentActivityId; }
            set { parentActivityId = value; }
        }

        [DataMember]
        public string MachineName
        {
            get { return machineName; }
            set { machineName = value; }
        }

        [DataMember]
        public string AppDomainName
        {
            get { return appDomainName; }
            set { appDomainName = value; }
        }

        [DataMember]
        public string ProcessId
        {
            get { return processId; }
            set { processId = value; }
        }

        [DataMember]
        public string ProcessName
        {
            get { return processName; }
            set { processName = value; }
        }

        [DataMember]
        public string ManagedThreadName
        {
            get { return managedThreadName; }
            set { managedThreadName = value; }
        }

        [DataMember]
        public string ManagedThreadId
        {
            get { return managedThreadId; }
            set { managedThreadId = value; }
        }

        [DataMember]
        public Guid ActivityId
        {
            get { return activityId; }
            set { activityId = value; }
        }

        [DataMember]
        public string Win32ThreadId
        {
            get { return win32ThreadId; }
            set { win32ThreadId = value; }
        }

        [DataMember]
        public string PrincipalName
        {
            get { return principalName; }
            set { principalName = value; }
        }

        [DataMember]
        public string WindowsIdentityName
        {
            get { return windowsIdentityName; }
            set { windowsIdentityName = value; }
        }

        [DataMember]
        public string ExceptionString
        {
            get { return exceptionString; }
            set { exceptionString = value; }
        }

        /// <summary>
        /// Null unless a caller assigns a dictionary. The setter stores the caller's instance, so
        /// later changes the caller makes to that dictionary also appear in this event.
        /// </summary>
        [DataMember]
        public IDictionary<string,string> Properties
        {
            get { return properties; }
            set { properties = value; }
        }
        #endregion
    }
}
