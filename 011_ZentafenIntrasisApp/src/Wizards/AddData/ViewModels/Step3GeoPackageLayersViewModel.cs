using Zentafen.Db.Common;
using Zentafen.IntrasisApp.Components.ViewModels;
using Zentafen.Map.Interfaces;

namespace Zentafen.IntrasisApp.Wizards.AddData.ViewModels
{
    /// <summary>
    /// The layer tree step for a GeoPackage file: the geodatabase step, which reads a .gpkg path
    /// as a GeoPackage, under its own type so the wizard and its template tell the two apart.
    /// </summary>
    public class Step3GeoPackageLayersViewModel : Step3GdbLayersViewModel
    {
        public Step3GeoPackageLayersViewModel(string path, IDbSession dbSession, AddDataTargetType targetType, bool repairMode, ILayer layerToRepair, MapLayerTreeItemViewModel bgLayerNode, bool forLayer = true)
            : base(path, dbSession, targetType, repairMode, layerToRepair, bgLayerNode, forLayer)
        {
        }
    }
}
