/*
 * Keeps the table behind one map layer together with the extra tables built from it. Assigning
 * FeatureLayer or OgrLayer wraps that layer's data in a new TableSource stored in Table.
 * BuildMasterTable combines Table with the optional id join tables and the GISTable's joins, and
 * returns the result without assigning MasterTable. The release and delete methods dispose of
 * these tables, and MapControl, when set, is refreshed or asked to dump its layers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using Zentafen.Db.Common;
using Zentafen.Map;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using MapWinGIS;

namespace Zentafen.Project.Tables;

public class GISTableData
{
    /// <summary>
    ///     The original source of the table
    /// </summary>
    public TableSource Table { get; set; }

    public ITable MasterTable { get; set; }

    public ITable PublicIdJoinTable { get; set; }

    public ITable GeoObjectIdJoinTable { get; set; }

    /// <summary>
    ///     Every table joined to current data
    /// </summary>
    public IList<ITable> JoinTables { get; private set; }

    /// <summary>
    ///     The underlying shp, either the real shp, or the array dataset join
    /// </summary>
    public IShapefile Shapefile => _featureLayer?.Shapefile ?? _ogrLayer?.GetBuffer();

    public bool IsShapefile => IsRealShapefile();

    /// <summary>
    ///     Could be different table for GIS layer, e.g. join table
    /// </summary>
    public ITable LayerTable => _featureLayer?.Table;

    public IFeatureLayer FeatureLayer
    {
        get => _featureLayer;

        // Assigning a layer replaces Table with a fresh TableSource over its shapefile, and
        // assigning null clears Table. The join and master tables are left as they are. Whichever
        // of FeatureLayer and OgrLayer is assigned last decides Table.
        set
        {
            _featureLayer = value;
            if (_featureLayer != null)
            {
                SetBaseTable(_featureLayer.Shapefile, null);
            }
            else
            {
                Table = null;
            }
        }
    }

    /// <summary>
    /// Marshal.Release is called on Table's COM interface by the release and delete methods only
    /// when this is set.
    /// </summary>
    private bool _tableNeedRelease;
    private IFeatureLayer _featureLayer;
    private OgrLayer _ogrLayer;

    public OgrLayer OgrLayer
    {
        get => _ogrLayer;

        set
        {
            _ogrLayer = value;
            if (_ogrLayer != null)
            {
                SetBaseTable(_ogrLayer, null);
            }
            else
            {
                Table = null;
            }
        }
    }

    internal WpfMapControl MapControl { get; set; }

    public void SetBaseTable(IShapefile shapefile, GisSource source)
    {
        Table = new TableSource(shapefile);
    }

    public void SetBaseTable(IOgrLayer ogrLayer, GisSource source)
    {
        Table = new TableSource(ogrLayer, null);
    }

    /// <summary>
    /// Combines first, then joins. CombineTables runs when there is an id join table, a table join,
    /// a geo info field or a relation field, and JoinTables runs on that result only when the
    /// GISTable has joins. Example: with no id join tables, no joins, no geo info field and no
    /// relation fields, Table itself is returned. Returns null when Table is unset; gisTable and
    /// its TableJoins must not be null.
    /// </summary>
    public ITable BuildMasterTable(IDbSession dbSession, GISTable gisTable, SortedList<int, IObject> slObjects)
    {
        if (Table == null)
        {
            return null;
        }

        var table = Table;
        if (PublicIdJoinTable != null || GeoObjectIdJoinTable != null || gisTable.TableJoins.Count > 0 ||
            (gisTable.TableFieldProperties?.HaveGeoInfoField ?? false) ||
            (gisTable.TableFieldProperties?.RelationFields?.Count ?? 0) > 0)
        {
            table = TableDataUtils.CombineTables(dbSession, gisTable, Table, PublicIdJoinTable, GeoObjectIdJoinTable,
                slObjects);
        }

        var masterTable = gisTable.TableJoins.Count <= 0 ? table : TableDataUtils.JoinTables(gisTable, table);

        // A master table held in a file geodatabase writes its path back into gisTable.Source,
        // which changes the caller's source.
        if (masterTable.InFileGdb())
        {
            gisTable.Source.Path = masterTable.GetGdbPath();
        }

        return masterTable;
    }

    /// <summary>
    /// Clears Table without deleting it, and keeps the join and master tables.
    /// </summary>
    public void ReleaseBaseTable()
    {
        if (_tableNeedRelease)
        {
            Marshal.Release(Marshal.GetIUnknownForObject(Table));
        }

        Table = null;
    }

    /// <summary>
    /// Deletes Table through MapUtils but keeps the reference in Table.
    /// </summary>
    public void DeleteBaseTable()
    {
        if (_tableNeedRelease)
        {
            Marshal.Release(Marshal.GetIUnknownForObject(Table));
        }

        MapUtils.DeleteTable(Table, true);
    }

    /// <summary>
    /// Deletes the base table, both id join tables and the master table; the properties still hold
    /// their references afterwards.
    /// </summary>
    public void DeleteTables()
    {
        if (_tableNeedRelease)
        {
            Marshal.Release(Marshal.GetIUnknownForObject(Table));
        }

        MapUtils.DeleteTable(Table, true);
        MapUtils.DeleteTable(PublicIdJoinTable, true);
        MapUtils.DeleteTable(GeoObjectIdJoinTable, true);
        MapUtils.DeleteTable(MasterTable, true);
    }

    /// <summary>
    /// Clears SourceRow on each row that has one; a null list is ignored.
    /// </summary>
    public void ReleaseRows(IList<TableRow> rows)
    {
        if (rows == null)
        {
            return;
        }

        foreach (var tableRow in rows.Where(tableRow => tableRow.SourceRow != null))
        {
            tableRow.SourceRow = null;
        }
    }

    /// <summary>
    /// TableSource instances are excluded here and only have their reference cleared. Any other
    /// join or master table has its COM object released, so no other holder of that COM object may
    /// use it after this call.
    /// </summary>
    public void ReleaseTables()
    {
        Table = null;
        if (PublicIdJoinTable != null && PublicIdJoinTable is not TableSource)
        {
            PublicIdJoinTable.ReleaseComObject();
        }

        PublicIdJoinTable = null;

        if (GeoObjectIdJoinTable != null && GeoObjectIdJoinTable is not TableSource)
        {
            GeoObjectIdJoinTable.ReleaseComObject();
        }

        GeoObjectIdJoinTable = null;

        if (MasterTable != null && MasterTable is not TableSource)
        {
            MasterTable.ReleaseComObject();
        }

        MasterTable = null;
    }

    public void DumpMapLayers()
    {
        MapControl?.DumpMapLayers(false);
    }

    public bool PluginLayerIsBackedByMasterTable(IWspManager wspManager)
    {
        return false;
    }

    /// <summary>
    /// Throws when no map control is attached; otherwise it only refreshes the map.
    /// </summary>
    public void UpdateFeatureClassInLayer(IFeatureLayer featureLayer, TableSource tableSource)
    {
        if (MapControl == null)
        {
            throw new ApplicationException($"UpdateFeatureClassInLayer() MapControl is null!");
        }

        MapControl.Refresh();
    }

    /// <summary>
    /// A feature layer whose data source is set decides the result: true only when that path ends
    /// in .shp, ignoring case, and the OGR layer is not consulted. Without one, the OGR layer's
    /// driver name must be the shapefile driver; with neither layer the result is false.
    /// </summary>
    private bool IsRealShapefile()
    {
        if (_featureLayer?.GetDataSource() != null)
        {
            return _featureLayer.GetDataSource().EndsWith(".shp", StringComparison.CurrentCultureIgnoreCase);
        }

        return _ogrLayer is { DriverName: "ESRI Shapefile" };
    }
}
