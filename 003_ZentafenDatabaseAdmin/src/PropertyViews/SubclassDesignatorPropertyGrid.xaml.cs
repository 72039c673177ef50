/*
 * User control code-behind for the subclass designator view whose constructor only loads its
 * XAML-defined layout.
 */
using System.Windows.Controls;
using System.Windows;
using Zentafen.DbModel;
using Zentafen.UIBase;
using Zentafen.DatabaseAdmin.ViewModels;
using Zentafen.Common;

namespace Zentafen.DatabaseAdmin.PropertyViews;

public partial class SubclassDesignatorPropertyGrid : UserControl
{
    public SubclassDesignatorPropertyGrid()
    {
		InitializeComponent();
    }

}
