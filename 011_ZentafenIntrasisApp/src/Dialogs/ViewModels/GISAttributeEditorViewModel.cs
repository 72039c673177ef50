/*
 * Backs a dialog that rewrites one attribute field over the rows of an external GIS table: the
 * selected rows, or all rows when none are selected. Picking a target field rebuilds the
 * operations offered for its type and resets the inputs. Picking an operation switches which input
 * groups the view shows through the Has…Input flags and re-evaluates OK. On OK the chosen Do…
 * method opens table editing, writes each row's source value and its grid cell view model, copies
 * the attribute file back to the original when the layer is reprojected, and closes editing.
 * Numeric results pass through GetConvertedResult, which records conversion failures in shared
 * state so the OK handler can report them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Zentafen.DataAccess;
using Zentafen.Geometry;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Map;
using Zentafen.Map.Entities;
using Zentafen.Map.Utils;
using Zentafen.Project;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents.Components.DynamicDataGrid;
using MapWinGIS;

// ReSharper disable InconsistentNaming
namespace Zentafen.IntrasisApp.Dialogs.ViewModels;

public class GISAttributeEditorViewModel : BaseDialogViewModel
{
    /// <summary>
    /// Starts at Replace, the enum's zero value, until the SelectedField setter picks the first
    /// offered operation.
    /// </summary>
    private AttributeEditOperation _attributeEditOperation;
    /// <summary>
    /// Row count above which per-row Store calls are skipped in favour of one Store after the loop.
    /// With 2 rows each row is stored at once; with 3 rows (3 &gt; 2) storing is deferred.
    /// </summary>
    private static int DelayStoreLimit = 2;
    private EditorField _selectedField;

    /// <summary>
    /// These static names are passed to OnPropertyChanged and must match the public property names
    /// exactly, or bound controls will not refresh.
    /// </summary>
    public static string HasNoInputProperty
    {
        get
        {
            return "HasNoInput";
        }
    }

    public static string HasValueInputProperty
    {
        get
        {
            return "HasValueInput";
        }
    }

    public static string HasDateValueInputProperty
    {
        get
        {
            return "HasDateValueInput";
        }
    }

    public static string HasFieldInputProperty
    {
        get
        {
            return "HasFieldInput";
        }
    }

    public static string HasOperatorInputProperty
    {
        get
        {
            return "HasOperatorInput";
        }
    }

    public static string SelectedFieldProperty
    {
        get
        {
            return "SelectedField";
        }
    }

    public static string SelectedField1Property
    {
        get
        {
            return "SelectedField1";
        }
    }

    public static string SelectedField2Property
    {
        get
        {
            return "SelectedField2";
        }
    }

    public static string OperationsProperty
    {
        get
        {
            return "Operations";
        }
    }

    public static string SelectedOperationProperty
    {
        get
        {
            return "SelectedOperation";
        }
    }

    public static string SelectedArithmeticOperatorProperty
    {
        get
        {
            return "SelectedArithmeticOperator";
        }
    }

    public static string NewValueProperty
    {
        get
        {
            return "NewValue";
        }
    }

    public static string DateValueProperty
    {
        get
        {
            return "DateValue";
        }
    }

    public static string ValueTextBoxMaskTypeProperty
    {
        get
        {
            return "ValueTextBoxMaskType";
        }
    }

    public static string InputFieldsProperty
    {
        get
        {
            return "InputFields";
        }
    }

    public GISAttributeEditorViewModel(ExternalTable externalTable)
    {
        // OK is enabled by HasValidSelection. Every setter that feeds that check calls
        // CommandManager.InvalidateRequerySuggested so WPF asks again.
        OkCommand = new RelayCommand(OnOk, _ => HasValidSelection);
        CancelCommand = new RelayCommand(_ => DialogResult = false);
        // Must be assigned before SelectedField below, because the SelectedField setter queries
        // this table for the field's nullability.
        _externalTable = externalTable;
        // One EditorField is wrapped per external field, in table order. Fields.First() on the
        // next line needs at least one field, or it throws.
        Fields = externalTable.TableFieldProperties.ExternalFields.Select(tableField => new EditorField(tableField)).ToList();
        EditorField editorField;
        // Setting SelectedField runs its setter, which builds Operations, resets NewValue and
        // DateValue, and selects Replace. Both join and arithmetic inputs start on the same field.
        SelectedField1 = editorField = SelectedField = Fields.First();
        SelectedField2 = editorField;
        SelectedArithmeticOperator = ArithmeticOperator.Add;
    }

    public ICommand OkCommand { get; }

    public ICommand CancelCommand { get; }

    /// <summary>
    /// Enables OK. Replace allows an empty value only when the field is nullable. A NewValue that
    /// is not a number leaves OK disabled for arithmetic with a value.
    /// </summary>
    public bool HasValidSelection
    {
        get
        {
            if (SelectedField == null)
            {
                return false;
            }

            // Only the operations listed here are accepted; any other value throws, as OnOk does.
            switch (SelectedOperation)
            {
                case AttributeEditOperation.Replace:
                    // A Date field under Replace always passes, because the date picker always
                    // holds a value.
                    return _isNullable || HasDateValueInput || !string.IsNullOrEmpty(_newValue);
                case AttributeEditOperation.CalcArea:
                case AttributeEditOperation.CalcLength:
                case AttributeEditOperation.CalcMaxHeight:
                case AttributeEditOperation.CalcMinHeight:
                    return true;
                case AttributeEditOperation.Join:
                case AttributeEditOperation.ArithmeticWithFields:
                    // Both source fields may be the same field. Only their presence is checked.
                    return SelectedField1 != null && SelectedField2 != null;
                case AttributeEditOperation.ArithmeticWithValue:
                    if (string.IsNullOrEmpty(NewValue))
                    {
                        return false;
                    }

                    // Division by a zero operand also disables OK. For example, "0" or "0.00" with
                    // Divide returns false, while "0" with Add returns true. This guard is why
                    // DoArithmeticWithValue can divide without checking.
                    return decimal.TryParse(NewValue, out var operand) && (SelectedArithmeticOperator != ArithmeticOperator.Divide || operand != decimal.Zero);
                default:
                    throw new ArgumentOutOfRangeException();
            }
        }
    }

    public List<EditorField> Fields { get; }

    /// <summary>
    /// Join concatenates text, so it may draw from any field. Arithmetic only lists Double, Integer
    /// and Short fields, because their values must convert to decimal. The list is renotified
    /// whenever SelectedOperation changes.
    /// </summary>
    public List<EditorField> InputFields
    {
        get
        {
            if (SelectedOperation == AttributeEditOperation.Join)
            {
                return Fields;
            }

            return Fields.Where(f => f.FieldType is AttributeEditFieldType.Double or AttributeEditFieldType.Integer or AttributeEditFieldType.Short).ToList();
        }
    }

    public EditorField SelectedField
    {
        get => _selectedField;
        set
        {
            // The setter runs only for a different instance, so reselecting the same field keeps
            // the user's operation and inputs.
            if (ReferenceEquals(_selectedField, value))
            {
                return;
            }

            _selectedField = value;
            int fieldId = _externalTable.GisTableData.Table.FindField(_selectedField.Name);
            // Nullability decides whether Replace may write an empty value, whether Join may
            // produce an empty string, and whether failed or missing numeric results become DBNull
            // or 0.
            _isNullable = _externalTable.GisTableData.Table.IsFieldNullable(fieldId);
            OnPropertyChanged(SelectedFieldProperty);
            // These flags are raised here as well as in SelectedOperation, because the operation
            // often stays Replace when the field changes. Without this the view would not swap
            // between the text box and the date picker, for example when moving from a String
            // field to a Date field.
            OnPropertyChanged(HasValueInputProperty);
            OnPropertyChanged(HasDateValueInputProperty);
            // Replace is always added first, so it becomes the selected operation below. String
            // fields also get Join. Double, Short and Integer fields also get both arithmetic
            // operations. Date and Geometry fields get Replace only.
            Operations = new Dictionary<string, AttributeEditOperation>();
            Operations.Add(Strings.ReplaceWithValue, AttributeEditOperation.Replace);
            if (_selectedField.FieldType == AttributeEditFieldType.String)
            {
                Operations.Add(Strings.JoinTwoFields, AttributeEditOperation.Join);
            }
            else if (_selectedField.FieldType == AttributeEditFieldType.Double || _selectedField.FieldType == AttributeEditFieldType.Short || _selectedField.FieldType == AttributeEditFieldType.Integer)
            {
                Operations.Add(Strings.UseArithmeticWithValue, AttributeEditOperation.ArithmeticWithValue);
                Operations.Add(Strings.UseArithmeticOnFields, AttributeEditOperation.ArithmeticWithFields);
            }

            OnPropertyChanged(OperationsProperty);
            // Clearing the inputs stops a value typed for the previous field's type from carrying
            // over to the new one.
            NewValue = string.Empty;
            DateValue = DateTime.Now;
            var firstOperation = Operations.First();
            SelectedOperation = firstOperation.Value;
            // The value text box mask follows the numeric field type. Every other type, Date
            // included, gets a plain string mask.
            ValueTextBoxMaskType = _selectedField.FieldType switch
            {
                AttributeEditFieldType.Double => TextBoxMaskType.Double,
                AttributeEditFieldType.Short => TextBoxMaskType.Short,
                AttributeEditFieldType.Integer => TextBoxMaskType.Integer,
                _ => TextBoxMaskType.String
            };
            CommandManager.InvalidateRequerySuggested();
        }
    }

    public EditorField SelectedField1
    {
        get
        {
            return _selectedField1;
        }
        set
        {
            if (ReferenceEquals(_selectedField1, value))
            {
                return;
            }

            _selectedField1 = value;
            OnPropertyChanged(SelectedField1Property);
            CommandManager.InvalidateRequerySuggested();
        }
    }

    public EditorField SelectedField2
    {
        get
        {
            return _selectedField2;
        }
        set
        {
            if (ReferenceEquals(_selectedField2, value))
            {
                return;
            }

            _selectedField2 = value;
            OnPropertyChanged(SelectedField2Property);
            CommandManager.InvalidateRequerySuggested();
        }
    }

    public Dictionary<string, AttributeEditOperation> Operations { get; private set; }

    public AttributeEditOperation SelectedOperation
    {
        get
        {
            return _attributeEditOperation;
        }
        set
        {
            // Equal values return early, and nothing is notified. Callers that need the input
            // flags refreshed for an unchanged operation must raise them themselves, as the
            // SelectedField setter does.
            if (_attributeEditOperation == value)
            {
                return;
            }

            _attributeEditOperation = value;
            // Every flag derived from the operation is renotified together so the view shows
            // exactly one input group, plus the operator picker for arithmetic.
            OnPropertyChanged(HasFieldInputProperty);
            OnPropertyChanged(HasNoInputProperty);
            OnPropertyChanged(HasValueInputProperty);
            OnPropertyChanged(HasDateValueInputProperty);
            OnPropertyChanged(HasOperatorInputProperty);
            OnPropertyChanged(SelectedOperationProperty);
            OnPropertyChanged(InputFieldsProperty);
            CommandManager.InvalidateRequerySuggested();
        }
    }

    public bool HasNoInput
    {
        get
        {
            // Calc operations read their result from each feature's geometry, so the view shows no
            // inputs for them.
            switch (_attributeEditOperation)
            {
                case AttributeEditOperation.CalcArea:
                case AttributeEditOperation.CalcLength:
                case AttributeEditOperation.CalcMaxHeight:
                case AttributeEditOperation.CalcMinHeight:
                    return true;
                default:
                    return false;
            }
        }
    }

    public bool HasValueInput
    {
        get
        {
            // Covers the text box for Replace on non-date fields and for ArithmeticWithValue. It
            // is false whenever the date picker is shown.
            return !HasDateValueInput && (_attributeEditOperation == AttributeEditOperation.Replace || _attributeEditOperation == AttributeEditOperation.ArithmeticWithValue);
        }
    }

    public bool HasDateValueInput
    {
        get
        {
            // Reads _selectedField without a null check, so it relies on the constructor having
            // selected a field.
            return _attributeEditOperation == AttributeEditOperation.Replace && _selectedField.FieldType == AttributeEditFieldType.Date;
        }
    }

    public bool HasFieldInput
    {
        get
        {
            return _attributeEditOperation == AttributeEditOperation.Join || _attributeEditOperation == AttributeEditOperation.ArithmeticWithFields;
        }
    }

    public bool HasOperatorInput
    {
        get
        {
            return _attributeEditOperation is AttributeEditOperation.ArithmeticWithValue or AttributeEditOperation.ArithmeticWithFields;
        }
    }

    private ArithmeticOperator _arithmeticOperator;
    private string _newValue;
    private TextBoxMaskType _valueTextBoxMaskType;
    private readonly ExternalTable _externalTable;
    private DateTime _dateValue;
    private EditorField _selectedField1;
    private EditorField _selectedField2;
    /// <summary>
    /// Set by GetConvertedResult or by a failing DoReplace. OnOk reads it after the operation to
    /// decide whether to warn the user.
    /// </summary>
    private bool _conversionError;
    private bool _isNullable;

    /// <summary>
    /// Values the dialog can apply. The SelectedField setter decides which of them are offered for
    /// the current field.
    /// </summary>
    public enum AttributeEditOperation
    {
        Replace,

        Join,

        ArithmeticWithValue,

        ArithmeticWithFields,

        CalcArea,

        CalcLength,

        CalcMaxHeight,

        CalcMinHeight
    }

    /// <summary>
    /// Type categories of an EditorField. They drive the offered operations, the input mask and the
    /// numeric conversion in GetConvertedResult.
    /// </summary>
    public enum AttributeEditFieldType
    {
        String,

        Double,

        Short,

        Integer,

        Geometry,

        Date
    }

    public ArithmeticOperator SelectedArithmeticOperator
    {
        get => _arithmeticOperator;
        set
        {
            if (_arithmeticOperator == value)
            {
                return;
            }

            _arithmeticOperator = value;
            OnPropertyChanged(SelectedArithmeticOperatorProperty);
            CommandManager.InvalidateRequerySuggested();
        }
    }

    /// <summary>
    /// Holds the raw typed text. Replace writes it as is. ArithmeticWithValue parses it as a
    /// decimal with the current culture, the same parse HasValidSelection tried.
    /// </summary>
    public string NewValue
    {
        get
        {
            return _newValue;
        }
        set
        {
            if (_newValue == value)
            {
                return;
            }

            _newValue = value;
            OnPropertyChanged(NewValueProperty);
            CommandManager.InvalidateRequerySuggested();
        }
    }

    public DateTime DateValue
    {
        get
        {
            return _dateValue;
        }
        set
        {
            // Only the calendar date is compared, so a new time on the same day is ignored and the
            // earlier time is kept. For example, changing 10:00 to 15:00 on the same day leaves
            // the stored value and raises no notification.
            if (_dateValue.Year == value.Year && _dateValue.Month == value.Month && _dateValue.Day == value.Day)
            {
                return;
            }

            _dateValue = value;
            OnPropertyChanged(DateValueProperty);
            CommandManager.InvalidateRequerySuggested();
        }
    }

    public TextBoxMaskType ValueTextBoxMaskType
    {
        get
        {
            return _valueTextBoxMaskType;
        }
        // The mask does not affect HasValidSelection, so no requery is raised here.
        set
        {
            if (_valueTextBoxMaskType == value)
            {
                return;
            }

            _valueTextBoxMaskType = value;
            OnPropertyChanged(ValueTextBoxMaskTypeProperty);
        }
    }

    private void OnOk(object p)
    {
        // Each branch runs one pass over the rows, then falls through to the shared error report
        // and closing of the dialog.
        switch (SelectedOperation)
        {
            case AttributeEditOperation.Replace:
                DoReplace();
                break;
            case AttributeEditOperation.Join:
                DoJoin();
                break;
            case AttributeEditOperation.ArithmeticWithValue:
            {
                // Every numeric field type runs the same method here. The type-specific cast
                // happens per row inside GetConvertedResult.
                if (_selectedField.FieldType == AttributeEditFieldType.Integer)
                {
                    DoArithmeticWithValue();
                }
                else if (_selectedField.FieldType == AttributeEditFieldType.Short)
                {
                    DoArithmeticWithValue();
                }
                else
                {
                    DoArithmeticWithValue();
                }

                break;
            }
            case AttributeEditOperation.ArithmeticWithFields:
                DoArithmeticWithFields();
                break;
            case AttributeEditOperation.CalcArea:
                DoCalcArea();
                break;
            case AttributeEditOperation.CalcLength:
                DoCalcLength();
                break;
            case AttributeEditOperation.CalcMaxHeight:
                DoCalcMaxHeight();
                break;
            case AttributeEditOperation.CalcMinHeight:
                DoCalcMinHeight();
                break;
            default:
                throw new ArgumentOutOfRangeException();
        }

        // The dialog still closes with a true result after a conversion error. The message only
        // tells the user that some rows were not set as typed.
        if (_conversionError)
        {
            DialogService.Instance.ShowMessageBox(this, Strings.OneOrMoreValuesCouldNotBeSetDueToDatatypeErrors, Strings.GISAttributeEditor, MessageBoxButton.OK, MessageBoxImage.Information);
        }

        DialogResult = true;
    }

    private IList<TableRow> GetRows()
    {
        // For example, if 3 of 10 rows are selected, only those 3 are edited. If none are
        // selected, all 10 are.
        var selectedRows = _externalTable.Rows.UnwrappedItems.Where(r => r.IsSelected).ToList();
        if (selectedRows.Count == 0)
        {
            return _externalTable.Rows.UnwrappedItems;
        }

        return selectedRows;
    }

    private void DoReplace()
    {
        try
        {
            // The field's index in the GIS table is used for both the source row and the row's
            // DynamicAttributeViewModels lookup.
            int fieldId = _externalTable.GisTableData.Table.FindField(SelectedField.Name);
            _externalTable.GisTableData.Shapefile?.StartEditingTable();
            var rows = GetRows();
            IFeatureRow lastFeatureRow = null;
            bool useDelayStoreOptimization = rows.Count > DelayStoreLimit;
            foreach (var editRow in rows)
            {
                // Rows with no source row are skipped; the rest are bound to row.
                if (editRow.SourceRow is not { } row)
                {
                    continue;
                }

                // Date fields get the DateTime from the picker. Every other type gets the NewValue
                // text, which may be empty when the field is nullable.
                row.SetValue(fieldId, _selectedField.FieldType == AttributeEditFieldType.Date ? _dateValue : _newValue);
                if (useDelayStoreOptimization)
                {
                    // With deferred storing, only the first edited row is kept, and Store is
                    // called once on it after the loop.
                    lastFeatureRow ??= row;
                }
                else
                {
                    row.Store();
                }

                // A grid cell exists only for fields the row displays. When one exists, its
                // editing value is set and StaticValue is renotified so the grid shows the new
                // value without reloading.
                if (editRow.DynamicAttributeViewModels.TryGetValue(fieldId, out var dynamicAttributeViewModel))
                {
                    (dynamicAttributeViewModel as DynamicAttributeViewModel)?.EditingViewModel.SetSingleValue(_selectedField.FieldType == AttributeEditFieldType.Date ? _dateValue : _newValue);
                    dynamicAttributeViewModel?.OnPropertyChanged(DynamicAttributeViewModel.StaticValueProperty);
                }
            }

            if (useDelayStoreOptimization && lastFeatureRow != null)
            {
                lastFeatureRow.Store();
            }

            // Runs while table editing is still open, so the rewritten attribute file includes
            // this pass's changes.
            UpdateOriginalFromReprojected();
            _externalTable.GisTableData.Shapefile?.StopEditingTable();
        }
        catch (Exception e)
        {
            // A failing value is logged and stops the whole pass; rows already written keep their
            // new values. Editing is still closed, and _conversionError makes OnOk report the
            // failure.
            Kernel32.DebugLog(e.ToString());
            _conversionError = true;
            _externalTable.GisTableData.Shapefile?.StopEditingTable();
        }
    }

    private void DoJoin()
    {
        int fieldId = _externalTable.GisTableData.Table.FindField(SelectedField.Name);
        int field1Id = _externalTable.GisTableData.Table.FindField(SelectedField1.Name);
        int field2Id = _externalTable.GisTableData.Table.FindField(SelectedField2.Name);
        _externalTable.GisTableData.Shapefile?.StartEditingTable();
        var rows = GetRows();
        IFeatureRow lastFeatureRow = null;
        bool useDelayStoreOptimization = rows.Count > DelayStoreLimit;
        foreach (var editRow in rows)
        {
            if (editRow.SourceRow is not { } row)
            {
                continue;
            }

            // Dates are formatted as yyyy-MM-dd. Null becomes an empty string, and other values
            // use their own ToString.
            var value = row.GetValue(field1Id);
            string value1;
            if (value is DateTime dateTimeValue1)
            {
                value1 = dateTimeValue1.ToString("yyyy-MM-dd");
            }
            else
            {
                value1 = value?.ToString() ?? string.Empty;
            }

            value = row.GetValue(field2Id);
            string value2;
            if (value is DateTime dateTimeValue2)
            {
                value2 = dateTimeValue2.ToString("yyyy-MM-dd");
            }
            else
            {
                value2 = value?.ToString() ?? string.Empty;
            }

            bool isValue1Empty = string.IsNullOrWhiteSpace(value1);
            bool isValue2Empty = string.IsNullOrWhiteSpace(value2);
            // && binds before ||. A space is used when both parts have text, or when both are
            // blank and the target is not nullable. For example, "A" and "B" give "A B", "A" and
            // "" give "A", and "" and "" give " " for a non-nullable field but "" for a nullable
            // one.
            string separator = isValue1Empty && isValue2Empty && !_isNullable || (!isValue1Empty && !isValue2Empty) ? " " : string.Empty;
            string newValue = value1 + separator + value2;
            row.SetValue(fieldId, newValue);
            if (useDelayStoreOptimization)
            {
                lastFeatureRow ??= row;
            }
            else
            {
                row.Store();
            }

            if (editRow.DynamicAttributeViewModels.TryGetValue(fieldId, out var dynamicAttributeViewModel))
            {
                (dynamicAttributeViewModel as DynamicAttributeViewModel)?.EditingViewModel.SetSingleValue(newValue);
                dynamicAttributeViewModel?.OnPropertyChanged(DynamicAttributeViewModel.StaticValueProperty);
            }
        }

        if (useDelayStoreOptimization && lastFeatureRow != null)
        {
            lastFeatureRow.Store();
        }

        UpdateOriginalFromReprojected();
        _externalTable.GisTableData.Shapefile?.StopEditingTable();
    }

    private void DoArithmeticWithValue()
    {
        // Parsed once, before any row is touched, with the same culture as the check in
        // HasValidSelection. That check has already ruled out a zero divisor.
        decimal value = decimal.Parse(_newValue);
        int fieldId = _externalTable.GisTableData.Table.FindField(SelectedField.Name);
        MapUtils.DumpFieldsEx(_externalTable.GisTableData.Table, "DoArithmeticWithValue()");
        _externalTable.GisTableData.Shapefile?.StartEditingTable();
        // Taken from the first row that is an OgcFeature. It is saved once after editing closes. A
        // TableSource is saved through its own Save; any other table through the interface.
        MapWinGIS.ITable wgisTable = null;
        var rows = GetRows();
        IFeatureRow lastFeatureRow = null;
        bool useDelayStoreOptimization = rows.Count > DelayStoreLimit;
        foreach (var editRow in rows)
        {
            if (editRow.SourceRow is not { } row)
            {
                continue;
            }

            var rowValue = row.GetValue(fieldId);
            // A missing or DBNull cell counts as zero. For example, an empty cell with Add 5
            // becomes 5, and with Multiply 5 becomes 0.
            decimal currentInputValue = rowValue is not null && rowValue is not DBNull ? Convert.ToDecimal(rowValue) : decimal.Zero;
            object newValue;
            switch (_arithmeticOperator)
            {
                case ArithmeticOperator.Add:
                    newValue = currentInputValue + value;
                    break;
                case ArithmeticOperator.Subtract:
                    newValue = currentInputValue - value;
                    break;
                case ArithmeticOperator.Multiply:
                    newValue = currentInputValue * value;
                    break;
                case ArithmeticOperator.Divide:
                    newValue = currentInputValue / value;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            // The row receives the value converted to the field's type. For example, on an Integer
            // field 7 / 2 = 3.5 becomes 4, because Convert.ToInt32 rounds a half to the even
            // neighbour.
            row.SetValue(fieldId, GetConvertedResult(newValue));
            if (useDelayStoreOptimization)
            {
                lastFeatureRow ??= row;
            }
            else
            {
                row.Store();
            }

            if (wgisTable == null && row is OgcFeature ogcFeature)
            {
                wgisTable = ogcFeature.GetTable();
            }

            if (editRow.DynamicAttributeViewModels.TryGetValue(fieldId, out var dynamicAttributeViewModel))
            {
                (dynamicAttributeViewModel as DynamicAttributeViewModel)?.EditingViewModel.SetSingleValue(newValue);
                dynamicAttributeViewModel?.OnPropertyChanged(DynamicAttributeViewModel.StaticValueProperty);
            }
        }

        if (useDelayStoreOptimization && lastFeatureRow != null)
        {
            lastFeatureRow.Store();
        }

        UpdateOriginalFromReprojected();
        _externalTable.GisTableData.Shapefile?.StopEditingTable();

        // Saving happens after StopEditingTable and after the attribute file has been copied back
        // for reprojected layers.
        if (wgisTable is TableSource tableSource)
        {
            tableSource.Save();
        }
        else
        {
            wgisTable?.Save();
        }
    }

    private void DoArithmeticWithFields()
    {
        int fieldId = _externalTable.GisTableData.Table.FindField(SelectedField.Name);
        int field1Id = _externalTable.GisTableData.Table.FindField(SelectedField1.Name);
        int field2Id = _externalTable.GisTableData.Table.FindField(SelectedField2.Name);
        _externalTable.GisTableData.Shapefile?.StartEditingTable();
        var rows = GetRows();
        IFeatureRow lastFeatureRow = null;
        bool useDelayStoreOptimization = rows.Count > DelayStoreLimit;
        foreach (var editRow in rows)
        {
            if (editRow.SourceRow is not { } row)
            {
                continue;
            }

            var rowValue = row.GetValue(field1Id);
            // Both operands are read per row. A missing or DBNull value counts as zero, as in
            // DoArithmeticWithValue.
            decimal field1Value = rowValue is not null && rowValue is not DBNull ? Convert.ToDecimal(rowValue) : decimal.Zero;
            rowValue = row.GetValue(field2Id);
            decimal field2Value = rowValue is not null && rowValue is not DBNull ? Convert.ToDecimal(rowValue) : decimal.Zero;
            object newValue = null;
            switch (_arithmeticOperator)
            {
                case ArithmeticOperator.Add:
                    newValue = field1Value + field2Value;
                    break;
                case ArithmeticOperator.Subtract:
                    newValue = field1Value - field2Value;
                    break;
                case ArithmeticOperator.Multiply:
                    newValue = field1Value * field2Value;
                    break;
                case ArithmeticOperator.Divide:
                    // A zero divisor leaves newValue null, so GetConvertedResult writes DBNull for
                    // a nullable field or 0 otherwise. This case does not set _conversionError.
                    if (field2Value != decimal.Zero)
                    {
                        newValue = field1Value / field2Value;
                    }

                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            row.SetValue(fieldId, GetConvertedResult(newValue));
            if (useDelayStoreOptimization)
            {
                lastFeatureRow ??= row;
            }
            else
            {
                row.Store();
            }

            if (editRow.DynamicAttributeViewModels.TryGetValue(fieldId, out var dynamicAttributeViewModel))
            {
                (dynamicAttributeViewModel as DynamicAttributeViewModel)?.EditingViewModel.SetSingleValue(newValue);
                dynamicAttributeViewModel?.OnPropertyChanged(DynamicAttributeViewModel.StaticValueProperty);
            }
        }

        if (useDelayStoreOptimization && lastFeatureRow != null)
        {
            lastFeatureRow.Store();
        }

        UpdateOriginalFromReprojected();
        _externalTable.GisTableData.Shapefile?.StopEditingTable();
    }

    private void DoCalcArea()
    {
        int fieldId = _externalTable.GisTableData.Table.FindField(SelectedField.Name);
        _externalTable.GisTableData.Shapefile?.StartEditingTable();
        foreach (var editRow in GetRows())
        {
            // Only OgcFeature rows carry a shape. Any other source row is skipped and keeps its
            // value.
            if (editRow.SourceRow is not OgcFeature shpTableRow)
            {
                continue;
            }

            // The shape is converted to a geometry, and its area is written as a double.
            var geometry = shpTableRow.Shape.ToGeometry(0, false, null);
            editRow.SourceRow.SetValue(fieldId, geometry.Area);
            // The grid cell for the target field is looked up by index and renotified so the new
            // area shows.
            editRow.DynamicAttributeViewModels[fieldId].OnPropertyChanged(DynamicAttributeViewModel.StaticValueProperty);
        }

        UpdateOriginalFromReprojected();
        _externalTable.GisTableData.Shapefile?.StopEditingTable();
    }

    private void DoCalcLength()
    {
        int fieldId = _externalTable.GisTableData.Table.FindField(SelectedField.Name);
        _externalTable.GisTableData.Shapefile?.StartEditingTable();
        foreach (var editRow in GetRows())
        {
            if (editRow.SourceRow is not OgcFeature shpTableRow)
            {
                continue;
            }

            // Uses the same shape-to-geometry conversion as DoCalcArea, but writes the geometry's
            // length.
            var geometry = shpTableRow.Shape.ToGeometry(0, false, null);
            editRow.SourceRow.SetValue(fieldId, geometry.Length);
            editRow.DynamicAttributeViewModels[fieldId].OnPropertyChanged(DynamicAttributeViewModel.StaticValueProperty);
        }

        UpdateOriginalFromReprojected();
        _externalTable.GisTableData.Shapefile?.StopEditingTable();
    }

    private void DoCalcMaxHeight()
    {
        int fieldId = _externalTable.GisTableData.Table.FindField(SelectedField.Name);
        _externalTable.GisTableData.Shapefile?.StartEditingTable();
        foreach (var editRow in GetRows())
        {
            if (editRow.SourceRow is not OgcFeature shpTableRow)
            {
                continue;
            }

            var geometry = shpTableRow.Shape.ToGeometry(0, false, null);
            // The highest Z value over all the geometry's coordinates becomes the field value.
            double maxZ = geometry.Coordinates.Max(coordinate => coordinate.Z);
            editRow.SourceRow.SetValue(fieldId, maxZ);
            editRow.DynamicAttributeViewModels[fieldId].OnPropertyChanged(DynamicAttributeViewModel.StaticValueProperty);
        }

        UpdateOriginalFromReprojected();
        _externalTable.GisTableData.Shapefile?.StopEditingTable();
    }

    private void DoCalcMinHeight()
    {
        int fieldId = _externalTable.GisTableData.Table.FindField(SelectedField.Name);
        _externalTable.GisTableData.Shapefile?.StartEditingTable();
        foreach (var editRow in GetRows())
        {
            if (editRow.SourceRow is not OgcFeature shpTableRow)
            {
                continue;
            }

            var geometry = shpTableRow.Shape.ToGeometry(0, false, null);
            // The lowest Z value over all the geometry's coordinates becomes the field value.
            double minZ = geometry.Coordinates.Min(coordinate => coordinate.Z);
            editRow.SourceRow.SetValue(fieldId, minZ);
            editRow.DynamicAttributeViewModels[fieldId].OnPropertyChanged(DynamicAttributeViewModel.StaticValueProperty);
        }

        UpdateOriginalFromReprojected();
        _externalTable.GisTableData.Shapefile?.StopEditingTable();
    }

    private object GetConvertedResult(object inValue)
    {
        // Null arrives from a division by zero in DoArithmeticWithFields. A non-nullable field
        // gets 0 instead of DBNull.
        if (inValue == null || inValue is DBNull)
        {
            return _isNullable ? DBNull.Value : 0;
        }

        try
        {
            // Values out of range for the target type throw and are caught below. For example,
            // 40000 on a Short field gives DBNull or 0 and flags a conversion error. Non-numeric
            // field types also land in the catch.
            object outValue = _selectedField.FieldType switch
            {
                AttributeEditFieldType.Double => Convert.ToDouble(inValue),
                AttributeEditFieldType.Short => Convert.ToInt16(inValue),
                AttributeEditFieldType.Integer => Convert.ToInt32(inValue),
                _ => throw new ArgumentOutOfRangeException($"Unsupported FieldType: {_selectedField.FieldType}")
            };

            return outValue;
        }
        catch (Exception)
        {
            // The conversion error is recorded instead of thrown, so the pass continues over the
            // remaining rows and the user is told once, in OnOk.
            _conversionError = true;
            return _isNullable ? DBNull.Value : 0;
        }
    }

    /// <summary>
    /// The local editing model is reprojected from the original - this should be flagged
    /// and pushed back to original at the end of processing.
    /// </summary>
    private void UpdateOriginalFromReprojected()
    {
        // Returns when there is no feature layer or it is not reprojected. Only reprojected layers
        // edit a working copy that must be copied back.
        if (_externalTable.GisTableData.FeatureLayer?.Reprojected != true)
        {
            return;
        }

        // The .dbf path is derived from the layer's data source, so for example "parcels.shp"
        // becomes "parcels.dbf". File.Delete does not throw when that file is missing.
        string dbffilename = Path.ChangeExtension(_externalTable.GisTableData.FeatureLayer.GetDataSource(), ".dbf");
        File.Delete(dbffilename);
        // The in-memory attribute table is written to the original's .dbf path. Callers run this
        // before StopEditingTable.
        _externalTable.GisTableData.Table.Shapefile.Table.SaveAs(dbffilename);
    }
}
