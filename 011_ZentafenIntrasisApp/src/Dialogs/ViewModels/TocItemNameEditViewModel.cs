/*
 * Renames a table-of-contents item. The title reads as renaming a layer when the item has a layer
 * and as renaming a heading otherwise, and the text starts with the item's current name. OK
 * applies the edited name to the item before setting DialogResult, while Cancel changes nothing.
 */
namespace Zentafen.IntrasisApp.Dialogs.ViewModels;

using System.Windows;
using System.Windows.Input;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Project.Tables;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;

public class TocItemNameEditViewModel : BaseDialogViewModel
{
    public TocItemNameEditViewModel(GisTocItemViewModel tocItem)
    {
        this._tocItem = tocItem;
        this.Title = this._tocItem.Layer != null ? Strings.RenameLayer : Strings.RenameHeading;
        this.ItemName = tocItem.Name;
        this.IsInputEnabled = true;

        this.OkCommand = new RelayCommand(this.OkAction);
        this.CancelCommand = new RelayCommand(this.CancelAction);
    }

    public string Title { get; set; }

    public string ItemName { get; set; }

    public bool IsInputEnabled { get; }

    public ICommand OkCommand { get; }

    public ICommand CancelCommand { get; }

    private void CancelAction(object param)
    {
        this.DialogResult = false;
    }

    private void OkAction(object param)
    {
        // ItemName is passed exactly as entered, with no trimming or check for an empty name.
        this._tocItem.UpdateName(this.ItemName);
        this.DialogResult = true;
    }

    #region 變數宣告

    private readonly GisTocItemViewModel _tocItem;

    #endregion 變數宣告
}
