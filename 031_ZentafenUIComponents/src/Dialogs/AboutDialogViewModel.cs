using System.Collections.Generic;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using Zentafen.Db.Common;
using Zentafen.Imaging;
using Zentafen.LicenseEngine;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents.Dialogs.License;

namespace Zentafen.UIComponents.Dialogs
{
    public class AboutDialogViewModel : BaseDialogViewModel
    {
        public AboutDialogViewModel(string applicationName, ImageSource appIcon)
        {
            Init(applicationName, appIcon);
            //Having the IdfFile in here makes for some complicated code where the IdfFile is not needed at all in
            //in some cases. Ending up with two constructors for IdfFile and IDbSesion instead. 
            ShowDbInfo = false;
            // Placeholder text for when no database is open; Server, SitePath and User stay null
            // in this case.
            CurrentDatabase = string.Format(Strings.CurrentDatabase_0, Strings.None_Bracketed);
        }

        public AboutDialogViewModel(IdfFile idfFile, string applicationName, ImageSource appIcon)
        {
            InitFromIdf(idfFile);
            Init(applicationName, appIcon);
            // Having an IDF file alone means nobody is logged in.
            User = Strings.NotLoggedIn;
        }

        public AboutDialogViewModel(IDbSession session, string applicationName, ImageSource appIcon)
        {
            // Without a user in the session, the dialog still shows database info and reports that
            // nobody is logged in.
            if (session.DbUser != null)
            {
                string priviledges;
                switch (session.DbUser.UserType)
                {
                    case ZentafenUserType.User:
                        priviledges = Strings.User;
                        break;
                    case ZentafenUserType.Administrator:
                        priviledges = Strings.Administrator;
                        break;
                    // Any user type other than User and Administrator, Guest included, is shown
                    // with guest privileges.
                    default:
                        priviledges = Strings.Guest;
                        break;
                }

                // Guests and users without a name get only the privilege line. A named
                // Administrator gets LoggedInAs with the name as argument 0 and the administrator
                // text as argument 1.
                if (string.IsNullOrEmpty(session.DbUser.Name) || (session.DbUser.UserType == ZentafenUserType.Guest))
                {
                    User = string.Format(Strings.LoggedInWith_0_privileges, priviledges);
                }
                else
                {
                    User = string.Format(Strings.LoggedInAs_0_1, session.DbUser.Name, priviledges);
                }
            }
            else
            {
                User = Strings.NotLoggedIn;
            }

            // session.IdfFile is passed on without a null check, so the session must carry an IDF
            // file.
            InitFromIdf(session.IdfFile);

            Init(applicationName, appIcon);
        }

        /// <summary>
        /// Dereferences idfFile directly, so callers must pass a non-null file.
        /// </summary>
        private void InitFromIdf(IdfFile idfFile)
        {
            CurrentDatabase = string.Format(Strings.CurrentDatabase_0, idfFile.FullName);
            Server = string.Format(Strings.Server_0, idfFile.Server);
            SitePath = string.Format(Strings.Path_0, idfFile.SitePath);
            ShowDbInfo = true;
        }

        private void Init(string applicationName, ImageSource appIcon)
        {
            ApplicationIcon = appIcon;

            OkCommand = new RelayCommand(OkAction);

            Title = string.Format(Strings.About_0, applicationName);
            ApplicationName = applicationName;

            // The year comes from the current clock each time the dialog is built.
            Copyright = string.Format(Strings.IntrasisCopyright_0, System.DateTime.Now.Year);
            var gitDateTime = VersionInfo.GitCommitDateTime;
            // Commit date and time in short culture formats, joined by a single space.
            var gitDate = gitDateTime.ToShortDateString() + " " + gitDateTime.ToShortTimeString();
            Build = string.Format(Strings.Version_0_Revision_1_2, VersionInfo.GetVersion(), VersionInfo.GitCommitRevision, gitDate);
            DatabaseVersion = string.Format(Strings.DatabaseVersion_0, 2);

            // Looked up once per construction. If it is null, only the UnknownLicense line is set,
            // the other license lines stay null, and deactivation is disabled.
            var licenseInfo = LicenseDialogUtil.GetLicenseInformation(this);
            if (licenseInfo != null)
            {
                LicenseUserInformation = string.Format(Strings.LicensedTo_0, licenseInfo.Email);

                // The format text depends on 3D support; both variants take the number of licenses
                // as argument 0.
                LicenseInstanceInformation = string.Format(
                    licenseInfo.Have3DSupport ? Strings.ValidFor_0_AppInstancesWith3DSupport : Strings.ValidFor_0_AppInstances
                    , licenseInfo.NumberOfLicenses);

                LicenseExpirationInformation = string.Format(Strings.LicenseExpires_0, licenseInfo.ExpirationDate.ToShortDateString());
            }
            else // Should never happen
            {
                LicenseUserInformation = Strings.UnknownLicense;
            }

            // The predicate captures the local licenseInfo, so the command's enabled state stays
            // fixed for this dialog's lifetime.
            DeactivateLicenseCommand = new RelayCommand(OnDeactivate,
                p => licenseInfo != null);
        }

