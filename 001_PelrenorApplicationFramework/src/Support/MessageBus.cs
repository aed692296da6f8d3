namespace Pelrenor.ApplicationFramework.Support
{
    #region Using Directives
    using System;
    using System.Collections.Generic;
    using System.Reflection;
    using System.ComponentModel.Composition;

    using Pelrenor.ApplicationFramework.Interfaces;
    #endregion


    [Export(typeof(IMessageBus))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    internal sealed class MessageBus : IMessageBus
    {
        /// <summary>
        /// A dictionary of all the subscribers
        /// Their key is a message type.
        /// Their value is a list of all the channels on which they are listening.
        /// </summary>
        private Dictionary<Type, List<object>> _Subscribers = new Dictionary<Type,List<object>>();

        /// <summary>
        /// Subscribe to a code message.
        /// </summary>
        /// <typeparam name="TMessage">The type of message to subscribe to</typeparam>
        /// <param name="handler">The handler to execute when a message is published.</param>
        public void Subscribe<TMessage>(Action<TMessage> handler)
        {
            if (_Subscribers.ContainsKey(typeof(TMessage)))
            {
                List<object> handlerList = _Subscribers[typeof(TMessage)];
                // Duplicates are allowed; a handler added twice is called twice per message.
                handlerList.Add(handler);
            }
            else
            {
                List<object> handlerList = new List<object>();
                handlerList.Add(handler);
                _Subscribers[typeof(TMessage)] = handlerList;
            }
        }

        /// <summary>
        /// Unsubscribe from a code message channel.
        /// </summary>
        /// <typeparam name="TMessage">The type of message to unsubscribe from.</typeparam>
        /// <param name="handler">handler the do the unsubscribing.</param>
        public void Unsubscribe<TMessage>(Action<TMessage> handler)
        {
            if (_Subscribers.ContainsKey(typeof(TMessage)))
            {
                List<object> handlerList = _Subscribers[typeof(TMessage)];
                // Removes one occurrence, matched by delegate equality, so a separate lambda with
                // the same body does not match.
                handlerList.Remove(handler);

                if (handlerList.Count == 0)
                {
                    // Empty lists are dropped so the key no longer counts as subscribed.
                    _Subscribers.Remove(typeof(TMessage));
                }
            }
        }

        /// <summary>
        /// Publish a particular message.
        /// </summary>
        /// <typeparam name="TMessage"></typeparam>
        /// <param name="message"></param>
        public void Publish<TMessage>(TMessage message)
        {
            if (_Subscribers.ContainsKey(typeof(TMessage)))
            {
                List<object> handlerList = _Subscribers[typeof(TMessage)];

                // A copy of the list is enumerated, so a handler may subscribe or unsubscribe this
                // type while the message is published.
                foreach (Action<TMessage> codeMessageCallback in handlerList.ToArray())
                {
                    codeMessageCallback(message);
                }
            }
        }


        /// <summary>
        /// Dispatches by the runtime type only, so handlers for base types or interfaces are not
        /// called.
        /// </summary>
        public void Publish(object message)
        {
            if (message == null) throw new ArgumentNullException("message");

            Type messageType = message.GetType();

            if (_Subscribers.ContainsKey(messageType))
            {
                List<object> handlerList = _Subscribers[messageType];

                foreach (object actionObject in handlerList.ToArray())
                {
                    Type actionType = actionObject.GetType();
                    // Invoke is looked up per handler by reflection; exceptions from handlers come
                    // wrapped in TargetInvocationException.
                    MethodInfo method = actionType.GetMethod("Invoke", new Type[] { messageType });

                    method.Invoke(actionObject, new object[] { message });
                }
            }
        }
    }
}
