/*
 * Read-only view of one checkout of a feature: user, machine, display, version, date, count and
 * borrow days.
 */
using System;
using Pelrenor.Licensing.Administrator.Providers;

namespace Pelrenor.Licensing.Administrator.Interfaces
{
    public interface IUserDetails
    {
        string Name { get; }
        
        string Machine { get; }

        string Display { get; }

        string Version { get; }

        DateTime CheckoutDate { get; }

        int NumCheckedOut { get; }

        int BorrowDays { get; }
    }
}
