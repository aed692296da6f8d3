namespace Pelrenor.Licensing.Administrator {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class ModuleResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal ModuleResources() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Pelrenor.Licensing.Administrator.ModuleResources", typeof(ModuleResources).Assembly);
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Access denied.
        /// </summary>
        public static string AccessDenied {
            get {
                return ResourceManager.GetString("AccessDenied", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Licensing Administrator.
        /// </summary>
        public static string ApplicationTitle {
            get {
                return ResourceManager.GetString("ApplicationTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Select a folder that holds node-locked licence files..
        /// </summary>
        public static string BrowseForLicenseFolderLabel {
            get {
                return ResourceManager.GetString("BrowseForLicenseFolderLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Configure Licence Server Port.
        /// </summary>
        public static string ConfigureLicenseServicePortTitle {
            get {
                return ResourceManager.GetString("ConfigureLicenseServicePortTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The port configured for this machine's licence server differs from the port in its licence files..
        /// </summary>
        public static string ConfiguredPortIsDifferent {
            get {
                return ResourceManager.GetString("ConfiguredPortIsDifferent", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to lmgrd.log.
        /// </summary>
        public static string DefaultLogFilename {
            get {
                return ResourceManager.GetString("DefaultLogFilename", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The licence service could not be configured..
        /// </summary>
        public static string ErrorConfiguringLicenseService {
            get {
                return ResourceManager.GetString("ErrorConfiguringLicenseService", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The licence service could not be created..
        /// </summary>
        public static string ErrorCreatingLicenseService {
            get {
                return ResourceManager.GetString("ErrorCreatingLicenseService", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file was not found..
        /// </summary>
        public static string ErrorFileNotFound {
            get {
                return ResourceManager.GetString("ErrorFileNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The folder holding the licence server programs was not found..
        /// </summary>
        public static string ErrorFlexLmRepositoryNotFound {
            get {
                return ResourceManager.GetString("ErrorFlexLmRepositoryNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The registry does not name the folder holding the licence server programs..
        /// </summary>
        public static string ErrorFlexLmRepositoryRegKeyNotFound {
            get {
                return ResourceManager.GetString("ErrorFlexLmRepositoryRegKeyNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The licence server program {0} was not found..
        /// </summary>
        public static string ErrorFlexLmUtilityNotFound {
            get {
                return ResourceManager.GetString("ErrorFlexLmUtilityNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The file name is not valid..
        /// </summary>
        public static string ErrorInvalidFileName {
            get {
                return ResourceManager.GetString("ErrorInvalidFileName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter a port number from 1 to 65535..
        /// </summary>
        public static string ErrorInvalidPort {
            get {
                return ResourceManager.GetString("ErrorInvalidPort", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The licence file was not found..
        /// </summary>
        public static string ErrorLicenseFileNotFound {
            get {
                return ResourceManager.GetString("ErrorLicenseFileNotFound", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The port is already in use..
        /// </summary>
        public static string ErrorPortInUse {
            get {
                return ResourceManager.GetString("ErrorPortInUse", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The licence service could not be removed..
        /// </summary>
        public static string ErrorRemovingLicenseService {
            get {
                return ResourceManager.GetString("ErrorRemovingLicenseService", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Importing a concurrent licence file requires administrator rights..
        /// </summary>
        public static string ErrorRequireAdminPriv {
            get {
                return ResourceManager.GetString("ErrorRequireAdminPriv", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The properties of the licence feature {0} could not be retrieved..
        /// </summary>
        public static string ErrorRetrievingPropertiesForLicenseFeature {
            get {
                return ResourceManager.GetString("ErrorRetrievingPropertiesForLicenseFeature", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The usage summary of the licence source {0} could not be retrieved..
        /// </summary>
        public static string ErrorRetrievingUsageSummaryForLicenseSource {
            get {
                return ResourceManager.GetString("ErrorRetrievingUsageSummaryForLicenseSource", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The licence service could not be started..
        /// </summary>
        public static string ErrorStartingLicenseService {
            get {
                return ResourceManager.GetString("ErrorStartingLicenseService", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to The licence service could not be stopped..
        /// </summary>
        public static string ErrorStoppingLicenseService {
            get {
                return ResourceManager.GetString("ErrorStoppingLicenseService", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LicenseAdministration.chm.
        /// </summary>
        public static string HelpFile_LicenseAdministration {
            get {
                return ResourceManager.GetString("HelpFile_LicenseAdministration", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to LA_Overview.
        /// </summary>
        public static string HelpTag_LAOverview {
            get {
                return ResourceManager.GetString("HelpTag_LAOverview", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Licence files (*.lic)|*.lic|All files (*.*)|*.*.
        /// </summary>
        public static string ImportFileDlgFilter {
            get {
                return ResourceManager.GetString("ImportFileDlgFilter", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Import Licence File.
        /// </summary>
        public static string ImportFileDlgTitle {
            get {
                return ResourceManager.GetString("ImportFileDlgTitle", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to No licence sources.
        /// </summary>
        public static string LabelEmptyTreeView {
            get {
                return ResourceManager.GetString("LabelEmptyTreeView", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Enter a server name..
        /// </summary>
        public static string LicenseSourceNameCannotBeNull {
            get {
                return ResourceManager.GetString("LicenseSourceNameCannotBeNull", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to A licence source with this name already exists..
        /// </summary>
        public static string LicenseSourceNameIsNotUnique {
            get {
                return ResourceManager.GetString("LicenseSourceNameIsNotUnique", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to  (this machine).
        /// </summary>
        public static string LocalNodeLabel {
            get {
                return ResourceManager.GetString("LocalNodeLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to This folder is already a licence source. Choose another folder..
        /// </summary>
        public static string NodelockedFolderAlreadyExists {
            get {
                return ResourceManager.GetString("NodelockedFolderAlreadyExists", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Current Version.
        /// </summary>
        public static string PropCurrentVersionLabel {
            get {
                return ResourceManager.GetString("PropCurrentVersionLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Expiration.
        /// </summary>
        public static string PropExpirationLabel {
            get {
                return ResourceManager.GetString("PropExpirationLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Feature Code.
        /// </summary>
        public static string PropFeatureCodeLabel {
            get {
                return ResourceManager.GetString("PropFeatureCodeLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Feature Name.
        /// </summary>
        public static string PropFeatureNameLabel {
            get {
                return ResourceManager.GetString("PropFeatureNameLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Issue Date.
        /// </summary>
        public static string PropIssueDateLabel {
            get {
                return ResourceManager.GetString("PropIssueDateLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Licences in Use.
        /// </summary>
        public static string PropLicencesInUseLabel {
            get {
                return ResourceManager.GetString("PropLicencesInUseLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Available.
        /// </summary>
        public static string PropNumAvailableLabel {
            get {
                return ResourceManager.GetString("PropNumAvailableLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Older Licences in Use.
        /// </summary>
        public static string PropOlderLicensesInUseLabel {
            get {
                return ResourceManager.GetString("PropOlderLicensesInUseLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Older Overdraft Licences.
        /// </summary>
        public static string PropOlderOverdraftLabel {
            get {
                return ResourceManager.GetString("PropOlderOverdraftLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Older Versions.
        /// </summary>
        public static string PropOlderVersionsLabel {
            get {
                return ResourceManager.GetString("PropOlderVersionsLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Overdraft Licences.
        /// </summary>
        public static string PropOverdraftLicensesLabel {
            get {
                return ResourceManager.GetString("PropOverdraftLicensesLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Reserved Licences.
        /// </summary>
        public static string PropReservedLicensesLabel {
            get {
                return ResourceManager.GetString("PropReservedLicensesLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Licences.
        /// </summary>
        public static string PropTotalLicensesLabel {
            get {
                return ResourceManager.GetString("PropTotalLicensesLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Total Older Licences.
        /// </summary>
        public static string PropTotalOlderLicensesLabel {
            get {
                return ResourceManager.GetString("PropTotalOlderLicensesLabel", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove the licence service "{0}" from this machine?.
        /// </summary>
        public static string RemoveLocalLicenseServerPrompt {
            get {
                return ResourceManager.GetString("RemoveLocalLicenseServerPrompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Remove the licence source "{0}"?.
        /// </summary>
        public static string RemovePrompt {
            get {
                return ResourceManager.GetString("RemovePrompt", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Pelrenor Licensing Service.
        /// </summary>
        public static string ServiceName {
            get {
                return ResourceManager.GetString("ServiceName", resourceCulture);
            }
        }
        
        /// <summary>
        ///   Looks up a localized string similar to Add Licence Server.
        /// </summary>
        public static string TitleAddConcurrentLicenseSource {
            get {
                return ResourceManager.GetString("TitleAddConcurrentLicenseSource", resourceCulture);
            }
        }
    }
}