        public string Title { get; private set; }
        public string ApplicationName { get; private set; }
        public string Build { get; private set; }
        public string DatabaseVersion { get; private set; }
        public string Copyright { get; private set; }
        public string LicenseUserInformation { get; private set; }
        public string LicenseInstanceInformation { get; private set; }
        public string LicenseExpirationInformation { get; private set; }
        public string CurrentDatabase { get; private set; }
        public string Server { get; private set; }
        public string SitePath { get; private set; }
        public string User { get; private set; }
        public bool ShowDbInfo { get; private set; }
        public ImageSource ApplicationIcon { get; private set; }

        /// <summary>
        /// Computed on every read with no caching. Easter and Michaelmas Day share one image key,
        /// and None, Unknown and any other value fall back to the plain image.
        /// </summary>
        public ImageSource ZaltafenIcon {
            get {
                switch (DateUtils.GetHolidayTime(true))
                {
                    case DateUtils.HolidayTime.Christmas:
                        return ImageCacheMgr.GetImage("SWblack_c");
                    case DateUtils.HolidayTime.GoodFriday:
                        return ImageCacheMgr.GetImage("SWblack_s");
                    case DateUtils.HolidayTime.MichaelmasDay:
                        return ImageCacheMgr.GetImage("SWblack_h");
                    case DateUtils.HolidayTime.April1:
                        return ImageCacheMgr.GetImage("SWblack_a1");
                    case DateUtils.HolidayTime.April2:
                        return ImageCacheMgr.GetImage("SWblack_a2");
                    case DateUtils.HolidayTime.April3:
                        return ImageCacheMgr.GetImage("SWblack_a3");
                    case DateUtils.HolidayTime.April4:
                        return ImageCacheMgr.GetImage("SWblack_a4");
                    case DateUtils.HolidayTime.StPatricksDay:
                        return ImageCacheMgr.GetImage("SWblack_e");
                    case DateUtils.HolidayTime.Easter:
                        return ImageCacheMgr.GetImage("SWblack_h");
                    case DateUtils.HolidayTime.Walpurgisnacht:
                        return ImageCacheMgr.GetImage("SWblack_k");
                    case DateUtils.HolidayTime.MothersDay:
                        return ImageCacheMgr.GetImage("SWblack_sm");
                    case DateUtils.HolidayTime.Halloween:
                        return ImageCacheMgr.GetImage("SWblack_l");
                    case DateUtils.HolidayTime.Midsummer:
                        return ImageCacheMgr.GetImage("SWblack_w");
                    case DateUtils.HolidayTime.None:
                    case DateUtils.HolidayTime.Unknown:
                    default:
                        return ImageCacheMgr.GetImage("SWblack");
                }
            }

        }

        public ICommand OkCommand { get; private set; }
        public ICommand DeactivateLicenseCommand { get; private set; }

        /// <summary>
        /// Exposes the list from ThirdPartyInformation.Software as it is, read each time the
        /// property is accessed.
        /// </summary>
        public IList<SoftwareInfo> ThirdPartySoftware => ThirdPartyInformation.Software;

        private void OkAction(object obj)
        {
            DialogResult = true;
        }

        private void OnDeactivate(object obj)
        {
            // When deactivation does not succeed, the method ends without a message or shutdown.
            if (LicenseDialogUtil.DeactivateLicense(this, GetType()) == false)
            {
                return;
            }

            DialogService.Instance.ShowMessageBox(this, Strings.TheLicenseHasBeenDeactivatedForYourComputer, Strings.IntrasisLicensing, MessageBoxButton.OK, MessageBoxImage.Information);

            // Shutdown uses exit code 0 and runs only after deactivation succeeded and the message
            // box call returned.
            Application.Current.Shutdown(0);
        }
    }
}
