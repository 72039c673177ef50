/*
 * Wraps an external shapefile as a read-only GIS table and serves its rows to a data grid. The
 * constructor stores the original shapefile as the table source. It builds a layer definition when
 * the source has none, then records the map control and feature layer before calling the base
 * Initialize. RefreshTableFromSource turns the table's fields into property descriptors and wraps
 * them, with a row provider over the shapefile and table, in DynamicRows. Class and subclass
 * attribute fields become typed columns described by the session's attribute definitions, and all
 * other fields use the base descriptor. Every cloning entry point throws.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Xml.Serialization;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.Db.Common.DynamicCollection;
using Zentafen.Geometry;
using Zentafen.Imaging;
using Zentafen.Map;
using MapWinGIS;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Point = System.Windows.Point;
using Color = System.Windows.Media.Color;
using SearchOption = System.IO.SearchOption;

namespace Zentafen.Project.Tables
{
	/// <summary>
	/// This table represents any Shapefile that Intrasis can open and load into the map.
	/// </summary>
	public class DynamicExternalTable : GISTable, ICloneableTable
	{
        #region Explicit member declarations
        /// <summary>
        /// Backing store for DynamicRows; assign it through the property so that the rows change
        /// notification is raised.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DynamicDataGridSourceEx<TableRow> _dynamicRows;
	    #endregion

		/// <summary>
		/// the ctor for a GisTable
		/// </summary>
		/// <param name="dynamicFactory"></param>
		/// <param name="dbSession"></param>
		/// <param name="source">provide the source to load from/save to</param>
		/// <param name="mapControl">currently opened mapcontrol</param>
		/// <param name="featureLayer"></param>
		/// <param name="orgShapefile">The original shapefile for this table. This will be used to restore things like Sources to this table, as needed by the user</param>
        public DynamicExternalTable(IDynamicFactory dynamicFactory, IDbSession dbSession, GisSource source, WpfMapControl mapControl, IFeatureLayer featureLayer, IShapefile orgShapefile)
			: base(dynamicFactory, GetNameFromLayerAndSource(featureLayer, source), source, TableType.ExternalTable)
		{
		    HasLayer = true;

			// The original shapefile is kept as the table source, so ReloadSource returns it
			// unchanged and the descriptors and row provider read from it.
			GisTableData.Table = new TableSource(orgShapefile);

            if (Source.LayerDef == null)
            {
                // The project file is the session's IDF file when a session exists, and otherwise
                // the source path. It is kept only if its extension is .idf, compared
                // case-insensitively, so a source path ending in .shp gives a null project file.
                String? projectFile = dbSession != null ? dbSession.IdfFile.FileName : source.Path;
                if (String.Compare(Path.GetExtension(projectFile), ".idf", StringComparison.OrdinalIgnoreCase) != 0)
                {
                    projectFile = null;
                }
                Source.LayerDef = new LayerDef(projectFile, TableName, SpecialLayerQuery.ExternalTables);

                // The geometry type is derived from the shapefile type, and the object type
                // follows from it, staying NotSet when no geometry type could be derived.
                Source.LayerDef.GeometryType = orgShapefile.ShapefileType.ToGeoObjectType().ToGeometryType(true);

                Source.LayerDef.GeoObjectType = Source.LayerDef.GeometryType != GeometryType.NotSet ? Source.LayerDef.GeometryType.ToGeoObjectType() : GeoObjectType.NotSet;
            }

			GisTableData.MapControl = mapControl;
			GisTableData.FeatureLayer = featureLayer;
			
			Source.WspManager = source.WspManager;

			// Initialize is called only after the map control, feature layer and layer definition
			// have been set.
			Initialize(dynamicFactory, dbSession, source.WspManager, mapControl,featureLayer);		    
		}

	    private static string GetNameFromLayerAndSource(IFeatureLayer featureLayer, GisSource source)
	    {
	        // A feature layer names the table by its shapefile's file name, or by its own name
	        // when it has no shapefile. Without a layer, the source path without its extension is
	        // used, so C:\data\roads.shp gives roads.
	        if (featureLayer != null)
	            return (featureLayer.Shapefile == null)
                    ? featureLayer.Name
                    : featureLayer.Shapefile.Filename;
            return Path.GetFileNameWithoutExtension(source.Path);
	    }

        public override void RefreshTableFromSource(bool forceInMemory = false)
		{
		    // The table is treated as having no Zentafen id column. Descriptors are rebuilt from
		    // the stored table and passed, with a new row provider, to DynamicRows, whose setter
		    // raises the rows change.
		    base.HasZentafenIdColumn = false;
		    var props = CreatePropertyDescriptors(GisTableData.Table);
		    DynamicRows = new DynamicDataGridSourceEx<TableRow>(
		        new ExternalGisTableRowProvider(_dynamicFactory, GisTableData.Shapefile, GisTableData.Table), props, true);
		}

		/// <summary>
		/// The Dynamic Rows is a proxy to the collection of rows in this table, which can be either from an attribute table or featureset
		/// </summary>
		[XmlIgnore]
		public DynamicDataGridSourceEx<TableRow> DynamicRows
		{
		    get { return _dynamicRows; }
		    set
		    {
		        _dynamicRows = value;
		        base.OnPropertyChanged(Table.RowsProperty);
		    }
		}

		public bool IsEditable => false;

		public override TableSource ReloadSource(bool forceInMemory)
		{
			// Returns the stored table as it is, with nothing read again, whatever forceInMemory
			// says.
			return GisTableData.Table;
		}

		///<inheritdoc/>
		public override void CloneTo(GISTable cloneTarget,
			ref SortedList<string, string> slTableIdMaping)
		{
			throw new ApplicationException("DynamicExternalTable does not support cloning");
		}

		///<inheritdoc/>
		public override GISTable Clone(ref SortedList<string, string> slTableIdMaping)
		{
			throw new ApplicationException("DynamicExternalTable does not support cloning");
		}

		public object Clone(string tableName)
		{
			throw new ApplicationException("DynamicExternalTable does not support cloning");
		}

        /// <inheritdoc />
        internal override string GetTableIconResource()
        {
            var icon = base.GetTableIconResource();
            // Falls back to the TableLayer icon when the base returns null or an empty string.
            return !String.IsNullOrEmpty(icon) ? icon : "TableLayer";
        }

        IDictionary<int, IDynamicAttributeViewModel> DynamicAttributeVMs { get; set; }

        private IList<PropertyDescriptor> CreatePropertyDescriptors(ITable table)
        {
            // Reset on each descriptor build, so it starts empty every time.
            DynamicAttributeVMs = new Dictionary<int, IDynamicAttributeViewModel>();
            var propDes = new List<PropertyDescriptor>();
            // A missing or empty table yields no columns at all, not even the colour column.
            if (table == null || table.NumRows == 0)
                return propDes;

            // The first column, headed #, shows each row's Color.
            propDes.Add(new DynamicPropertyDescriptor("#", typeof(TableRow), typeof (Color),
                (x,
                    c) => ((TableRow)x).Color, true));

            for (var i = 0; i < table.NumFields; i++)
            {
                int metaId;
                var field = table.Field[i];
                // Field names that parse as a class or subclass attribute key give the attribute
                // definition id in metaId.
                if (TableFieldKeys.IsClassAttributeKey(field.Name, out metaId)
                    || TableFieldKeys.IsSubClassAttributeKey(field.Name, out metaId))
                {
                    var attributeDef = DbSession.DbFacade.Get<IAttributeDef>(metaId);
                    var label = attributeDef.Label;
                    // ReSharper disable once ConvertIfStatementToConditionalTernaryExpression
                    if (attributeDef.ZentafenDataType != ZentafenDataType.ZentafenIdReference)
                    {
                        // The column type follows the attribute's data type: Decimal gives
                        // double?, Integer gives int?, Date gives DateTime?, and anything else
                        // gives string. The index is -1 when FindField cannot match the name.
                        var idx = GetFieldIndex(field.Name);
                        Type theType;
                        if (attributeDef.ZentafenDataType == ZentafenDataType.Decimal)
                        {
                            theType = typeof(double?);
                        }
                        else if (attributeDef.ZentafenDataType == ZentafenDataType.Integer)
                        {
                            theType = typeof(int?);
                        }
                        else if (attributeDef.ZentafenDataType == ZentafenDataType.Date)
                        {
                            theType = typeof(DateTime?);
                        }
                        else //Text is default
                        {
                             theType = typeof(string);
                        }

                        // metaId and idx are declared inside the loop, so each getter lambda
                        // captures its own field's values rather than the last iteration's.
                        propDes.Add(_dynamicFactory.CreateEditableDynamicPropertyDescriptor(
                            field.Name,
                            label,
                            typeof(TableRow), theType,
                            (x, c) => ((TableRow)x).DynamicAttributeViewModel(metaId, idx, false),
                            false));
                    }
                    else
                    {
                        // Id-reference attributes are shown through the plain field descriptor.
                        propDes.Add(GetDynamicPropertyDescriptor(field));
                    }
                }
                else
                {
                    propDes.Add(GetDynamicPropertyDescriptor(field));
                }
            }

		    return propDes;
        }

        public override int GetFieldIndex(string name)
        {
            // Returns -1 when no table is loaded, and otherwise whatever FindField returns.
            return GisTableData.Table?.FindField(name) ?? -1;
        }


        public override void CheckExistenceOfIntrasisIdColumn()
        {
            // ReloadSource as defined here returns GisTableData.Table itself, so the delete branch
            // is skipped. It runs only when a different table instance comes back.
            var table = ReloadSource(true);
            if (table != null && !ReferenceEquals(table, GisTableData.Table))
                MapUtils.DeleteTable(table, true);
        }

    }
}
