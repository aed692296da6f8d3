using System.Windows;

namespace Pelrenor.ApplicationFramework.Interfaces
{
    /// <summary>
    /// Extensions for interpreting a <see cref="MessageBoxResult"/>.
    /// </summary>
    public static class MessageBoxResultExtensions
    {
        /// <summary>
        /// Determines whether this instance is affirmative.
        /// </summary>
        /// <param name="result">The messagebox result to analyze for affirmation.</param>
        /// <returns>
        ///     <c>true</c> if the specified result is affirmative; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsAffirmative(this MessageBoxResult result)
        {
            // Yes and OK both count as agreement, so the same check works for OK/Cancel and for
            // Yes/No boxes.
            return (result == MessageBoxResult.Yes) || (result == MessageBoxResult.OK);
        }

        /// <summary>
        /// Determines whether this instance is negative.
        /// </summary>
        /// <param name="result">The messagebox result to analyze for negation.</param>
        /// <returns>
        ///     <c>true</c> if the specified result is negative; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsNegative(this MessageBoxResult result)
        {
            // Cancel is grouped with No, so dismissing the box is read as a refusal.
            return (result == MessageBoxResult.No) || (result == MessageBoxResult.Cancel);
        }

        /// <summary>
        /// Determines whether this instance is inconclusive.
        /// </summary>
        /// <param name="result">The messagebox result to analyze for affirmation.</param>
        /// <returns>
        ///     <c>true</c> if the specified result is inconlusive; otherwise, <c>false</c>.
        /// </returns>
        public static bool IsInconclusive(this MessageBoxResult result)
        {
            // None is what a box closed without a choice returns, so a result can be neither
            // affirmative nor negative.
            return result == MessageBoxResult.None;
        }
    }
}
