/*
 * Before a client request is sent, copies the six correlation values from
 * CorrelationContext.Current into message headers. Each header is named by its slot string and
 * qualified by CorrelationContext.Namespace. Replies are left untouched. The dispatch-side
 * inspector looks up the same names and namespace, so both sides must use matching slot strings.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Dispatcher;


namespace Pelrenor.Diagnostics.Logging.Context
{
	internal class CorrelationContextClientInspector : IClientMessageInspector
	{
		#region IClientMessageInspector Members
		public void AfterReceiveReply(ref System.ServiceModel.Channels.Message reply, object correlationState)
		{
		}

		public object BeforeSendRequest(ref System.ServiceModel.Channels.Message request, System.ServiceModel.IClientChannel channel)
		{
			// An empty message gets no headers. Returning null hands no correlation state to
			// AfterReceiveReply.
			if (request.IsEmpty)
				return null;

			// If the current context is a NullCorrelationContext, names come back empty and ids
			// come back as Guid.Empty, and these values are still sent.
			string applicationName = CorrelationContext.Current.ApplicationName;
			System.Guid applicationId = CorrelationContext.Current.ApplicationInstance;
			string currentActivityName = CorrelationContext.Current.CurrentActivityName;
			System.Guid currentActivityId = CorrelationContext.Current.CurrentActivityId;
			string parentActivityName = CorrelationContext.Current.ParentActivityName;
			System.Guid parentActivityId = CorrelationContext.Current.ParentActivityId;

			// The Guid values are added as Guid objects rather than strings, so the receiving side
			// must read those headers back as Guid.
			request.Headers.Add(System.ServiceModel.Channels.MessageHeader.CreateHeader(CorrelationContext.ApplicationNameSlot, CorrelationContext.Namespace, applicationName));
			request.Headers.Add(System.ServiceModel.Channels.MessageHeader.CreateHeader(CorrelationContext.ApplicationIdSlot, CorrelationContext.Namespace, applicationId));
			request.Headers.Add(System.ServiceModel.Channels.MessageHeader.CreateHeader(CorrelationContext.CurrentActivityNameSlot, CorrelationContext.Namespace, currentActivityName));
			request.Headers.Add(System.ServiceModel.Channels.MessageHeader.CreateHeader(CorrelationContext.CurrentActivityIdSlot, CorrelationContext.Namespace, currentActivityId));
			request.Headers.Add(System.ServiceModel.Channels.MessageHeader.CreateHeader(CorrelationContext.ParentActivityNameSlot, CorrelationContext.Namespace, parentActivityName));
			request.Headers.Add(System.ServiceModel.Channels.MessageHeader.CreateHeader(CorrelationContext.ParentActivityIdSlot, CorrelationContext.Namespace, parentActivityId));

			return null;
		}
		#endregion
	}
}
