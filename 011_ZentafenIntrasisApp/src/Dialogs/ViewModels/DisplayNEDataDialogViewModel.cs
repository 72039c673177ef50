/*
 * Lets the user choose two numeric fields of the table shown in a table window, one as north and
 * one as east coordinates, and builds a NorthEastLayerTable from them. The constructor loads both
 * lists once. Each list holds its own wrapper objects for the same FieldInfo instances. Picking a
 * field in one list greys the same field in the other list. OK is enabled only when two different
 * fields are chosen; it then builds a point GisSource and the named table, which the caller reads
 * from Table.
 */
using System.Linq;
using System.Windows.Input;
using Zentafen.Common.Utils;
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.TableWindow.ViewModels;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIComponents.Components.DynamicDataGrid;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels;

public class DisplayNEDataDialogViewModel : BaseDialogViewModel
{
    private readonly IDbSession _dbSession;
    private readonly TableWindowViewModel _tableWindowViewModel;
    private NumericFieldViewModel _selectedNorthField;
    private NumericFieldViewModel _selectedEastField;

    public DisplayNEDataDialogViewModel(IDbSession dbSession, TableWindowViewModel tableWindowViewModel)
    {
        _dbSession = dbSession;
        _tableWindowViewModel = tableWindowViewModel;
        NorthFields = new TrulyObservableCollection<NumericFieldViewModel>();
        EastFields = new TrulyObservableCollection<NumericFieldViewModel>();
        // Rows whose coordinates are zero are skipped by default; the flag is passed to the table
        // on OK.
        SkipZeroRows = true;
        LoadFields();

        // The check compares FieldInfo references rather than the wrappers, because the two lists
        // hold separate wrapper objects for the same field.
        OkCommand = new RelayCommand(OkAction,
            _ => SelectedNorthField?.FieldInfo != null && SelectedEastField?.FieldInfo != null &&
                 SelectedEastField.FieldInfo != SelectedNorthField.FieldInfo);
        CancelCommand = new RelayCommand(CancelAction);
    }

    public static string SelectedNorthFieldProperty => "SelectedNorthField";
    public static string SelectedEastFieldProperty => "SelectedEastField";

    public TrulyObservableCollection<NumericFieldViewModel> NorthFields { get; }
    public TrulyObservableCollection<NumericFieldViewModel> EastFields { get; }

    public NumericFieldViewModel SelectedNorthField
    {
        get => _selectedNorthField;
        set
        {
            // Re-selecting the same wrapper returns early, so no greying pass and no notification
            // happen.
            if (_selectedNorthField == value) return;
            _selectedNorthField = value;
            // Greys the east entry that wraps the newly chosen north field and clears the grey on
            // all others. Setting the selection to null clears every grey; entries without a
            // FieldInfo are left alone.
            foreach (var fld in EastFields.Where(fld => fld.FieldInfo != null))
                fld.Greyed = _selectedNorthField != null && fld.FieldInfo == _selectedNorthField.FieldInfo;
            OnPropertyChanged(SelectedNorthFieldProperty);
        }
    }

    public NumericFieldViewModel SelectedEastField
    {
        get => _selectedEastField;
        set
        {
            if (_selectedEastField == value) return;
            _selectedEastField = value;
            // Mirror of the north setter: greys the north entry matching the chosen east field.
            foreach (var fld in NorthFields.Where(fld => fld.FieldInfo != null))
                fld.Greyed = _selectedEastField != null && fld.FieldInfo == _selectedEastField.FieldInfo;
            OnPropertyChanged(SelectedEastFieldProperty);
        }
    }

    public bool SkipZeroRows { get; set; }

    /// <summary>
    /// Stays null until OK runs.
    /// </summary>
    public NorthEastLayerTable Table { get; private set; }

    public ICommand OkCommand { get; }
    public ICommand CancelCommand { get; }

    private void OkAction(object param)
    {
        // The layer source is always of point type; ClassId and SubClassId stay null when the
        // source table has no class or subclass definition.
        var gisSource = new GisSource(_dbSession, GeoObjectType.Point);
        gisSource.ClassId = _tableWindowViewModel.Table.ClassDef?.MetaId;
        gisSource.SubClassId = _tableWindowViewModel.Table.SubClassDef?.MetaId;

        Table = new NorthEastLayerTable(
            DynamicFactory.Instance, // filterFactory
            _dbSession,
            gisSource,
            _tableWindowViewModel.Table as GISTable,
            SelectedNorthField.FieldInfo.InternalName,
            SelectedEastField.FieldInfo.InternalName,
            SkipZeroRows);
        // The name is the translated "north/east data from" format with the source table's name
        // inserted at {0}.
        Table.TableName = MakeBaseName();

        DialogResult = true;
    }

    private void CancelAction(object param)
    {
        DialogResult = false;
    }

    private void LoadFields()
    {
        try
        {
            // Only numerical fields are listed, sorted by name. Each field gets two separate
            // wrappers so that greying in one list never affects the other. If reading the fields
            // throws, the error is logged and the lists may be only partly filled.
            foreach (var fi in _tableWindowViewModel.Table.GetTableFieldInfos().Where(fi => fi.Numerical)
                         .OrderBy(fi => fi.Name))
            {
                NorthFields.Add(new NumericFieldViewModel(fi));
                EastFields.Add(new NumericFieldViewModel(fi));
            }
        }
        catch (System.Exception ex)
        {
            Kernel32.DebugLog(ex.ToString());
        }
    }

    private string MakeBaseName()
    {
        return string.Format(Strings.NorthEastDataFrom_0, _tableWindowViewModel.Table.TableName);
    }
}

/// <summary>
/// Display wrapper for one field. Its text falls back to the translated "not set" string when no
/// FieldInfo is given, and Greyed raises a change only when its value actually changes.
/// </summary>
public class NumericFieldViewModel : BaseViewModel
{
    private bool _greyed;

    public NumericFieldViewModel(FieldInfo fieldInfo)
    {
        Text = fieldInfo?.Name ?? Strings.NotSet;
        FieldInfo = fieldInfo;
    }

    public static string GreyedProperty => "Greyed";

    public string Text { get; }
    public FieldInfo FieldInfo { get; }

    public bool Greyed
    {
        get => _greyed;
        set
        {
            if (_greyed == value) return;
            _greyed = value;
            OnPropertyChanged(GreyedProperty);
        }
    }
}
