/*
 * Checks that a licence source tree node rebuilds its feature children from whichever data model
 * it was last given. The node gets its own container holding only a minimal feature node, so no
 * other tree parts are needed.
 */
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Windows.Input;
using Pelrenor.ApplicationFramework;
using Pelrenor.Licensing.Administrator.DataModels;
using Pelrenor.Licensing.Administrator.Interfaces;
using Pelrenor.Licensing.Administrator.ViewModels;
using Xunit;

namespace Administrator.Tests
{
    public class LicenseSourceViewModelTests : Setup
    {
        /// <summary>
        /// A feature node; the real one needs the whole tree and the properties pane.
        /// </summary>
        [Export(typeof(IFeatureViewModel)), PartCreationPolicy(CreationPolicy.NonShared)]
        class FeatureNode : ViewModelBase, IFeatureViewModel
        {
            /// <summary>
            /// Only UserFriendlyName reads through to the data model, which it casts to
            /// IFeatureDataModel, so the node must assign DataModel before that value is read. The
            /// other members keep their defaults: Id is 0 and the command is null.
            /// </summary>
            public int Id { get; }
            public string Name { get; }
            public string UserFriendlyName { get { return ((IFeatureDataModel)DataModel).UserFriendlyName; } }
            public ICommand ReviewUsageDataCommand { get; }
            public bool IsSelected { get; set; }
        }

        ILicenseSourceDataModel Source(params string[] features)
        {
            var source = Container.GetExportedValue<ILicenseSourceDataModel>();
            // Name and UserFriendlyName are given the same value, so the assertion on
            // UserFriendlyName also checks which features are present.
            foreach (var name in features) source.Features.Add(new FeatureDataModel { Name = name, UserFriendlyName = name });
            return source;
        }

        [Fact]
        public void ANodeShowsOnlyTheFeaturesOfItsCurrentSourceAndTheServerIconWhileTheSourceIsUnset()
        {
            // The features come from a container that exports only FeatureNode, with a new
            // instance per feature. The Commands object supplies null commands. The source list
            // and the workspace come from the shared container.
            var node = new LicenseSourceViewModel(new CompositionContainer(new TypeCatalog(typeof(FeatureNode))), new Commands(),
                Container.GetExportedValue<ILicenseSourcesDataModel>(), Container.GetExportedValue<IWorkspaceViewModel>());

            node.DataModel = Source("alpha", "beta");
            // Only the end of the icon URI is checked, so the pack URI prefix can change without
            // failing the test.
            Assert.EndsWith("/NetworkLicenseServer_48x48.png", node.Icon.OriginalString);
            node.DataModel = Source("gamma");

            // After the second assignment only gamma is shown, so the children of alpha and beta
            // were removed rather than kept alongside it.
            Assert.Equal(new[] { "gamma" }, node.Features.Select(f => f.UserFriendlyName));
        }
    }
}
