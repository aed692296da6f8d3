/*
 * Read-only properties of one feature within one license source, loaded through LoadProperties.
 * They cover the feature's name, code, issue and expiration dates, and version. They also cover
 * licenses available, in use, issued, reserved and in overdraft, user details, and counts of older
 * versions in use, in overdraft and issued.
 */
using System;
using System.Collections.Generic;
using Pelrenor.ApplicationFramework.Interfaces;

namespace Pelrenor.Licensing.Administrator.Interfaces
{
    public interface IPropertiesDataModel : IDataModel
    {
        void LoadProperties(IFeatureDataModel feature, ILicenseSourceDataModel source);

        string Name { get; }
        string FeatureCode { get; }
        DateTime Expiration { get; }
        DateTime IssueDate { get; }
        int LicensesAvailable { get; }
        int LicensesInUse { get; }
        int LicensesIssued { get; }
        int ReservedLicenses { get; }
        int OverdraftLicenses { get; }
        string Version { get; }
        IEnumerable<IUserDetails> UserDetails { get; }

        int OlderVersionsInUse { get; }
        int OlderVersionsOverdraft { get; }
        int OlderVersionsIssued { get; }
    }
}
