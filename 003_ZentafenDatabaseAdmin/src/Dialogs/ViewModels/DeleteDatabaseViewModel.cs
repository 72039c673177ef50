/*
 * Lets the user pick a remembered Zentafen database and delete it, together with its files, from
 * its PostgreSQL server. OnOkCommand loads the selected entry's IdfFile, asks for confirmation and
 * then asks for server credentials through PgLoginDialog. Delete closes the current session if it
 * points at the same file, then calls DbSession.DeleteDatabaseAndFiles and maps each failure to a
 * message. The remembered list, the selection and SiteDatabasesProperty come from the
 * ConnectToDbViewModel base.
 */
using System;
using System.Windows;
using Zentafen.Db.Common;
using Zentafen.Common;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents.Dialogs;
using Npgsql;

namespace Zentafen.DatabaseAdmin.Dialogs.ViewModels;

public class DeleteDatabaseViewModel : ConnectToDbViewModel
{
    /// <summary>
    /// May be null. It is closed before deletion when its IdfFile has the same full path as the
    /// database being deleted.
    /// </summary>
    private readonly DbSession _currentDbSession;

    #region Construction

    public DeleteDatabaseViewModel(DbSession currentSession) : base(true)
    {
        _currentDbSession = currentSession;
        OkCommand = new RelayCommand(OnOkCommand);
    }

    #endregion // Construction

    #region Private Methods

    /// <summary>
    /// Deletes the database and reloads the site list.
    /// </summary>
    private void Delete(IdfFile idfFile, string pgUser, string pgPwd)
    {
        try
        {
            // Close session for deleted database
            if (_currentDbSession != null)
            {
                // This is an ordinal comparison of full paths. PostgreSQL refuses to drop a
                // database that still has connections and reports SqlState 55006, which is handled
                // below.
                if (string.CompareOrdinal(_currentDbSession.IdfFile.FullName, idfFile.FullName) == 0)
                {
                    _currentDbSession.Close(true);
                }
            }

            // The three out flags are checked in order, and the first false one picks the message:
            // the database first, then the tablespace (only when user tablespaces are used),
            // otherwise the folder's files. The entry is removed from the remembered list and
            // saved only when the call succeeds.
            if (!Zentafen.Common.DbSession.DeleteDatabaseAndFiles(idfFile, pgUser, pgPwd, true, out var deleteDbError,
                    out var deleteTableSpaceError, out var deleteError))
            {
                if (!deleteDbError)
                {
                    DialogService.Instance.ShowMessageBox(this,
                        string.Format(Strings.ErrorDeletingTheDababase_Message1, idfFile.SitePath, deleteError),
                        Strings.ErrorDeletingTheDatabase, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                else if (!deleteTableSpaceError && Functions.UseUserTablespaces())
                {
                    DialogService.Instance.ShowMessageBox(this,
                        string.Format(Strings.ErrorDeletingTheTablespace_Message1, idfFile.SitePath, deleteError),
                        Strings.ErrorDeletingTheDatabase, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
                else
                {
                    DialogService.Instance.ShowMessageBox(this,
                        string.Format(Strings.ErrorDeletingDbFilesAtFolder_0, idfFile.SitePath),
                        Strings.ErrorDeletingTheDatabase, MessageBoxButton.OK, MessageBoxImage.Warning);
                }
            }
            else
            {
                // Remove from list
                _rememberedDbs.Remove(idfFile);
                _rememberedDbs.Save();
            }

            // This is raised after both success and a reported failure so the bound list
            // refreshes. The catch paths skip it.
            OnPropertyChanged(SiteDatabasesProperty);
        }
        catch (PostgresException e)
        {
            // 55006 is PostgreSQL's "object in use" code, 28000 and 28P01 mean bad credentials,
            // and 3D000 means the database does not exist. In the 3D000 case the stale entry is
            // removed from the remembered list.
            if (e.SqlState == "55006")
            {
                DialogService.Instance.ShowMessageBox(
                    this,
                    Strings.TheZentafenDatabaseOraFileIsInUse_TheDatabaseCanNotBeDeleted,
                    Strings.ErrorDeletingTheDatabase, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else if (e.SqlState is "28000" or "28P01")
            {
                DialogService.Instance.ShowMessageBox(this, string.Format(Strings.InvalidUsernameOrPassword),
                    Strings.ErrorDeletingTheDatabase, MessageBoxButton.OK, MessageBoxImage.Error);
            }
            else if (e.SqlState == "3D000")
            {
                DialogService.Instance.ShowMessageBox(this, Strings.DatabaseNotFound,
                    Strings.Zentafen, MessageBoxButton.OK, MessageBoxImage.Information);
                _rememberedDbs.RemoveById(SelectedDatabase.Id);
            }
            else
            {
                DialogService.Instance.ShowMessageBox(this,
                    string.Format(Strings.ErrorDeletingTheDababase_Message1, idfFile.Database,
                        e.Message + " " + e.Detail), Strings.ErrorDeletingTheDatabase, MessageBoxButton.OK,
                    MessageBoxImage.Error);
            }
        }
        catch (Exception e)
        {
            DialogService.Instance.ShowMessageBox(this,
                string.Format(Strings.ErrorDeletingTheDababase_Message1, idfFile.Database, e),
                Strings.ErrorDeletingTheDatabase, MessageBoxButton.OK, MessageBoxImage.Error);
            Kernel32.DebugLog("Exception in DeleteAction() : {0}", e.ToString());
        }
    }

    #endregion // Private Methods

    #region Events

    private void OnOkCommand(object obj)
    {
        if (SelectedDatabase == null)
        {
            return;
        }

        IdfFile dbDelete = IdfFile.Load(SelectedDatabase.IdfFilePath);
        // A null result from Load means the site file could not be loaded, so the entry is removed
        // instead of deleted.
        if (dbDelete == null)
        {
            DialogService.Instance.ShowMessageBox(this, Strings.DatabaseNotFound,
                Strings.Zentafen, MessageBoxButton.OK, MessageBoxImage.Information);
            _rememberedDbs.RemoveById(SelectedDatabase.Id);
            return;
        }

        string strMsg = string.Format(Strings.DoYouReallyWantToDelete_0_On_1, dbDelete.Database, dbDelete.Server);
        MessageBoxResult result =
            DialogService.Instance.ShowMessageBox(this, strMsg, Strings.Zentafen, MessageBoxButton.YesNo,
                MessageBoxImage.Question);

        if (result == MessageBoxResult.Yes)
        {
            bool deleted = false;
            // Delete runs only when the login dialog returns true. Cancelling the login sets
            // deleted, which ends the loop without deleting anything.
            do
            {
                PgLoginViewModel loginViewModel = new PgLoginViewModel(dbDelete);
                DialogService.Instance.ShowDialog<PgLoginDialog>(this, loginViewModel);
                if (loginViewModel.DialogResult == true)
                {
                    Delete(dbDelete, loginViewModel.UserDBMS, loginViewModel.PwdDBMS);
                    return;
                }

                deleted = true;
            } while (!deleted);
        }
    }

    #endregion // Events
}
