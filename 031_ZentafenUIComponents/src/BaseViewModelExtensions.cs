/*
 * Turns a failed database transaction into an application shutdown. It flags a critical exception
 * on BaseViewModel, logs the exception, and shows an error box on the UI thread, going through the
 * dispatcher when called from another thread. It then releases ids reserved by the current
 * non-guest user and shuts the application down on the dispatcher. The dialog view model overload
 * only casts and forwards, so both entry points run the same sequence.
 */
using System;
using System.Windows;
using Zentafen.Db.Common;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;

namespace Zentafen.UIComponents
{
    public static class BaseViewModelExtensions
    {
        public static void HandleDbTransactionException(this BaseViewModel vm, Exception exception, IDbSession session)
        {
            BaseViewModel.HasCriticalException = true;

            Kernel32.DebugLog(exception.ToString());
            // Dispatcher.Invoke is synchronous, so cleanup and shutdown below wait until the
            // message box call returns.
            if (Application.Current.Dispatcher.CheckAccess())
            {
                DialogService.Instance.ShowMessageBox(vm, String.Format(Strings.ACriticalExceptionShutDown_0, exception), Strings.CriticalException, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else
            {
                Application.Current.Dispatcher.Invoke(new Action(() => DialogService.Instance.ShowMessageBox(vm, String.Format(Strings.ACriticalExceptionShutDown_0, exception), Strings.CriticalException, MessageBoxButton.OK, MessageBoxImage.Error)));
            }
            // With no session or no logged-in user, the cleanup is skipped and shutdown still
            // happens.
            if (session != null && session.DbUser != null && session.DbUser.UserType != ZentafenUserType.Guest) //possible guest accounts can't be seen by others
            {
                session.DbFacade.DataDAO.PublicIdManager.CleanupMyReservedIds(session.DbUser.ObjectId);
            }
            // Shutdown is sent to the dispatcher so it runs on the UI thread whichever thread
            // called this.
            Application.Current.Dispatcher.Invoke(new Action(() => Application.Current.Shutdown()));
        }

        public static void HandleDbTransactionException(this BaseDialogViewModel vm, Exception exception, IDbSession session)
        {
            ((BaseViewModel)vm).HandleDbTransactionException(exception, session);
        }
    }
}
