/*
 * Checks the application's license at startup and handles deactivation, connecting the license
 * engine to message boxes and the activation dialog. CheckLicense asks the client services to use
 * the stored installation key and reports the outcome. For any result other than Valid it opens
 * LicenseDialog, and when license services are in use it hooks the application's Exit event so the
 * license is handed back. DeactivateLicense builds an uninstall request, offers to mail and save
 * it, then clears the stored keys. LicenseServiceConsumer makes each license-service call on a
 * fresh client under the current Windows user name, and logs usage after each call except
 * GetUsageInfo.
 */
using System;
using System.ComponentModel;
using System.Security.Principal;
using System.ServiceModel;
using System.Windows;
using Zentafen.LicenseEngine;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.OpenFile;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.SaveFile;
using Zentafen.UIComponents.Dialogs.License.ViewModels;
using IO = System.IO;

namespace Zentafen.UIComponents.Dialogs.License
{
   public class LicenseDialogUtil
   {
      #region Public Methods

      /// <summary>
      /// Resolves the client application for the instance's runtime type and asks its client
      /// services for license information; when the application or its client services is null, the
      /// result stays null.
      /// </summary>
      public static LicenseBaseInfo GetLicenseInformation(object instance)
      {
         LicenseBaseInfo? retVal = null;
         var application = LicenseApplication.ClientApplication(instance.GetType());
         var clientServices = application?.ClientServices;
         if (clientServices != null)
         {
            retVal = clientServices.GetLicenseInformation();
         }

         return retVal;
      }

      /// <summary>
      /// Returns true when the application may start. Only an Application instance is accepted;
      /// anything else returns false after the log line, before the license engine is asked.
      /// Service unavailable and all instances taken end with a message and false. Every other
      /// non-Valid result goes through the activation dialog, including expired and wrong-version
      /// keys after their own message.
      /// </summary>
      public static bool CheckLicense(object instance)
      {
         Kernel32.DebugLog("Validating Zentafen license.");

         Type appType = instance.GetType();
         if (instance is not Application app)
         {
            return false;
         }

         LicenseClientServices clientServices = LicenseApplication.ClientApplication(appType).ClientServices;
         // The out values keyComposite and useLicenseServices feed the expiry warning, the Exit
         // hook and the 3D flag further down.
         InstallValidation validation = clientServices.UseInstallationKey(new LicenseServiceConsumer(), out var keyComposite, out var useLicenseServices);
         string statusMessage;

         // This case and the next format the engine's validation message into a try-again-later
         // text and stop without offering activation.
         if (validation == InstallValidation.LicenseServiceUnavailable)
         {
            statusMessage = string.Format(Strings._0_PleaseTryAgainLater, clientServices.CalcValidationMessage(validation));
            DialogService.Instance.ShowMessageBox(null, statusMessage, Strings.Zentafen, MessageBoxButton.OK, MessageBoxImage.Information);
            return false;
         }

         if (validation == InstallValidation.AllInstancesTaken)
         {
            statusMessage = string.Format(Strings._0_PleaseTryAgainLater, clientServices.CalcValidationMessage(validation));
            DialogService.Instance.ShowMessageBox(null, statusMessage, Strings.Zentafen, MessageBoxButton.OK, MessageBoxImage.Information);
            return false;
         }
         
         // Expired and wrong-version keys only get an explanatory message here; since they are not
         // Valid, the check below still opens the activation dialog.
         if (validation is InstallValidation.KeyExpired)
         {
            DialogService.Instance.ShowMessageBox(null, Strings.YourZentafenLicenseHasExpiredAndNeedToBeRenewed, Strings.Zentafen, MessageBoxButton.OK, MessageBoxImage.Information);
         }

         if (validation == InstallValidation.InvalidVersion) 
         {
            DialogService.Instance.ShowMessageBox(null, Strings.YourZentafenLicenseDoesNotMatchTheCurrentVersion, Strings.Zentafen, MessageBoxButton.OK, MessageBoxImage.Information);
         }

         // A false or missing dialog result aborts startup.
         if (validation != InstallValidation.Valid)
         {
            // open the activation
            if (!OpenLicenseDialog(appType))
            {
               return false;
            }
         }

         // Warns when the key expires within 14 days: a key expiring 10 days from now shows the
         // message, one expiring in 20 days does not, and an already expired key also qualifies. A
         // null keyComposite makes the lifted comparison false, so no warning appears.
         if (keyComposite?.LicenseExpirationDate < DateTime.Now.AddDays(14))
         {
            string message = string.Format(Strings.YourLicenseExpires_0, keyComposite.LicenseExpirationDate.ToString(System.Globalization.CultureInfo.CurrentCulture.DateTimeFormat.ShortDatePattern));
            DialogService.Instance.ShowMessageBox(null, message, Strings.YourLicenseExpiresSoon, MessageBoxButton.OK, MessageBoxImage.None);
         }

         // The Exit hook, which returns the license, is added only when the engine reported that
         // license services are used.
         if (useLicenseServices == true)
         {
            app.Exit += OnApplicationExit;
         }

         // A null composite or one without 3D support turns the 3D flag off.
         Map.Utils.Map3DEngine.Have3DSupport = keyComposite?.Have3DSupport == true;

         return true;
      }

