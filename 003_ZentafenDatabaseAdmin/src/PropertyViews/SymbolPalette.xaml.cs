/*
 * User control code-behind for the symbol palette whose constructor only loads its XAML-defined
 * layout.
 */
using System.Windows;
using System.Windows.Controls;
using Zentafen.DatabaseAdmin.ViewModels;
using Zentafen.DbModel;
using Zentafen.Db.Common;
using Zentafen.Common;
using Zentafen.UIBase;

namespace Zentafen.DatabaseAdmin.PropertyViews;

public partial class SymbolPalette : UserControl
{
    public SymbolPalette()
    {
        InitializeComponent();
    }
}
