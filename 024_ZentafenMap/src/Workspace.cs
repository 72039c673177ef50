/*
 * Interfaces through which map code reaches the database. A workspace manager finds, tests for and
 * creates workspaces keyed by workspace strings, and a workspace yields its dataset. A factory
 * builds layer sources from a LayerDef or from GIS layer and table objects. IIntrasisLayerSource
 * adds a layer definition, connection string and caching flag to the id, geometry type and dataset
 * name, and can turn itself into a map feature layer.
 */
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using MapWinGIS;

namespace Zentafen.Map;


/// <summary>
/// Defines access to database and database objects.  
/// Also provides IntrasisLayerSource instances.
/// </summary>
public interface IWspManager
{
    IPgPluginWorkspace FindWorkspace(string wksStringIn);
    bool HaveWorkspace(string wksStringIn);
    IIntrasisLayerSource CreatePlaceholderWorkspace(WorkspaceString wksString, object gisLayer);
    void CreateWorkspace(WorkspaceString wksString, string dataSourceInfo, string connectionString, 
        object gisLayer, object gisTable, int srid, GeometryType geomType);
}

/// <summary>
/// Defines a database tool.  Abstracts std/pg/whatever.
/// </summary>
public interface IPgPluginWorkspace
{
    IDsIntrasis GetDataset();
}

public interface IIntrasisLayerSource : IPluginLayerSource
{
    bool AlterOid{ get; set;}
    LayerDef LayerDef { get; }
    string ConnectionString { get; }
    bool IsCached { get; }
    void Initialize(object gisLayer);
    /// <summary>
    /// The layer name comes back through the out parameter, and both attribute lists default to
    /// null.
    /// </summary>
    Zentafen.Map.Interfaces.IFeatureLayer AsMapLayer(Zentafen.Map.Map.WpfMapControl mapControl, Zentafen.LibSymbol.Symbol.ISymbol symbol, out string name, IList<Db.Common.Entities.AttributeDef> attributes = null, IList<Db.Common.Entities.AttributeDef> subClassAttributes = null); 
}

public interface IPluginLayerSource
{
    int Id { get; }
    GeometryType GeometryType { get; }
    string LocalDatasetName { get; }
}

public interface ILayerFactory
{
    IIntrasisLayerSource CreateIntrasisLayerSource(IDbSession dbSession, LayerDef layerDef, string ipfFileName, int srid, GeometryType geomType);
    /// <summary>
    /// Unlike the other two factory methods, the raster variant takes no geometry type.
    /// </summary>
    IIntrasisLayerSource CreateIntrasisRasterLayerSource(IDbSession dbSession, LayerDef layerDef, string ipfFileName, int srid);
    IIntrasisLayerSource CreateIntrasisLayerSource(IDbSession dbSession, object gisLayer, object gisTable, string ipfFileName, int srid, GeometryType geomType);
}

public interface IMapPlugin
{
    public string ConnectionString { get; set; }
    string MakeQueryLayer(LayerDef layerDef);
    void DeleteQueryLayer(string queryLayerName);
}
