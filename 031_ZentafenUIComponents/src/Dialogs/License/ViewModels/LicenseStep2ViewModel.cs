/*
 * Backs the second licence dialog step: it computes the installation request key once from
 * LicenseClientServices and offers a command that opens a MAPI mail dialog addressed to the
 * licence request address, with that key in the body.
 */
using System.Windows;
using System.Windows.Input;
using Zentafen.LicenseEngine;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.Translations;

namespace Zentafen.UIComponents.Dialogs.License.ViewModels
{
    public class LicenseStep2ViewModel : BaseViewModel
    {
        public LicenseStep2ViewModel(LicenseClientServices services)
        {
            this.RequestKey = services.CalcInstallationRequest();
            EmailRequestCommand = new RelayCommand(OnEmailRequest);
        }

        public string RequestEmail => Strings.MailToLicenseRequest;


        public string RequestKey { get; }
        public ICommand EmailRequestCommand { get; }

        private void OnEmailRequest(object p)
        {
            string subject = Strings.ZentafenInstallationKeyRequest;
            string body = Strings.Key + ": " + RequestKey;
            var mail = new MapiMailMessage(subject, body);
            mail.Recipients.Add(RequestEmail);
            var result = mail.ShowSendDialog();
            // A successful send or the user cancelling the dialog ends quietly; any other MAPI
            // result is turned into text and shown in an error message box.
            if (result == MapiMailError.Success || result == MapiMailError.UserAbort) return;
            string message = string.Format(Strings.AnErrorOccuredWhenSendingMail_0, mail.GetMapiErrorString(result));
            DialogService.Instance.ShowMessageBox(this, message, Strings.ErrorSendingMail, MessageBoxButton.OK, MessageBoxImage.Error);
        }
    }
}
