/*
 * Holds a feature's name and user-friendly name as bindable values for the tree. Each setter
 * raises a change notification through the base class only when the new value differs from the
 * stored one, so bound views are not refreshed for repeated assignments. The class is exported as
 * IFeatureDataModel with a non-shared creation policy, so each import receives its own instance.
 */
using Pelrenor.ApplicationFramework;
using Pelrenor.Licensing.Administrator.Interfaces;
using Common.Logging;
using System.ComponentModel.Composition;

namespace Pelrenor.Licensing.Administrator.DataModels
{
    /// <summary>
    /// FeatureDataModel supports display of feature information in the tree.
    /// </summary>
    [Export( typeof( IFeatureDataModel ) )]
    [PartCreationPolicy( CreationPolicy.NonShared )]
    class FeatureDataModel : DataModelBase, IFeatureDataModel
    {

        #region constructor(s)
        /// <summary>
        /// Constructor for FeatureDataModel, takes no parameters.
        /// </summary>
        public FeatureDataModel()
        {
            iLog.TraceFormat( "** {0}()", this.GetType().Name );
        }
        #endregion


    #region public interface
        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                // Strings compare by value here, so assigning an equal string raises nothing,
                // while the first assignment of any non-null value over the initial null does
                // notify.
                if ( _name != value )
                {
                    _name = value;
                    OnPropertyChanged( "Name" );
                }
            }
        }

        /// <summary>
        /// Property containing the feature friendly name.
        /// </summary>
        public string UserFriendlyName
        {
            get
            {
                return _userFriendlyName;
            }
            set
            {
                // Same guard as Name: the notification fires only on a real change, including a
                // change to or from null.
                if ( _userFriendlyName != value )
                {
                    _userFriendlyName = value;
                    OnPropertyChanged( "UserFriendlyName" );
                }
            }
        }
        #endregion  // public interface


        #region private members

        private static readonly ILog iLog = LogManager.GetCurrentClassLogger();

        private string _name;
        private string _userFriendlyName;

        #endregion  // private members
    }
}
