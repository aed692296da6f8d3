namespace Pelrenor.Licensing.HostIdControl {
    /// <summary>
    ///   A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class HostIdResources {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        internal HostIdResources() {
        }
        
        /// <summary>
        ///   Returns the cached ResourceManager instance used by this class.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    resourceMan = new global::System.Resources.ResourceManager("Pelrenor.Licensing.HostIdControl.HostIdResources", typeof(HostIdResources).Assembly);
                }
                return resourceMan;
            }
        }
        
        /// <summary>
        ///   Overrides the current thread's CurrentUICulture property for all
        ///   resource lookups using this strongly typed resource class.
        /// </summary>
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
        ///   Looks up a localized string similar to Composite ID.
        /// </summary>
        public static string Label_CompositeId {
            get {
                return ResourceManager.GetString("Label_CompositeId", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Hardware key ID.
        /// </summary>
        public static string Label_HardwareKeyId {
            get {
                return ResourceManager.GetString("Label_HardwareKeyId", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Amazon EC2 Elastic IP ID.
        /// </summary>
        public static string Label_AmazonCloud_EIP_ID {
            get {
                return ResourceManager.GetString("Label_AmazonCloud_EIP_ID", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Amazon EC2 instance ID.
        /// </summary>
        public static string Label_AmazonCloud_IID_ID {
            get {
                return ResourceManager.GetString("Label_AmazonCloud_IID_ID", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to 8.11.
        /// </summary>
        public static string DeliveredHardwareKeyVersion {
            get {
                return ResourceManager.GetString("DeliveredHardwareKeyVersion", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Installed driver version: {0}.
        /// </summary>
        public static string LabelFormat_InstalledDriverVersion {
            get {
                return ResourceManager.GetString("LabelFormat_InstalledDriverVersion", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Installed driver version: {0} (the delivered driver is newer).
        /// </summary>
        public static string LabelFormat_InstalledDriverVersionUpdate {
            get {
                return ResourceManager.GetString("LabelFormat_InstalledDriverVersionUpdate", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Delivered driver version: {0}.
        /// </summary>
        public static string LabelFormat_DeliveredDriverVersion {
            get {
                return ResourceManager.GetString("LabelFormat_DeliveredDriverVersion", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Not installed.
        /// </summary>
        public static string Status_NotInstalled {
            get {
                return ResourceManager.GetString("Status_NotInstalled", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Detecting....
        /// </summary>
        public static string Status_Detecting {
            get {
                return ResourceManager.GetString("Status_Detecting", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Not present.
        /// </summary>
        public static string Status_NotPresent {
            get {
                return ResourceManager.GetString("Status_NotPresent", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Host IDs.
        /// </summary>
        public static string Tab_HostIds {
            get {
                return ResourceManager.GetString("Tab_HostIds", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Hardware key driver.
        /// </summary>
        public static string Tab_HardwareKeyDriver {
            get {
                return ResourceManager.GetString("Tab_HardwareKeyDriver", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Copy.
        /// </summary>
        public static string Button_Copy {
            get {
                return ResourceManager.GetString("Button_Copy", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Close.
        /// </summary>
        public static string Button_Close {
            get {
                return ResourceManager.GetString("Button_Close", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Install driver.
        /// </summary>
        public static string Button_InstallDriver {
            get {
                return ResourceManager.GetString("Button_InstallDriver", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to Update driver.
        /// </summary>
        public static string Button_UpdateDriver {
            get {
                return ResourceManager.GetString("Button_UpdateDriver", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to More information.
        /// </summary>
        public static string Link_MoreInformation {
            get {
                return ResourceManager.GetString("Link_MoreInformation", resourceCulture);
            }
        }

        /// <summary>
        ///   Looks up a localized string similar to https://www.pelrenor.com/licensing/host-id.
        /// </summary>
        public static string MoreInformationUrl {
            get {
                return ResourceManager.GetString("MoreInformationUrl", resourceCulture);
            }
        }
    }
}
