using System;
using System.Windows.Input;

namespace Pelrenor.ApplicationFramework.Interfaces
{
    /// <summary>
    /// Exposes methods and properties for ICommandManager.
    /// Enables user to wrap static CommandManager
    /// and to use commands in unit test scenarios.
    /// </summary>
    public interface ICommandManager
    {
        /// <summary>
        /// Makes WPF ask every command again whether it can execute.
        /// </summary>
        void InvalidateRequerySuggested();

        void RegisterClassCommandBinding(Type type, CommandBinding commandBinding);

        /// <summary>
        /// Raised when commands should re-check whether they can execute.
        /// </summary>
        event EventHandler RequerySuggested;
    }
}
