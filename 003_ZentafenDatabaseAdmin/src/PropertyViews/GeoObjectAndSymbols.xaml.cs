/*
 * User control code-behind whose constructor only loads its XAML-defined layout through
 * InitializeComponent.
 */
using Zentafen.DbModel;
using Zentafen.Db.Common;
using Zentafen.Common;
using System.Windows.Controls;
using Zentafen.UIBase;
using Zentafen.DatabaseAdmin.ViewModels;

namespace Zentafen.DatabaseAdmin.PropertyViews;

public partial class GeoObjectAndSymbols : UserControl
{
    public GeoObjectAndSymbols()
    {
        InitializeComponent();
    }
}
