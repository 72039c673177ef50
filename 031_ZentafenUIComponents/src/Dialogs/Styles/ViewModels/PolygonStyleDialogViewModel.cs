/*
 * Dialog view model for editing a polygon style. When the incoming style is value-based, it falls
 * back to one of its single styles. OK stays disabled until fill or outline is turned on, and
 * ReadStyle returns the style built by the inner SimplePolygonStyleViewModel.
 */
using System.Windows.Input;
using Zentafen.Project.Scene.Style;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIComponents.Components.Styles.ViewModels;

namespace Zentafen.UIComponents.Dialogs.Styles.ViewModels;

public class PolygonStyleDialogViewModel : BaseDialogViewModel
{
    #region Static

    public static string SimplePolygonStyleViewModelProperty => nameof(SimplePolygonStyleViewModel);

    public static string SelectedSymbolTypeIndexProperty => nameof(SelectedSymbolTypeIndex);

    #endregion

    #region Constructor

    public PolygonStyleDialogViewModel(Style style)
    {
        // SelectedSymbolTypeIndex is a plain auto-property, so setting it here sends no change
        // notification.
        SelectedSymbolTypeIndex = 1;
        Init(style);
        // The CanExecute predicate reads the inner view model. Init must therefore run first, or
        // this lambda would dereference null.
        OkCommand = new RelayCommand(OkAction, _ => SimplePolygonStyleViewModel.UseFillColor || SimplePolygonStyleViewModel.UseOutlineColor);
        CancelCommand = new RelayCommand(CancelAction);
    }

    private void Init(Style style)
    {
        // Lookup order: a direct single polygon style, then the value-based style's
        // GetStyle(null), then its first style. If none of these is a polygon style, the inner
        // view model gets null.
        ISinglePolygonStyle? polygonStyle = style as ISinglePolygonStyle;
        if (polygonStyle == null)
        {
            ISingleStyle? singleStyle = (style as IValueBasedStyle)?.GetStyle(null);
            singleStyle ??= (style as IValueBasedStyle)?.GetFirstStyle();
            polygonStyle = singleStyle as ISinglePolygonStyle;
        }

        SimplePolygonStyleViewModel = new SimplePolygonStyleViewModel(polygonStyle);
    }

    #endregion

    #region Properties

    public SimplePolygonStyleViewModel SimplePolygonStyleViewModel { get; set; }

    public int SelectedSymbolTypeIndex { get; set; }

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
        return SimplePolygonStyleViewModel.ReadStyle();
    }

    #endregion
}
