/*
 * Lists, in a dialog, the source objects behind a set of object tree items, converting each item
 * into an ObjectViewModel once, during construction. Close sets DialogResult to false.
 */
namespace Zentafen.IntrasisApp.Dialogs.ViewModels;

using System.Collections.ObjectModel;
using System.Windows.Input;
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.Components.ViewModels;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using MapWinGIS;
using NetTopologySuite.Geometries;

public class ShowObjectsDialogViewModel : BaseDialogViewModel
{
    public ShowObjectsDialogViewModel(ObservableCollection<ObjectTreeItemViewModel> items)
    {
        this.CloseCommand = new RelayCommand(p => {
            this.DialogResult = false;
        });

        this.Objects = [];

        foreach (var item in items)
        {
            // This is a snapshot: items later added to or removed from the passed collection are
            // not reflected in Objects.
            this.Objects.Add(new ObjectViewModel(item.GetSourceObject()));
        }
    }

    public ICommand CloseCommand { get; }

    public ObservableCollection<ObjectViewModel> Objects { get; }
}
