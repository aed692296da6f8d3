using System;
using System.ComponentModel.Composition;
using System.Windows.Input;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.ApplicationFramework.Support
{
    /// <summary>
    /// CommandManager wrap to help with testing.
    /// </summary>
    [Export(typeof(ICommandManager))]
    [PartCreationPolicy(CreationPolicy.Shared)]
    public class CommandManagerWrap : ICommandManager
    {
        /// <summary>
        /// Forces all commands to re-query their CanExecute status.
        /// </summary>
        public void InvalidateRequerySuggested()
        {
            // Raises RequerySuggested later on the dispatcher, so CanExecute is not re-run before
            // this returns.
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Registers a class command binding that should apply to all instances of that class.
        /// </summary>
        /// <param name="type"></param>
        /// <param name="commandBinding"></param>
        public void RegisterClassCommandBinding(Type type, CommandBinding commandBinding)
        {
            // Applies to every instance of the type, including ones already created, and cannot be
            // removed.
            CommandManager.RegisterClassCommandBinding(type, commandBinding);
        }

        /// <summary>
        /// Occurs when the CommandManager detects conditions that might change the ability of a command to execute.
        /// </summary>
        public event EventHandler RequerySuggested
        {
            // CommandManager keeps only weak references to these handlers, so callers must hold
            // their own reference or the handler is lost.
            add { CommandManager.RequerySuggested += value; }
            remove { CommandManager.RequerySuggested -= value; }
        }
    }
}
