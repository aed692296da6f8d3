/*
 * Holds one validation error as an item name, a property name and a message, all set once through
 * the constructor.
 */
namespace Pelrenor.ApplicationFramework.Support
{
    public class ValidationErrorMessage
    {
        public string ItemName { get; private set; }
        public string PropertyName { get; private set; }
        public string ErrorMessage { get; private set; }

        public ValidationErrorMessage(string itemName, string propertyName, string errorMessage)
        {
            ItemName = itemName;
            PropertyName = propertyName;
            ErrorMessage = errorMessage;
        }

        /// <summary>
        /// Joins item and property, e.g. item "Order" and property "Total" give "[Order:Total]".
        /// </summary>
        internal string Key
        {
            get { return string.Format("[{0}:{1}]", ItemName, PropertyName); }
        }
    }
}