      /// <summary>
      /// Unsubscribes itself first so it runs once, then returns the license through a new
      /// LicenseServiceConsumer. Service failures are caught and logged rather than thrown out of
      /// the Exit handler.
      /// </summary>
      private static void OnApplicationExit(object sender, ExitEventArgs exitEventArgs)
      {
         if (sender is not Application app)
         {
            return;
         }
         app.Exit -= OnApplicationExit;
         try
         {
            var service = new LicenseServiceConsumer();
            service.ReturnLicense();
         }
         catch (Exception exc)
         {
            Kernel32.DebugLog("ReturnLicense - failure from service: " + exc.Message, exc);
         }
      }

      /// <summary>
      /// True when the current Windows identity is in the built-in Administrators role.
      /// </summary>
      private static bool IsAdministrator()
      {
         var identity = WindowsIdentity.GetCurrent();
         var principal = new WindowsPrincipal(identity);
         return principal.IsInRole(WindowsBuiltInRole.Administrator);
      }

      /// <summary>
      /// Activation requires both the engine's registry rights and an administrator identity;
      /// without them a message is shown and the current application is asked to shut down. The
      /// dialog's nullable result counts as success only when it is true, so closing with no result
      /// counts as failure.
      /// </summary>
      private static bool OpenLicenseDialog(Type type)
      {
         var application = LicenseApplication.ClientApplication(type);
         if (!application.RegistryServices.HasRights || !IsAdministrator())
         {
            DialogService.Instance.ShowMessageBox(null, Strings.TheCurrentUserDoesNotHaveLicensePrivileges, Strings.ZentafenLicensing, MessageBoxButton.OK, MessageBoxImage.Information);
            Application.Current.Shutdown();
         }
         var vm = new LicenseDialogViewModel(application);
         bool? retVal = DialogService.Instance.ShowDialog<LicenseDialog>(null, vm);
         return retVal != null && (bool)retVal;
      }

      /// <summary>
      /// Returns true only when, after confirmation and the rights check, the stored installation
      /// key reads back empty. Mail and file steps are offers: a mail failure is reported and a
      /// declined or failed save is tolerated, and the stored keys are removed either way once the
      /// rights check has passed.
      /// </summary>
      public static bool DeactivateLicense(BaseDialogViewModel baseVm, Type type)
      {
         var result = DialogService.Instance.ShowMessageBox(baseVm, Strings.DoYouReallyWantToDeactivateYourLicense, Strings.DeactivateLicense, MessageBoxButton.YesNo, MessageBoxImage.Question);
         if (result != MessageBoxResult.Yes)
         {
            return false;
         }
         var application = LicenseApplication.ClientApplication(type);
         if (!application.RegistryServices.HasRights || !IsAdministrator())
         {
            DialogService.Instance.ShowMessageBox(baseVm, Strings.TheCurrentUserDoesNotHaveDeLicensePrivileges, Strings.ZentafenLicensing, MessageBoxButton.OK, MessageBoxImage.Information);
            return false;
         }
         // The uninstall request is computed before the keys are removed below.
         string key = application.ClientServices.CalcUninstallRequest();
         string mailSubject = Strings.ZentafenDeactivationKey;
         string bodyText = Strings.Key + @": " + key;
         MapiMailMessage message = new MapiMailMessage(mailSubject, bodyText);
         message.Recipients.Add(Strings.MailToLicenseRequest);
         MapiMailError errCode = message.ShowSendDialog();
         // Success and UserAbort pass silently; any other code is shown with its MAPI error text.
         if (errCode != MapiMailError.Success && errCode != MapiMailError.UserAbort)
         {
            string errMsg = string.Format(Strings.AnErrorOccuredWhenSendingMail_0, message.GetMapiErrorString(errCode));
            DialogService.Instance.ShowMessageBox(baseVm, errMsg, Strings.ErrorSendingMail, MessageBoxButton.OK, MessageBoxImage.Error);
         }

         // The save dialog opens in the default data folder with a .txt default name; write errors
         // are logged and reported without stopping the deactivation.
         if (DialogService.Instance.ShowMessageBox(baseVm, Strings.ItIsRecommendedTosaveLicenseKeyToFile, Strings.ZentafenLicensing, MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes)
         {
            var saveFileDialog = new SaveFileDialogViewModel()
            {
               AddExtension = true,
               FileName = "Zentafen_uninstall_key",
               DefaultExt = ".txt",
               Filter = Strings.TxtFileFilter,
               InitialDirectory = Common.ZentafenOptions.DefaultDataPath
            };
            if (DialogService.Instance.ShowSaveFileDialog(baseVm, saveFileDialog) == true)
            {
               try
               {
                  using (IO.StreamWriter outputFile = new IO.StreamWriter(saveFileDialog.FileName))
                  {
                     outputFile.Write(key);
                     outputFile.Close();
                  }

               }
               catch (Exception exc)
               {
                  Kernel32.DebugLog(exc.ToString());
                  DialogService.Instance.ShowMessageBox(baseVm, Strings.FileWasnotSavedDueToAnUnknownError, Strings.Zentafen, MessageBoxButton.OK, MessageBoxImage.Information);
               }
            }
         }

         application.ClientServices.RemoveInstallationKey();            // remove the installation key
         application.ClientServices.RemoveLicenseKey();                  // also remove the su key
         application.ClientServices.RemoveUserInfo();

         // Only the installation key is checked for the return value.
         return string.IsNullOrEmpty(application.ClientServices.GetInstallationKey());
      }
      #endregion
   }

