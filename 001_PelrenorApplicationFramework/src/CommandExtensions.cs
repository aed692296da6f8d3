namespace Pelrenor.ApplicationFramework
{
    #region Using Directives
    using System.ComponentModel.Composition;
    using System.Windows.Input;
    #endregion


    public static class CommandExtensions
    {
        #region RaiseCanExecuteChanged

        /// <summary>
        /// Extension method to raise the CanExecuteChanged event on an ICommand.
        /// </summary>
        /// <param name="command">This ICommand instance, typically RelayCommand or RelayCommand&lt;T&gt;</param>
        public static void RaiseCanExecuteChanged(this ICommand command)
        {
            // The generic form is tested first; commands of any other type are ignored without
            // error.
            if (command is RelayCommand<object>)
                ((RelayCommand<object>)command).RaiseCanExecuteChanged();
            else if (command is RelayCommand)
                ((RelayCommand)command).RaiseCanExecuteChanged();
        }
        #endregion
    }
}
