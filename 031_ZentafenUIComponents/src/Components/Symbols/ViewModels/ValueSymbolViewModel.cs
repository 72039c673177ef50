/*
 * Holds one row of a unique-value symbol: the symbol drawn for a field value, its rendered
 * preview, an editable label and the value itself. The preview is rendered at 22 by 22 on
 * construction, and replacing it notifies the preview and both size properties, because the sizes
 * are read from the preview.
 */
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Zentafen.UIBase;
using System.Diagnostics;
using System.Windows.Media.Imaging;

namespace Zentafen.UIComponents.Components.Symbols.ViewModels;

public class ValueSymbolViewModel : BaseViewModel
{
    public ValueSymbolViewModel(ISymbol symbol, string label, object value)
    {
        this.Symbol = symbol;
        SymbolPreview = SymbolsUtils.RenderSymbolPreview(symbol, SymbolContext.ItemList, 22, 22);
        this.Label = label;
        this.Value = value;
        // Count is fixed at "?" and has no setter.
        Count = "?";
    }

    #region Data Properties...

    public static string SymbolPreviewProperty { get => "SymbolPreview"; }
    public static string ImageWidthProperty { get => "ImageWidth"; }
    public static string ImageHeightProperty { get => "ImageHeight"; }

    [DebuggerBrowsable(DebuggerBrowsableState.Never)] private BitmapSource _symbolPreview;

    public BitmapSource SymbolPreview
    {
        get => _symbolPreview;
        set
        {
            _symbolPreview = value;
            OnPropertyChanged(SymbolPreviewProperty);
            // ImageWidth and ImageHeight have no setters of their own, so their change is
            // announced when the preview changes.
            OnPropertyChanged(ImageWidthProperty);
            OnPropertyChanged(ImageHeightProperty);
        }
    }
    /// <summary>
    /// Reads the current preview, so it needs a non-null SymbolPreview.
    /// </summary>
    public double ImageWidth { get => SymbolPreview.Width; }
    public double ImageHeight { get => SymbolPreview.Height; }
    public ISymbol Symbol { get; set; }
    public string Label { get; set; }
    public string Count { get; }
    public bool IsSelected { get; set; }
    /// <summary>
    /// Set only in the constructor; the owning view model turns it into text with ToString when
    /// matching labels and saving.
    /// </summary>
    public object Value { get; }

    #endregion Data Properties...
}
