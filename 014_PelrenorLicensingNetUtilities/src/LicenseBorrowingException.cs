using System;
using System.Security.Permissions;
using System.Runtime.Serialization;

namespace Pelrenor.Licensing.Net.Utilities
{
    /// <summary>
    /// Error raised when licence borrowing fails. It carries a numeric code that survives
    /// serialization along with the base exception state.
    /// </summary>
    [Serializable()]
    public class LicenseBorrowingException : Exception, ISerializable
    {
        /// <summary>
        /// Stays 0 when a constructor without an error code is used.
        /// </summary>
        int m_ErrorCode;
        public LicenseBorrowingException(string message, Exception inner): base(message, inner)
        {
        }
        public LicenseBorrowingException(string message): base(message)
        {
        }
        public LicenseBorrowingException() : base()
        {
        }
        
        public LicenseBorrowingException(int errorCode, string message): base(message)
        {
            BorrowingErrorCode = errorCode;
        }
         public LicenseBorrowingException(int errorCode) : base()
        {
            BorrowingErrorCode = errorCode;
        }

        /// <summary>
        /// Rebuilds the exception on deserialization. The key read here must match the one written
        /// in GetObjectData, or GetValue throws.
        /// </summary>
        protected LicenseBorrowingException(SerializationInfo info, StreamingContext context): base (info, context)
        {
            // Make sure the info object is not null.
            if (info == null)
            {
                throw new ArgumentNullException("info");
            }
            // Read the error code value from the SerializationInfo object.
            this.BorrowingErrorCode = (int) info.GetValue("BorrowingErrorCode", typeof(int));
        }
        
        // Set up a property to get and set the error code value.
        public int BorrowingErrorCode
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
            info.AddValue("BorrowingErrorCode", BorrowingErrorCode);
            // The base call stores the message, inner exception and stack trace under its own
            // keys.
            base.GetObjectData(info, context);
        }
       
        /// <summary>
        /// The text is the type name and message, then the code line, then the inner error after
        /// "---&gt;", then the stack trace.
        /// </summary>
        public override string ToString()
        {
            string Message = GetType().FullName + ": " + this.Message;
           Message += (Environment.NewLine +  "LicensingErrorCode = " + BorrowingErrorCode);
           if (null != InnerException)
           {
               Message += (Environment.NewLine +  "---> "  + InnerException.ToString());
           }
           // StackTrace is null until the exception has been thrown, so an instance that was never
           // thrown leaves it out.
           if(null != StackTrace)
           {
               Message += (Environment.NewLine + StackTrace);
           }
            return Message;
        }
    }
}
