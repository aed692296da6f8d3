using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Interactivity;
using System.Windows.Media;
using Common.Logging;
using Pelrenor.ApplicationFramework.Interfaces;
using Pelrenor.ApplicationFramework.SystemWrapper;

namespace Pelrenor.ApplicationFramework.Interactivity
{
    /// <summary>
    /// Behavior that adds handler for validation error events which will
    /// add or remove errors from the associated view model.
    /// </summary>
    public class ViewValidationBehavior : BehaviorBase<FrameworkElement>
    {
        private static readonly ILog _iLog = LogManager.GetCurrentClassLogger();

        //Made this an instanace member because it holds model specific data
        /// <summary>
        /// Instance of handler for validation errors
        /// </summary>
        public IValidationErrorEventHandler ValidationErrorEventHandler { get; set; }

        /// <summary>
        /// Validation ....
        /// </summary>
        public IValidation Validation { get; set; }
        
        private bool _initialized = false;
        private RoutedEventHandler handler;
        private IViewModel _vm;

        /// <summary>
        /// After the behavior is attached, set the handler for validation changes.
        /// NOTE: At the time this fires the AssociatedObject.DataContext has not
        /// been set (but you may want to look at the AssociatedObject for its type)
        /// </summary>
        protected override void Initialize()
        {
            _iLog.Trace(">> Initialize");
            base.Initialize();

            // The handler and the wrapper are replaced on every attach, so values set on these
            // properties before attaching are overwritten.
            Validation = new ValidationWrap();
            ValidationErrorEventHandler = new ValidationErrorEventHandler();

            // add handler for validation error events (on this object this or some other control, e.g. textbox)
            handler = new RoutedEventHandler(OnValidationErrorEvent);
            // Validation.ErrorEvent bubbles, so errors raised by child controls such as text boxes
            // reach this handler on the associated element.
            AssociatedObject.AddHandler(System.Windows.Controls.Validation.ErrorEvent, handler);

            // The view model is only known once the data context is set, which happens after
            // attaching.
            AssociatedObject.DataContextChanged += OnDataContextChanged;

            // Set last, so data context changes and errors are ignored until both handlers are in
            // place.
            _initialized = true;

            _iLog.Trace("<< Initialize");
        }

        protected override void Uninitialize()
        {
            _iLog.Trace(">> Uninitialize");
            // Cleared first, so events raised while detaching are ignored.
            _initialized = false;

            AssociatedObject.DataContextChanged -= OnDataContextChanged;
            AssociatedObject.RemoveHandler(System.Windows.Controls.Validation.ErrorEvent, handler);

            base.Uninitialize();

            _iLog.Trace("<< Uninitialize");
        }

        /// <summary>
        /// Gets the view model when the data context is set
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // only initialized when the behavior is attached to an element
            if (!_initialized)
            {
                return;
            }
            _iLog.Trace(">> OnDataContextChanged");

            // A data context that is not an IViewModel leaves the field null, and validation
            // errors are then dropped.
            _vm = AssociatedObject.DataContext as IViewModel;

            _iLog.TraceFormat("-- AssociatedObject.Type = [{0}]", AssociatedObject.GetType());
            _iLog.TraceFormat("-- AssociatedObject.DataContext.Type = [{0}]", AssociatedObject.DataContext == null ? "NULL" : AssociatedObject.DataContext.GetType().ToString());
            _iLog.TraceFormat("-- vm [{0}] null", _vm == null ? "IS" : "IS NOT");

            _iLog.Trace("<< OnDataContextChanged");
        }

        private void OnValidationErrorEvent(object sender, RoutedEventArgs e)
        {
            _iLog.Trace(">> OnValidationErrorEvent");

            // Errors raised before a view model is present are dropped, not queued.
            if (!EnsurePreconditions())
            {
                return;
            }

            // may not exist get anything
            if (!EnsureValidEventArgs(e))
            {
                return;
            }

            // The same view model receives every error until the data context changes again.
            ValidationErrorEventHandler.HandleValidationErrorEvent(sender, e, _vm);


            _iLog.Trace("<< OnValidationErrorEvent");
        }

        /// <summary>
        /// Ensure view model exists
        /// </summary>
        /// <returns></returns>
        private bool EnsurePreconditions()
        {
            // Visual Studio 2010 C Sharp 4.0: If you override Equals, you should override the == and !=.
            bool status = _initialized && _vm != null;

            return status;
        }

        /// <summary>
        /// Ensures the values in the ValidationErrorEventArgs exist.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool EnsureValidEventArgs(RoutedEventArgs e)
        {
            // Matches the check in the handler, so an event lacking these values is dropped here
            // quietly instead of reaching it.
            var ea = e as ValidationErrorEventArgs;

            // Visual Studio 2010 C Sharp 4.0: If you override Equals, you should override the == and !=.
            var status = ea != null && ea.Error != null && ea.Error.RuleInError != null && ea.Error.BindingInError != null;

            return status;
        }
    }
}
