using System.Collections.Generic;
using System.Windows.Input;
using Zentafen.Project.Tables;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels;

/// <summary>
/// Name, alias, data type, length and visibility of an external table's field. A given field is
/// edited in place (the caller resets it on cancel); without one a new text field is made.
/// </summary>
public class FieldPropertiesDialogViewModel : BaseDialogViewModel
{
    public FieldPropertiesDialogViewModel(TableField field)
    {
        Field = field ?? new TableField(string.Empty, string.Empty, TableFieldDataType.String);
        OkCommand = new RelayCommand(_ => DialogResult = true, _ => !string.IsNullOrWhiteSpace(Field.Name));
        CancelCommand = new RelayCommand(_ => DialogResult = false);
    }

    public TableField Field { get; }

    /// <summary>The field data types of TableFieldDataType; the rest of it names table kinds.</summary>
    public IList<TableFieldDataType> DataTypes { get; } =
    [
        TableFieldDataType.Short, TableFieldDataType.Int, TableFieldDataType.Single,
        TableFieldDataType.Double, TableFieldDataType.String, TableFieldDataType.DateTime
    ];

    public ICommand OkCommand { get; }
    public ICommand CancelCommand { get; }
}
