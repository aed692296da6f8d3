/*
 * Lets a RelayCommand execute only when the static identity helper reports elevated privileges
 * and, when a predicate is given, that predicate also returns true.
 */
using System;
using Pelrenor.ApplicationFramework.Interfaces;
using Pelrenor.ApplicationFramework.Support;

namespace Pelrenor.ApplicationFramework
{
    public class PrivilegedCommand : RelayCommand
    {
        internal static IIdentityHelper Helper = new IdentityHelper();

        private static IIdentityHelper SafeGetHelper()
        {
            // A null Helper falls back to a fresh IdentityHelper on each call.
            return Helper ?? new IdentityHelper();
        }

        public PrivilegedCommand(Action execute)
            : base(execute, () => CommandCanExecute()) { }

        public PrivilegedCommand(Action execute, Func<bool> canExecute)
            : base(execute, () => CommandCanExecute(canExecute)) { }

        private static bool CommandCanExecute()
        {
            return SafeGetHelper().HasElevatedPrivileges;
        }

        private static bool CommandCanExecute(Func<bool> predicate)
        {
            // The predicate is skipped when privileges are missing; a null predicate counts as
            // true.
            return SafeGetHelper().HasElevatedPrivileges && (predicate == null || predicate.Invoke());
        }
    }
}
