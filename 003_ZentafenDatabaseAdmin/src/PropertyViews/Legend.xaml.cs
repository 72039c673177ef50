/*
 * User control code-behind whose constructor only loads its XAML-defined layout through
 * InitializeComponent.
 */
using System.Windows.Controls;
using Zentafen.DbModel;
using Zentafen.DatabaseAdmin.ViewModels;
using Zentafen.Db.Common;
using System.Windows;
using Zentafen.Common;

namespace Zentafen.DatabaseAdmin.PropertyViews;

public partial class Legend : UserControl
{
    public Legend()
    {
        InitializeComponent();
    }
}
