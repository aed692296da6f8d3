using System;
using System.Linq;
using System.Runtime.Serialization;
using System.ServiceModel.Channels;
using System.ServiceModel;

namespace Pelrenor.Diagnostics.Logging.Services.Contracts
{
	/// <summary>
	/// Faults returned from the service
	/// </summary>
    [DataContract]
    public class LoggingServiceFault
    {
        /// <summary>
        /// The serializer does not call this constructor when it reads a fault, so nothing done
        /// here runs on the receiving side.
        /// </summary>
        public LoggingServiceFault(LoggingServiceFaultType type, string message)
        {
            Type = type;
            Message = message;
        }
        /// <summary>
        /// Different fault types
        /// </summary>
        public enum LoggingServiceFaultType
        {
            Unknown,
            ArgumentNull
        }

        /// <summary>
        /// The service fault type.
        /// </summary>
        LoggingServiceFaultType type;

        /// <summary>
        /// The fault message
        /// </summary>
        string message;

        [DataMember]
        public LoggingServiceFaultType Type
        {
            get { return type; }
            set { type = value; }
        }

        [DataMember]
        public string Message
        {
            get { return message; }
            set { message = value; }
        }

        /// <summary>
		/// Create a new FaultException
		/// </summary>
		/// <param name="type"> Fault type</param>
		/// <param name="e">The <see cref="System.Exception"/> that the fault is based on.</param>
		/// <param name="isReceiver">Flag indicating whether the error should be considered a sender or a receiver error.</param>
		/// <returns>An <see cref="FaultException{LoggingServiceFault}"/> with the provided
		/// information.</returns>
        public static FaultException<LoggingServiceFault> NewFaultException(LoggingServiceFaultType type, Exception e, bool isReceiver)
        {
            FaultException<LoggingServiceFault> fe = null;

            // Must be called inside a service operation, because OperationContext.Current is only
            // set there. The fault code has to match the SOAP version of the incoming request.
            EnvelopeVersion envelopeVersion =
                System.ServiceModel.OperationContext.Current.IncomingMessageVersion.Envelope;

            string ns;
            string codeName;

            // SOAP 1.1 uses the Client and Server codes. Any other envelope version is treated as
            // SOAP 1.2, with Sender and Receiver.
            if (envelopeVersion == EnvelopeVersion.Soap11)
            {
                ns = "http://schemas.xmlsoap.org/soap/envelope/";
                if (isReceiver)
                {
                    codeName = "Server";
                }
                else
                {
                    codeName = "Client";
                }
            }
            else
            {
                ns = "http://www.w3.org/2003/05/soap-envelope";
                if (isReceiver)
                {
                    codeName = "Receiver";
                }
                else
                {
                    codeName = "Sender";
                }
            }

            // e must not be null. Its message feeds both the fault detail and the reason text, and
            // the reason is tagged with the current culture of the service thread.
            fe = new FaultException<LoggingServiceFault>(
                new LoggingServiceFault(type, e.Message),
                new FaultReason(
                    new FaultReasonText(e.Message, System.Globalization.CultureInfo.CurrentCulture)),
                new FaultCode(
                    codeName,
                    ns));

            return fe;
        }
    }

	/// <summary>
	/// The logging service contract
	/// </summary>
    [ServiceContract]
    public interface ILoggingService
    {
        /// <summary>
        /// Because of this FaultContract, a FaultException&lt;LoggingServiceFault&gt; reaches
        /// clients as a typed fault. The whole batch arrives in one message.
        /// </summary>
        [OperationContract]
        [FaultContract(typeof(LoggingServiceFault))]
        void LogEvents(LogEvent[] logEvents);
    }
}
