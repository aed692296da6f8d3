/*
 * Holds port checks in two forms: static DataAnnotations validators that return errors tied to the
 * validated member, and WPF binding rules that test typed text before it reaches the bound
 * property. Null counts as valid in all of them, so an optional port may be left unset.
 */
namespace Pelrenor.Licensing.Administrator.Validation {
    using System;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using Pelrenor.ApplicationFramework.Interfaces;
    using Pelrenor.ApplicationFramework.Support;
    using Pelrenor.Licensing.Administrator;
    using Pelrenor.Licensing.Administrator.Support;

    public static class PortRules {
        /// <summary>
        /// Shared by every ValidateNotInUse call; assigning another IPortService changes the in-use
        /// check process-wide.
        /// </summary>
        public static IPortService PortService { get; set; }

        static PortRules() {
            PortService = new PortService();
        }

        public static ValidationResult ValidateNotInUse(object value, ValidationContext validationContext) {
            if (validationContext == null) {
                throw new ArgumentNullException("validationContext");
            }

            // No port given means nothing to check; a value that does not parse fails below before
            // any in-use lookup.
            if (value == null) {
                return ValidationResult.Success;
            }

            ushort port;

            // value.ToString() must parse as ushort; for example "70000" fails here and yields
            // ErrorInvalidPort without querying the port service.
            if (!ushort.TryParse(value.ToString(), out port)) {
                return new ValidationResult(ModuleResources.ErrorInvalidPort, Enumerable.Repeat(validationContext.MemberName, 1));
            }

            if (PortService.IsPortInUse(port)) {
                return new ValidationResult(ModuleResources.ErrorPortInUse, Enumerable.Repeat(validationContext.MemberName, 1));
            }

            return ValidationResult.Success;
        }

        /// <summary>
        /// Reports a malformed and an out-of-range port with the same ErrorInvalidPort message.
        /// </summary>
        public static ValidationResult ValidatePortInRange(object value, ValidationContext validationContext) {
            if (validationContext == null) {
                throw new ArgumentNullException("validationContext");
            }

            if (value == null) {
                return ValidationResult.Success;
            }

            ushort port;

            // The range check: the value must parse as ushort and be a valid port (not 0).
            if (!ushort.TryParse(value.ToString(), out port) || !PortHelper.IsValidPort(port)) {
                return new ValidationResult(ModuleResources.ErrorInvalidPort, Enumerable.Repeat(validationContext.MemberName, 1));
            }

            return ValidationResult.Success;
        }
    }

    /// <summary>
    /// A binding rule that only checks that the text parses as ushort; it does not check range or
    /// whether the port is in use.
    /// </summary>
    public class ValidPortRule : System.Windows.Controls.ValidationRule {
        #region ValidationRule
        public override System.Windows.Controls.ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo) {
            return ValidateInternal(value, cultureInfo);
        }
        #endregion ValidationRule

        protected System.Windows.Controls.ValidationResult ValidateInternal(object value, System.Globalization.CultureInfo cultureInfo) {
            ushort port;

            // The cast assumes the binding passes raw text. "abc" or "-1" is rejected, but "0"
            // parses and passes, and an empty string fails to parse.
            if (value != null && !ushort.TryParse((string)value, out port)) {
                return new System.Windows.Controls.ValidationResult(false, Administrator.ModuleResources.ErrorInvalidPort);
            }

            return System.Windows.Controls.ValidationResult.ValidResult;
        }
    }

    /// <summary>
    /// Same parse check, except that empty text is accepted instead of failing the parse as it
    /// would in ValidPortRule.
    /// </summary>
    public class ValidNullablePortRule : ValidPortRule {
        #region ValidationRule
        public override System.Windows.Controls.ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo) {
            // An empty port box is no port: the binding turns empty text into null.
            if (value != null && !value.Equals(string.Empty)) {
                return ValidateInternal(value, cultureInfo);
            }

            return System.Windows.Controls.ValidationResult.ValidResult;
        }
        #endregion ValidationRule
    }
}
