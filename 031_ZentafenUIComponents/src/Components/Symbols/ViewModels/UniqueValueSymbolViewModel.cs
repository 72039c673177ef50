/*
 * Edits a unique-value symbol: the user picks a layer field, its distinct values are read from the
 * layer, and one row with a random symbol and a label is built per value. SetLayerSource fills
 * Fields from the layer, and selecting a field runs UpdateValueInfo, which fills at most one
 * cached value list plus the ValueInfo text that enables CreateSymbolsCommand. SetSymbol loads the
 * rows of an existing symbol, and GetSymbol turns the current rows back into a UniqueValueSymbol.
 * Regenerating, editing and removing rows go through four relay commands bound to the view.
 */
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.LibSymbol.Data;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIComponents.Dialogs.Symbols.ViewModels;
using MapWinGIS;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows.Input;

namespace Zentafen.UIComponents.Components.Symbols.ViewModels;

public class UniqueValueSymbolViewModel : SymbolBaseViewModel
{
    private readonly IDbFacade _dbFacade;
    private ILayerDataSource _layerSource;

    public UniqueValueSymbolViewModel(IDbFacade dbFacade, ILayerDataSource layerDataSource, IUniqueValueSymbol uvSymbol)
        : base()
    {
        _dbFacade = dbFacade;
        // Must run before SetSymbol, because SetSymbol looks the symbol's field up in Fields,
        // which SetLayerSource builds; with _uvSymbol still null here, SelectedField becomes null
        // and ValueInfo empty.
        SetLayerSource(layerDataSource);

        if (uvSymbol != null)
        {
            SetSymbol(uvSymbol);
        }

        ValueSymbolItemDoubleClickCommand = new RelayCommand(ValueSymbolItemDoubleClickAction);

        // Enabled only once a field with readable values has been selected, since ValueInfo is
        // blank when no field is selected.
        CreateSymbolsCommand = new RelayCommand(
            CreateSymbolsAction,
            _ => { return !string.IsNullOrWhiteSpace(ValueInfo); });

        RemoveCommand = new RelayCommand(
            RemoveAction,
            _ => { return SelectedValueSymbol != null; });

        RemoveAllCommand = new RelayCommand(
            RemoveAllAction,
            _ => { return ValueSymbols?.Any() == true; });
    }

    /// <summary>
    /// This overload starts with no symbol.
    /// </summary>
    public UniqueValueSymbolViewModel(IDbFacade dbFacade, ILayerDataSource layerDataSource)
        : base()
    {
        _dbFacade = dbFacade;
        // With no symbol, SetLayerSource leaves SelectedField null, so ValueInfo is empty and
        // CreateSymbolsCommand starts disabled.
        SetLayerSource(layerDataSource);

        ValueSymbolItemDoubleClickCommand = new RelayCommand(ValueSymbolItemDoubleClickAction);

        CreateSymbolsCommand = new RelayCommand(
            CreateSymbolsAction,
            _ => { return !string.IsNullOrWhiteSpace(ValueInfo); });

        RemoveCommand = new RelayCommand(
            RemoveAction,
            _ => { return SelectedValueSymbol != null; });

        RemoveAllCommand = new RelayCommand(
            RemoveAllAction,
            _ => { return ValueSymbols?.Any() == true; });
    }

    #region Data Properties...

