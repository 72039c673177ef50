/*
 * Abstract base for the tables behind 3D scene layers: a subclass supplies the MapWinGIS table,
 * and this class fills in rows, the class definitions and the selection around it. The layer-based
 * constructor loads class and subclass definitions, builds an empty row source and refreshes it
 * from the source. GetFields and RefreshTableIfNull fall back to that refresh when no table is
 * available. The selected object ids are serialized, and the deserialization hooks keep them a
 * non-null list.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Zentafen.Common;
using Zentafen.DataAccess;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DynamicCollection;
using Zentafen.Db.Common.Entities;
using static Zentafen.Db.Common.TableFieldKeys;
using Zentafen.Import;
using Zentafen.Map;
using Zentafen.Map.Entities;
using Zentafen.Project.Tables;
using Zentafen.ProjectConversion;
using SpecialLayerQuery = Zentafen.Map.SpecialLayerQuery;
using Zentafen.ProjectConversion.Project;
using MapWinGIS;

namespace Zentafen.Project.Scene;

/// <summary>
/// Scene table is a different type of table than in GIS projects.
/// </summary>
[DataContract(Name = nameof(BaseSceneTable), Namespace = "http://www.heritage.example/Intrasis")]
[KnownType(typeof(SceneTable))]
[KnownType(typeof(ExternalSceneTable))]
public abstract class BaseSceneTable : GISTable
{
    /// <summary>
    /// Backing list for SelectedObjectIds; every constructor and both deserialization hooks set it
    /// to a list, so it is not null unless a caller assigns null.
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    protected List<int> _selectedObjectIds;

    /// <summary>
    /// Retrieves the MapWinGis table, for files this reads the dbf file at the current time.
    /// </summary>
    public abstract ITable GetTable();

    /// <summary>
    /// Property name passed to OnPropertyChanged when the selection list is replaced.
    /// </summary>
    public static string SelectedObjectIdsProperty => nameof(SelectedObjectIds);

    /// <summary>
    /// Not a DataMember, so it is not serialized and is only set by the layer-based constructor or
    /// internal code.
    /// </summary>
    [XmlIgnore]
    public SceneLayer SceneLayer { get; internal set; }

    /// <summary>
    /// Only replacing the whole list raises the change notification; adding to or removing from the
    /// existing list does not.
    /// </summary>
    [DataMember]
    public List<int> SelectedObjectIds
    {
        get { return _selectedObjectIds; }
        set
        {
            _selectedObjectIds = value;
            OnPropertyChanged(SelectedObjectIdsProperty);
        }
    }

    internal BaseSceneTable()
    {
        _selectedObjectIds = [];
    }

    protected BaseSceneTable(IDynamicFactory dynamicFactory, string name, GisSource source, TableType tableType) : base(dynamicFactory, name, source, tableType)
    {
        _selectedObjectIds = [];
    }

    /// <summary>
    /// Name and source are taken from the layer and the table type is always SceneTable.
    /// </summary>
    protected BaseSceneTable(SceneLayer sceneLayer, IDbSession dbSession, IDynamicFactory dynamicFactory) : base(dynamicFactory, sceneLayer.Name, sceneLayer.Source, TableType.SceneTable)
    {
        SceneLayer = sceneLayer;
        // A session of the common DbSession type is replaced by a DbaSession opened with the same
        // connection string and file name, and the replacement is what gets stored and used for
        // lookups below.
        if (dbSession is Zentafen.Common.DbSession)
        {
            dbSession = DbaSession.GetDbaSession(dbSession.ConnectionString, dbSession.IdfFile.FileName);
        }
        // Definitions are loaded only when both a session and a layer definition exist; an id of
        // zero or less means none.
        if (dbSession != null && SceneLayer.LayerDef != null)
        {
            if (SceneLayer.LayerDef.ClassId > 0)
            {
                ClassDef = dbSession.DbFacade.Get<IClassDef>(SceneLayer.LayerDef.ClassId);
            }
            if (SceneLayer.LayerDef.SubClassId > 0)
            {
                SubClassDef = dbSession.DbFacade.Get<ISubClassDef>(SceneLayer.LayerDef.SubClassId);
            }
        }

        if (SceneLayer.LayerDef != null)
        {
            if (SceneLayer.LayerDef.SpecialLayerQuery == SpecialLayerQuery.ContourCircle || SceneLayer.LayerDef.SpecialLayerQuery == SpecialLayerQuery.ContourElInTrans || SceneLayer.LayerDef.SpecialLayerQuery == SpecialLayerQuery.ContourRail)
            {
                HasZentafenIdColumn = !SceneLayer.Source.AsOtherDb;
            }
        }
        // Marks the table as layer-backed and keeps the (possibly replaced) session for later
        // database work.
        HasLayer = true;
        DbSession = dbSession;
        HasZentafenIdColumn = true;

        // Rows must exist before RefreshTableFromSource runs, so it is created empty with no
        // columns first.
        Rows = new DynamicDataGridSource<TableRow>(new List<TableRow>(), new List<PropertyDescriptor>(), true);
        RefreshTableFromSource(false);
    }

    /// <summary>
    /// Returns the public id from the db, if the value is -1 the value is not found.
    /// Use this to popup a row in a db form.
    /// </summary>
    /// <returns></returns>
    public int PublicIdFromOid(int oid)
    {
        // The first row whose Oid matches wins if several match; -1 comes back when there is no
        // such row or the row has no ZentafenObject.
        return Rows.UnwrappedItems.FirstOrDefault(tRow => tRow.Oid == oid)?.ZentafenObject?.PublicId ?? -1;
    }

    public IFields GetFields()
    {
        // GetTable is called again after the refresh rather than reused, so a table that still
        // cannot be read gives null here.
        RefreshTableIfNull();
        var table = GetTable();
        if (table == null)
        {
            return null;
        }
        return table.Fields();
    }

    public void RefreshTableIfNull()
    {
        // A refresh happens only when no table is returned; an existing table is left as it is.
        if (GetTable() == null)
        {
            RefreshTableFromSource(false);
        }
    }

    /// <summary>
    /// Set initial selection
    /// </summary>
    /// <param name="selectedIds"></param>
    internal void InitialSelectionSetup(HashSet<int> selectedIds)
    {
        // When a delegate is set, it gets the whole id set and sets the selection itself; the rows
        // are not touched here.
        if (SelectionBoosterDelegate != null)
        {
            SelectionBoosterDelegate.Invoke(selectedIds, false, false);
        }
        else
        {
            // Every row is set, so rows whose Oid is not in the set are cleared and an empty set
            // clears all.
            foreach (var tableRow in Rows.UnwrappedItems)
            {
                tableRow.IsSelected = selectedIds.Contains(tableRow.Oid);
            }
        }
    }

    /// <summary>
    /// The data contract serializer does not run constructors, so the list is set here before
    /// members are read.
    /// </summary>
    [OnDeserializing]
    void OnDeserializingMethod(StreamingContext context)
    {
        _selectedObjectIds = [];
    }

    [OnDeserialized]
    private void OnDeserializedMethod(StreamingContext context)
    {
        // Guards against a stream that stored a null list, then lets the base class finish its own
        // deserialization.
        _selectedObjectIds ??= [];
        base.OnDeserializedMethod(context);
    }
}
