/*
 * Reconciles the license service with the license manager executable recorded in the registry, or
 * forces it to a version given on the command line. Only the first argument is read: -i or -I
 * marks an installer run, -d or -D enables debug message boxes, and anything else is a version to
 * force. Otherwise the recorded Lmgrd path is turned into a version label and ranked against the
 * current version. Depending on that rank, the service state and the installer flag, Lmgrd is
 * repointed to the current executable and the service is stopped, deleted, recreated and started.
 * The service description is then set, and for installer runs the Status flag too.
 */
using System;
using System.IO;
using System.ServiceProcess;
using System.Windows.Forms;
using ManageLicenseService.Utils;
using Microsoft.Win32;

namespace ManageLicenseService
{
    class Program
    {
        static void Main(string[] args)
        {
            #region Application variables
            bool bFromInstallShield = false;
            bool bDebugMode = false;

            string versionConfiguredOnSystem = "";

            string versionToForce = "";
            bool bForceToVersion = false;

            // Because only args[0] is examined, the three modes exclude each other and any further
            // arguments are ignored.
            if (args.Length > 0)
            {
                if (args[0] == "-i" || args[0] == "-I")
                {
                    bFromInstallShield = true;
                }
                else if (args[0] == "-d" || args[0] == "-D")
                {
                    bDebugMode = true;
                }
                else
                {
                    // Any other first argument, for example "11.10.2", becomes the version to
                    // force; it is not checked against the known version list.
                    versionToForce = args[0];
                    bForceToVersion = true;
                }
            }

            if (bDebugMode)
            {
                if (bFromInstallShield)
                {
                    MessageBox.Show("Entering ManageLicenseService from InstallShield.");
                }
                else
                {
                    MessageBox.Show("Entering ManageLicenseService outside of InstallShield.");
                }
            }

            #endregion Application variables

            // A forced version skips every check below and rebuilds the service directly. A
            // running service is left untouched unless this is an installer run.
            if (bForceToVersion)
                LicenseUtils.ForceToSpecifiedVersion(versionToForce);
            else if ((LicenseUtils.IsServiceRunning()) && (!bFromInstallShield))
            {
                if (bDebugMode)
                {
                    MessageBox.Show("((LicenseUtils.IsServiceRunning()) && (!bFromInstallShield)) is true, exiting");
                }
            }
            else
            {
                #region Configuration information
                // An empty or null result means the Lmgrd registry value is unset, so there is
                // nothing to reconcile and only the description step at the end runs.
                versionConfiguredOnSystem = LicenseUtils.GetVersionConfiguredOnSystem();
                if ((versionConfiguredOnSystem == null) || (versionConfiguredOnSystem.Length < 1))
                {
                    if (bDebugMode)
                    {
                        MessageBox.Show("((versionConfiguredOnSystem == null) || (versionConfiguredOnSystem.Length < 1)) is true, exiting");
                    }
                }
                #endregion Configuration information
                else
                {
                    #region Version checking and configuration

                    #region Current version on the system
                    // 0 means the current version, -1 a listed previous version, and 1 anything
                    // else, including the "laterVersion" label for paths that match no known
                    // version.
                    int compValue = LicenseUtils.VersionCompare(versionConfiguredOnSystem);

                    if (compValue >= 0)
                    {
                        #region Current Version Configured / Current or Later Version is Configured
                        string lmGetPath = "";

                        if (bDebugMode)
                        {
                            MessageBox.Show("(LicenseUtils.VersionCompare(versionOnSystem) >= 0) is true");
                        }

                        // This branch acts only when the service is not running.
                        if (!LicenseUtils.IsServiceRunning())
                        {
                            lmGetPath = LicenseUtils.GetLicServiceValueFromRegistry("Lmgrd");
                            // Work happens only when a path is recorded and either the version
                            // ranks above current or the installer launched this run; the current
                            // version outside the installer is left as is.
                            if ((lmGetPath != null) && (lmGetPath.Length >= 1) &&
                                ((compValue != 0) || (bFromInstallShield == true)))
                            {
                                // With the current version, an installer run, and both the
                                // executable and the service already in place, starting the
                                // service is enough.
                                if ((compValue == 0) && (bFromInstallShield != false) && (File.Exists(lmGetPath)) &&
                                    (LicenseUtils.DoesServiceExist()))
                                {
                                    LicenseUtils.StartService();
                                }
                                else if (!File.Exists(lmGetPath))
                                {
                                    // The recorded executable is gone, so the current one is
                                    // located; an empty result means none was found and nothing
                                    // changes.
                                    lmGetPath = LicenseUtils.GetPathToCurrentLmgrd();
                                    if ((lmGetPath != null) && (lmGetPath.Length > 0))
                                    {
                                        LicenseUtils.SetLicServiceValueInRegistry("Lmgrd", lmGetPath);

                                        // CreateServiceBasedOnRegistry does not run sc create
                                        // while a service of that name exists, so the old service
                                        // is stopped and deleted first. Without that, the new
                                        // Lmgrd path would never reach the service's binPath.
                                        LicenseUtils.StopService();
                                        LicenseUtils.DeleteService();
                                        LicenseUtils.CreateServiceBasedOnRegistry();
                                        LicenseUtils.StartService();
                                    }
                                }
                            }
                        }
                        #endregion Current Version Configured
                    }
                    else
                    {
                        #region Previous Version Configured / Version Still to be configured
                        // Both flags start true, so installer runs always rebuild and start the
                        // service.
                        bool bStartServiceWhenCreated = true;
                        bool bConfigureService = true;
                        string lmGetPath = "";

                        if (bDebugMode)
                        {
                            MessageBox.Show("VersionCompare( versionOnSystem ) < 0 assumed in else is true");
                        }

                        if (!bFromInstallShield)
                        {
                            lmGetPath = LicenseUtils.GetLicServiceValueFromRegistry("Lmgrd");
                            if ((lmGetPath != null) && (lmGetPath.Length >= 1))
                            {
                                // Outside the installer, an existing recorded executable means the
                                // service is rebuilt against the current version but left stopped.
                                if (File.Exists(lmGetPath))
                                {
                                    bStartServiceWhenCreated = false;
                                }
                            }
                            else
                            {
                                // With no recorded path outside the installer, the service is not
                                // touched.
                                bConfigureService = false;
                            }
                        }

                        if (bConfigureService)
                        {
                            // Whatever version was recorded, Lmgrd is moved to the current
                            // executable before the service is rebuilt.
                            lmGetPath = LicenseUtils.GetPathToCurrentLmgrd();
                            if ((lmGetPath != null) && (lmGetPath.Length > 0))
                            {
                                LicenseUtils.SetLicServiceValueInRegistry("Lmgrd", lmGetPath);

                                LicenseUtils.StopService();
                                LicenseUtils.DeleteService();
                                LicenseUtils.CreateServiceBasedOnRegistry();
                                if (bStartServiceWhenCreated)
                                {
                                    LicenseUtils.StartService();
                                }
                            }
                        }
                        #endregion Previous Version Configured / Version Still to be configured
                    }
                    #endregion Current version on the system

                    #endregion Versioning
                }
            }

            // This runs after every branch above. The description is applied only if the service
            // exists at this point.
            LicenseUtils.AddDescriptionToService();

            // The flag is written under a key that includes the current version. A later run of
            // the current version can read it back with GetInstallShieldValue.
            if (bFromInstallShield) LicenseUtils.SetInstallShieldValue("1");
        }
    }
}
