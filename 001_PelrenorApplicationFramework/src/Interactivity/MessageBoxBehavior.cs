using System.Windows;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.ApplicationFramework.Interactivity
{
    /// <summary>
    /// Shows a message box for each published <see cref="IMessageBoxEvent"/> whose Identifier is this
    /// behavior's, and hands the result to the event's callback. The event's caption, buttons and icon
    /// win over the behavior's when set.
    /// </summary>
    public class MessageBoxBehavior : BehaviorBase<FrameworkElement>, IMessageBoxBehavior
    {
        private IMessageBus _messageBus;

        public string Identifier { get; set; }

        public string Caption { get; set; }

        public string Message { get; set; }

        public MessageBoxButton Buttons { get; set; }

        public MessageBoxImage Icon { get; set; }

        protected override void Initialize()
        {
            base.Initialize();

            _messageBus = MEFContext.Container.GetExportedValue<IMessageBus>();
            _messageBus.Subscribe<IMessageBoxEvent>(OnMessageBoxEvent);
        }

        protected override void Uninitialize()
        {
            _messageBus.Unsubscribe<IMessageBoxEvent>(OnMessageBoxEvent);
            _messageBus = null;

            base.Uninitialize();
        }

        private void OnMessageBoxEvent(IMessageBoxEvent messageBoxEvent)
        {
            if (messageBoxEvent.Identifier != Identifier)
                return;

            var messageBox = MEFContext.Container.GetExportedValue<IMessageBox>();
            MessageBoxResult result = messageBox.Show(
                Window.GetWindow(AssociatedObject),
                messageBoxEvent.Message ?? Message,
                messageBoxEvent.Caption ?? Caption,
                messageBoxEvent.Buttons ?? Buttons,
                messageBoxEvent.Icon ?? Icon);

            if (messageBoxEvent.Callback != null)
                messageBoxEvent.Callback(result);
        }
    }
}