    /// <summary>
    /// Property names passed to OnPropertyChanged by the matching setters.
    /// </summary>
    public static string FieldsProperty { get => "Fields"; }
    public static string SelectedFieldProperty { get => "SelectedField"; }
    public static string ValueInfoProperty { get => "ValueInfo"; }
    public static string ValueSymbolsProperty { get => "ValueSymbols"; }
    public static string SelectedValueSymbolProperty { get => "SelectedValueSymbol"; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private List<FieldValueModel> _fields;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private FieldValueModel _selectedField;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private string _valueInfo;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ObservableCollection<ValueSymbolViewModel> _valueSymbols;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private ValueSymbolViewModel _selectedValueSymbol;

    /// <summary>
    /// Symbol loaded by SetSymbol, kept so the next SetLayerSource call can re-select its field and
    /// reload its rows for the new layer; that call then clears it.
    /// </summary>
    private IUniqueValueSymbol _uvSymbol;
    /// <summary>
    /// Unique values of the selected field, read by UpdateValueInfo and consumed by
    /// CreateSymbolsAction; at most one of the three lists is non-null after a field change.
    /// </summary>
    private List<int> _integers;
    private List<double> _doubles;
    private List<string> _strings;

    public List<FieldValueModel> Fields
    { 
        get => _fields;
        set
        {
            _fields = value;
            OnPropertyChanged(FieldsProperty);
        }
    }
    public FieldValueModel SelectedField
    {
        get => _selectedField;
        set
        {
            _selectedField = value;
            OnPropertyChanged(SelectedFieldProperty);
            // Each selection change reads the field's unique values from the layer again.
            UpdateValueInfo();
        }
    }
    public string ValueInfo
    { 
        get => _valueInfo;
        set
        {
            _valueInfo = value;
            OnPropertyChanged(ValueInfoProperty);
        }
    }
    public ObservableCollection<ValueSymbolViewModel> ValueSymbols
    { 
        get => _valueSymbols;
        set
        {
            _valueSymbols = value;
            OnPropertyChanged(ValueSymbolsProperty);
        }
    }
    public ValueSymbolViewModel SelectedValueSymbol
    { 
        get => _selectedValueSymbol;
        set
        {
            _selectedValueSymbol = value;
            OnPropertyChanged(SelectedValueSymbolProperty);
        }
    }

    #endregion Data Properties...

    #region Commands...

    public ICommand ValueSymbolItemDoubleClickCommand { get; }
    public ICommand CreateSymbolsCommand { get; }
    public ICommand RemoveCommand { get; }
    public ICommand RemoveAllCommand { get; }

    private void CreateSymbolsAction(object param)
    {
        // Labels of the current rows keyed by their value text, so regenerating keeps labels the
        // user already edited. Rows whose value or value text is null are skipped; SortedList.Add
        // throws ArgumentException if two rows share the same value text.
        var dictLabels = new SortedList<string, string>();

        if(ValueSymbols?.Any() is true)
        {
            foreach (var item in ValueSymbols.Where(vs => vs?.Value?.ToString() != null))
            {
                dictLabels.Add(item.Value.ToString(), item.Label);
            }
        }

        // Builds a new collection rather than editing the old one: only labels carry over, and
        // every value, old or new, gets a fresh random symbol for the layer's geometry type.
        // Example: a row for 3 labelled "Roads" and integer values 3 and 7 give rows "Roads" and
        // "7".
        var ci = new ObservableCollection<ValueSymbolViewModel>();

        if(_integers != null)
        {
            foreach(var intVal in _integers)
            {
                var symbol = SymbolsUtils.CreateRandomSymbol(_layerSource.GeometryType.ToGeoObjectType());
                string label = dictLabels.ContainsKey(intVal.ToString()) ? dictLabels[intVal.ToString()] : intVal.ToString();
                ci.Add(new ValueSymbolViewModel(symbol, label, intVal));
            }
        }
        else if(_doubles != null)
        {
            foreach(var dblVal in _doubles)
            {
                var symbol = SymbolsUtils.CreateRandomSymbol(_layerSource.GeometryType.ToGeoObjectType());
                // Current-culture text, as the keys above and the values GetSymbol stores.
                string key = dblVal.ToString();
                string label = dictLabels.ContainsKey(key) ? dictLabels[key] : key;
                ci.Add(new ValueSymbolViewModel(symbol, label, dblVal));
            }
        }
        else if(_strings != null)
        {
            foreach (var strVal in _strings)
            {
                var symbol = SymbolsUtils.CreateRandomSymbol(_layerSource.GeometryType.ToGeoObjectType());
                string label = dictLabels.ContainsKey(strVal) ? dictLabels[strVal] : strVal;
                ci.Add(new ValueSymbolViewModel(symbol, label, strVal));
            }
        }

        ValueSymbols = ci;
    }
    private void ValueSymbolItemDoubleClickAction(object param)
    {
        // Opens the symbol editor on the selected row's symbol; a null result leaves the row
        // unchanged.
        var symbol = SymbolDialogUtils.SymbolDialogEdit(this, _dbFacade, _layerSource, 
            SelectedValueSymbol.Symbol, _layerSource.GeometryType, true);

        if (symbol != null)
        {
            SelectedValueSymbol.Symbol = symbol; 
            // The preview is re-rendered at the same 22 by 22 size the row constructor uses.
            SelectedValueSymbol.SymbolPreview = SymbolsUtils.RenderSymbolPreview(symbol, SymbolContext.ItemList, 22, 22);
        }
    }
    private void RemoveAction(object param)
    {
        ValueSymbols.Remove(SelectedValueSymbol);
        // Clearing the selection disables RemoveCommand until another row is picked.
        SelectedValueSymbol = null;
    }
    private void RemoveAllAction(object param)
    {
        ValueSymbols.Clear();
    }

    #endregion Commands...

    #region Utility...

    private void UpdateValueInfo()
    {
        // No field: ValueInfo becomes empty, which disables CreateSymbolsCommand, and the cached
        // lists are left as they are.
        if(SelectedField == null)
        {
            ValueInfo = "";
            return;
        }

        // All three lists are reset first so CreateSymbolsAction's if/else chain sees only the
        // current field's type; for any other field type all stay null.
        _integers = null;
        _doubles = null;
        _strings = null;

        switch (SelectedField.FieldType)
        {
            case FieldType.INTEGER_FIELD:
                _integers = _layerSource.ReadUniqueIntValues(SelectedField.Index);
                ValueInfo = $"{_integers.Count} unique integer values found";
                break;
            case FieldType.DOUBLE_FIELD:
                _doubles = _layerSource.ReadUniqueDoubleValues(SelectedField.Index);
                ValueInfo = $"{_doubles.Count} unique double values found";
                break;
            case FieldType.STRING_FIELD:
                // The out value returned by the string reader is discarded.
                _strings = _layerSource.ReadUniqueStringValues(SelectedField.Index, out _);
                ValueInfo = $"{_strings.Count} unique string values found";
                break;
        }
    }

    public override void ReadSymbolValues(ISymbolDef symbolDef)
    {
    }

    /// <summary>
    /// Field names are compared with TableFieldKeys.FieldNamesMatch here. With no matching field it
    /// returns before touching the rows or storing the symbol.
    /// </summary>
    public void SetSymbol(IUniqueValueSymbol uvSymbol)
    {
        // Select matching Field...
        this.SelectedField = Fields.FirstOrDefault(fld => TableFieldKeys.FieldNamesMatch(fld.Name, uvSymbol.Field));
        if (SelectedField == null)
            return;

        // Create ValeSymbols collection...
        if (ValueSymbols != null)
            ValueSymbols.Clear();
        else
            ValueSymbols = new ObservableCollection<ValueSymbolViewModel>();

        // Each stored value style becomes a row, with its value kept as the style supplies it.
        foreach (var item in uvSymbol.ValueStyles)
        {
            ValueSymbols.Add(new ValueSymbolViewModel(item.Symbol, item.Label, item.Value));
        }

        _uvSymbol = uvSymbol;
    }

    /// <summary>
    /// Expects a selected field and a non-null ValueSymbols, which both dereference. The field name
    /// is passed for both constructor arguments.
    /// </summary>
    public ISymbol GetSymbol()
    {
        var symbol = new UniqueValueSymbol(SelectedField.Name, SelectedField.Name);

        foreach (var vs in ValueSymbols)
        {
            // Values are stored as text from ToString, so doubles use current-culture formatting,
            // matching the keys built in CreateSymbolsAction.
            symbol.AddValueStyle(vs.Value.ToString(), vs.Label, vs.Symbol);
        }
        return symbol;
    }

    public void SetLayerSource(ILayerDataSource layerSource)
    {
        _layerSource = layerSource;

        // One entry per layer field, carrying its ordinal index for the ReadUnique*Values calls; a
        // null source yields an empty list rather than null.
        var flds = new List<FieldValueModel>();
        if (layerSource != null)
        {
            for (int i = 0; i < layerSource.FieldCount; i++)
            {
                var fld = layerSource.GetField(i);
                flds.Add(new FieldValueModel(fld, i));
            }
        }
        Fields = flds;

        // Select matching Field...
        if(Fields.Any() && _uvSymbol != null)
        {
            // This pre-selection compares names with ==; SetSymbol below re-selects using
            // FieldNamesMatch.
            SelectedField = Fields.FirstOrDefault(fld => fld.Name == _uvSymbol.Field);
        }
        else
        {
            SelectedField = null;
        }

        if (_uvSymbol == null)
            return;

        SetSymbol(_uvSymbol);

        // Cleared so the symbol is applied only to the first layer source set after SetSymbol.
        _uvSymbol = null;
    }

    #endregion Utility...
}
