/*
 * Drives the usage-summary screen through the composition container and the OnDispatcher helper of
 * Setup. One test selects a license-server node and watches the summary's busy flag. The other
 * points the data model at a folder of license files and checks how the feature lines are grouped.
 * Both tests pass OnDispatcher a done callback and assert afterwards on values that are set by the
 * time done is called.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Globalization;
using System.Linq;
using Pelrenor.ApplicationFramework.Interfaces;
using Pelrenor.ApplicationFramework.Support;
using Pelrenor.Licensing.Administrator.Interfaces;
using Pelrenor.Licensing.Administrator.Support;
using Xunit;

namespace Administrator.Tests
{
    public class UsageSummaryDataModelTests : Setup
    {
        [Fact]
        public void SelectingAServerShowsItsUsageSummaryAndTheSummaryIsNoLongerBusyOnceTheAnswerArrives()
        {
            // The search path uses the port@host form of a license server.
            SearchPath = "27001@remotehost";
            var batch = new CompositionBatch();
            // Commands is composed in as the ILicenseSourcesCommands export before anything is
            // resolved, so the parts that import it can find it.
            batch.AddExportedValue<ILicenseSourcesCommands>(new Commands());
            Container.Compose(batch);
            // Binds the static notification presenter to this test's container, the same call
            // SupportTests makes before adding notifications.
            NotificationPresenter.Initialize(Container);
            var raised = new List<bool>();
            IUsageSummaryViewModel summary = null;

            OnDispatcher(done =>
            {
                var sources = Container.GetExportedValue<ILicenseSourcesDataModel>();
                sources.LoadData(() =>
                {
                    var node = Container.GetExportedValue<ILicenseSourceViewModel>();
                    node.DataModel = sources.Sources[0];
                    var workspace = Container.GetExportedValue<IWorkspaceViewModel>();
                    // Setting IsSelected is what puts the summary into workspace.CurrentContent,
                    // which the next line reads.
                    node.IsSelected = true;
                    summary = (IUsageSummaryViewModel)workspace.CurrentContent;
                    ((INotifyPropertyChanged)summary).PropertyChanged += (sender, e) =>
                    {
                        // Other property changes are ignored, so only busy transitions are
                        // recorded.
                        if (e.PropertyName != "IsBusy") return;
                        raised.Add(summary.IsBusy);
                        // The first notification with IsBusy false ends the dispatcher work.
                        if (!summary.IsBusy) done();
                    };
                });
            });

            // The handler is attached only after IsSelected is set, so a switch to busy raised
            // during selection is not recorded. The assertion needs exactly one later IsBusy
            // notification, and it must carry false.
            Assert.Equal(new[] { false }, raised);
            Assert.True(summary.IsPopulated);
        }

        [Fact]
        public void GroupsEachFeatureByItsHighestVersionAndListsEachExpirationDate()
        {
            // alpha has two lines at 2.0 (counts 3 and 2) and two older lines at 1.0 and 1.5
            // (counts 4 and 1). gamma is uncounted, and the assertions below require it to be
            // absent from UsageDetails.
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
            // Features come in the order alpha, beta; gamma is left out.
            Assert.Equal(new[] { "alpha", "beta" }, model.UsageDetails.Select(d => d.FeatureName));
            var alpha = model.UsageDetails.First();
            // Expected dates are built with the same pattern and UI culture as the model's text,
            // so the comparison holds under any culture setting.
            string Day(int year) => new DateTime(year, 1, 1).ToString("dd-MMM-yyyy", CultureInfo.CurrentUICulture);
            // Traced through the file: current is 3+2=5 and older is 4+1=5. Versions are listed
            // highest first. Expirations are sorted by date with their counts summed, so 2030 gets
            // 4+1=5. The ushort casts are needed because a boxed int never equals a boxed ushort.
            Assert.Equal(new object[] { (ushort)5, (ushort)5, "2.0; 1.5; 1.0", Day(2029) + " (2); " + Day(2030) + " (5); " + Day(2031) + " (3)" },
                         new object[] { alpha.CurrentVersionTotal, alpha.OlderVersionsTotal, alpha.Versions, alpha.Expirations });
        }
    }
}
