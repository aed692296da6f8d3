/*
 * Attaches a CorrelationContextInspector to WCF client calls and service dispatch on an endpoint,
 * and lets configuration enable it as a behavior extension.
 */
namespace Pelrenor.Diagnostics.Logging.Context
{
    using System;
    using System.ServiceModel.Configuration;
    using System.ServiceModel.Description;
    using System.ServiceModel.Dispatcher;
    using System.ServiceModel.Channels;

    public class CorrelationContextBehavior : BehaviorExtensionElement, IEndpointBehavior
    {
        /// <summary>
        /// Configuration matches this element to the behavior it builds, so this returns the class
        /// itself.
        /// </summary>
        public override System.Type BehaviorType
        {
            get
            {
                return typeof(CorrelationContextBehavior);
            }
        }

        protected override object CreateBehavior()
        {
            return new CorrelationContextBehavior();
        }

        public void AddBindingParameters(ServiceEndpoint endpoint, BindingParameterCollection bindingParameters)
        {
        }

        public void ApplyClientBehavior(ServiceEndpoint endpoint, ClientRuntime clientRuntime)
        {
            // Each client runtime gets its own inspector instance.
            clientRuntime.MessageInspectors.Add(new CorrelationContextInspector());
        }

        public void ApplyDispatchBehavior(ServiceEndpoint endpoint, EndpointDispatcher endpointDispatcher)
        {
            // Messages received on this endpoint also pass through a new inspector.
            endpointDispatcher.DispatchRuntime.MessageInspectors.Add(new CorrelationContextInspector());
        }

        public void Validate(ServiceEndpoint endpoint)
        {
        }
    }
}
