/*
 * Combines the client and dispatch inspectors into one object that can be attached on either side
 * of a WCF channel. Each interface method forwards to the matching inner inspector and passes the
 * message by reference, so the channel sees any replacement the inner inspector makes. Outgoing
 * requests carry the current correlation values, and incoming requests restore them.
 */
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Dispatcher;

namespace Pelrenor.Diagnostics.Logging.Context
{
	/// <summary>
	/// Where the correlation context actually gets passed from and to the WCF 
	/// channel so that all activity state is maintained across WCF calls
	/// </summary>
	internal class CorrelationContextInspector : IClientMessageInspector, IDispatchMessageInspector
	{
		#region Member variables
		/// <summary>
		/// Each instance creates its own pair of inner inspectors. Neither inner inspector keeps
		/// fields of its own.
		/// </summary>
		private IClientMessageInspector cmi = new CorrelationContextClientInspector();
		private IDispatchMessageInspector dmi = new CorrelationContextDispatchInspector();
		#endregion
		#region IClientMessageInspector members
		public void AfterReceiveReply(ref System.ServiceModel.Channels.Message reply, object correlationState)
		{
			cmi.AfterReceiveReply(ref reply, correlationState);
		}

		public object BeforeSendRequest(ref System.ServiceModel.Channels.Message request, System.ServiceModel.IClientChannel channel)
		{
			return cmi.BeforeSendRequest(ref request, channel);
		}
		#endregion

		#region IDispatchMessageInspector Members
		public object AfterReceiveRequest(ref System.ServiceModel.Channels.Message request, System.ServiceModel.IClientChannel channel, System.ServiceModel.InstanceContext instanceContext)
		{
			return dmi.AfterReceiveRequest(ref request, channel, instanceContext);
		}

		public void BeforeSendReply(ref System.ServiceModel.Channels.Message reply, object correlationState)
		{
			dmi.BeforeSendReply(ref reply, correlationState);
		}
		#endregion
	} // class CorrelationContextInspector
} // namespace Pelrenor.Diagnostics.Logging.Context
