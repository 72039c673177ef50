/*
 * Dialog view model for editing a point or point-cloud style. It wraps a SimplePointStyleViewModel
 * that holds the editable values. OK and Cancel only set DialogResult, and after a true result the
 * caller gets the edited style through ReadStyle.
 */
using Zentafen.Project.Scene.Style;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIComponents.Components.Styles.ViewModels;
using System.Windows.Input;

namespace Zentafen.UIComponents.Dialogs.Styles.ViewModels;

public class PointStyleDialogViewModel : BaseDialogViewModel
{
    #region Static

    /// <summary>
    /// These names are written as string literals, so renaming either property needs a matching
    /// change here.
    /// </summary>
    public static string SimplePointStyleViewModelProperty => "SimplePointStyleViewModel";

    public static string SelectedSymbolTypeIndexProperty => "SelectedSymbolTypeIndex";

    #endregion

    #region Constructor

    public PointStyleDialogViewModel(Style style, bool isPointCloud)
    {
        // A style that is not an ISinglePointStyle reaches the inner view model as null.
        SimplePointStyleViewModel = new SimplePointStyleViewModel(style as ISinglePointStyle, isPointCloud);
        OkCommand = new RelayCommand(OkAction);
        CancelCommand = new RelayCommand(CancelAction);
    }

    #endregion

    #region Properties

    public SimplePointStyleViewModel SimplePointStyleViewModel { get; set; }

    private int _selectedSymbolTypeIndex;
    public int SelectedSymbolTypeIndex
    {
        get { return _selectedSymbolTypeIndex; }
        set { _selectedSymbolTypeIndex = value; OnPropertyChanged(SelectedSymbolTypeIndexProperty); }
    }

    #endregion

    #region Commands

    public ICommand OkCommand { get; }

    private void OkAction(object param)
    {
        DialogResult = true;
    }

    public ICommand CancelCommand { get; }

    private void CancelAction(object param)
    {
        DialogResult = false;
    }

    #endregion

    #region Style

    /// <summary>
    /// Builds the result from the inner view model's current state instead of returning the style
    /// that was passed in.
    /// </summary>
    public Style ReadStyle()
    {
        return SimplePointStyleViewModel.ReadStyle();
    }

    #endregion
}
