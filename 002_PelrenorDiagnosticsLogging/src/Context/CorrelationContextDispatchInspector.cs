/*
 * On the service side, reads the six correlation headers that the client inspector wrote into each
 * non-empty incoming request. It stores them in CorrelationContext.Current, so code that handles
 * the request sees the caller's application and activity values. A missing string header becomes
 * an empty string and a missing Guid header becomes Guid.Empty. These defaults are still written
 * and replace whatever the context held before. Each lookup also writes the header index and the
 * value it read to the console. Replies are not changed.
 */
using System;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Configuration;
using System.ServiceModel.Dispatcher;

namespace Pelrenor.Diagnostics.Logging.Context
{
	internal class CorrelationContextDispatchInspector : IDispatchMessageInspector
	{
		#region IDispatchMessageInspector Members
		public object AfterReceiveRequest(ref System.ServiceModel.Channels.Message request, 
			System.ServiceModel.IClientChannel channel, System.ServiceModel.InstanceContext instanceContext)
		{
			// Empty messages are skipped, and the current context keeps its previous values.
			if (request.IsEmpty)
				return null;

			string applicationName = GetString(request.Headers, CorrelationContext.ApplicationNameSlot, CorrelationContext.Namespace);
			System.Guid applicationId = GetGuid(request.Headers, CorrelationContext.ApplicationIdSlot, CorrelationContext.Namespace);
			string currentActivityName = GetString(request.Headers, CorrelationContext.CurrentActivityNameSlot, CorrelationContext.Namespace);
			System.Guid currentActivityId = GetGuid(request.Headers, CorrelationContext.CurrentActivityIdSlot, CorrelationContext.Namespace);
			string parentActivityName = GetString(request.Headers, CorrelationContext.ParentActivityNameSlot, CorrelationContext.Namespace);
			System.Guid parentActivityId = GetGuid(request.Headers, CorrelationContext.ParentActivityIdSlot, CorrelationContext.Namespace);

			// Push all the values into the current request's context
			CorrelationContext.Current.ApplicationName = applicationName;
			// Every slot is overwritten, even with defaults, so no stale activity left over from
			// earlier work on this logical thread stays in the context.
			CorrelationContext.Current.ApplicationInstance = applicationId;
			CorrelationContext.Current.CurrentActivityName = currentActivityName;
			CorrelationContext.Current.CurrentActivityId = currentActivityId;
			CorrelationContext.Current.ParentActivityName = parentActivityName;
			CorrelationContext.Current.ParentActivityId = parentActivityId;

			return null;
		}

		public void BeforeSendReply(ref System.ServiceModel.Channels.Message reply, object correlationState)
		{
		}
		#endregion

		/// <summary>
		/// FindHeader returns -1 when no header matches the name and namespace. That case returns
		/// an empty string instead of throwing.
		/// </summary>
		private string GetString(MessageHeaders headers, string name, string ns)
		{
			int index = headers.FindHeader(name, ns);
			System.Console.WriteLine("Pelrenor.Diagnostics.Logging.Context.CorrelationContextDispatchInspector.AfterReceiveRequest({0}, {1}) - index = [{2}]", name, ns, index);
			if (index > -1)
			{
				// Reads the header by the index just found and deserializes its content as a
				// string.
				string result = headers.GetHeader<string>(index);
				System.Console.WriteLine("Pelrenor.Diagnostics.Logging.Context.CorrelationContextDispatchInspector.AfterReceiveRequest - string = [{0}]", result);
				return result;
			}
			else
				return "";
		}

		/// <summary>
		/// Uses the same lookup as GetString, but a missing header yields Guid.Empty.
		/// </summary>
		private Guid GetGuid(MessageHeaders headers, string name, string ns)
		{
			int index = headers.FindHeader(name, ns);
			System.Console.WriteLine("Pelrenor.Diagnostics.Logging.Context.CorrelationContextDispatchInspector.AfterReceiveRequest({0}, {1}) - index = [{2}]", name, ns, index);
			if (index > -1)
			{
				// Unlike GetString, this reads the header by name and namespace rather than by the
				// index found above.
				System.Guid result = headers.GetHeader<Guid>(name, ns);
				System.Console.WriteLine("Pelrenor.Diagnostics.Logging.Context.CorrelationContextDispatchInspector.AfterReceiveRequest.AfterReceiveRequest - guid = [{0}]", result);
				return result;
			}
			else
				return Guid.Empty;
		}
	}
}
