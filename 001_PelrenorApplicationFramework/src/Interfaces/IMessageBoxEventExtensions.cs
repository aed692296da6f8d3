using System;
using System.ComponentModel.Composition.Hosting;
using System.Windows;

namespace Pelrenor.ApplicationFramework.Interfaces
{
    /// <summary>
    /// extensions for Message Box Event interface.
    /// </summary>
    public static class IMessageBoxEventExtensions
    {
        /// <summary>
        /// Extension method for IMessageBoxEvent to set the given Id and Message.
        /// </summary>
        /// <param name="messageBoxEvent">The IMessageBoxEvent to initialize.</param>
        /// <param name="id">The Id to set.</param>
        /// <param name="message">The Message to set.</param>
        /// <returns>The IMessageBoxEvent with the values set.</returns>
        public static IMessageBoxEvent Initialize(this IMessageBoxEvent messageBoxEvent, string id, string message)
        {
            if (messageBoxEvent == null)
            {
                throw new ArgumentNullException("messageBoxEvent");
            }
            // An empty callback is set so the callback is never null after this call.
            return Initialize(messageBoxEvent, id, message, (r) => { });
        }

        /// <summary>
        /// Extension method for IMessageBoxEvent to set the given Id, Message and Callback.
        /// </summary>
        /// <param name="messageBoxEvent">The IMessageBoxEvent to initialize.</param>
        /// <param name="id">The Id to set.</param>
        /// <param name="message">The Message to set.</param>
        /// <param name="callback">The callback to set.</param>
        /// <returns></returns>
        public static IMessageBoxEvent Initialize(this IMessageBoxEvent messageBoxEvent, string id, string message, Action<MessageBoxResult> callback)
        {
            if (messageBoxEvent == null)
            {
                throw new ArgumentNullException("messageBoxEvent");
            }
            messageBoxEvent.Identifier = id;
            messageBoxEvent.Message = message;
            // A null callback passed here is stored as it is, unlike the shorter overload.
            messageBoxEvent.Callback = callback;
            return messageBoxEvent;
        }

        /// <summary>
        /// Extension method for IMessageBoxEvent to set the Window caption.
        /// </summary>
        /// <param name="messageBoxEvent">The IMessageBoxEvent to set the caption on.</param>
        /// <param name="caption">The caption of the Window.</param>
        /// <returns>The IMessageBoxEvent with the caption set.</returns>
        public static IMessageBoxEvent WithCaption(this IMessageBoxEvent messageBoxEvent, string caption)
        {
            if (messageBoxEvent == null)
            {
                throw new ArgumentNullException("messageBoxEvent");
            }
            messageBoxEvent.Caption = caption;
            return messageBoxEvent;
        }

        /// <summary>
        /// Extension method for IMessageBoxEvent to set the buttons in the Window.
        /// </summary>
        /// <param name="messageBoxEvent">The IMessageBoxEvent to set the buttons on.</param>
        /// <param name="buttons">The MessageBoxButtons.</param>
        /// <returns>The IMessageBoxEvent with the buttons set.</returns>
        public static IMessageBoxEvent WithButtons(this IMessageBoxEvent messageBoxEvent, MessageBoxButton buttons)
        {
            if (messageBoxEvent == null)
            {
                throw new ArgumentNullException("messageBoxEvent");
            }
            messageBoxEvent.Buttons = buttons;
            return messageBoxEvent;
        }

        /// <summary>
        /// Extension method for IMessageBoxEvent to set the Icon in the Window.
        /// </summary>
        /// <param name="messageBoxEvent">The IMessageBoxEvent to set the Icon on.</param>
        /// <param name="icon">The MessageBoxImage to use as the Icon.</param>
        /// <returns>The IMessageBoxEvent with the Icon set.</returns>
        public static IMessageBoxEvent WithIcon(this IMessageBoxEvent messageBoxEvent, MessageBoxImage icon)
        {
            if (messageBoxEvent == null)
            {
                throw new ArgumentNullException("messageBoxEvent");
            }
            messageBoxEvent.Icon = icon;
            return messageBoxEvent;
        }

        /// <summary>
        /// Extension method for IMessageBoxEvent to set the callback action to be called when done.
        /// </summary>
        /// <param name="messageBoxEvent">The IMessageBoxEvent to set the callback on.</param>
        /// <param name="callback">The Callback to set.</param>
        /// <returns>The IMessageBoxEvent with the callback set.</returns>
        public static IMessageBoxEvent WithCallback(this IMessageBoxEvent messageBoxEvent, Action<MessageBoxResult> callback)
        {
            if (messageBoxEvent == null)
            {
                throw new ArgumentNullException("messageBoxEvent");
            }
            messageBoxEvent.Callback = callback;
            return messageBoxEvent;
        }

        /// <summary>
        /// Extension method to publish the IMessageBoxEvent to the given EventAggregator.
        /// </summary>
        /// <param name="messageBoxEvent">The IMessageBoxEvent to be Published.</param>
        /// <param name="eventAggregator">The EventAggregator in which to publish the event.</param>
        public static void Publish(this IMessageBoxEvent messageBoxEvent, IMessageBus eventAggregator)
        {
            if (messageBoxEvent == null)
            {
                throw new ArgumentNullException("messageBoxEvent");
            }
            if (eventAggregator == null)
            {
                throw new ArgumentNullException("eventAggregator");
            }
            // Publishing is left to the bus; any reply comes back through the callback.
            eventAggregator.Publish(messageBoxEvent);
        }

        /// <summary>
        /// Extension method for CompositionContainer to create a IMessageBoxEvent object.
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        public static IMessageBoxEvent NewMessageBoxEvent(this CompositionContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }
            // The event's creation policy decides whether each call gets a new object or a shared
            // one, which would carry over earlier settings.
            return container.GetExportedValue<IMessageBoxEvent>();
        }
    }
}
