/*
 * Factory contract that wraps a MapWinGIS shapefile as an ILayerDataSource.
 */
using MapWinGIS;

namespace Zentafen.LibSymbol.Data;

public interface ILayerDataSourceManager
{
    ILayerDataSource MakeLayerDataSource(IShapefile shapefile);
}
