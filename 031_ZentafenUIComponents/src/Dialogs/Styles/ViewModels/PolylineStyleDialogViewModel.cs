/*
 * Dialog view model for editing a polyline style. It wraps a SimplePolylineStyleViewModel, OK and
 * Cancel only set DialogResult, and ReadStyle returns the style built from the inner view model.
 */
using Zentafen.Project.Scene.Style;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIComponents.Components.Styles.ViewModels;
using System.Windows.Input;

namespace Zentafen.UIComponents.Dialogs.Styles.ViewModels;

public class PolylineStyleDialogViewModel : BaseDialogViewModel
{
    #region Static

    public static string SimplePolylineStyleViewModelProperty => "SimplePolylineStyleViewModel";

    #endregion

    #region Constructor

    public PolylineStyleDialogViewModel(Style style)
    {
        // Any style that is not an ISinglePolylineStyle, value-based styles included, reaches the
        // inner view model as null. Unlike the polygon dialog, there is no fallback here.
        SimplePolylineStyleViewModel = new SimplePolylineStyleViewModel(style as ISinglePolylineStyle);
        OkCommand = new RelayCommand(OkAction);
        CancelCommand = new RelayCommand(CancelAction);
    }

    #endregion

    #region Properties

    public SimplePolylineStyleViewModel SimplePolylineStyleViewModel { get; set; }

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

    public Style ReadStyle()
    {
        return SimplePolylineStyleViewModel.ReadStyle();
    }

    #endregion
}
