using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Pelrenor.ApplicationFramework.Support
{
    /// <summary>
    /// Runs a model's data annotation rules and keeps the resulting errors per property.
    /// </summary>
    public class ValidationManager
    {
        private readonly Dictionary<string, List<string>> _errors = new Dictionary<string, List<string>>();

        public bool HasErrors
        {
            get { return _errors.Values.Any(e => e.Count > 0); }
        }

        /// <summary>
        /// Validates every property of the model, replacing all errors held.
        /// </summary>
        public void Validate(object model)
        {
            if (model == null) throw new ArgumentNullException("model");

            _errors.Clear();
            var results = new List<ValidationResult>();
            Validator.TryValidateObject(model, new ValidationContext(model, null, null), results, true);
            AddResults(results, string.Empty);
        }

        /// <summary>
        /// Validates one property, replacing its errors. Names that are not properties of the model,
        /// such as the empty name raised for all properties, are skipped.
        /// </summary>
        public void Validate(object model, string propertyName)
        {
            if (model == null) throw new ArgumentNullException("model");

            PropertyDescriptor property = string.IsNullOrEmpty(propertyName) ? null : TypeDescriptor.GetProperties(model)[propertyName];
            if (property == null)
                return;

            _errors.Remove(propertyName);
            var results = new List<ValidationResult>();
            var context = new ValidationContext(model, null, null) { MemberName = propertyName };
            Validator.TryValidateProperty(property.GetValue(model), context, results);
            AddResults(results, propertyName);
        }

        /// <summary>
        /// The errors of one property, or of all properties for a null name; never null.
        /// </summary>
        public List<string> GetErrors(string propertyName)
        {
            if (propertyName == null)
                return _errors.Values.SelectMany(e => e).ToList();

            List<string> errors;
            return _errors.TryGetValue(propertyName, out errors) ? new List<string>(errors) : new List<string>();
        }

        public void AddError(string propertyName, string error)
        {
            List<string> errors;
            if (!_errors.TryGetValue(propertyName, out errors))
            {
                errors = new List<string>();
                _errors[propertyName] = errors;
            }
            if (!errors.Contains(error))
                errors.Add(error);
        }

        public void ClearErrors(string propertyName)
        {
            _errors.Remove(propertyName);
        }

        /// <summary>
        /// A result that names no member is held under the given default name.
        /// </summary>
        private void AddResults(IEnumerable<ValidationResult> results, string defaultName)
        {
            foreach (ValidationResult result in results)
            {
                IEnumerable<string> names = result.MemberNames.Any() ? result.MemberNames : new[] { defaultName };
                foreach (string name in names)
                    AddError(name, result.ErrorMessage);
            }
        }
    }
}
