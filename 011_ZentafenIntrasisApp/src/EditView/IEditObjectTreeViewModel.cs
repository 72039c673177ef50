/*
 * Tree of objects being edited, with their geo-objects, that raises PropertyChanged. It exposes
 * the selected item, the object list and its count, and adds object nodes. It finds object nodes
 * by object id or public id and geo-object nodes by object id, optionally with a geo-object public
 * id. It updates a geo-object's shape or refreshes all geo-objects.
 */
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.EditView.ViewModels;
using Zentafen.Map;
using Zentafen.Map.Interfaces;
using Zentafen.UIBase;
using System.Collections.Generic;
using System.ComponentModel;

namespace Zentafen.IntrasisApp.EditView
{
    public interface IEditObjectTreeViewModel
    {
        event PropertyChangedEventHandler PropertyChanged;
        EditObjectTreeItemViewModel SelectedTreeItem { get; }
        int ObjectCount { get; }
        List<IObject> Objects { get; }
        void AddObjectNode(IObject obj);
        List<EditObjectTreeItemViewModel> GetTargetItems();
        EditObjectTreeItemViewModel FindObjectNode(int? objectId, int? publicId = null);
        EditObjectTreeItemViewModel FindGeoObjectNode(int objectId);
        EditObjectTreeItemViewModel FindGeoObjectNode(int objectId, int geoObjectPublicId);
        void UpdateGeoObjectGeometry(int geoObjectPublicId, MapWinGIS.IShape shape);
        void RefreshGeoObjectsInTree();
    }
}
