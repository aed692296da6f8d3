using Common.Logging;
using Pelrenor.ApplicationFramework.Interfaces;
using Pelrenor.ApplicationFramework.SystemWrapper;
using Pelrenor.ApplicationFramework.Support;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Shapes;
using System.Linq;

namespace Pelrenor.ApplicationFramework.Interactivity
{
    /// <summary>
    /// Class that captures validation errors.  Sets the view model error collection.
    /// </summary>
    public class ValidationErrorEventHandler : IValidationErrorEventHandler
    {
        private static readonly ILog _iLog = LogManager.GetCurrentClassLogger();

        public IValidation Validation { get; set; }

        public ValidationErrorEventHandler()
        {
            Validation = new ValidationWrap();
        }

        /// <summary>
        /// Handles a validation error event which was defined in View and updates error collection in the
        /// associated view model object.  ViewModelBase contains both IValidationErrorEventHandler so each
        /// view gets its own.  Not intended to be shared.
        /// </summary>
        public void HandleValidationErrorEvent(object sender, RoutedEventArgs e, IViewModel vm)
        {
            _iLog.Trace(">> HandleValidationErrorEvent");

            if (sender == null)
            {
                throw new ArgumentNullException("sender");
            }
            if (e == null)
            {
                throw new ArgumentNullException("e");
            }
            if (vm == null)
            {
                throw new ArgumentNullException("vm");
            }

            // Ensure error information exists
            if (!EnsureValidEventArgs(e))
            {
                return;
            }

            var ea = e as ValidationErrorEventArgs;

            // The rule's type name is compared as text because the conversion rule is matched by
            // name only; any rule whose type name contains this text takes the branch below.
            string name = ea.Error.RuleInError.GetType().ToString();
            _iLog.TraceFormat("RuleInError = [{0}]", name);

            // This code handles exceptions.

            var rule1 = ea.Error.RuleInError;
            var rule2 = rule1 as ExceptionValidationRule;

            // Only exception and conversion failures reach the view model; failures of other rules
            // are logged and otherwise ignored here.
            if (rule2 != null || name.Contains("ConversionValidationRule"))
            {
                var bexpr = ea.Error.BindingInError as BindingExpression;
                // A multi-binding or priority binding has no single path or data item; the error is
                // then named by the target property.
                var bbase = (BindingExpressionBase)ea.Error.BindingInError;
                var propertyName = bexpr != null ? bexpr.ParentBinding.Path.Path : bbase.TargetProperty.Name;
                var dataItem = bexpr != null ? bexpr.DataItem.ToString() : string.Empty;

                var elem = ea.OriginalSource as DependencyObject;
                var errorCollection = Validation.GetErrors(elem);


                // Collects every conversion or exception error still on the element, not only the
                // one in this event, so the message sent to the view model covers them all.
                var errors = errorCollection.Where(ee=> (ee.RuleInError is ExceptionValidationRule) || (ee.RuleInError.ValidationStep == ValidationStep.ConvertedProposedValue))
                                            .Select(e1 =>
                                                        e1.Exception == null || e1.Exception.InnerException == null ? e1.ErrorContent.ToString() : e1.Exception.InnerException.Message)
                                            .ToList();

								// Two errors give one message of two lines; with no matching
								// errors the message is an empty string.
								var error = string.Join(Environment.NewLine, errors);

                var action = ea.Action;

                switch (action)
                {
                    case ValidationErrorEventAction.Added:
                        vm.AddValidationErrorMessage(new ValidationErrorMessage(dataItem, propertyName, error));
                        _iLog.TraceFormat("-- Add [{0}],[{1}],[{2}] to ViewModel.Errors", dataItem, propertyName, error);
                        break;


                    case ValidationErrorEventAction.Removed:
                        // Removal builds a new message from the current errors, so the view model
                        // must match it to the one added before by data item and property rather
                        // than by reference. An error replaced by another is added anew before the
                        // old one is removed, so the message stays while errors remain.
                        if (errors.Count == 0) vm.RemoveValidationErrorMessage(new ValidationErrorMessage(dataItem, propertyName, error));
                        else vm.AddValidationErrorMessage(new ValidationErrorMessage(dataItem, propertyName, error));
                        _iLog.TraceFormat("-- Remove [{0}],[{1}],[{2}] from ViewModel.Errors", dataItem, propertyName, error);
                        break;


                    default:
                        // Only Added and Removed are handled; any other action value stops with an
                        // exception.
                        throw new InvalidOperationException(String.Format("Action [{0}] value was not programmed", ea.Action));
                }

            }


            _iLog.Trace("<< HandleValidationErrorEventdationErrorEvent");
        }

        /// <summary>
        /// Ensures the values in the ValidationErrorEventArgs exist.
        /// </summary>
        /// <param name="e"></param>
        /// <returns></returns>
        private bool EnsureValidEventArgs(RoutedEventArgs e)
        {
            // True only when the args are validation error args carrying both the failed rule and
            // the failed binding, which the handler reads without further checks.
            bool status = true;

            var ea = e as ValidationErrorEventArgs;

            // Visual Studio 2010 C Sharp 4.0: If you override Equals, you should override the == and !=.
            status = ea != null && ea.Error != null && ea.Error.RuleInError != null && ea.Error.BindingInError != null;

            return status;
        }
    }
}
