/*
 * Drives the two-step activation dialog. On step one, LicenseStep1ViewModel collects e-mail and
 * license key, and Next is enabled only while that step reports a valid key. Pressing Next there
 * stores both values and switches to step two. On step two, Next opens a file dialog, then loads,
 * validates and stores an installation key file before validating again. A Valid result sets
 * DialogResult to true, while Cancel sets it to false, and the title shows the latest validation
 * message.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using Zentafen.Imaging;
using Zentafen.LicenseEngine;
using Zentafen.SystemUtils;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.OpenFile;
using StringComposite = Zentafen.Translations.Strings;

namespace Zentafen.UIComponents.Dialogs.License.ViewModels
{
   public class LicenseDialogViewModel : BaseDialogViewModel
   {
      #region Fields
      private readonly LicenseApplication _licenseApplication;
      /// <summary>
      /// Kept after switching steps because the key file is validated against its e-mail and
      /// license key.
      /// </summary>
      readonly LicenseStep1ViewModel _step1ViewModel;
      private BaseViewModel? _licenseStep;
      /// <summary>
      /// Installation key read back from storage after a successful load; null until then.
      /// </summary>
      private string? _installationKey;
      private string? _validationMessage;
      private bool _isLicenseValid;
      #endregion

      #region Constructors and Destructor

      /// <summary>
      /// Creates a new instance of the <see cref="LicenseDialogViewModel"/> class.
      /// </summary>
      public LicenseDialogViewModel(LicenseApplication licenseApplication)
      {
         _licenseApplication = licenseApplication;

         _step1ViewModel = new LicenseStep1ViewModel(_licenseApplication.ClientServices);
         // Re-queries the Next command whenever step one's key validity changes; detached when
         // leaving step one.
         _step1ViewModel.PropertyChanged += Step1ViewModel_PropertyChanged;

         LicenseStep = _step1ViewModel;

         // The CanExecute lambda reads CanGoToNextStep each time WPF re-queries commands.
         NextCommand = new RelayCommand(OnNext, p => CanGoToNextStep);
         CancelCommand = new RelayCommand(OnCancel);
      }
      #endregion

      #region Public Properties

      public ICommand NextCommand { get; }

      public ICommand CancelCommand { get; }

      public static string TitleProperty => "Title";

      public static string LicenseStepProperty => "LicenseStep";

      /// <summary>
      /// Gets the license step.
      /// </summary>
      public BaseViewModel? LicenseStep
      {
         get => _licenseStep;
         private set
         {
            // Reference comparison: assigning the same step again raises nothing. A new step
            // changes the button caption, so ForwardTitle is raised too and command states are
            // re-queried.
            if (_licenseStep == value)
            {
               return;
            }

            _licenseStep = value;
            OnPropertyChanged(LicenseStepProperty);
            OnPropertyChanged(ForwardTitleProperty);
            CommandManager.InvalidateRequerySuggested();
         }
      }

      public static string ForwardTitleProperty => "ForwardTitle";

      public string ForwardTitle
      {
         get
         {
            if (LicenseStep is LicenseStep1ViewModel)
            {
               return StringComposite.Next;
            }

            if (LicenseStep is LicenseStep2ViewModel)
            {
               return StringComposite.UploadInstallationKey;
            }

            // Any other step gets a plain OK caption.
            return StringComposite.OK;
         }
      }

      public bool IsLastStep => LicenseStep is LicenseStep2ViewModel;

      public string Title
      {
         get
         {
            // Appends the last validation message after a dash; a null or empty message leaves the
            // plain licensing title.
            if (!string.IsNullOrEmpty(_validationMessage))
            {
               return StringComposite.ZentafenLicensing + @" - " + _validationMessage;
            }
            return StringComposite.ZentafenLicensing;
         }
      }
      #endregion

      #region Private Methods

      private void OnNext(object p)
      {
         if (LicenseStep is LicenseStep1ViewModel)
         {
            // Step one's values are stored before the step changes, and its handler is detached so
            // the old step no longer triggers requery.
            _licenseApplication.ClientServices.SetEmail(_step1ViewModel.UserEmail);
            _licenseApplication.ClientServices.SetLicenseKey(_step1ViewModel.LicenseKey);
            
            _step1ViewModel.PropertyChanged -= Step1ViewModel_PropertyChanged;
            LicenseStep = new LicenseStep2ViewModel(_licenseApplication.ClientServices);

            // up on this step, the installation key may already be uploaded on start of the dialog.
            // reevaluate that.
            ReevaluateInstallationKey();

            return;
         }

         if (LicenseStep is LicenseStep2ViewModel)
         {
            var openFileDialog = new OpenFileDialogViewModel()
            {
               CheckFileExists = true,
               CheckPathExists = true,
               DefaultExt = ".txt",
               Filter = StringComposite.TxtFileFilter,
               Title = StringComposite.SelectInstallationKeyFile,
               InitialDirectory = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Desktop)
            };
            // A cancelled file dialog skips loading but still re-validates below.
            if (DialogService.Instance.ShowOpenFileDialog(this, openFileDialog) == true)
            {
               var fileName = openFileDialog.FileName;
               var errorMessage = LoadInstallationKey(fileName);
               if (string.IsNullOrEmpty(errorMessage))
               {
                  // Only a successful load caches the stored installation key that
                  // ReevaluateInstallationKey validates.
                  _installationKey = _licenseApplication.ClientServices.GetInstallationKey();
                  DialogService.Instance.ShowMessageBox(this, StringComposite.TheLicenseHasBeenActivatedCorrectlyForYourComputer, StringComposite.ZentafenLicensing, MessageBoxButton.OK, MessageBoxImage.Information);
               }
               else
               {
                  DialogService.Instance.ShowMessageBox(this, string.Format(StringComposite.TheLicenseKeyCouldBeUploadedOrWasNotCorrect_0, errorMessage),
                     StringComposite.ZentafenLicensing, MessageBoxButton.OK, MessageBoxImage.Error);
               }
            }
            ReevaluateInstallationKey();
         }
      }

      private void OnCancel(object p)
      {
         DialogResult = false;
      }

      private bool CanGoToNextStep
      {
         get
         {
            // On step one Next depends on the key check; any other step can always go on.
            if (LicenseStep is not LicenseStep1ViewModel vm)
            {
               return true;
            }

            return vm.IsKeyValid;
         }
      }

      private void Step1ViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
      {
         if (e.PropertyName == LicenseStep1ViewModel.IsKeyValidProperty)
         {
            CommandManager.InvalidateRequerySuggested();
         }
      }

      /// <summary>
      /// Loads the installation key.
      /// </summary>
      /// <param name="filename"></param>
      /// <returns>Null if success otherwise an error message.</returns>
      private string LoadInstallationKey(string filename)
      {
         try
         {
            // A missing file and empty content each return their own formatted message before any
            // validation.
            if (!System.IO.File.Exists(filename))
            {
               return string.Format( StringComposite.TheFile_0_CouldNotBeFound, filename);
            }
            string key = System.IO.File.ReadAllText(filename);
            if (string.IsNullOrEmpty(key))
            {
               return string.Format(StringComposite.TheFile_0_CouldNotBeReadOrIsEmpty, filename);
            }

            InstallationKeyComposite? composite;
            // The file's key is checked against step one's license key and e-mail before anything
            // is stored, so an invalid file leaves stored values untouched; the engine's message
            // becomes the error.
            var validation = _licenseApplication.ClientServices.ValidateInstallationKey(key, _step1ViewModel.LicenseKey, _step1ViewModel.UserEmail, true, out composite);

            if (validation != InstallValidation.Valid)
            {
               return _licenseApplication.ClientServices.CalcValidationMessage(validation);
            }

            // A storage failure is logged and reported with a fixed message rather than the
            // exception text.
            try
            {
               _licenseApplication.ClientServices.SetInstallationKey(key);
               _licenseApplication.ClientServices.SetLicenseKey(_step1ViewModel.LicenseKey);
               _licenseApplication.ClientServices.SetEmail(_step1ViewModel.UserEmail);
            }            
            catch (System.Exception exc)
            {
               Kernel32.DebugLog(StringComposite.CannotSaveInstallationKey + ": " + exc.Message, exc);
               return StringComposite.CannotSaveInstallationKey;
            }

            // Validates the stored key again, so success requires the stored copy to pass as well.
            if (_licenseApplication.ClientServices.ValidateStoredInstallationKey(out composite) != InstallValidation.Valid)
            {  // couldn't validate once again with the stored file!!!
               return StringComposite.InstallationKeySeemsCorrectCannotValidate;
            }

            return null;
         }
         catch (System.Exception exc)
         {
            // Any other exception, such as a read error, is logged and reported as a read failure
            // naming the file.
            Kernel32.DebugLog(exc.Message);
            return string.Format(StringComposite.TheFile_0_CouldNotBeReadOrIsEmpty + ": {0}", filename);
         }
      }

      /// <summary>
      /// Validates the cached installation key with step one's current values and updates the 3D
      /// flag and the title message. On a Valid result it sets DialogResult to true. Runs right
      /// after entering step two and after every file attempt.
      /// </summary>
      private void ReevaluateInstallationKey()
      {
         var licenseKey = _step1ViewModel.LicenseKey;
         var email = _step1ViewModel.UserEmail;
         var validation = _licenseApplication.ClientServices.ValidateInstallationKey(_installationKey, licenseKey, email, true, out var keyComposite);
         _isLicenseValid = validation == InstallValidation.Valid;
         Map.Utils.Map3DEngine.Have3DSupport = keyComposite?.Have3DSupport == true;

         _validationMessage = _licenseApplication.ClientServices.CalcValidationMessage(validation);
         OnPropertyChanged(TitleProperty);

         if (_isLicenseValid)
         {
            DialogResult = true;
         }
      }

      #endregion
   }
}
