namespace Zentafen.Translations {
    // Texts the designer files lack: the licence window (031 LicenseDialogViewModel) and 003's
    // metadata import dialog.
    public partial class Strings {
        
        public static string UnselectAllSubclasses {
            get {
                return ResourceManager.GetString("UnselectAllSubclasses", resourceCulture);
            }
        }
        
        public static string CannotSaveInstallationKey {
            get {
                return ResourceManager.GetString("CannotSaveInstallationKey", resourceCulture);
            }
        }
        
        public static string TheFile_0_CouldNotBeFound {
            get {
                return ResourceManager.GetString("TheFile_0_CouldNotBeFound", resourceCulture);
            }
        }
        
        public static string TheFile_0_CouldNotBeReadOrIsEmpty {
            get {
                return ResourceManager.GetString("TheFile_0_CouldNotBeReadOrIsEmpty", resourceCulture);
            }
        }
        
        public static string TheLicenseHasBeenActivatedCorrectlyForYourComputer {
            get {
                return ResourceManager.GetString("TheLicenseHasBeenActivatedCorrectlyForYourComputer", resourceCulture);
            }
        }
        
        public static string TheLicenseKeyCouldBeUploadedOrWasNotCorrect_0 {
            get {
                return ResourceManager.GetString("TheLicenseKeyCouldBeUploadedOrWasNotCorrect_0", resourceCulture);
            }
        }
        
        public static string UploadInstallationKey {
            get {
                return ResourceManager.GetString("UploadInstallationKey", resourceCulture);
            }
        }
    }
}
