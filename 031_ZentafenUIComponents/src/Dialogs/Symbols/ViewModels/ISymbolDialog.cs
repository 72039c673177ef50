/*
 * Declares a dialog contract that is given a layer data source and yields a symbol.
 */
using Zentafen.Db.Common;
using Zentafen.Imaging;
using Zentafen.LibSymbol.Data;
using Zentafen.LibSymbol.Symbol;
using Zentafen.UIComponents.Components.Symbols.ViewModels;
using System.Windows.Controls;

namespace Zentafen.UIComponents.Dialogs.Symbols.ViewModels;

public interface ISymbolDialog
{
    /// <summary>
    /// Both the returned symbol and the out definition may be null.
    /// </summary>
    ISymbol? ReadSymbol([System.Runtime.InteropServices.Out] out ISymbolDef? symbolDef);
    void SetLayerSource(ILayerDataSource layerDataSource);
}
