/*
 * Validates a small view model through ViewModelBase's data-annotation support. CustomValidation
 * attributes point at static methods on the model, and the results are read back per property
 * through the indexer and through Error. A separate list of view-state messages, keyed by row and
 * property, decides IsViewStateValid.
 */
using System.ComponentModel.DataAnnotations;
using Pelrenor.ApplicationFramework;
using Pelrenor.ApplicationFramework.Support;
using Xunit;

namespace ApplicationFramework.Tests
{
    public class ValidationTests
    {
        public class PortModel : ViewModelBase
        {
            /// <summary>
            /// The rule for Port also reads Name, so Port's result can change when only Name
            /// changes.
            /// </summary>
            [CustomValidation(typeof(PortModel), "ValidatePort")]
            public int Port { get; set; }

            [CustomValidation(typeof(PortModel), "ValidateName")]
            public string Name { get; set; }

            public static ValidationResult ValidatePort(object value, ValidationContext context)
            {
                // ObjectInstance is the model being validated, which gives the rule access to its
                // other properties.
                var model = (PortModel)context.ObjectInstance;
                // Port 0 fails. Port 27000 fails only while Name is "reserved".
                return (int)value > 0 && model.Name != "reserved"
                    ? ValidationResult.Success
                    : new ValidationResult("bad port", new[] { context.MemberName });
            }

            public static ValidationResult ValidateName(object value, ValidationContext context)
            {
                // Empty and null names both fail.
                return string.IsNullOrEmpty((string)value) ? new ValidationResult("no name", new[] { context.MemberName }) : ValidationResult.Success;
            }
        }

        [Fact]
        public void CustomValidationRulesGiveErrorsPerPropertyFromTheModelInstance()
        {
            // Validation on property change is off, so the setters store values without
            // validating. Errors appear only from the explicit calls.
            var model = new PortModel { ValidateOnPropertyChange = false, Port = 0, Name = "a" };

            Assert.False(model.Validate());
            Assert.Equal("bad port", model["Port"]);
            // A property without an error reads as an empty string, not null.
            Assert.Equal(string.Empty, model["Name"]);

            model.Port = 27000;
            Assert.True(model.ValidateProperty("Port"));
            model.Name = "reserved";
            // Port is unchanged but now fails, because Name became "reserved".
            Assert.False(model.ValidateProperty("Port"));
            Assert.True(model.ValidateProperty("Name"));
            // Validating Name alone leaves Port's error in place, and Error returns it.
            Assert.Equal("bad port", model.Error);
        }

        [Fact]
        public void NamesThatAreNotPropertiesAreSkippedAndKeepTheErrors()
        {
            // Name is left null, so Validate records "no name".
            var model = new PortModel { ValidateOnPropertyChange = false, Port = 1 };
            model.Validate();

            // Both an empty name and "Properties" return true without clearing Name's stored
            // error.
            Assert.True(model.ValidateProperty(string.Empty));
            Assert.True(model.ValidateProperty("Properties"));
            Assert.Equal("no name", model["Name"]);
        }

        [Fact]
        public void ViewStateIsValidOnlyWhileNoMessageIsHeldAndMessagesAreRemovedByKey()
        {
            // ValidateOnPropertyChange keeps its default here; only view-state messages are used.
            var model = new PortModel();
            Assert.True(model.IsViewStateValid);

            model.AddValidationErrorMessage(new ValidationErrorMessage("row1", "Port", "not a number"));
            model.AddValidationErrorMessage(new ValidationErrorMessage("row1", "Name", "too long"));
            // Removal matches on row and property only. This removes the Port message despite its
            // different text, so only Name's message remains.
            model.RemoveValidationErrorMessage(new ValidationErrorMessage("row1", "Port", "another text"));
            Assert.False(model.IsViewStateValid);

            // With null text it still removes Name's message, leaving none.
            model.RemoveValidationErrorMessage(new ValidationErrorMessage("row1", "Name", null));
            Assert.True(model.IsViewStateValid);

            model.AddValidationErrorMessage(new ValidationErrorMessage("row2", "Port", "x"));
            // Clear drops all held messages at once.
            model.ClearValidationErrorMessages();
            Assert.True(model.IsViewStateValid);
        }
    }
}
