/*
 * Holds the input of a database login dialog. The server comes read-only from the given IdfFile,
 * and the user name starts as "postgres". The OK and Cancel commands only set DialogResult to true
 * or false.
 */
using System.Windows.Input;
using Zentafen.Db.Common;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;

namespace Zentafen.DatabaseAdmin.Dialogs.ViewModels;

public class PgLoginViewModel : BaseDialogViewModel
{
    public PgLoginViewModel(IdfFile idfFile)
    {
        UserDBMS = "postgres";
        Server = idfFile.Server;
        OkCommand = new RelayCommand(OnOkCommand);
        CancelCommand = new RelayCommand(OnCancelCommand);
    }

    private string _server;

    public static string ServerProperty => nameof(Server);

    public string Server
    {
        get => _server;
        // Unlike the tree node setters, this raises PropertyChanged on every assignment, even when
        // the value is unchanged.
        private set
        {
            _server = value;
            OnPropertyChanged(nameof(Server));
        }
    }

    /// <summary>
    /// These auto-properties raise no change notification, so later code changes to them are not
    /// pushed back to the view.
    /// </summary>
    public string UserDBMS { get; set; }
    public string PwdDBMS { get; set; }
    public ICommand OkCommand { get; }
    public ICommand CancelCommand { get; }


    private void OnOkCommand(object? obj)
    {
        DialogResult = true;
    }

    private void OnCancelCommand(object? obj)
    {
        DialogResult = false;
    }
}
