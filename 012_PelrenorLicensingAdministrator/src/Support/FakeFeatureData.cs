/*
 * Serves a fixed, in-memory set of licensed features and their users. The data is built lazily on
 * first access and cached in static fields. GetFeatures hands out the cached collection of twelve
 * Feature objects: four versions for each of three feature names, each with an empty user list.
 * GetFeature finds the first entry with a given name and returns a new Feature copied from it,
 * with one of three prepared user lists attached according to that name. Both public methods go
 * through the lazy getters, so callers need no setup call first.
 */
using Pelrenor.Licensing.Administrator.Interfaces;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Pelrenor.Licensing.Administrator.Providers;

namespace Pelrenor.Licensing.Administrator.Support
{
    /// <summary>
    /// Static field initializers run before any member of this class is used, so the getters above
    /// them can read _n1, _source and the other fields declared at the bottom.
    /// </summary>
    public static class FakeFeatureData
    {
        /// <summary>
        /// Returns the cached shared instances themselves, not copies, so any property a caller
        /// changes on them is seen by every later caller, including GetFeature, which copies from
        /// them.
        /// </summary>
        public static IEnumerable<IFeature> GetFeatures()
        {
            // The cast succeeds through IEnumerable covariance, since Feature is assignable to
            // IFeature. The object underneath is a ReadOnlyCollection, so entries can't be added
            // or removed through it.
            return (IEnumerable<IFeature>)Features;
        }

        /// <summary>
        /// Returns null when no cached entry has exactly this name (case-sensitive string
        /// equality), which includes null and empty names. Example: "gsa" matches four entries, the
        /// first is version "06.01" with 1 of 10 licenses in use, so the copy carries those values
        /// plus user list 0.
        /// </summary>
        public static IFeature GetFeature(string featureName)
        {
            // FirstOrDefault takes the first match in list order, which for each name is version
            // "06.01", so the other three versions of a name are never the source of a copy here.
            var matchingFeature = Features.Where(f => f.Name == featureName).FirstOrDefault();
            // Stays null only if no feature matches, and in that case it is never used.
            IEnumerable<IUserDetails> userDetails = null;
            if (matchingFeature != null)
            {
                // Mapping from name to user list: _n1 gets list 0, _n2 gets list 1, and any other
                // matching name (only _n3 in the data) gets list 2. An unknown name never reaches
                // this branch because the match check comes first.
                if (featureName == _n1)
                    userDetails = UserDetailsCollection.ElementAt(0);
                else if (featureName == _n2)
                    userDetails = UserDetailsCollection.ElementAt(1);
                else
                    userDetails = UserDetailsCollection.ElementAt(2);

                //the returned feature can't be the same one from the Features collection (or multiple tests will throw an error)
                IFeature feature = new Feature()
                    {
                        Expiration=matchingFeature.Expiration,
                        TotalNumberOfLicensesInUse = matchingFeature.TotalNumberOfLicensesInUse,
                        MaxNumberOfLicensesAvailable = matchingFeature.MaxNumberOfLicensesAvailable,
                        Name = matchingFeature.Name,
                        Source = matchingFeature.Source,
                        UserDetails = userDetails,
                        UserFriendlyName = matchingFeature.UserFriendlyName,
                        Vendor = matchingFeature.Vendor,
                        Version = matchingFeature.Version
                    };
                // The copy is a new object, but its UserDetails and Source still point at the
                // shared cached instances.
                return feature;
            }

            return null;
        }

