using Zentafen.DbModel;
using Zentafen.DbModel.Connection;
using Zentafen.Db.Common;
using Zentafen.Common;
using System.Windows.Controls;
using Zentafen.UIBase;
using Zentafen.DatabaseAdmin.ViewModels;
using Zentafen.DatabaseAdmin.Controls.Helpers;
using ExceptionHandling;
using Zentafen.UIComponents.Controls.Dialogs;

namespace Zentafen.DatabaseAdmin.PropertyViews;

public partial class GeoObjectAndSymbols : UserControl
{
    /// <summary>
    /// InitializeComponent builds the XAML tree; named elements stay null until it has run.
    /// </summary>
    public GeoObjectAndSymbols()
    {
        InitializeComponent();
    }
}
