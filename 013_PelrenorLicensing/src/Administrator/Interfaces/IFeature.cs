/*
 * Describes one licensed feature as read from a license source: the source it came from, its
 * identity and vendor, issue and expiry dates, expiry and node-locked state, license counts by
 * kind, and the users holding checkouts. Every member has both a getter and a setter, so an
 * implementation can be filled in piece by piece.
 */
using System;
using System.Collections.Generic;

namespace Pelrenor.Licensing.Administrator.Interfaces
{
    public interface IFeature
    {
        ISource Source { get; set; }
        
        string Name { get; set; }
        
        string UserFriendlyName { get; set; }

        string Version { get; set; }

        string Vendor { get; set; }

        DateTime Expiration { get; set; }
        
        DateTime IssueDate { get; set; }

        string Daemon { get; set; }

        bool IsExpired { get; set; }

        bool IsNodeLocked { get; set; }

        int MaxNumberOfLicensesAvailable { get; set; }
        
        int NumberOfBorrowedLicenses { get; set; }

        int NumberOfDaysLeft { get; set; }

        int NumberOfFloatingLicensesInUse { get; set; }
        
        int NumberOfOverdraftLicenses { get; set; }
        
        int NumberOfReservedLicenses { get; set; }
        
        int TotalNumberOfLicensesInUse { get; set; }

        IEnumerable<IUserDetails> UserDetails { get; set; }

    }
}
