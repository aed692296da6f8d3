using System;
using System.Globalization;
using System.Linq;
using Pelrenor.Licensing.Administrator.Interfaces;
using Pelrenor.Licensing.Administrator.Support;
using Xunit;

namespace Administrator.Tests
{
    public class UsageSummaryDataModelTests : Setup
    {
        [Fact]
        public void GroupsEachFeatureByItsHighestVersionAndTheEarliestExpiration()
        {
            WriteLicenseFile(LicenseFolder, "served.lic",
                "SERVER this_host ANY 27000\nVENDOR INGRTS\n" +
                "FEATURE alpha INGRTS 2.0 1-jan-2031 3\nINCREMENT alpha INGRTS 2.0 1-jan-2029 2\n" +
                "FEATURE alpha INGRTS 1.0 1-jan-2030 4\nINCREMENT alpha INGRTS 1.5 1-jan-2030 1\n" +
                "FEATURE beta INGRTS 1.0 permanent 1\n" +
                "FEATURE gamma INGRTS 1.0 permanent uncounted HOSTID=ANY\n");
            IUsageSummaryDataModel model = null;

            OnDispatcher(done =>
            {
                model = Container.GetExportedValue<IUsageSummaryDataModel>();
                model.LoadUsageSummary(new Source { Name = LicenseFolder, IsFolder = true });
                model.LoadData(done);
            });

            Assert.False(model.IsBusy);
            Assert.Equal(new[] { "alpha", "beta" }, model.UsageDetails.Select(d => d.FeatureName));
            var alpha = model.UsageDetails.First();
            Assert.Equal(new object[] { (ushort)5, (ushort)5, "2.0; 1.5; 1.0", new DateTime(2029, 1, 1).ToString("dd-MMM-yyyy", CultureInfo.CurrentUICulture) + " (2)" },
                         new object[] { alpha.CurrentVersionTotal, alpha.OlderVersionsTotal, alpha.Versions, alpha.Expirations });
        }
    }
}
