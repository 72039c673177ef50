using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Imaging;
using Zentafen.IntrasisApp.Docking;
using Zentafen.Project.Tables;
using Zentafen.Translations;

namespace Zentafen.IntrasisApp.EditView.ViewModels
{
    /// <summary>
    /// The edit view document of the main window. It docks its own documents (the map, with the 3D
    /// scene when 3D is on, and the tables opened in it) beside its table of contents, and tells
    /// which of them is active.
    /// </summary>
    public class EditViewViewModel : DocumentViewModel
    {
        private readonly SessionBase _dbSession;
        private readonly ICommand _browseObjectCommand;
        private readonly ICommand _printPreviewCommand;
        private readonly ICommand _addToSelectionCommand;
        private object _activeContentViewModel;

        public EditViewViewModel(SessionBase dbSession, ICommand closeCommand, ICommand browseObjectCommand, ICommand printPreviewCommand, ICommand addToSelectionCommand)
            : base(Strings.EditView, closeCommand, ImageCacheMgr.GetImage("map"))
        {
            _dbSession = dbSession;
            _browseObjectCommand = browseObjectCommand;
            _printPreviewCommand = printPreviewCommand;
            _addToSelectionCommand = addToSelectionCommand;
            EditViewMapDocumentViewModel = new EditViewMapDocumentViewModel(dbSession, closeCommand, browseObjectCommand, addToSelectionCommand);
            Anchorables = new ObservableCollection<object> { EditViewMapDocumentViewModel.EditViewTocViewModel };
            if (ZentafenOptions.Instance.Use3D)
            {
                // The scene registers itself with the map document.
                var scene = new EditViewSceneViewModel(dbSession, EditViewMapDocumentViewModel, closeCommand, browseObjectCommand, addToSelectionCommand);
                scene.PropertyChanged += (s, e) =>
                {
                    if (e.PropertyName == Engine3D.SceneViewModelBase.ActiveSceneToolProperty)
                        OnPropertyChanged(ActiveSceneToolProperty);
                };
                Documents.Add(scene);
            }
        }

        public static string ActiveContentViewModelProperty => "ActiveContentViewModel";

        public static string ActiveSceneToolProperty => "ActiveSceneTool";

        public ObservableCollection<DocumentViewModel> Documents { get; } = new ObservableCollection<DocumentViewModel>();

        public ObservableCollection<object> Anchorables { get; }

        public EditViewMapDocumentViewModel EditViewMapDocumentViewModel { get; }

        /// <summary>The docked document (or the table of contents) that has the focus.</summary>
        public object ActiveContentViewModel
        {
            get => _activeContentViewModel;
            set
            {
                if (ReferenceEquals(_activeContentViewModel, value))
                    return;
                _activeContentViewModel = value;
                OnPropertyChanged(ActiveContentViewModelProperty);
            }
        }

        public void OpenMap()
        {
            if (!Documents.Contains(EditViewMapDocumentViewModel))
                Documents.Insert(0, EditViewMapDocumentViewModel);
            ActiveContentViewModel = EditViewMapDocumentViewModel;
        }

        /// <summary>Opens a table in the edit view, or shows it again when it is open.</summary>
        public void OpenTable(object param)
        {
            var table = (Table)param;
            var tableViewModel = Documents.OfType<EditViewTableViewModel>().FirstOrDefault(t => t.Table == table);
            if (tableViewModel == null)
            {
                EditViewTableViewModel opened = null;
                opened = new EditViewTableViewModel(_dbSession, table, new UIBase.Commands.RelayCommand(_ => Documents.Remove(opened)), _addToSelectionCommand, _browseObjectCommand, _printPreviewCommand);
                tableViewModel = opened;
                Documents.Add(tableViewModel);
            }
            ActiveContentViewModel = tableViewModel;
        }

        public void AddData(object param) => EditViewMapDocumentViewModel.AddData(param);

        public void ShowSceneDevTools() => (ActiveContentViewModel as EditViewSceneViewModel)?.BoundApp?.Browser?.ShowDevTools();

        /// <summary>Asks the active 3D scene to show its GPU information, as the GIS view's scene does.</summary>
        public void Show3DGpuInfoAction() => (ActiveContentViewModel as EditViewSceneViewModel)?.BoundApp?.Send(new { eventType = "showGpuInfo", data = (object)null });
    }
}
