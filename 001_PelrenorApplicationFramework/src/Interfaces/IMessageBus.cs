using System;

namespace Pelrenor.ApplicationFramework.Interfaces
{
    /// <summary>
    /// The message bus is used to allow loosely coupled communication
    /// between disparate pieces of code.  Consumers can register to
    /// receive messages without the need to define code referencs to
    /// any publishers and visa versa.
    /// </summary>
    /// <remarks>
    /// The contracts should be isolated by message type, not via a content
    /// based filter. Our technical implementation will publish based on
    /// message type.
    /// There is a many-to-many relationship between publishers and subscribers.
    /// </remarks>
    public interface IMessageBus
    {
        /// <summary>
        /// Handlers are matched by message type, so a handler for one type gets nothing published
        /// as another type.
        /// </summary>
        void Subscribe<TMessage>(Action<TMessage> handler);
        /// <summary>
        /// Removes a handler from one message type; it takes the same delegate that was subscribed.
        /// </summary>
        void Unsubscribe<TMessage>(Action<TMessage> handler) ;

        void Publish<TMessage>(TMessage message);
        /// <summary>
        /// Publishes without a compile-time type, for a message whose type is known only at run
        /// time.
        /// </summary>
        void Publish(object message);
    }
}
