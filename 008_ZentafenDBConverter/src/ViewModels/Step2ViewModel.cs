/*
 * Second wizard page: the user chooses the folder in which the converted site will be created.
 * Whenever the folder or the source file changes, or the page is refreshed, the page checks that
 * no directory named after the source database already exists in that folder. It then sets
 * IsComplete and ErrorMessage to match.
 */
namespace Zentafen.DBConverter.ViewModels
{
    using System;
    using System.IO;
    using System.Windows.Input;
    using Zentafen.Common;
    using Zentafen.Converter.Lib;
    using Zentafen.SystemUtils;
    using Zentafen.Translations;
    using Zentafen.UIBase.Commands;
    using Zentafen.UIBase.Components;
    using Zentafen.UIBase.Dialogs.Service;
    using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.FolderBrowse;

    /// <summary>
    /// The viewmodel for the second wizard step.
    /// </summary>
    public class Step2ViewModel : WizardStepBaseViewModel
    {
        #region Constructor

        public Step2ViewModel(Zentafen.Converter.Lib.IsfFile isfFile)
            : base(Strings.SelectTheTargetLocationForTheSite, Strings.TheDefaultLocationIsAlreadFilledIn)
        {
            // The file is stored before Folder is set, because the Folder setter validates and
            // throws when no file is present.
            _isfFile = isfFile;
            BrowseCommand = new RelayCommand(BrowseAction);
            Folder = ZentafenOptions.DefaultDatabasePath;
        }

        #endregion Constructor

        #region Public properties

        public static string FolderProperty => "Folder";
        public static string ErrorMessageProperty => "ErrorMessage";
        public static string IsfFileProperty => "IsfFile";

        public IsfFile IsfFile
        {
            get
            {
                return _isfFile;
            }

            set
            {
                if (_isfFile == value)
                {
                    return;
                }

                _isfFile = value;
                OnPropertyChanged(IsfFileProperty);
                // A different file can carry a different database name, so the current folder is
                // checked again.
                ValidateFolder(Folder);
            }
        }

        public string Folder
        {
            get
            {
                return _folder;
            }

            set
            {
                if (_folder == value)
                {
                    return;
                }

                _folder = value;
                OnPropertyChanged(FolderProperty);
                ValidateFolder(_folder);
            }
        }

        public string ErrorMessage
        {
            get
            {
                return _errorMsg;
            }

            private set
            {
                if (_errorMsg == value)
                {
                    return;
                }

                _errorMsg = value;
                OnPropertyChanged(ErrorMessageProperty);
            }
        }

        public ICommand BrowseCommand { get; }

        #endregion Public properties

        #region Methods

        /// <summary>
        /// Revalidates on request, so a site directory created or removed since the last check is
        /// picked up.
        /// </summary>
        public override void Refresh()
        {
            ValidateFolder(Folder);
        }

        #endregion Methods

        #region Helper methods

        private void BrowseAction(object param)
        {
            FolderBrowserDialogViewModel folderDialog = new FolderBrowserDialogViewModel
            {
                Description = Strings.SelectFolderToCreateTheSiteIn,
            };

            // The current folder, if any, opens the dialog there. Cancelling leaves Folder
            // unchanged.
            if (!string.IsNullOrWhiteSpace(Folder))
            {
                folderDialog.SelectedPath = Folder;
            }

            if (DialogService.Instance.ShowFolderBrowserDialog(this, folderDialog) == true)
            {
                Folder = folderDialog.SelectedPath;
            }
        }

        /// <summary>
        /// For example, folder C:\Sites and database Plant check C:\Sites\Plant. If it exists, the
        /// page shows the error and stays incomplete; otherwise the error is cleared and the page
        /// is complete. Only the combined path is tested, so whether the chosen folder itself
        /// exists does not change the result.
        /// </summary>
        private void ValidateFolder(string newFolder)
        {
            bool dirExist = Directory.Exists(newFolder);

            // The check needs a source file; a null file throws.
            if (IsfFile == null)
            {
                throw new ArgumentNullException();
            }

            DirectoryInfo dirInfo = new DirectoryInfo(Path.Combine(newFolder, IsfFile.Database));
            if (dirInfo.Exists)
            {
                ErrorMessage = 
                    string.Format(Strings.ThisDirectoryAlreadyHasASiteCalled_0, IsfFile.Database);
            }
            else
            {
                ErrorMessage = string.Empty;
            }

            IsComplete = !dirInfo.Exists;
        }

        #endregion Helper methods

        #region Private members

        private IsfFile _isfFile;
        private string _errorMsg;
        private string _folder;

        #endregion Private members
    }
}
