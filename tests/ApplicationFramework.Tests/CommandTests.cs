/*
 * Exercises the two command types of the application framework and the RaiseCanExecuteChanged
 * helper. A settable IIdentityHelper switches elevation on and off for the privileged command.
 */
using System;
using System.Windows.Input;
using Pelrenor.ApplicationFramework;
using Pelrenor.ApplicationFramework.Interfaces;
using Xunit;

namespace ApplicationFramework.Tests
{
    public class CommandTests
    {
        /// <summary>
        /// Elevation flag the test flips; PrivilegedCommand reads it through its static Helper.
        /// </summary>
        private class Identity : IIdentityHelper
        {
            public bool HasElevatedPrivileges { get; set; }
        }

        [Fact]
        public void RelayCommandRunsItsActionAndAsksItsPredicate()
        {
            int runs = 0;
            bool allowed = false;
            ICommand command = new RelayCommand(() => runs++, () => allowed);

            Assert.False(command.CanExecute(null));
            allowed = true;
            Assert.True(command.CanExecute(null));
            command.Execute(null);
            Assert.Equal(1, runs);
            // Without a predicate, a RelayCommand can always execute.
            Assert.True(new RelayCommand(() => { }).CanExecute(null));
        }

        [Fact]
        public void PrivilegedCommandCanExecuteOnlyWhenElevatedAndItsPredicateAgrees()
        {
            var identity = new Identity();
            // Helper is static and shared by every PrivilegedCommand. It is saved here and
            // restored in finally so other tests see the earlier value.
            IIdentityHelper saved = PrivilegedCommand.Helper;
            PrivilegedCommand.Helper = identity;
            try
            {
                bool allowed = true;
                var command = new PrivilegedCommand(() => { }, () => allowed);
                var plain = new PrivilegedCommand(() => { });

                // Not elevated, so both are refused even though the predicate allows.
                Assert.False(command.CanExecute(null));
                Assert.False(plain.CanExecute(null));

                identity.HasElevatedPrivileges = true;
                // Elevated: a command with no predicate is allowed, and one with a predicate also
                // needs the predicate to agree.
                Assert.True(command.CanExecute(null));
                Assert.True(plain.CanExecute(null));
                allowed = false;
                Assert.False(command.CanExecute(null));
            }
            finally
            {
                PrivilegedCommand.Helper = saved;
            }
        }

        [Fact]
        public void RaiseCanExecuteChangedReachesRelayCommandsAndIgnoresOtherCommands()
        {
            int raised = 0;
            ICommand command = new RelayCommand(() => { });
            ICommand generic = new RelayCommand<object>(p => { });
            command.CanExecuteChanged += (s, e) => raised++;
            generic.CanExecuteChanged += (s, e) => raised++;

            // RaiseCanExecuteChanged is called through ICommand and OtherCommand does not declare
            // it, so it is an extension method.
            command.RaiseCanExecuteChanged();
            generic.RaiseCanExecuteChanged();
            // A foreign ICommand is accepted without error and raises nothing. The count of 2
            // comes from the two relay commands.
            new OtherCommand().RaiseCanExecuteChanged();

            Assert.Equal(2, raised);
        }

        private class OtherCommand : ICommand
        {
            /// <summary>
            /// Its event accessors drop handlers, so no subscriber can ever be called.
            /// </summary>
            public event EventHandler CanExecuteChanged { add { } remove { } }
            public bool CanExecute(object parameter) { return true; }
            public void Execute(object parameter) { }
        }
    }
}
