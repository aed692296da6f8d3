using System;
using System.Windows.Input;
using Pelrenor.ApplicationFramework.Interfaces;
using Pelrenor.ApplicationFramework.Support;

namespace Pelrenor.ApplicationFramework
{
    /// <summary>
    /// A command that relays Execute and CanExecute to parameterless delegates.
    /// </summary>
    public class RelayCommand : RelayCommand<object>
    {
        public RelayCommand(Action execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action execute, Func<bool> canExecute)
            : base(execute == null ? null : new Action<object>(p => execute()),
                   canExecute == null ? null : new Func<object, bool>(p => canExecute()))
        {
        }
    }

    /// <summary>
    /// A command that relays Execute and CanExecute, with the command parameter, to delegates.
    /// </summary>
    public class RelayCommand<T> : ICommand
    {
        private readonly Action<T> _execute;
        private readonly Func<T, bool> _canExecute;
        private EventHandler _canExecuteChanged;

        public RelayCommand(Action<T> execute)
            : this(execute, null)
        {
        }

        public RelayCommand(Action<T> execute, Func<T, bool> canExecute)
        {
            if (execute == null) throw new ArgumentNullException("execute");

            _execute = execute;
            _canExecute = canExecute;
        }

        /// <summary>
        /// Raised by RaiseCanExecuteChanged and, for commands with a can-execute check, whenever the
        /// command manager suggests a requery, so commands that nobody refreshes still update.
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                _canExecuteChanged += value;
                if (_canExecute != null) RequeryCommandManager.Current.RequerySuggested += value;
            }
            remove
            {
                _canExecuteChanged -= value;
                if (_canExecute != null) RequeryCommandManager.Current.RequerySuggested -= value;
            }
        }

        public bool CanExecute(object parameter)
        {
            return _canExecute == null || _canExecute((T)parameter);
        }

        public void Execute(object parameter)
        {
            _execute((T)parameter);
        }

        public void RaiseCanExecuteChanged()
        {
            EventHandler handler = _canExecuteChanged;
            if (handler != null) handler(this, EventArgs.Empty);
        }
    }

    /// <summary>
    /// The command manager the relay commands requery through, made on first use.
    /// </summary>
    internal static class RequeryCommandManager
    {
        private static ICommandManager _current;

        internal static ICommandManager Current
        {
            get { return _current ?? (_current = new CommandManagerWrap()); }
        }
    }
}
