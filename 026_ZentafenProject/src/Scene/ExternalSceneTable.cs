/*
 * Wraps an external GIS data source (a shapefile, the buffer of an OGR layer, or a plain table) as
 * a scene table whose name comes from the source path and which tracks whether it has a map layer.
 * Each public constructor passes a GisSource to the base and sets the table data. It then swaps a
 * plain DbSession for a DbaSession and calls Initialize. Initialize reads the external field
 * definitions through LoadExternalFields before the base initialization runs. The _initialized
 * flag is shared by Initialize, LoadExternalFields and ReloadSource, so field setup can be retried
 * until a table is available, as with instances built by the parameterless constructor.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Zentafen.Map.Entities;
using Zentafen.Map.Utils;
using Zentafen.Project.Tables;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DynamicCollection;
using Zentafen.Map.Interfaces;
using Zentafen.Import.Utils;
using Zentafen.DataAccess;
using MapWinGIS;

#pragma warning disable IDE1006 // Naming Styles

namespace Zentafen.Project.Scene;

/// <summary>
/// External data table with hookup to a map layer, not an Intrasis table
/// </summary>
[Serializable]
[XmlRoot(Namespace = "http://www.heritage.example/Intrasis")]
[DataContract(Name = "ExternalSceneTable", Namespace = "http://www.heritage.example/Intrasis")]
public class ExternalSceneTable : BaseSceneTable
{
    /// <summary>
    /// Becomes true once external fields have been read from a table; while it is false, Initialize
    /// and ReloadSource try field setup again.
    /// </summary>
    private bool _initialized;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private bool? _isEditable;
    private readonly IShapefile? _shapefile;

    /// <summary>
    /// Calls the base without a source or session, so only Type is set here; fields stay unloaded
    /// until Initialize or ReloadSource runs.
    /// </summary>
    internal ExternalSceneTable()
        : base()
    => Type = TableType.ExternalSceneTable;

    /// <summary>
    /// Name example: "x|dir/roads.shp" splits into "dir/roads.shp", and GetFileName gives
    /// "roads.shp"; a path without '|' is used whole. The base type passed is ExternalTable.
    /// </summary>
    public ExternalSceneTable(IDynamicFactory dynamicFactory, IDbSession dbSession, string sourcePath, IShapefile shapefile)
        : base(dynamicFactory, System.IO.Path.GetFileName(sourcePath.Contains('|')
            ? sourcePath.Split('|')[1]
            : sourcePath), new GisSource(sourcePath), TableType.ExternalTable)
    {
        GisTableData.Table = new TableSource(shapefile);
        // A plain DbSession is replaced by a DbaSession built from its connection string and IDF
        // file name before it reaches Initialize.
        if (dbSession is DbSession)
        {
            dbSession = DbaSession.GetDbaSession(dbSession.ConnectionString, dbSession.IdfFile.FileName);
        }

        Initialize(dynamicFactory, dbSession);
        // _shapefile is stored after Initialize, so field loading reads GisTableData.Table rather
        // than this field.
        _shapefile = shapefile;
        HasLayer = true;
    }

    public ExternalSceneTable(IDynamicFactory dynamicFactory, IDbSession dbSession, string sourcePath, OgrLayer ogrLayer)
        : base(dynamicFactory, System.IO.Path.GetFileName(sourcePath.Contains('|')
            ? sourcePath.Split('|')[1]
            : sourcePath), new GisSource(sourcePath), TableType.ExternalTable)
    {
        // The layer's buffer acts as the shapefile for the table source, and the layer itself is
        // also kept on the table data.
        _shapefile = ogrLayer!.GetBuffer();
        GisTableData.Table = new TableSource(_shapefile);
        GisTableData.OgrLayer = ogrLayer;
        if (dbSession is DbSession)
        {
            dbSession = DbaSession.GetDbaSession(dbSession.ConnectionString, dbSession.IdfFile.FileName);
        }

        Initialize(dynamicFactory, dbSession);
        HasLayer = true;
    }
    public ExternalSceneTable(IDynamicFactory dynamicFactory, IDbSession dbSession, string sourcePath, ITable table)
    : base(dynamicFactory, System.IO.Path.GetFileName(sourcePath.Contains('|')
        ? sourcePath.Split('|')[1]
        : sourcePath), new GisSource(sourcePath), TableType.ExternalTable)
    {
        GisTableData.Table = new TableSource(table);
        if (dbSession is DbSession)
        {
            dbSession = DbaSession.GetDbaSession(dbSession.ConnectionString, dbSession.IdfFile.FileName);
        }

        Initialize(dynamicFactory, dbSession);
        // A plain table carries no geometry, so no layer is attached.
        HasLayer = false;
    }

    /// <summary>
    /// Used by Clone(string). Source, field properties and joins are cloned, while the underlying
    /// table, class definitions and link settings are shared with the original.
    /// </summary>
    private ExternalSceneTable(IDynamicFactory dynamicFactory, ExternalSceneTable table, string name)
        : base(dynamicFactory, name, (GisSource)table.Source.Clone()!, TableType.ExternalTable)
    {
        GisTableData.Table = table.GisTableData.Table;
        ClassDef = table.ClassDef;
        SubClassDef = table.SubClassDef;
        TableFieldProperties = (TableFieldProperties)table.TableFieldProperties.Clone();
        LinkedTable = table.LinkedTable;
        LinkField = table.LinkField;
        foreach (var tableJoin in table.TableJoins)
        {
            TableJoins.Add((TableJoin)tableJoin.Clone()!);
        }

        Initialize(dynamicFactory, table.DbSession);
    }

    /// <summary>
    /// Worked out from the source path and table on first read, then reused.
    /// </summary>
    public bool IsEditable
        => _isEditable ??=
            TableDataUtils.GetIsSourceEditable(Source.Path, GisTableData.Table);

    public bool IsShapefile
        => false;

    /// <summary>
    /// Opens the source file as a new TableSource, and HasLayer follows whether that source carries
    /// a shapefile. If fields were never set up, they are set up from this source. The caller
    /// receives the new source, as CheckExistenceOfIntrasisIdColumn does when it deletes it
    /// afterwards.
    /// </summary>
    public override TableSource? ReloadSource(bool forceInMemory)
    {
        var newTableSource = TableIO.FileToITable(Source.Path);
        HasLayer = newTableSource!.Shapefile != null;
        if (!_initialized) // was not successful at construction (due to binary deserialization)
        {
            HasZentafenIdColumn =
                TableFieldProperties.InitializeExternalFields(newTableSource);
            _initialized = true;
        }

        return newTableSource;
    }
    /// <summary>
    /// A master table takes precedence over the table itself when one is set.
    /// </summary>
    public override ITable GetTable()
        => GisTableData.MasterTable ?? GisTableData.Table;

    public override void CloneTo(GISTable cloneTarget, ref SortedList<string, string> slTableIdMapping)
        => throw new ApplicationException("ExternalTable is the first none abstract class, use Clone()");

    /// <summary>
    /// Builds the copy through the parameterless constructor and records an old-to-new TableId
    /// pair; SortedList.Add throws if this TableId is already in the mapping. A LinkField with a
    /// null key or value becomes default.
    /// </summary>
    public override GISTable Clone(ref SortedList<string, string> slTableIdMapping)
    {
        var cloned =
            new ExternalSceneTable
            {
                Type = Type,
                TableName = TableName,
                Source = Source.Clone() as GisSource,
                HasLayer = HasLayer,
                HasZentafenIdColumn = HasZentafenIdColumn,
                DbSession = DbSession,
                LinkedTableId = LinkedTableId,
                LinkField = LinkField.Key == null || LinkField.Value == null
                        ? default
                        : new KeyValuePair<string, string>(LinkField.Key, LinkField.Value)
            };

        slTableIdMapping.Add(TableId, cloned.TableId);
        foreach (var join in TableJoins)
        {
            cloned.TableJoins.Add((TableJoin)join.Clone()!);
        }

        cloned.TableFieldProperties = (TableFieldProperties)TableFieldProperties.Clone()!;
        cloned._isEditable = _isEditable;
        return cloned;
    }

    public object? Clone(string tableName)
    {
        // Only tables without a layer can be cloned under a new name.
        if (HasLayer)
        {
            throw new NotSupportedException("We don't support cloning of external tables with layers");
        }
        return new ExternalSceneTable(_dynamicFactory, this, tableName);
    }

    /// <summary>
    /// External fields are loaded before base.Initialize runs, so the base sees them already set
    /// up.
    /// </summary>
    internal void Initialize(IDynamicFactory dynamicFactory, IDbSession? dbSession)
    {
        if (!_initialized) // was not successful at construction (due to binary deserialization)
        {
            LoadExternalFields();
        }

        if (dbSession is DbSession)
        {
            dbSession = DbaSession.GetDbaSession(dbSession.ConnectionString, dbSession.IdfFile.FileName);
        }

        base.Initialize(dynamicFactory, dbSession);
    }

    internal override void SetDbSession(IDbSession? dbSession)
    {
        // Re-initialization is requested only when the session really changes and the fields were
        // already set up; otherwise the new session is just stored.
        var needInit = DbSession != dbSession && TableFieldProperties?.IsInitialized == true;
        DbSession = dbSession;

        if (!needInit)
        {
            return;
        }

        TableFieldProperties.RequestInitialization();
        ResetFieldsAfterExternalTableUpdate = true;
    }

    internal void SetShapefile(IShapefile shapefile)
        => GisTableData.Table = new TableSource(shapefile);

    private void LoadExternalFields()
    {
        // With no table yet, this returns and leaves _initialized false, so a later call can try
        // again.
        if ((GisTableData.MasterTable ?? GisTableData.Table) is not { } table)
        {
            return;
        }

        HasZentafenIdColumn =
            TableFieldProperties.InitializeExternalFields(table);
        _initialized = true;
    }

    internal override string GetTableIconResource()
    {
        // HasLayer chooses the icon resource, "TableLayer" or "Table".
        if (!HasLayer)
        {
            return "Table";
        }

        return "TableLayer";
    }

    public override void CheckExistenceOfIntrasisIdColumn()
    {
        // Reloading runs the first-time field initialization, which sets HasZentafenIdColumn; the
        // loaded table is then deleted.
        var tableSource = ReloadSource(true);
        if (tableSource is not null)
        {
            MapUtils.DeleteTable(tableSource, true);
        }
    }

    /// <summary>
    /// With a dynamic factory, a visible field that matches both name and alias gets an editable
    /// descriptor typed from the field's data type, reading values through
    /// DynamicAttributeViewModel. Fields that don't match fall back to the base. Without a factory,
    /// the descriptor reads GetValue&lt;T&gt; at the given index.
    /// </summary>
    internal override DynamicPropertyDescriptor CreateDynamicPropertyDescriptor<T>(string @alias, string name, int index, bool isPwd = false, ZentafenDataType intrasisDataType = ZentafenDataType.NotSet) 
    {
        if (_dynamicFactory is not null)
        {
            var field = TableFieldProperties.AllFields.FirstOrDefault(f => f.IsVisible && f.Name == name && f.Alias == alias);
            if (field is not null)
            {
                return _dynamicFactory.CreateEditableDynamicPropertyDescriptor(name, alias,
                    typeof(TableRow), field.DataType.ToNetType(), (x, _) => ((TableRow)x).DynamicAttributeViewModel(-1, index, false), false) as DynamicPropertyDescriptor;
            }
            return base.CreateDynamicPropertyDescriptor<T>(alias, name, index, isPwd, intrasisDataType);
        }
        else
        {
            return new DynamicPropertyDescriptor(name, alias, typeof(TableRow), typeof(T), (x, _) => ((TableRow)x).GetValue<T>(index), true);
        }
    }
}
