/*
 * Collects a folder, a name and a geodatabase kind, then creates the geodatabase when OK is
 * pressed. The kind is chosen from two localized display strings and mapped to a GeoDatabaseType
 * value, which goes to MapUtils together with Path and Name both for creation and for FullPath. OK
 * is enabled only while Path and Name are both non-empty, and their setters ask WPF to re-query
 * command state so the button's enabled state follows typing. Browse opens a folder picker seeded
 * from earlier choices and remembers the picked folder for next time.
 */
using Zentafen.Db.Common;
using Zentafen.Translations;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.FolderBrowse;
using System.Collections.Generic;
using System.ComponentModel;
using Zentafen.Map;
using Zentafen.Map.Utils;
using System.IO;
using System.Windows.Input;
using Zentafen.Common;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    public class CreateGeoDatabaseViewModel : BaseDialogViewModel
    {
        private readonly IDbSession _dbSession;
        private string _name;
        private string _path;
        private string _type;

        public CreateGeoDatabaseViewModel(IDbSession dbSession)
        {
            _dbSession = dbSession;
            // The list holds the translated labels, so the selection is compared with the same
            // Strings values rather than with enum names.
            Types = new List<string>();
            Types.Add(Strings.FileGeoDatabase);
            Types.Add(Strings.PersonalGeoDatabase);
            SelectedGeoDatabaseType = Strings.FileGeoDatabase;
            CancelCommand = new RelayCommand(_ =>
            {
                DialogResult = false;
            });
            
            OkCommand = new RelayCommand(OnOk, _ => !string.IsNullOrEmpty(Path) && !string.IsNullOrEmpty(Name));
            BrowseCommand = new RelayCommand(Browse);
        }

        public static string NameProperty { get { return "Name"; } }
        public static string PathProperty { get { return "Path"; } }
        public static string SelectedGeoDatabaseTypeProperty { get { return "SelectedGeoDatabaseType"; } }

        public string Name
        {
            get { return _name; }
            set
            {
                _name = value;
                OnPropertyChanged(NameProperty);
                // Asks WPF to re-query command state so OK's enabled check on Name and Path runs
                // again.
                CommandManager.InvalidateRequerySuggested();
            }
        }
        public string Path
        {
            get { return _path; }
            set
            {
                _path = value;
                OnPropertyChanged(PathProperty);
                CommandManager.InvalidateRequerySuggested();
            }
        }
        public string FullPath
        {
            get { return MapUtils.GetFullGeoDatabasePath(Path, Name, GeoDatabaseType); }
        }
        public List<string> Types { get; } 
        public string SelectedGeoDatabaseType
        {
            get { return _type; } 
            set
            {
                _type = value;
                OnPropertyChanged(SelectedGeoDatabaseTypeProperty);
            }
        }

        public GeoDatabaseType GeoDatabaseType
        {
            get
            {
                if (_type == Strings.FileGeoDatabase)
                { return GeoDatabaseType.FileGeoDatabase; }

                if (_type == Strings.PersonalGeoDatabase)
                { return GeoDatabaseType.PersonalGeoDatabase;}

                // Any other selection, including null, falls back to a file geodatabase.
                return GeoDatabaseType.FileGeoDatabase;
            }
        }

        public ICommand OkCommand { get; set; }
        public ICommand CancelCommand { get; }
        public ICommand BrowseCommand { get; set; }


        private void OnOk(object param)
        {

            // DialogResult is set only after creation returns, so if creation throws, the dialog
            // stays open.
            MapUtils.CreateGeoDatabase(Path, Name, GeoDatabaseType);

            DialogResult = true;
        }

        private void Browse(object obj)
        {
            FolderBrowserDialogViewModel folderBrowserDialogViewModel = new FolderBrowserDialogViewModel();
            folderBrowserDialogViewModel.ShowNewFolderButton = true;
            folderBrowserDialogViewModel.Description = Strings.SelectFolderToCreateNewGeoDatabaseIn;
            // The starting folder is chosen in order: the folder already entered, then the folder
            // last stored for OpenType.ConfigFile, then a Gisdata folder under the current site
            // path, then the default data path.
            if (!string.IsNullOrWhiteSpace(_path))
            {
                folderBrowserDialogViewModel.SelectedPath = _path;
            }
            else
            {
                folderBrowserDialogViewModel.SelectedPath = ZentafenOptions.GetInitialFolder(OpenType.ConfigFile);
            }

            if (string.IsNullOrWhiteSpace(folderBrowserDialogViewModel.SelectedPath))
            {
                folderBrowserDialogViewModel.SelectedPath = System.IO.Path.Combine(_dbSession.IdfFile.SitePath, "Gisdata");
            }
            if (string.IsNullOrWhiteSpace(folderBrowserDialogViewModel.SelectedPath))
            {
                folderBrowserDialogViewModel.SelectedPath = ZentafenOptions.DefaultDataPath;
            }

            var result = DialogService.Instance.ShowFolderBrowserDialog(this, folderBrowserDialogViewModel);
            if (result.HasValue && result.Value)
            {
                Path = folderBrowserDialogViewModel.SelectedPath;
                // Only an accepted selection updates Path and the remembered folder; cancelling
                // the picker leaves both unchanged.
                ZentafenOptions.SetInitialFolder(OpenType.ConfigFile, Path);
            }
        }
    }
}
