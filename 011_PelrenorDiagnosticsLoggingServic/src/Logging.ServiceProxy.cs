namespace Pelrenor.Diagnostics.Logging.Services.Proxies {
    using System.Runtime.Serialization;
    using System;
    
    
    /// <summary>
    /// Represents a logging event to be sent to the logging service.
    /// </summary>
    /// <remarks>
    /// <para>
    /// <see cref="T:Pelrenor.Diagnostics.Logging.Services.Proxies.LogEvent" /> is the Logger--Logging Service contract for event transfers.
    /// </para>
    /// </remarks>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="LogEvent", Namespace="http://schemas.datacontract.org/2004/07/Pelrenor.Diagnostics.Logging.Servic" +
        "es.Contracts")]
    [System.SerializableAttribute()]
    public class LogEvent : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid ActivityIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string AppDomainNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid ApplicationIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ApplicationNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid CurrentActivityIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string CurrentActivityNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.DateTime DateTimeField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private int EventIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ExceptionStringField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Pelrenor.Diagnostics.Logging.Services.Proxies.LogLevel LevelField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string LoggerNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MachineNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ManagedThreadIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ManagedThreadNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MessageField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Guid ParentActivityIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ParentActivityNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string PrincipalNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ProcessIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string ProcessNameField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private System.Collections.Generic.Dictionary<string, string> PropertiesField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string Win32ThreadIdField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string WindowsIdentityNameField;
        
        private System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the unique identifier of the activity that was current when the event occurred.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is the generated interface from the data contract. Full interface required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ActivityId {
            get {
                return this.ActivityIdField;
            }
            set {
                if ((this.ActivityIdField.Equals(value) != true)) {
                    this.ActivityIdField = value;
                    this.RaisePropertyChanged("ActivityId");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the name of the AppDomain in which the logging event was generated.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is the generated interface from the data contract. Full interface required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string AppDomainName {
            get {
                return this.AppDomainNameField;
            }
            set {
                if ((object.ReferenceEquals(this.AppDomainNameField, value) != true)) {
                    this.AppDomainNameField = value;
                    this.RaisePropertyChanged("AppDomainName");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the unique identifier of the application that initiated the logging event.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is the generated interface from the data contract. Full interface required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ApplicationId {
            get {
                return this.ApplicationIdField;
            }
            set {
                if ((this.ApplicationIdField.Equals(value) != true)) {
                    this.ApplicationIdField = value;
                    this.RaisePropertyChanged("ApplicationId");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the name of the application that initiated the logging event.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is the generated interface from the data contract. Full interface required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ApplicationName {
            get {
                return this.ApplicationNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ApplicationNameField, value) != true)) {
                    this.ApplicationNameField = value;
                    this.RaisePropertyChanged("ApplicationName");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the unique identifier of the activity that was current when the event occurred.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is the generated interface from the data contract. Full interface required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid CurrentActivityId {
            get {
                return this.CurrentActivityIdField;
            }
            set {
                if ((this.CurrentActivityIdField.Equals(value) != true)) {
                    this.CurrentActivityIdField = value;
                    this.RaisePropertyChanged("CurrentActivityId");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the name of the activity that was current when the event occurred.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is the generated interface from the data contract. Full interface required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string CurrentActivityName {
            get {
                return this.CurrentActivityNameField;
            }
            set {
                if ((object.ReferenceEquals(this.CurrentActivityNameField, value) != true)) {
                    this.CurrentActivityNameField = value;
                    this.RaisePropertyChanged("CurrentActivityName");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the UTC date and time at which the logging event occurred.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is the generated interface from the data contract. Full interface required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.DateTime DateTime {
            get {
                return this.DateTimeField;
            }
            set {
                if ((this.DateTimeField.Equals(value) != true)) {
                    this.DateTimeField = value;
                    this.RaisePropertyChanged("DateTime");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the unique identifier of the event.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is the generated interface from the data contract. Full interface required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public int EventId {
            get {
                return this.EventIdField;
            }
            set {
                if ((this.EventIdField.Equals(value) != true)) {
                    this.EventIdField = value;
                    this.RaisePropertyChanged("EventId");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the exception details associated with the logging event, when applicable.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is the generated interface from the data contract. Full interface required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ExceptionString {
            get {
                return this.ExceptionStringField;
            }
            set {
                if ((object.ReferenceEquals(this.ExceptionStringField, value) != true)) {
                    this.ExceptionStringField = value;
                    this.RaisePropertyChanged("ExceptionString");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the level of the logging event.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is the generated interface from the data contract. Full interface required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Pelrenor.Diagnostics.Logging.Services.Proxies.LogLevel Level {
            get {
                return this.LevelField;
            }
            set {
                if ((this.LevelField.Equals(value) != true)) {
                    this.LevelField = value;
                    this.RaisePropertyChanged("Level");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the name of the logger from which the event originated.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is the generated interface from the data contract. Full interface required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string LoggerName {
            get {
                return this.LoggerNameField;
            }
            set {
                if ((object.ReferenceEquals(this.LoggerNameField, value) != true)) {
                    this.LoggerNameField = value;
                    this.RaisePropertyChanged("LoggerName");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the name of the computer on which the logging event was generated.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is the generated interface from the data contract. Full interface required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string MachineName {
            get {
                return this.MachineNameField;
            }
            set {
                if ((object.ReferenceEquals(this.MachineNameField, value) != true)) {
                    this.MachineNameField = value;
                    this.RaisePropertyChanged("MachineName");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the managed thread identifier of the thread from which the logging event originated.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is the generated interface from the data contract. Full interface required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ManagedThreadId {
            get {
                return this.ManagedThreadIdField;
            }
            set {
                if ((object.ReferenceEquals(this.ManagedThreadIdField, value) != true)) {
                    this.ManagedThreadIdField = value;
                    this.RaisePropertyChanged("ManagedThreadId");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the managed thread name of the thread from which the logging event originated.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is the generated interface from the data contract. Full interface required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ManagedThreadName {
            get {
                return this.ManagedThreadNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ManagedThreadNameField, value) != true)) {
                    this.ManagedThreadNameField = value;
                    this.RaisePropertyChanged("ManagedThreadName");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the unprocessed (i.e. unformatted) message associated with the event.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is the generated interface from the data contract. Full interface required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Message {
            get {
                return this.MessageField;
            }
            set {
                if ((object.ReferenceEquals(this.MessageField, value) != true)) {
                    this.MessageField = value;
                    this.RaisePropertyChanged("Message");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the unique identifier of the parent activity.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is the generated interface from the data contract. Full interface required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Guid ParentActivityId {
            get {
                return this.ParentActivityIdField;
            }
            set {
                if ((this.ParentActivityIdField.Equals(value) != true)) {
                    this.ParentActivityIdField = value;
                    this.RaisePropertyChanged("ParentActivityId");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the name of the parent activity of the activity that was current when the event occurred.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is the generated interface from the data contract. Full interface required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ParentActivityName {
            get {
                return this.ParentActivityNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ParentActivityNameField, value) != true)) {
                    this.ParentActivityNameField = value;
                    this.RaisePropertyChanged("ParentActivityName");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the principal identifier associated with the thread from which the logging event originated.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is the generated interface from the data contract. Full interface required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string PrincipalName {
            get {
                return this.PrincipalNameField;
            }
            set {
                if ((object.ReferenceEquals(this.PrincipalNameField, value) != true)) {
                    this.PrincipalNameField = value;
                    this.RaisePropertyChanged("PrincipalName");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the unique identifier of the process in which the logging event was generated.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is the generated interface from the data contract. Full interface required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProcessId {
            get {
                return this.ProcessIdField;
            }
            set {
                if ((object.ReferenceEquals(this.ProcessIdField, value) != true)) {
                    this.ProcessIdField = value;
                    this.RaisePropertyChanged("ProcessId");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the name of the process in which the logging event was generated.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is the generated interface from the data contract. Full interface required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string ProcessName {
            get {
                return this.ProcessNameField;
            }
            set {
                if ((object.ReferenceEquals(this.ProcessNameField, value) != true)) {
                    this.ProcessNameField = value;
                    this.RaisePropertyChanged("ProcessName");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the properties associated with the logging event.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is the generated interface from the data contract. Full interface required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public System.Collections.Generic.Dictionary<string, string> Properties {
            get {
                return this.PropertiesField;
            }
            set {
                if ((object.ReferenceEquals(this.PropertiesField, value) != true)) {
                    this.PropertiesField = value;
                    this.RaisePropertyChanged("Properties");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the Win32 thread identifier of the thread from which the logging event originated.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is the generated interface from the data contract. Full interface required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Win32ThreadId {
            get {
                return this.Win32ThreadIdField;
            }
            set {
                if ((object.ReferenceEquals(this.Win32ThreadIdField, value) != true)) {
                    this.Win32ThreadIdField = value;
                    this.RaisePropertyChanged("Win32ThreadId");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets the Windows identity associated with the thread from which the logging event originated.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is the generated interface from the data contract. Full interface required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string WindowsIdentityName {
            get {
                return this.WindowsIdentityNameField;
            }
            set {
                if ((object.ReferenceEquals(this.WindowsIdentityNameField, value) != true)) {
                    this.WindowsIdentityNameField = value;
                    this.RaisePropertyChanged("WindowsIdentityName");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChangedEvent;
                System.ComponentModel.PropertyChangedEventHandler handler2;
                do {
                    handler2 = handler;
                    System.ComponentModel.PropertyChangedEventHandler handler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(handler2, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedEvent, handler3, handler2);
                }
                    while ((handler != handler2));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChangedEvent;
                System.ComponentModel.PropertyChangedEventHandler handler2;
                do {
                    handler2 = handler;
                    System.ComponentModel.PropertyChangedEventHandler handler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(handler2, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedEvent, handler3, handler2);
                }
                    while ((handler != handler2));
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChangedEvent;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
    }
    
    /// <summary>
    /// Specifies a log-related fault.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="LoggingServiceFault", Namespace="http://schemas.datacontract.org/2004/07/Pelrenor.Diagnostics.Logging.Servic" +
        "es.Contracts")]
    [System.SerializableAttribute()]
    public class LoggingServiceFault : object, System.Runtime.Serialization.IExtensibleDataObject, System.ComponentModel.INotifyPropertyChanged {
        
        [System.NonSerializedAttribute()]
        private System.Runtime.Serialization.ExtensionDataObject extensionDataField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private string MessageField;
        
        [System.Runtime.Serialization.OptionalFieldAttribute()]
        private Pelrenor.Diagnostics.Logging.Services.Proxies.LoggingServiceFault.LoggingServiceFaultType TypeField;
        
        private System.ComponentModel.PropertyChangedEventHandler PropertyChangedEvent;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        public System.Runtime.Serialization.ExtensionDataObject ExtensionData {
            get {
                return this.extensionDataField;
            }
            set {
                this.extensionDataField = value;
            }
        }
        
        /// <summary>
        /// Gets or sets the message associated with the fault.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is the generated interface from the data contract. Full interface required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public string Message {
            get {
                return this.MessageField;
            }
            set {
                if ((object.ReferenceEquals(this.MessageField, value) != true)) {
                    this.MessageField = value;
                    this.RaisePropertyChanged("Message");
                }
            }
        }
        
        /// <summary>
        /// Gets or sets a value that indicates the type of fault.
        /// </summary>
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Design", "CA1006:DoNotNestGenericTypesInMemberSignatures", Justification="This is the generated interface from the data contract. Full interface required.")]
        [System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        [System.Runtime.Serialization.DataMemberAttribute()]
        public Pelrenor.Diagnostics.Logging.Services.Proxies.LoggingServiceFault.LoggingServiceFaultType Type {
            get {
                return this.TypeField;
            }
            set {
                if ((this.TypeField.Equals(value) != true)) {
                    this.TypeField = value;
                    this.RaisePropertyChanged("Type");
                }
            }
        }
        
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged {
            add {
                System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChangedEvent;
                System.ComponentModel.PropertyChangedEventHandler handler2;
                do {
                    handler2 = handler;
                    System.ComponentModel.PropertyChangedEventHandler handler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Combine(handler2, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedEvent, handler3, handler2);
                }
                    while ((handler != handler2));
            }
            remove {
                System.ComponentModel.PropertyChangedEventHandler handler = this.PropertyChangedEvent;
                System.ComponentModel.PropertyChangedEventHandler handler2;
                do {
                    handler2 = handler;
                    System.ComponentModel.PropertyChangedEventHandler handler3 = ((System.ComponentModel.PropertyChangedEventHandler)(System.Delegate.Remove(handler2, value)));
                    handler = System.Threading.Interlocked.CompareExchange(ref this.PropertyChangedEvent, handler3, handler2);
                }
                    while ((handler != handler2));
            }
        }
        
        protected void RaisePropertyChanged(string propertyName) {
            System.ComponentModel.PropertyChangedEventHandler propertyChanged = this.PropertyChangedEvent;
            if ((propertyChanged != null)) {
                propertyChanged(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
            }
        }
        
        [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
        [System.Runtime.Serialization.DataContractAttribute(Name="LoggingServiceFault.LoggingServiceFaultType", Namespace="http://schemas.datacontract.org/2004/07/Pelrenor.Diagnostics.Logging.Servic" +
            "es.Contracts")]
        public enum LoggingServiceFaultType {
            
            [System.Runtime.Serialization.EnumMemberAttribute()]
            Unknown = 0,
            
            [System.Runtime.Serialization.EnumMemberAttribute()]
            ArgumentNull = 1,
        }
    }
    
    /// <summary>
    /// Represents the client channel for the <see cref="T:Pelrenor.Diagnostics.Logging.Services.Proxies.ILoggingService" /> contract.
    /// </summary>
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    public class LoggingServiceClient : System.ServiceModel.ClientBase<Pelrenor.Diagnostics.Logging.Services.Proxies.ILoggingService>, Pelrenor.Diagnostics.Logging.Services.Proxies.ILoggingService {
        
        /// <summary>
        /// Creates an instance of this client.
        /// </summary>
        public LoggingServiceClient() {
        }
        
        /// <summary>
        /// Creates an instance of this client configured from the specified configuration.
        /// </summary>
        /// <param name="endpointConfigurationName">The name of the endpoint within the loaded configuration whose settings should be used for this client.</param>
        public LoggingServiceClient(string endpointConfigurationName) : 
                base(endpointConfigurationName) {
        }
        
        /// <summary>
        /// Creates an instance of this client configured from the specified configuration.
        /// </summary>
        /// <param name="endpointConfigurationName">The name of the endpoint within the loaded configuration whose settings should be used for this client.</param>
        /// <param name="remoteAddress">The address of the endpoint to use for this client. If the address is not specified, the <see cref="P:System.ServiceModel.ClientBase`1.Endpoint" /> property's Address value (from the loaded configuration) is used.</param>
        public LoggingServiceClient(string endpointConfigurationName, string remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <summary>
        /// Creates an instance of this client configured from the specified configuration.
        /// </summary>
        /// <param name="endpointConfigurationName">The name of the endpoint within the loaded configuration whose settings should be used for this client.</param>
        /// <param name="remoteAddress">The address of the endpoint to use for this client. If the address is not specified, the <see cref="P:System.ServiceModel.ClientBase`1.Endpoint" /> property's Address value (from the loaded configuration) is used.</param>
        public LoggingServiceClient(string endpointConfigurationName, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(endpointConfigurationName, remoteAddress) {
        }
        
        /// <summary>
        /// Creates an instance of this client configured from the specified configuration.
        /// </summary>
        /// <param name="binding">The binding this client will use to communicate with any service that implements the <see cref="T:Pelrenor.Diagnostics.Logging.Services.Proxies.ILoggingService" /> contract.</param>
        /// <param name="remoteAddress">The address of the endpoint to use for this client. If the address is not specified, the <see cref="P:System.ServiceModel.ClientBase`1.Endpoint" /> property's Address value (from the loaded configuration) is used.</param>
        public LoggingServiceClient(System.ServiceModel.Channels.Binding binding, System.ServiceModel.EndpointAddress remoteAddress) : 
                base(binding, remoteAddress) {
        }
        
        /// <summary>
        /// Sends a batch of <see cref="T:Pelrenor.Diagnostics.Logging.Services.Proxies.LogEvent" />s to the logging service for recording.
        /// </summary>
        /// <param name="logEvents1">
        /// <para>
        /// Specifies the log event source format and data.
        /// </para>
        /// <para>
        /// Format 1: ObservableCollection of LogEvents
        /// <code lang="xml">
        ///   <para>&lt;ArrayOfLogEvent xmlns="http://schemas.datacontract.org/2004/07/Pelrenor.Diagnostics.Logging.Services.Contracts" xmlns:i="http://www.w3.org/2001/XMLSchema-instance"&gt;</para>
        ///   <para>  &lt;LogEvent&gt;</para>
        ///   <para>    &lt;ActivityId&gt;16e82dc3-9f7c-445d-a18f-87a6ae6b3047&lt;/ActivityId&gt;</para>
        ///   <para>    &lt;AppDomainName&gt;My.exe&lt;/AppDomainName&gt;</para>
        ///   <para>    &lt;ApplicationId&gt;ed0d4e35-cb41-486d-9a58-6521585657cd&lt;/ApplicationId&gt;</para>
        ///   <para>    &lt;ApplicationName&gt;MyApplication&lt;/ApplicationName&gt;</para>
        ///   <para>    &lt;CurrentActivityId&gt;16e82dc3-9f7c-445d-a18f-87a6ae6b3047&lt;/CurrentActivityId&gt;</para>
        ///   <para>    &lt;CurrentActivityName&gt;MyActivity&lt;/CurrentActivityName&gt;</para>
        ///   <para>    &lt;DateTime&gt;2010-06-14T20:07:29.9548352Z&lt;/DateTime&gt;</para>
        ///   <para>    &lt;EventId&gt;5150&lt;/EventId&gt;</para>
        ///   <para>    &lt;ExceptionString&gt;zip zap bam boom&lt;/ExceptionString&gt;</para>
        ///   <para>    &lt;Level&gt;Warn&lt;/Level&gt;</para>
        ///   <para>    &lt;LoggerName&gt;MyLogger&lt;/LoggerName&gt;</para>
        ///   <para>    &lt;MachineName&gt;MYMACHINE&lt;/MachineName&gt;</para>
        ///   <para>    &lt;ManagedThreadId&gt;3&lt;/ManagedThreadId&gt;</para>
        ///   <para>    &lt;ManagedThreadName&gt;WorkerThread&lt;/ManagedThreadName&gt;</para>
        ///   <para>    &lt;Message&gt;Whoa that's bad!&lt;/Message&gt;</para>
        ///   <para>    &lt;ParentActivityId&gt;16e82dc3-9f7c-445d-a18f-87a6ae6b3047&lt;/ParentActivityId&gt;</para>
        ///   <para>    &lt;ParentActivityName&gt;MyParentActivity&lt;/ParentActivityName&gt;</para>
        ///   <para>    &lt;PrincipalName&gt;MYDOMAIN\myuser&lt;/PrincipalName&gt;</para>
        ///   <para>    &lt;ProcessId&gt;3140&lt;/ProcessId&gt;</para>
        ///   <para>    &lt;ProcessName&gt;...&lt;/ProcessName&gt;</para>
        ///   <para>    &lt;Properties xmlns:d3p1="http://schemas.microsoft.com/2003/10/Serialization/Arrays"&gt;</para>
        ///   <para>      &lt;d3p1:KeyValueOfstringstring&gt;</para>
        ///   <para>        &lt;d3p1:Key&gt;PropertyName&lt;/d3p1:Key&gt;</para>
        ///   <para>        &lt;d3p1:Value&gt;PropertyValue&lt;/d3p1:Value&gt;</para>
        ///   <para>      &lt;/d3p1:KeyValueOfstringstring&gt;</para>
        ///   <para>    &lt;/Properties&gt;</para>
        ///   <para>    &lt;Win32ThreadId&gt;3&lt;/Win32ThreadId&gt;</para>
        ///   <para>    &lt;WindowsIdentityName&gt;MYDOMAIN\myuser&lt;/WindowsIdentityName&gt;</para>
        ///   <para>  &lt;/LogEvent&gt;</para>
        ///   <para>&lt;/ArrayOfLogEvent&gt;</para>
        /// </code>
        /// </para>
        /// </param>
        public void LogEvents(System.Collections.ObjectModel.ObservableCollection<Pelrenor.Diagnostics.Logging.Services.Proxies.LogEvent> logEvents1) {
            base.Channel.LogEvents(logEvents1);
        }
        
        public System.IAsyncResult BeginLogEvents(System.Collections.ObjectModel.ObservableCollection<Pelrenor.Diagnostics.Logging.Services.Proxies.LogEvent> logEvents, System.AsyncCallback callback, object asyncState) {
            return base.Channel.BeginLogEvents(logEvents, callback, asyncState);
        }
        
        public void EndLogEvents(System.IAsyncResult result) {
            base.Channel.EndLogEvents(result);
        }
    }
    
    /// <summary>
    /// Defines the various logging levels.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.Runtime.Serialization", "4.0.0.0")]
    [System.Runtime.Serialization.DataContractAttribute(Name="LogLevel", Namespace="http://schemas.datacontract.org/2004/07/Pelrenor.Diagnostics.Logging.Servic" +
        "es.Contracts")]
    public enum LogLevel {
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        All = 0,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Trace = 1,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Debug = 2,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Info = 3,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Warn = 4,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Error = 5,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Fatal = 6,
        
        [System.Runtime.Serialization.EnumMemberAttribute()]
        Off = 7,
    }
    
    /// <summary>
    /// ServiceContract for the Logging Service.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("System.ServiceModel", "4.0.0.0")]
    [System.ServiceModel.ServiceContractAttribute(ConfigurationName="Pelrenor.Diagnostics.Logging.Services.Proxies.ILoggingService")]
    public interface ILoggingService {
        
        /// <summary>
        /// Sends a batch of log events to the logging service for recording.
        /// </summary>
        /// <param name="logEvents1">
        /// Specifies the log event source format and data.
        /// </param>
        [System.ServiceModel.FaultContractAttribute(typeof(Pelrenor.Diagnostics.Logging.Services.Proxies.LoggingServiceFault), Action="http://tempuri.org/ILoggingService/LogEventsLoggingServiceFaultFault", Name="LoggingServiceFault", Namespace="http://schemas.datacontract.org/2004/07/Pelrenor.Diagnostics.Logging.Servic" +
            "es.Contracts")]
        [System.ServiceModel.OperationContractAttribute(Action="http://tempuri.org/ILoggingService/LogEvents", ReplyAction="http://tempuri.org/ILoggingService/LogEventsResponse")]
        void LogEvents([System.ServiceModel.MessageParameterAttribute(Name="logEvents")] System.Collections.ObjectModel.ObservableCollection<Pelrenor.Diagnostics.Logging.Services.Proxies.LogEvent> logEvents1);
        
        [System.ServiceModel.OperationContractAttribute(AsyncPattern=true, Action="http://tempuri.org/ILoggingService/LogEvents", ReplyAction="http://tempuri.org/ILoggingService/LogEventsResponse")]
        System.IAsyncResult BeginLogEvents(System.Collections.ObjectModel.ObservableCollection<Pelrenor.Diagnostics.Logging.Services.Proxies.LogEvent> logEvents, System.AsyncCallback callback, object asyncState);
        
        void EndLogEvents(System.IAsyncResult result);
    }
}
