/*
 * Supplies LayerDataSource objects through the ILayerDataSourceManager interface; each call makes
 * a new instance with its own Id.
 */
using Zentafen.LibSymbol.Data;
using MapWinGIS;

namespace Zentafen.Project
{
    public class LayerDataSourceManager : ILayerDataSourceManager
    {
        #region ILayerDataSourceManager

        public ILayerDataSource MakeLayerDataSource(IShapefile shapefile)
        {
            return new LayerDataSource(shapefile);
        }
        #endregion ILayerDataSourceManager
    }
}
