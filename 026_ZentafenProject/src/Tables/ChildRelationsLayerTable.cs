using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Serialization;
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DynamicCollection;
using Zentafen.Db.Common.Entities;
using Zentafen.Geometry;
using Zentafen.LibSymbol.Utils;
using Zentafen.Map.Entities;
using Zentafen.Map.Map;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using MapWinGIS;
using NetTopologySuite.Geometries;

namespace Zentafen.Project.Tables
{
    [Serializable]
    [DataContract(Name = "ChildRelationsLayerTable", Namespace = "http://www.zalmerex.se/Intrasis")]
    [XmlRoot(Namespace = "http://www.zalmerex.se/Intrasis")]
    [KnownType(typeof(ZentafenDataTable))]
    public sealed class ChildRelationsLayerTable : ZentafenDataTable
    {
        IList<RelationData> _relations;

        [XmlIgnore]
        private GeoObjectType _geoObjectType = GeoObjectType.NotSet;

        public ChildRelationsLayerTable()
        {
        }

        public ChildRelationsLayerTable(IDynamicFactory dynamicFactory, IDbSession dbSession, ChildRelationsData childRelationsData, WpfMapControl mapControl, GeoObjectType geoObjectType, string layerName)
            : base(dynamicFactory, dbSession, layerName, new GisSource(childRelationsData, dbSession, geoObjectType), IntrasisObjectTableType.ChildRel)
        {
            GeoObjectType = geoObjectType;
            this.LayerName = layerName;

            ChildRelationsTable.InitFields(this.TableFieldProperties, DbSession, true);
            this.IsCreated = false;
            Initialize(dynamicFactory, dbSession);
        }

        #region properties
        internal IShapefile Shapefile { get; set; }

        [DataMember] public string LayerName { get; set; } //ChildRelations_

        [DataMember]
        public GeoObjectType GeoObjectType
        {
            get { return _geoObjectType; }
            set { _geoObjectType = value; }
        }

        [XmlIgnore] public SortedList<GeoObjectType, HashSet<int>> GeoObjClasses { get; private set; }

        /// <summary>
        /// om detta propertybladdning ska ske efter ett tryck på RfreshLayer-symbolen eller inte.
        /// Om tryck -> då ska GeoObject-symbolerna i kartan uppdateras
        /// </summary>
        [XmlIgnore]
        public bool FromRefreshLayer { get; set; }

        [XmlIgnore]
        public ChildRelationsData ChildRelationsData => Source?.ChildRelationsData;
        #endregion properties