   /// <summary>
   /// Calls the license service on behalf of the current Windows user. Each operation opens its own
   /// client and blocks on the async call with GetAwaiter().GetResult(). Exceptions from the client
   /// are not caught here and reach the caller.
   /// </summary>
   public class LicenseServiceConsumer : ILicenseServiceConsumer
   {
      #region Fields

      /// <summary>
      /// Cached user name, filled on first access through User.
      /// </summary>
      private string _user;


      #endregion

      #region Public Methods
      public bool GetLicense()
      {
         bool gotten = false;
         ConsumeService(service =>
         {
            // The captured local carries the result out of the lambda; the usage log afterwards
            // opens a second client connection.
            gotten = service.GetLicenseAsync(this.User).GetAwaiter().GetResult();
         });
         Kernel32.DebugLog("GetLicense({0}) - {1}", this.User, gotten);
         LogUsage();
         return gotten;
      }

      /// <summary>
      /// Tries to renew and, when renewal is refused, asks for a new license on the same client, so
      /// true means the user holds a license either way.
      /// </summary>
      public bool KeepLicenseAlive()
      {
         bool renewed = false;
         ConsumeService(service =>
         {

            renewed = service.KeepLicenseAliveAsync(this.User).GetAwaiter().GetResult();
            Kernel32.DebugLog("KeepLicenseAlive({0}) - Renewed = {1}", this.User, renewed);
            if (!renewed)
            {
               renewed = service.GetLicenseAsync(this.User).GetAwaiter().GetResult();
            }
         });
         Kernel32.DebugLog("KeepLicenseAlive({0}) - Renewed = {1}", this.User, renewed);
         LogUsage();
         return renewed;
      }

      public void ReturnLicense()
      {
         ConsumeService(service =>
         {
            service.ReturnLicenseAsync(this.User).GetAwaiter().GetResult();
            Kernel32.DebugLog("ReturnLicense({0}) - Done", this.User);
         });
         LogUsage();
      }

      /// <summary>
      /// Formats usage as used/total followed by the user list: Used 3, Total 5 and users u1,u2,u3
      /// give "3/5 (u1,u2,u3)". A null reply yields a fixed text. It does not call LogUsage itself,
      /// which keeps LogUsage from recursing.
      /// </summary>
      public string GetUsageInfo()
      {
         string info = null;
         ConsumeService(service =>
         {
            var inf = service.GetUsageInfoAsync().GetAwaiter().GetResult();
            if (inf == null)
            {
               info = "No usage info retrieved.";
            }
            else
            {
               info = inf.Used.ToString() + "/" + inf.Total.ToString() + " (" + string.Join(",", inf.Users) + ")";
            }
         });
         return info;
      }
      #endregion

      #region Private Methods

      /// <summary>
      /// Takes Environment.UserName on first access; ??= keeps later calls on that value.
      /// </summary>
      private string User => _user ??= Environment.UserName;
      /// <summary>
      /// Creates one client per call and disposes it when the consumer returns or throws.
      /// </summary>
      protected void ConsumeService(Action<Zentafen4LicenseServiceClient> consumer)
      {
         using (var service = new Zentafen4LicenseServiceClient())
         {
            consumer(service);
         }
      }

      void LogUsage()
      {
         Kernel32.DebugLog("License usage: " + GetUsageInfo());
      }

      #endregion
   }
}
