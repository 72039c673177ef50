/*
 * Collects a target .db3 path and DBMS credentials, then exports the session's metadata through
 * DbSession.ExportMetadata. The constructor fills in a default path and user name. Each property
 * setter re-runs ValidateOkButton, which caches whether OK may run and prompts WPF to re-query the
 * command. BrowseDest lets the user pick the path in a save dialog. OkAction asks before
 * overwriting a default or typed path, runs the export behind a progress dialog, and treats a
 * non-null return as an error message.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Input;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.SaveFile;
using Zentafen.UIComponents.Dialogs;

namespace Zentafen.DatabaseAdmin.Dialogs.ViewModels
{
  /// <summary>
  /// This class encapsulates the logic behind the Export dialog, encapsulated in the <see cref="ExportMetadataDialog"/> UI widget.
  /// This class derives from <see cref="BaseDialogViewModel"/>, a custom base class used to present a dialog.
  /// </summary>
  public class ExportMetadataDialogViewModel : BaseDialogViewModel
  {
    private readonly DbSession _dbSession;
    string _fullFileName;
    string _userDBMS;
    string _pwdDBMS;
    /// <summary>
    /// Cached result of ValidateOkButton, read by OkCommand's CanExecute.
    /// </summary>
    bool _isOkEnabled = false;
    /// <summary>
    /// Set only after a confirmed save dialog; while true, OkAction skips its own overwrite prompt.
    /// </summary>
    bool _userSelectedFile = false;

    /// <summary>
    /// Property-name strings passed to OnPropertyChanged by the setters below.
    /// </summary>
    public static string FullFileNameProperty
    {
      get { return "FullFileName"; }
    }

    public static string UserDBMSProperty
    {
      get { return "UserDBMS"; }
    }

    public static string PwdDBMSProperty
    {
      get { return "PwdDBMS"; }
    }

    /// <summary>
    /// Constructor, ViewModel.
    /// </summary>
    /// <param name="dbSession"></param>
    public ExportMetadataDialogViewModel(DbSession dbSession)
    {
      _dbSession = dbSession;

      // The default name is the session's IdfFile id plus ".db3", passed through MakeValidPath
      // with '_' and placed under the templates path.
      string file = UtilFunctions.MakeValidPath(_dbSession.IdfFile.Id + ".db3", '_');
      FullFileName = Path.Combine(ZentafenOptions.DatabaseTemplatesPath, file);
      // Assigning through the setters runs validation, but PwdDBMS is still null, so OK starts
      // disabled.
      UserDBMS = "postgres";

      //Configure commands
      BrowseFileCommand = new RelayCommand(BrowseDest);
      // CanExecute reads the cached flag, which is refreshed via
      // CommandManager.InvalidateRequerySuggested.
      OkCommand = new RelayCommand(OkAction, p => _isOkEnabled);
      CancelCommand = new RelayCommand(p => { DialogResult = false; });
    }

    public string FullFileName
    {
      get { return _fullFileName; }
      set
      {
        // Unlike the other setters there is no equality check, so every assignment raises the
        // change and revalidates.
        _fullFileName = value;

        OnPropertyChanged(FullFileNameProperty);
        ValidateOkButton();
      }
    }

    public string UserDBMS
    {
      get { return _userDBMS; }
      set
      {
        if (_userDBMS == value) { return; }
        _userDBMS = value;

        OnPropertyChanged(UserDBMSProperty);
        ValidateOkButton();
      }
    }

    public string PwdDBMS
    {
      get { return _pwdDBMS; }
      set
      {
        if (_pwdDBMS == value) { return; }
        _pwdDBMS = value;

        OnPropertyChanged(PwdDBMSProperty);
        ValidateOkButton();
      }
    }

    /// <summary>
    /// Cancel command from view.
    /// </summary>
    public ICommand CancelCommand { get; }

    /// <summary>
    /// Browse folder command.
    /// </summary>
    public ICommand BrowseFileCommand { get; }

    /// <summary>
    /// OK Commando to handle OK button.
    /// </summary>
    public ICommand OkCommand { get; }

    #region Browse folder command

    /// <summary>
    /// Browse folder.
    /// </summary>
    /// <param name="obj"></param>
    void BrowseDest(object obj)
    {
      SaveFileDialogViewModel dlg = new SaveFileDialogViewModel();
      dlg.Filter = Strings.Db3FileFilter;
      dlg.FileName = Path.GetFileName(FullFileName);

      if (!String.IsNullOrWhiteSpace(FullFileName))
      {
        // GetDirectoryName can throw on a malformed path; the exception is swallowed and the
        // fallback below applies.
        try { dlg.InitialDirectory = Path.GetDirectoryName(FullFileName); }
        catch (Exception) { }
      }

      if (String.IsNullOrWhiteSpace(dlg.InitialDirectory))
      {
        // Fallback uses the parent of the templates path, e.g. "C:\T\Templates" gives "C:\T".
        dlg.InitialDirectory = Path.GetDirectoryName(ZentafenOptions.DatabaseTemplatesPath);
      }

      dlg.DefaultExt = Path.GetExtension(FullFileName);
      dlg.Title = Strings.SelectTemplateFile;
      dlg.CheckPathExists = true;

      bool? showSD = DialogService.Instance.ShowSaveFileDialog(this, dlg);

      // Cancel (false) or null leaves the current path unchanged.
      if (showSD != true) { return; }

      FullFileName = dlg.FileName;
      _userSelectedFile = true;
    }
    #endregion Browse folder command

    #region OK command

    private void OkAction(object obj)
    {
      // The prompt appears only for the default or a typed path; answering No aborts without
      // exporting.
      if (!_userSelectedFile && File.Exists(FullFileName))
      {
        MessageBoxResult result = DialogService.Instance.ShowMessageBox(
          this,
          Strings.FileAlreadyExistOverwriteExistingFile,
          Strings.Save,
          MessageBoxButton.YesNo,
          MessageBoxImage.Warning);

        if (result != MessageBoxResult.Yes) { return; }
      }

      string file = Path.GetFileName(FullFileName);
      string dir = Path.GetDirectoryName(FullFileName);

      ProgressDialogManager.ShowProgress(this, Strings.ExportMetadata, Strings.ExportingDots, ProgressType.Simple);
      // A null result means success; any other value is shown as the error text.
      string msgRes = _dbSession.ExportMetadata(dir, file, UserDBMS, PwdDBMS);
      ProgressDialogManager.CloseProgress();

      if (msgRes != null)
      {
        DialogService.Instance.ShowMessageBox(this, msgRes, Strings.Zentafen, MessageBoxButton.OK, MessageBoxImage.Error);
        // Returns without setting DialogResult, so the user can adjust the inputs and try again.
        return;
      }

      DialogService.Instance.ShowMessageBox(this, Strings.MetadataTemplateExported, Strings.Zentafen, MessageBoxButton.OK, MessageBoxImage.Information);
      DialogResult = true;
    }

    private void ValidateOkButton()
    {
      // All three fields must be non-blank; e.g. a password of only spaces keeps OK disabled.
      bool newOk = !String.IsNullOrWhiteSpace(FullFileName) && !String.IsNullOrWhiteSpace(UserDBMS) && !String.IsNullOrWhiteSpace(PwdDBMS);
      // Skips the re-query when the state has not changed.
      if (_isOkEnabled == newOk) { return; }
      _isOkEnabled = newOk;
      CommandManager.InvalidateRequerySuggested();
    }
    #endregion OK command
  }
}