        public override TableSource ReloadSource(bool forceInMemory)
        {
            var rows = new List<TableRow>();
            if (ChildRelationsData == null || GeoObjectType == GeoObjectType.NotSet)
            {
                // Without input data or a chosen geometry type no table can be built, so null is
                // returned instead of an empty source.
                return null;
            }

            var childObjects = GetObjectsForTable();
            // GetObjectsForTable returns null only when the input object is missing. Any other
            // result, including an empty list, is already a valid set of children.
            if (childObjects == null)
            {
                // Check if we can display this table
                // If inputObject not null, no objects is a valid result and we can create an empty table
                if (ChildRelationsData.InputObjectIsMissing)
                {
                    // When the input object is missing, the table is still created but left empty
                    // rather than aborted.
                    childObjects = new List<IObject>();
                }
                else
                {
                    return null;
                }
            }

            var cdlist = childObjects.Select(obj => obj.Class).Distinct().ToList();
            var dtlist = childObjects.Select(obj => obj.SubClass).Distinct().ToList();

            //childObjects kommer att innehålla en (unik) lista objekt som relaterar till
            //indata-objektet eller som relaterar till eller som är syskon till ett relaterat objekt tillsammans med
            //tabell-attributet EitherChildOrSibling.
            //Distincta subclasses loopas igenom för att skapa table-kolumner för subklasserns attributdefinitioner.
            //På så vis sparas DataFields för varje del av datasetet som kan svara mot detta layer.

            //Men denna ChildRelationsLayerTable kan bara innehålla objekt med samma geoObjektType och svara mot ett visst
            //geometrilayer beroende på detta tabell-attributs inställning.
            //Detta innebär att verktygen för att editera enskilda objekt bara kan anropas från ett datalayer, om bara ett classDef finns
            //i childObjects. Om fler classDefs finns i childObjects, ska hela layermappen i sidopanelen minimeras och alla dataobjektverktyg
            //och exportverktyget i childRelationstabellen göras oaktiva. Om åtgärderna görs från ett geometrilayer blir det lättare
            //att skilja på GeoObjects olika Object-typer.
            
            //Om inget childObject intaffar kan inte objektet editeras/exporteras i tabellen med childobjects utan alla råden förblir
            //inaktiva. Detta kommer i regel handla om objekt som i sin tur har relationer med andra objekt som inte har några geemetrier.

            var setConstructionTableColumns = TableFieldProperties.ExternalFields.Count == 0;
            // ClassDef and SubClassDef are reassigned only on first construction (no external
            // fields yet) or when all children share one class. With mixed classes on a refresh,
            // the earlier definitions are kept.
            if (setConstructionTableColumns || cdlist.Count == 1)
            {
                // A single shared class or subclass is kept. Several distinct ones give null, so
                // no class-specific attribute columns are added.
                ClassDef = cdlist.Count == 1 ? cdlist[0] : null;
                SubClassDef = dtlist.Count == 1 ? dtlist[0] : null;
            }

            // lägesbestämning, klasser, subklasser och attributvärden ska tillhöra samma GeoObjecttype som layern avser. THIS förväntas redan vara satt
            if (ClassDef != null)
            {
                // varje classDef har sin egen uppsättning attributvärden
                foreach (var attributeMember in ClassDef.ObjectDef.AttributeMembers.Where(am => am.IsVisible && am.AttributeDef.ZentafenDataType != ZentafenDataType.Nokey && am.AttributeDef.ZentafenDataType != ZentafenDataType.Text))
                {
                    var metaid = attributeMember.AttributeDef.MetaId;
                    var fieldType = attributeMember.AttributeDef.ZentafenDataType.FromIntrasisDataType();
                    var tableField = new TableField(attributeMember.AttributeDef.Label.ToString(), TableFieldKeys.GetClassAttributeKey(metaid), fieldType) { IsVisible = true };

                    // Columns are keyed by MetaId, and a field already present is kept. This lets
                    // repeated reloads run without adding duplicates.
                    if (!TableFieldProperties.ClassAttributes.ContainsKey(metaid))
                    {
                        TableFieldProperties.ClassAttributes.Add(metaid, tableField);
                    }
                }

                if (SubClassDef != null)
                {
                    foreach (var attributeMember in SubClassDef.ObjectDef.AttributeMembers.Where(am => am.IsVisible && am.AttributeDef.ZentafenDataType != ZentafenDataType.Nokey && am.AttributeDef.ZentafenDataType != ZentafenDataType.Text))
                    {
                        var metaid = attributeMember.AttributeDef.MetaId;
                        var fieldType = attributeMember.AttributeDef.ZentafenDataType.FromIntrasisDataType();
                        var tableField = new TableField(attributeMember.AttributeDef.Label.ToString(), TableFieldKeys.GetSubclassAttributeKey(metaid), fieldType) { IsVisible = true };

                        if (!TableFieldProperties.SubClassAttributes.ContainsKey(metaid))
                        {
                            TableFieldProperties.SubClassAttributes.Add(metaid, tableField);
                        }
                    }
                }
            }

            // Set fields equal to current the installation
            if (setConstructionTableColumns)
            {
                // InitFields runs again after the attribute columns are collected so the standard
                // child-relation columns reflect the current installation.
                ChildRelationsTable.InitFields(TableFieldProperties, DbSession, true);
            }

            HasZentafenIdColumn = true;
            HasLayer = true;

            var geoObjType = GeoObjectType;
            var shpType = geoObjType.ToShpfileType(true, true);
            // -1 is used when the system object or its coordinate-system attribute is absent.
            var coordinateSystemId = -1;
            var systemObject = this.DbSession.DbFacade.GetSystemObject();
            if (systemObject != null)
            {
                var id = systemObject.GetIntAttributeValue(SystemDefinitions.AttributeCoordinateSystemMetaId, true);

                if (id.HasValue)
                {
                    coordinateSystemId = id.Value;
                }
            }

            List<IAttributeDef> attributeDefs = null;

            if (ClassDef != null)
            {
                if (SubClassDef != null)
                {
                    // Union removes attribute definitions shared by class and subclass, so each
                    // appears once.
                    attributeDefs = ClassDef.ObjectDef.AttributeMembers.Select(am => am.AttributeDef).Union(SubClassDef.ObjectDef.AttributeMembers.Select(am => am.AttributeDef)).ToList();
                }
                else
                {
                    attributeDefs = ClassDef.ObjectDef.AttributeMembers.Select(am => am.AttributeDef).ToList();
                }
            }

            var table = MakeEmptyShapefile("ChildRelationsLayerTable_{0}", out var slFields, true, true, coordinateSystemId, shpType);
            table.Table.DumpFieldsEx("ChildRelationsLayerTable");  

            //MainLayer!!
            var uniqueSymbols = new HashSet<int>();
            GeoObjClasses = new SortedList<GeoObjectType, HashSet<int>>();

            var idCol = slFields.ContainsKey(TableFieldKeys.GeoObjectId) ? slFields[TableFieldKeys.GeoObjectId] : -1;
            var symbolCol = slFields.ContainsKey(TableFieldKeys.SymbolId) ? slFields[TableFieldKeys.SymbolId] : -1;

            //go through the child-objects in _childObjects and check if there are any geoobjects in there
            foreach (var childObject in childObjects)
            {
                // Only geo relations whose geometry matches this layer's type are added. A child
                // object with several matching geometries gives several shapes and rows.
                var geoObj = childObject.GeoRels.Where(geoRel => geoRel.GeoObject != null && geoRel.GeoObject.Meta.GeoObjectType == geoObjType);

                foreach (var geoRel in geoObj)
                {
                    // If converting or adding the shape throws, the error is only logged and the
                    // loop continues with selected still -1. The cell writes and row below still
                    // run for that geo relation.
                    int selected = -1;
                    try
                    {
                        var shp = geoRel.GeoObject.Geometry.ToShape() as Shape;
                        selected = table.EditAddShape(shp);
                    }
                    catch (Exception e)
                    {
                        Kernel32.DebugLog(e.ToString());
                    }

                    //byt OID mot public_id
                    var ft = geoRel.GeoObject.Meta.GeoObjectType;
                    var symbolId = geoRel.GeoObject.SymbolId;

                    if (symbolId != null)
                        uniqueSymbols.Add(symbolId.Value);

                    // A column index of -1 means the shapefile lacks that field, so the write is
                    // skipped.
                    if (idCol != -1)
                        table.EditCellValue(idCol, selected, geoRel.GeoObject.Object.PublicId);

                    if (symbolCol != -1)
                        table.EditCellValue(symbolCol, selected, symbolId);

                    // Class ids are grouped by geometry type. Later they select the class
                    // definitions used to build the layer symbol.
                    if (!GeoObjClasses.ContainsKey(ft))
                        GeoObjClasses.Add(ft, new HashSet<int>());

                    GeoObjClasses[ft].Add(childObject.ClassId);

                    //Updates datafields only
                    SetTableData(table, selected, slFields, childObject);
                    ChildRelationsTable.SetChildRelationsTableData(table.Table, selected, TableFieldProperties, attributeDefs, slFields, _relations, childObject, geoRel);

                    // Each row listens for property changes through TableRow_PropertyChanged.
                    var row = new TableRow(_dynamicFactory, DbSession, childObject);
                    row.PropertyChanged += TableRow_PropertyChanged;
                    rows.Add(row);
                }
            }

            //om detta layer/denna tabell inte finns ska FeatureLayer skapas, annars ska bara Shapefile-propertyn uppdateras
            if (GisTableData.FeatureLayer == null || FromRefreshLayer)
            {
                GisTableData.FeatureLayer = new FeatureLayer(table, LayerName, false, null);
                GisTableData.FeatureLayer.Expanded = true;

                // NOTE! Only the geometry layer class is given as argument
                // The uniqueSymbols may span more than one class, if tables with several geoObjects having the same symbol, see WIKI. Then all child classes possess the same symbol anyway.
                var cdl = DbSession.DbFacade.ListEntitiesOfIType<IClassDef>().Where(cd => GeoObjClasses.TryGetValue(geoObjType, out var classIds) && classIds.Contains(cd.MetaId)).ToList();
                var geometryLayerSymbol = SymbolsUtils.MakeUniqueValueSymbol(cdl, uniqueSymbols, GeoObjectType);

                if (geometryLayerSymbol != null)
                {
                    GisTableData.FeatureLayer.Symbol = geometryLayerSymbol;
                }
                else
                {
                    // When the unique-value symbol cannot be made, the field list is dumped for
                    // diagnosis and a plain black symbol of size 4 is used, so the layer still
                    // draws.
                    table.Table.DumpFieldsEx("MakeUniqueValueSymbol() failed");
                    // Precocious solution at first, Problem remains
                    // col 13 = Symbol klumpar sig ihop i ValueRender Shapfile2.
                    // 'Symbol' är enda kolumnen utan rubrik i resultattabellen
                    var precociousSymbol = SymbolsUtils.MakeSimpleSymbol(table.ShapefileType.ToGeoObjectType(), System.Windows.Media.Colors.Black, size: 4);
                    GisTableData.FeatureLayer.Symbol = precociousSymbol;
                }
            }
            else
            {
                // Attributdefinitionerna i GisTableData.FeatureLayer.Shapefile stämmer inte med kolumnerna i TABLEN
                GisTableData.FeatureLayer.UpdateShapefile(table, null, null);
            }

            // The refresh request is consumed here so the next reload reuses the existing layer
            // again.
            FromRefreshLayer = false;

            Shapefile = table;

            return new TableSource(Shapefile);
        }