        /// <summary>
        /// Built once on first read and cached in _userDetails: three read-only lists of four users
        /// each, in the order GetFeature indexes them (0, 1, 2).
        /// </summary>
        private static IEnumerable<IEnumerable<IUserDetails>> UserDetailsCollection
        {
            get
            {
                // The cache is filled by assigning _userDetails only at the end, after all three
                // lists are complete.
                if (_userDetails == null)
                {
                    var userDetailsCollectionOfColletions = new List<IEnumerable<IUserDetails>>();
                    //a list for a particular feature
                    var userDetails = new List<IUserDetails>();
                    
                    // Each timestamp comes from DateTime.Now when the cache is first built, going
                    // 10, 20, 30 and 40 days back, so later calls see the same values rather than
                    // times relative to each call. The version strings in this first list match
                    // the four _n1 feature versions.
                    userDetails.Add(new UserDetails("Anna","AnnaPC","AnnaPCDisplay","06.01",DateTime.Now-TimeSpan.FromDays(10),1,0));
                    userDetails.Add(new UserDetails("Ben","BenPC","BenPCDisplay","06.05",DateTime.Now-TimeSpan.FromDays(20),2,0));
                    userDetails.Add(new UserDetails("Carl","CarlPC","CarlPCDisplay","06.05.04",DateTime.Now-TimeSpan.FromDays(30),3,0));
                    userDetails.Add(new UserDetails("Dora","DoraPC","DoraPCDisplay","06.05.04.03",DateTime.Now-TimeSpan.FromDays(40),4,0));

                    // ReadOnlyCollection wraps the list rather than copying it, which is why a
                    // fresh List is created for each following group.
                    userDetailsCollectionOfColletions.Add(new ReadOnlyCollection<IUserDetails>(userDetails));

                    // Without a new List, the next four users would be added to the list already
                    // wrapped above, and list 0 would grow to eight entries.
                    userDetails = new List<IUserDetails>();

                    // Second list: two of its users share version "06.06", and no user carries
                    // "06.05", although _n2 has a feature with that version.
                    userDetails.Add(new UserDetails("Anna", "AnnaPC", "AnnaPCDisplay", "06.01", DateTime.Now - TimeSpan.FromDays(10), 1, 0));
                    userDetails.Add(new UserDetails("Ben", "BenPC", "BenPCDisplay", "06.06", DateTime.Now - TimeSpan.FromDays(20), 2, 0));
                    userDetails.Add(new UserDetails("Carl", "CarlPC", "CarlPCDisplay", "06.06", DateTime.Now - TimeSpan.FromDays(30), 3, 0));
                    userDetails.Add(new UserDetails("Dora", "DoraPC", "DoraPCDisplay", "06.07", DateTime.Now - TimeSpan.FromDays(40), 4, 0));

                    userDetailsCollectionOfColletions.Add(new ReadOnlyCollection<IUserDetails>(userDetails));

                    userDetails = new List<IUserDetails>();

                    // Third list has the same content as the second one but is a separate set of
                    // objects.
                    userDetails.Add(new UserDetails("Anna", "AnnaPC", "AnnaPCDisplay", "06.01", DateTime.Now - TimeSpan.FromDays(10), 1, 0));
                    userDetails.Add(new UserDetails("Ben", "BenPC", "BenPCDisplay", "06.06", DateTime.Now - TimeSpan.FromDays(20), 2, 0));
                    userDetails.Add(new UserDetails("Carl", "CarlPC", "CarlPCDisplay", "06.06", DateTime.Now - TimeSpan.FromDays(30), 3, 0));
                    userDetails.Add(new UserDetails("Dora", "DoraPC", "DoraPCDisplay", "06.07", DateTime.Now - TimeSpan.FromDays(40), 4, 0));

                    userDetailsCollectionOfColletions.Add(new ReadOnlyCollection<IUserDetails>(userDetails));
                    
                    // The outer collection is read-only as well, so GetFeature's ElementAt(0..2)
                    // always sees exactly these three lists.
                    _userDetails = new ReadOnlyCollection<IEnumerable<IUserDetails>>(userDetailsCollectionOfColletions);
                }

                return _userDetails;
            }
        }

