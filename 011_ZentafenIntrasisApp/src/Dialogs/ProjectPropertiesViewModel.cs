/*
 * Shows a project's properties for editing in a dialog. The constructor copies the name, path,
 * formatted creation date and data folder from the project into bindable properties. Only
 * DataFolder is ever written back, through Save, and only when OK passes its folder check.
 * Browsing opens a folder picker that starts at the current DataFolder and replaces it only when
 * the picker returns true. Each successful OK path calls Save before setting DialogResult to true.
 */
using System.IO;
using System.Windows;
using System.Windows.Input;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.FolderBrowse;

namespace Zentafen.IntrasisApp.Dialogs
{
    public class ProjectPropertiesViewModel : BaseDialogViewModel
    {
        #region Private fields

        /// <summary>
        /// The project being edited; Name, Path and CreationDate are copied from it but never
        /// written back.
        /// </summary>
        private readonly Zentafen.Project.ZentafenProject _project;

        #endregion

        public ProjectPropertiesViewModel(Zentafen.Project.ZentafenProject project)
        {
            _project = project;

            Name = _project.Name;
            Path = _project.IpfFilePath;
            // CreationDate is kept as a formatted string, so it is for display only.
            CreationDate = Zentafen.Db.Common.UtilFunctions.GetShortDateTimeString(_project.CreationDate);
            DataFolder = _project.DataFolder;

            CancelCommand = new RelayCommand(_ => DialogResult = false);

            OkCommand = new RelayCommand(OkAction);
            BrowseDataFolderCommand = new RelayCommand(BrowseDataFolder);
        }

        private void OkAction(object param)
        {
            // A missing folder is created only after the user confirms; on Cancel the dialog stays
            // open with nothing saved. An empty field leaves the project without a data folder.
            if (string.IsNullOrWhiteSpace(DataFolder))
            {
                Save();
                DialogResult = true;
                return;
            }
            DirectoryInfo dirInf = new DirectoryInfo(DataFolder);
            if (!dirInf.Exists)
            {
                if (DialogService.Instance.ShowMessageBox(this, Zentafen.Translations.Strings.FolderDoesNotExist, Zentafen.Translations.Strings.Intrasis, MessageBoxButton.OKCancel, MessageBoxImage.Question) ==
                        MessageBoxResult.OK)
                {
                    // The folder is created before Save, so the path that gets stored already
                    // exists on disk.
                    dirInf.Create();
                    Save();
                    DialogResult = true;
                }
            }
            else
            {
                Save();
                DialogResult = true;
            }
        }

        private void BrowseDataFolder(object obj)
        {
            FolderBrowserDialogViewModel vm = new FolderBrowserDialogViewModel();
            vm.Description = Zentafen.Translations.Strings.SelectDataFolder;
            vm.SelectedPath = DataFolder;
            var result = DialogService.Instance.ShowFolderBrowserDialog(this, vm);
            if (result == true)
            {
                this.DataFolder = vm.SelectedPath;
                // DataFolder is a plain auto-property that raises no change event, so it is raised
                // here by hand so the bound field shows the chosen path.
                OnPropertyChanged(DataFolderProperty);
            }
        }

        #region Public Properties
        /// <summary>
        /// Name passed to OnPropertyChanged; it must stay equal to the DataFolder property's name
        /// or the notification misses its binding.
        /// </summary>
        public static string DataFolderProperty => "DataFolder";
        public string Name { get; set; }

        public string Path { get; set; }

        public string CreationDate { get; set; }

        public string DataFolder { get; set; }
        #endregion

        #region Public Commands

        public ICommand CancelCommand { get; }

        public ICommand OkCommand { get; }

        public ICommand BrowseDataFolderCommand { get; }

        #endregion

        #region Public Methods

        /// <summary>
        /// Copies only DataFolder into the project and does no disk check, so calling it directly
        /// skips the existence test that OkAction makes.
        /// </summary>
        public void Save()
        {
            _project.DataFolder = DataFolder;
        }
        #endregion
    }
}