        public override void RefreshTableFromSource(bool forceInMemory = false)
        {
            HasZentafenIdColumn = true;

            // Entities are unloaded only if a table existed before. Loading then always follows so
            // the child relations are read fresh from the database.
            var hadTable = GisTableData.Table != null;
            GisTableData.Table = null;
            if (hadTable)
            {
                ChildRelationsData.UnLoadEntities();
            }

            ChildRelationsData.LoadEntities(DbSession);

            // Ny lista skapas från DB
            ChildRelationsData.GetChildRelations();
            // The base refresh is expected to rebuild the shapefile via ReloadSource. If that
            // yields nothing, the layer is left untouched.
            base.RefreshTableFromSource(forceInMemory);

            if (Shapefile == null)
            {
                return;
            }

            // An existing layer keeps its symbol and only gets the new shapefile. A new layer is
            // created only when none exists.
            if (GisTableData.FeatureLayer != null)
            {
                GisTableData.FeatureLayer.UpdateShapefile(Shapefile,null, null);
            }
            else
            {
                GisTableData.FeatureLayer = new FeatureLayer(Shapefile, LayerName);
            }
        }

        public override GISTable Clone(ref SortedList<string, string> slTableIdMapping)
        {
            var newTable = new ChildRelationsLayerTable();

            // LayerName and GeoObjectType are copied after CloneTo. The parameterless constructor
            // leaves GeoObjectType Undefined, and ReloadSource returns null for that value.
            CloneTo(newTable, ref slTableIdMapping);

            // Post-Clone
            newTable.LayerName = LayerName;
            newTable.GeoObjectType = GeoObjectType;

            return newTable;
        }

        /// <summary>
        /// Gets input GeoObject, child relations and children GeoObjects from DbSession
        /// </summary>
        /// <returns></returns>
        private IList<IObject> GetObjectsForTable()
        {
            // Without input data an empty list is returned, not null, so callers treat it as a
            // valid empty result.
            if (ChildRelationsData == null)
            {
                return new List<IObject>();
            }

            // Entities are loaded lazily, only when ChildRelationsData reports it needs them.
            if (ChildRelationsData.LoadEntitiesNeeded)
            {
                ChildRelationsData.LoadEntities(DbSession);
            }

            if (ChildRelationsData.InputObjectIsMissing)
            {
                return null;
            }

            // _relations is cached here and passed with each row to SetChildRelationsTableData in
            // ReloadSource, so it must be set before rows are filled.
            _relations = ChildRelationsData.GetChildRelations();
            var childObjects = _relations.Select(childRelation => childRelation.Child).ToList();

            // output can apparently be emtpy (not null, if not InputObjectIsMissing) if the parent objects children or siblings don't have geometries
            return childObjects;
        }

        public IFeatureLayer GetLayer()
        {
            return GisTableData.FeatureLayer;
        }
    }
}