        /// <summary>
        /// Twelve entries, cached in _features on first read: four per name in ascending version
        /// order, with licenses in use 1 to 4 and maxima 10 to 40 for each name, and a distinct
        /// fixed expiration on every entry. Every entry shares _emptyUserDetails, _vendor and
        /// _source, and users appear only on copies made by GetFeature.
        /// </summary>
        private static IEnumerable<Feature> Features
        {
            get
            {
                // A null _features means not yet built; after the first build the same collection
                // is returned on every call.
                if (_features == null)
                {
                    //list for _n1
                    _features = new ReadOnlyCollection<Feature>(new List<Feature>() 
                    {
                        new Feature() { Name = _n1,
                                        Version = "06.01",
                                        Expiration=new DateTime(2012,1,1,1,1,1),
                                        TotalNumberOfLicensesInUse = 1,
                                        MaxNumberOfLicensesAvailable = 10,
                                        UserDetails = _emptyUserDetails,
                                        UserFriendlyName=_uf1,
                                        Vendor=_vendor,
                                        Source=_source
                                                },

                        new Feature { Name = _n1,
                                      Version = "06.05",
                                      Expiration=new DateTime(2013,2,2,2,2,2),
                                      TotalNumberOfLicensesInUse = 2,
                                      MaxNumberOfLicensesAvailable = 20,
                                      UserDetails = _emptyUserDetails,
                                      UserFriendlyName=_uf1,
                                      Vendor=_vendor,
                                      Source=_source},

                        new Feature { Name = _n1, 
                                      Version = "06.05.04",
                                      Expiration=new DateTime(2013,3,3,3,3,3),
                                      TotalNumberOfLicensesInUse = 3,
                                      MaxNumberOfLicensesAvailable = 30,
                                      UserDetails = _emptyUserDetails,
                                      UserFriendlyName=_uf1,
                                      Vendor=_vendor,
                                      Source=_source},

                        new Feature { Name = _n1, 
                                      Version = "06.05.04.03",
                                      Expiration=new DateTime(2013,4,4,4,4,4),
                                      TotalNumberOfLicensesInUse = 4,
                                      MaxNumberOfLicensesAvailable = 40,
                                      UserDetails = _emptyUserDetails,
                                      UserFriendlyName=_uf1,
                                      Vendor=_vendor,
                                      Source=_source},

                        //list for _n2
                        new Feature() { Name = _n2,
                                        Version = "06.01",
                                        Expiration=new DateTime(2013,5,5,5,5,5),
                                        TotalNumberOfLicensesInUse = 1,
                                        MaxNumberOfLicensesAvailable = 10,
                                        UserDetails = _emptyUserDetails,
                                      UserFriendlyName=_uf2,
                                      Vendor=_vendor,
                                      Source=_source
                                    },
#region exclude-moreFeatures
                        new Feature { Name = _n2,
                                      Version = "06.05",
                                      Expiration=new DateTime(2013,6,6,6,6,6),
                                      TotalNumberOfLicensesInUse = 2,
                                      MaxNumberOfLicensesAvailable = 20,
                                      UserDetails = _emptyUserDetails,
                                      UserFriendlyName=_uf2,
                                      Vendor=_vendor,
                                      Source=_source},

                        new Feature { Name = _n2,
                                      Version = "06.06",
                                      Expiration=new DateTime(2013,7,7,7,7,7),
                                      TotalNumberOfLicensesInUse = 3,
                                      MaxNumberOfLicensesAvailable = 30,
                                      UserDetails = _emptyUserDetails,
                                      UserFriendlyName=_uf2,
                                      Vendor=_vendor,
                                      Source=_source},

                        new Feature { Name = _n2,
                                      Version = "06.07",
                                      Expiration=new DateTime(2013,8,8,8,8,8),
                                      TotalNumberOfLicensesInUse = 4,
                                      MaxNumberOfLicensesAvailable = 40,
                                      UserDetails = _emptyUserDetails,
                                      UserFriendlyName=_uf2,
                                      Vendor=_vendor,
                                      Source=_source},

                        //list for _n3
                        new Feature() { Name = _n3,
                                        Version = "06.01",
                                        Expiration=new DateTime(2013,9,9,9,9,9),
                                        TotalNumberOfLicensesInUse = 1,
                                        MaxNumberOfLicensesAvailable = 10,
                                        UserDetails = _emptyUserDetails,
                                        UserFriendlyName=_uf3,
                                        Vendor=_vendor,
                                        Source=_source
                                    },

                        new Feature { Name = _n3,
                                      Version = "06.05",
                                      Expiration=new DateTime(2013,10,10,10,10,10),
                                      TotalNumberOfLicensesInUse = 2,
                                      MaxNumberOfLicensesAvailable = 20,
                                      UserDetails = _emptyUserDetails,
                                      UserFriendlyName=_uf3,
                                      Vendor=_vendor,
                                      Source=_source},

                        new Feature { Name = _n3, 
                                      Version = "06.06",
                                      Expiration=new DateTime(2013,11,11,11,11,11),
                                      TotalNumberOfLicensesInUse = 3,
                                      MaxNumberOfLicensesAvailable = 30,
                                      UserDetails = _emptyUserDetails,
                                      UserFriendlyName=_uf3,
                                      Vendor=_vendor,
                                      Source=_source},

                        new Feature { Name = _n3,
                                      Version = "06.07",
                                      Expiration=new DateTime(2013,12,12,12,12,12),
                                      TotalNumberOfLicensesInUse = 4,
                                      MaxNumberOfLicensesAvailable = 40,
                                      UserDetails = _emptyUserDetails,
                                      UserFriendlyName=_uf3,
                                      Vendor=_vendor,
                                      Source=_source}
#endregion
                    });
                }
                // Return type is IEnumerable<Feature>, which GetFeatures casts to
                // IEnumerable<IFeature> and GetFeature searches by Name.
                return _features;
            }
        }

        /// <summary>
        /// Stays null until the Features getter runs for the first time.
        /// </summary>
        private static IEnumerable<Feature> _features = null;
        /// <summary>
        /// _n1, _n2 and _n3 are the exact names GetFeature compares against, and each one decides
        /// which user list a copy gets.
        /// </summary>
        private static string _n1 = "gsa";
        /// <summary>
        /// Display name set on all four _n1 entries and carried over to their copies.
        /// </summary>
        private static string _uf1 = "GeoStudioAmazing";
        private static string _n2 = "fotp";
        private static string _uf2 = "Flight of the Phoenix";
        private static string _n3 = "tgp";
        private static string _uf3 = "ThunderGraph Professional";
        /// <summary>
        /// One vendor string shared by all twelve entries.
        /// </summary>
        private static string _vendor = "GALROTEC";
        /// <summary>
        /// A single Source instance referenced by all twelve cached features and by every copy
        /// GetFeature returns.
        /// </summary>
        private static ISource _source = new Source(){Name="FakeServer"};
        /// <summary>
        /// Stays null until UserDetailsCollection runs for the first time.
        /// </summary>
        private static IEnumerable<IEnumerable<IUserDetails>> _userDetails = null;
        /// <summary>
        /// One empty read-only list shared by every cached feature, so GetFeatures callers see no
        /// users on any entry.
        /// </summary>
        private static IEnumerable<IUserDetails> _emptyUserDetails = new ReadOnlyCollection<IUserDetails>(new List<IUserDetails>());
    }
}
