using System;
using System.ComponentModel.Composition.Hosting;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.ApplicationFramework.Support
{
    /// <summary>
    /// Extension methods for IFolderBrowserDialog.
    /// </summary>
    public static class IFolderBrowserDialogExtensions
    {
        /// <summary>
        /// Extension method to create an IFolderBrowserDialog using a given composition container.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <returns>The new IFolderBrowserDialog</returns>
        public static IFolderBrowserDialog NewFolderBrowserDialog(this CompositionContainer container)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }
            // The null contract picks the default export with no contract name.
            return NewFolderBrowserDialog(container, null);
        }

        /// <summary>
        /// Extension method to create an IFolderBrowserDialog using the given container and contract name.
        /// </summary>
        /// <param name="container">The container.</param>
        /// <param name="contract">Optional contract name for the dialog.</param>
        /// <returns>The new IFolderBrowserDialog.</returns>
        public static IFolderBrowserDialog NewFolderBrowserDialog(this CompositionContainer container, string contract)
        {
            if (container == null)
            {
                throw new ArgumentNullException("container");
            }

            // GetExportedValue throws when there is no export, or more than one, for the contract.
            var dialog = contract == null
                ? container.GetExportedValue<IFolderBrowserDialog>()
                : container.GetExportedValue<IFolderBrowserDialog>(contract);

            return dialog;
        }
    }
}
