using System;
using System.Security.Permissions;
using System.Runtime.Serialization;

namespace Pelrenor.Licensing.Net.Utilities
{
    /// <summary>
    /// Error raised for general licence failures. It has the same shape as the borrowing error, but
    /// its code is stored under "LicensingErrorCode".
    /// </summary>
    [Serializable()]
    public class LicenseException : Exception, ISerializable
    {
        /// <summary>
        /// Defaults to 0 unless an error-code constructor sets it.
        /// </summary>
        int m_ErrorCode;
        public LicenseException(string message, Exception inner): base(message, inner)
        {
        }
        public LicenseException(string message): base(message)
        {
        }
        public LicenseException() : base()
        {
        }
        
        public LicenseException(int errorCode, string message): base(message)
        {
            LicensingErrorCode = errorCode;
        }
         public LicenseException(int errorCode) : base()
        {
            LicensingErrorCode = errorCode;
        }

        /// <summary>
        /// Renaming the key read here breaks reading streams written before the change.
        /// </summary>
        protected LicenseException(SerializationInfo info, StreamingContext context): base (info, context)
        {
            // Make sure the info object is not null.
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            // Read the error code value from the SerializationInfo object.
            this.LicensingErrorCode = (int) info.GetValue("LicensingErrorCode", typeof(int));
        }
        
        // Set up a property to get and set the error code value.
        public int LicensingErrorCode
        {
            get
            {
                return m_ErrorCode;
            }
            set
            {
                m_ErrorCode = value;
            }
        }

        // Implement the ISerializable interface, 
        // which is provided by the Exception class.
        [SecurityPermissionAttribute(SecurityAction.LinkDemand,Flags=SecurityPermissionFlag.SerializationFormatter)]
        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            // Make sure that the info object is not null.
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            // Add a value for the error code to the SerializationInfo object.
            info.AddValue("LicensingErrorCode", LicensingErrorCode);
            // The base call adds the message, inner exception and stack trace, so both calls are
            // needed for a full round trip.
            base.GetObjectData(info, context);
        }
       
        public override string ToString()
        {
            // With code 5, message "Expired" and no throw, this gives the type name and ":
            // Expired", then "LicensingErrorCode = 5".
            string Message = GetType().FullName + ": " + this.Message;
           Message += (Environment.NewLine +  "LicensingErrorCode = " + LicensingErrorCode);
           if (null != InnerException)
           {
               // The inner text includes its own stack trace, nested below the arrow.
               Message += (Environment.NewLine +  "---> "  + InnerException.ToString());
           }
           if(null != StackTrace)
           {
               Message += (Environment.NewLine + StackTrace);
           }
            return Message;
        }
    }

}
