/*
 * Lets the user choose where the data comes from. Only a Database source needs a path before the
 * step counts as complete; every other source type is complete whatever the path holds. The Browse
 * command opens a file dialog and, on acceptance, stores the chosen file as the path and switches
 * the source type to Database. The constructor also records whether the WMS and 3D sources are
 * offered and sets the initial 3D choice.
 */
using System.Diagnostics;
using System.Windows.Input;
using Zentafen.Common;
using Zentafen.Map.Utils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Components;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.OpenFile;

namespace Zentafen.IntrasisApp.Wizards.AddData.ViewModels;

public class Step2ViewModel : WizardStepBaseViewModel
{
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _showZentafenDb;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private AddDataSourceDataType _sourceDataType;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private string _idfPath;

    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _use3D;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool _showAccess;

    public Step2ViewModel(string path, string description, AddDataSourceDataType sourceDataType, bool enableWmsDataSource, bool enable3D) :
        base(Strings.DataSource, description)
    {
        // Setting the type first means the IdfPath setter, when it runs, checks completeness
        // against the type already stored.
        SourceDataType = sourceDataType;
        IdfPath = path;
        BrowseCommand = new RelayCommand(BrowseAction);
        ShowZentafenDb = true;
        WmsDataSourceIsEnabled = enableWmsDataSource;
        _3DDataSourceIsEnabled = enable3D;
        ShowAccess = false;

        // 3D starts on only when the 3D engine reports support and the user option is also on.
        Use3D = Map3DEngine.Have3DSupport && ZentafenOptions.Instance.Use3D;
    }
    
    /// <summary>
    /// These strings are the names passed to OnPropertyChanged, so each must match its property's
    /// name for bound views to refresh.
    /// </summary>
    public static string Use3DProperty => "Use3D";
    public static string ShowZentafenDbProperty => "ShowZentafenDb";
    public static string ShowAccessProperty => "ShowAccess";
    public static string SourceDataTypeProperty => "SourceDataType";
    public static string IdfPathProperty => "IdfPath";

    /// <summary>
    /// Unlike SourceDataType, this setter and the two below raise a notification on every
    /// assignment, even when the value does not change.
    /// </summary>
    public bool Use3D
    {
        get => _use3D;
        set
        {
            _use3D = value;
            OnPropertyChanged(Use3DProperty);
        }
    }

    public bool ShowZentafenDb
    {
        get => _showZentafenDb;
        set
        {
            _showZentafenDb = value;
            OnPropertyChanged(ShowZentafenDbProperty);
        }
    }

    /// <summary>
    /// False when the wizard starts at this step, so there is no step to go back to.
    /// </summary>
    public bool AllowPreviousStep { get; set; } = true;

    public bool WmsDataSourceIsEnabled { get; internal set; }
    
    /// <summary>
    /// Holds the constructor's enable3D argument.
    /// </summary>
    public bool _3DDataSourceIsEnabled { get; internal set; }
    public bool ShowAccess
    {
        get => _showAccess;
        set
        {
            _showAccess = value;
            OnPropertyChanged(ShowAccessProperty);
        }
    }

    public AddDataSourceDataType SourceDataType
    {
        get => _sourceDataType;
        set
        {
            if (_sourceDataType == value)
            {
                return;
            }

            _sourceDataType = value;
            OnPropertyChanged(SourceDataTypeProperty);

            // Any non-Database source is complete whatever the path holds. For example, File with
            // an empty path is complete.
            if (_sourceDataType != AddDataSourceDataType.Database)
            {
                IsComplete = true;
                return;
            }

            // A Database source needs a path. For example, Database with "" is incomplete, and
            // Database with a chosen .idf path is complete.
            IsComplete = !string.IsNullOrEmpty(_idfPath);
        }
    }

    public ICommand BrowseCommand { get; private set; }

    public string IdfPath
    {
        get => _idfPath;
        set
        {
            if (value == _idfPath)
            {
                return;
            }

            _idfPath = value;
            OnPropertyChanged(IdfPathProperty);
            // An empty path makes a Database step incomplete; other source types stay complete.
            IsComplete = _sourceDataType != AddDataSourceDataType.Database || !string.IsNullOrEmpty(_idfPath);
        }
    }

    /// <summary>
    /// Opens a file dialog limited to existing files, defaulting to the .idf extension and the
    /// default database folder.
    /// </summary>
    private void BrowseAction(object param)
    {
        var vm = new OpenFileDialogViewModel
        {
            CheckFileExists = true,
            DefaultExt = ".idf",
            Filter = Strings.IdfFileFilter,
            Title = Strings.SelectZentafenSiteDatabaseFile,
            InitialDirectory = ZentafenOptions.DefaultDatabasePath,
        };

        // A null dialog result counts as a cancel, and nothing changes.
        if (!DialogService.Instance.ShowOpenFileDialog(this, vm).GetValueOrDefault())
        {
            return;
        }

        // The path is stored before the type, so IsComplete is already correct even when the type
        // is already Database and its setter returns early.
        IdfPath = vm.FileName;
        SourceDataType = AddDataSourceDataType.Database;
    }
}
