using System;
using System.IO;
using System.Linq;
using System.Collections;
using System.Data;
using System.Diagnostics;
using System.Xml.Serialization;
using System.Runtime.Serialization;
using System.Collections.Generic;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.Map;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.Import.Utils;
using Zentafen.Project.Tables;
using MapWinGIS;
using Zentafen.Map.Utils;
using Zentafen.Project;
using Zentafen.LibSymbol;
using System.Data.Common;
using Zentafen.Db.Common.DynamicCollection;
using System.Dynamic;
using System.Xml.Linq;
using Zentafen.DataAccess;

namespace Zentafen.Project.Tables
{
	/// <summary>
	/// Class represents a table or layer loaded from an external data source (file, table, etc.). May have a spatial component and/or a geometry component.
	/// </summary>
	[DataContract(Name = "ExternalTable", Namespace = "http://www.heritage.example/Intrasis")]
	[Serializable()]
	[XmlRoot(Namespace = "http://www.heritage.example/Intrasis")]
	public class ExternalTable : GISTable, ICloneableTable
	{
		#region Fields
		#region Private fields

		private bool _initialized;

		[DebuggerBrowsable(DebuggerBrowsableState.Never)]
		private bool? _isEditable;
		#endregion
		#endregion

		#region Properties

		/// <summary>
		/// get[bool] True if editable, false if data source is read-only
		/// </summary>
		public bool IsEditable
        {
            get
            {
				// Editability is looked up from the source once and then cached for the life of
				// the instance.
				bool? ie = _isEditable;
				if (ie == null)
                {
					_isEditable = TableDataUtils.GetIsSourceEditable(this.Source.Path, this.GisTableData.Table);
				}
					
				return (bool)_isEditable;
            }
        }

		public bool IsShapefile { get => GisTableData.IsShapefile;}

		/// <summary>
		/// A file geodatabase is recognised by ".gdb|" in the path, compared case-sensitively.
		/// </summary>
		public bool SourceIsFileGdb => Source?.Path?.Contains(".gdb|") ?? false;

		#endregion

		#region Public methods

		public void AddField(TableField newField)
		{
			try
			{
				var isSourceXls = TableDataUtils.GetIsSourceXls(Source.Path);

				TableFieldProperties.ExternalFields.Add(new TableField(newField));

				RefreshTableFromSource();

			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}

		}


		public void DeleteField(TableField field)
        {
			try
			{
				TableFieldProperties.ExternalFields.Remove(field);

				RefreshTableFromSource();
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
		}

		public void UpdateField(TableField field, string originalName)
		{
			try
			{
				var properties = Rows.GetPropertyDescriptors().ToList();
				
				// If originalName is not found, idx is -1 and the indexing throws. The exception
				// is logged and the descriptors stay unchanged.
				int idx = properties.FindIndex(pd => pd.Name == originalName);

				properties[idx] = GetDynamicPropertyDescriptor(field);

				Rows.ResetPropertyDescriptors(properties);
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
		}

		public void AddImportFileFields()
		{
			try
			{
				// Only paths ending in .shp, in any letter case, get the import fields. Other
				// sources are only refreshed.
				if (Source.Path.ToLower().EndsWith(".shp"))
				{
					var fieldsToEnsure = new List<TableField>()
					{
						new TableField("GeoCode", true, TableFieldDataType.Short, "GeoCode", 2),
						new TableField("Id", true, TableFieldDataType.Int, "Id", 8),
						new TableField("ObjectCode", true, TableFieldDataType.String, "ObjectCode", 2),
						new TableField("Z", true, TableFieldDataType.Double, "Z", 16),
						new TableField("ObjectRef", true, TableFieldDataType.String, "ObjectRef", 32)
					};

			        GisTableData.Table.StartEditingTable();

					foreach (var ensureField in fieldsToEnsure)
					{
						var existing = GisTableData.Table.FindField(ensureField.Name);

						// Fields that already exist by name are left untouched, so repeated calls
						// add nothing and register no duplicates.
						if (existing == -1)
						{
							// Doubles get 2 decimals and all other types get 0; for example, Z
							// becomes a double of width 16 with 2 decimals.
							var decimals = ensureField.DataType == TableFieldDataType.Double ? 2 : 0;
							existing = GisTableData.Table.EditAddField(ensureField.Name, ensureField.DataType.ToFieldType(), decimals, ensureField.Length);

							var field = GisTableData.Table.Field[existing];
							field.Alias = ensureField.Alias;

							// Only fields actually added to the source are registered as external
							// fields.
							TableFieldProperties.ExternalFields.Add(new TableField(ensureField));
						}
					}

					GisTableData.Table.StopEditingTable();

					// Fields added above go to the layer's table. For a reprojected layer they are
					// also added to the file at its data source, which is opened separately and
					// then saved and closed.
					if (GisTableData.FeatureLayer?.Reprojected ?? false)
                    {
						var path = GisTableData.FeatureLayer.GetDataSource();
						var shapefile = MapUtils.OpenFilename(path, out int _, false) as Shapefile;

						if (shapefile != null)
						{
							shapefile.Table.StartEditingTable();
							// The shapefile is put into shape editing mode before fields are added
							// to it.
							shapefile.StartEditingShapes(true);

							foreach (var ensureField in fieldsToEnsure)
							{
								var existing = shapefile.Table.FindField(ensureField.Name);

								if (existing == -1)
								{
									var decimals = ensureField.DataType == TableFieldDataType.Double ? 2 : 0;
									existing = shapefile.EditAddField(ensureField.Name, ensureField.DataType.ToFieldType(), decimals, ensureField.Length);

									var field = shapefile.Table.Field[existing];
									field.Alias = ensureField.Alias;
								}
							}

							shapefile.Save();
							shapefile.Close();
						}

					}

				}

				RefreshTableFromSource();

			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}

		}

		/// <summary>
		/// Loads the table source from the source path. <br/>
		/// This method may update the internal fields of this class, such as <see cref="HasLayer"/> and <see cref="TableFieldProperties"/>.
		/// </summary>
		/// <param name="forceInMemory">Not used by this implementation.</param>
		/// <returns>Loaded source or null if the path is a layer file</returns>
		public override Map.Entities.TableSource ReloadSource(bool forceInMemory)
        {
			// Layer files give null, so callers must handle a null source.
			if (MapUtils.IsLyrFile(this.Source.Path))
				return null;

			this.HasLayer = MapUtils.IsLayerSource(this.Source.Path);

			Map.Entities.TableSource tableData;
			// Source kinds are tested in this order and the first match wins. Non-spatial
			// geopackages are read as plain tables.
			if (MapUtils.IsShapefileLayerSource(this.Source.Path))
			{
				tableData = new Map.Entities.TableSource(MapUtils.OpenShapefile(this.Source.Path, out _));
			}
			else if (MapUtils.IsGmlFile(this.Source.Path))
			{
				tableData = new Map.Entities.TableSource(MapUtils.OpenFilename(this.Source.Path, out _, false) as IOgrLayer);
			}
			else if (MapUtils.IsOgrLayerSource(this.Source.Path))
			{
				tableData = new Map.Entities.TableSource(MapUtils.CreateOgrLayerFromPath(this.Source.Path));
			}
			else if (MapUtils.IsGpkgPath(this.Source.Path) && !MapUtils.IsGpkgSpatial(this.Source.Path))
			{
				tableData = new Map.Entities.TableSource(TableIO.GpkgToITable(this.Source.Path));
			}
			else
			{				
				tableData = TableIO.FileToITable(this.Source.Path);
			}
			
			// External fields and HasZentafenIdColumn are set only by the first load that returns
			// a table. Later reloads return fresh data but leave the field list and the id flag
			// unchanged.
			if (!_initialized && tableData != null)
			{
				HasZentafenIdColumn = TableFieldProperties.InitializeExternalFields(tableData);

				_initialized = true;
			}

			return tableData;
        }


		/// <summary>
		/// This is not valid operation. Instead call <see cref="Clone(ref SortedList{string, string})"/>.
		/// </summary>
		/// <param name="cloneTarget"></param>
		/// <param name="slTableIdMapping"></param>
		public override void CloneTo(GISTable cloneTarget, ref SortedList<string, string> slTableIdMapping)
		{
			throw new System.ApplicationException("ExternalTable is the first none abstract class, use Clone()");
		}

		public override GISTable Clone(ref SortedList<string, string> slTableIdMapping)
		{
			var mdl = new ExternalTable();
			// SortedList.Add throws if this TableId is already mapped.
			slTableIdMapping.Add(this.TableId, mdl.TableId);

			mdl.Type = this.Type;
			mdl.TableName = this.TableName;
			mdl.Source = this.Source.Clone() as GisSource;
			mdl.HasLayer = this.HasLayer;
			mdl.HasZentafenIdColumn = this.HasZentafenIdColumn;
			mdl.DbSession = this.DbSession;
			mdl.LinkedTableId = this.LinkedTableId;
			// The link field is carried over only when both key and value are set, otherwise it
			// stays the default pair.
			mdl.LinkField = this.LinkField.Key == null || this.LinkField.Value == null
				? default(KeyValuePair<string, string>)
				: new KeyValuePair<string, string>(this.LinkField.Key, this.LinkField.Value);

			foreach (var join in this.TableJoins)
			{
				mdl.TableJoins.Add(join.Clone() as TableJoin);
			}

			mdl.TableFieldProperties = this.TableFieldProperties.Clone() as TableFieldProperties;

			// The cached editability is carried over, so the clone does not query the source
			// again.
			mdl._isEditable = this._isEditable;

			return mdl;
		}

		public override void CheckExistenceOfIntrasisIdColumn()
        {
			if (MapUtils.IsGpkgPath(Source.Path))
            {
				var content = MapUtils.GetGpkgContentFields(Source.Path);
				// With no content list the current HasZentafenIdColumn value is kept.
				if (content == null) return;

				HasZentafenIdColumn = false;
				foreach (var fieldName in content)
				{					
					// Either column name counts, compared case-insensitively under the current
					// culture.
					if (String.Compare(fieldName, Strings.IntrasisId, StringComparison.CurrentCultureIgnoreCase) == 0 || String.Compare(fieldName, TableFieldKeys.PublicId, StringComparison.CurrentCultureIgnoreCase) == 0)
					{
						HasZentafenIdColumn = true;
						break;
					}

				}
				return;
			}

			// The source is loaded only for its side effects: it updates HasLayer and, if fields
			// are not yet initialized, HasZentafenIdColumn. The loaded table is then deleted.
			var tableData = ReloadSource(true);

            if (tableData != null)
            { 
				MapUtils.DeleteTable(tableData);
            }
			
        }

		/// <summary>
		/// Clones the ExternalTable by re-creating it from its original source path. 
		/// GIS layers is not retrieved and HasLayer is set to false in the cloned instance.
		/// </summary>
		public object Clone(string tableName)
		{
			// Tables with a layer cannot be cloned this way, and the clone never has a layer.
			if (this.HasLayer)
				throw new NotSupportedException("We don't support cloning of external tables with layers");

			return new ExternalTable(this._dynamicFactory, this, tableName);
		}
		#endregion

		#region private constructors

		internal ExternalTable()
        {
			Type = TableType.ExternalTable;
		}

		/// <summary>
		/// Constructor for external table by a GisSource
		/// </summary>
		/// <param name="dynamicFactory"></param>
		/// <param name="dbSession"></param>
		/// <param name="sourcePath">ExternalTablesProvider path, translated to whole path to text-file or GIS-layer.</param>
		/// <param name="dataTable"></param>
		public ExternalTable(IDynamicFactory dynamicFactory, IDbSession dbSession, string sourcePath, DataTable dataTable)
			: this(dynamicFactory, dbSession, sourcePath, TableIO.ConvertDataTableToITable(dataTable))
		{
		}

		/// <summary>
		/// Constructor for external table by a GisSource
		/// </summary>
		/// <param name="dynamicFactory"></param>
		/// <param name="dbSession"></param>
		/// <param name="sourcePath">ExternalTablesProvider path, translated to whole path to text-file or GIS-layer.</param>
		/// <param name="table"></param>
		public ExternalTable(IDynamicFactory dynamicFactory, IDbSession dbSession, string sourcePath, ITable table) 
			: base(dynamicFactory, Path.GetFileName(sourcePath.Contains('|') ? sourcePath.Split('|')[1] : sourcePath), new GisSource(sourcePath), TableType.ExternalTable)
		{
			GisTableData.Table = new Map.Entities.TableSource(table);

			if (dbSession is Zentafen.Common.DbSession)
			{
				dbSession = DbaSession.GetDbaSession(dbSession.ConnectionString, dbSession.IdfFile.FileName);
			}

			this.Initialize(dynamicFactory, dbSession);
		}

		/// <summary>
		/// Constructor for GIS layer (uses GisSource.Path as source, like for text-file or GIS-layer.)
		/// </summary>
		/// <param name="dynamicFactory"></param>
		/// <param name="dbSession"></param>
		/// <param name="source"></param>
		/// <param name="table"></param>
		public ExternalTable(IDynamicFactory dynamicFactory, IDbSession dbSession, GisSource source, ITable table) 
			: base(dynamicFactory, Path.GetFileName(source.Path.Contains('|') ? source.Path.Split('|')[1] : source.Path), new GisSource(source.Path), TableType.ExternalTable)
		{
			GisTableData.Table = new Map.Entities.TableSource(table);

			if (dbSession is Zentafen.Common.DbSession)
			{
				dbSession = DbaSession.GetDbaSession(dbSession.ConnectionString, dbSession.IdfFile.FileName);
			}

			this.Initialize(dynamicFactory, dbSession);
		}

		/// <summary>
		/// Constructor for GIS layer.
		/// </summary>
		/// <param name="dynamicFactory"></param>
		/// <param name="dbSession"></param>
		/// <param name="source">GisSource</param>
		/// <param name="mapControl">Reference to map control</param>
		/// <param name="featureLayer">Reference to shapefile/ogr-layer/table layer</param>
		/// <param name="table">MapWinGIS.Table</param>
		public ExternalTable(IDynamicFactory dynamicFactory, IDbSession dbSession, GisSource source, WpfMapControl mapControl, IFeatureLayer featureLayer, ITable table) : 
			base(dynamicFactory, GetNameFromLayerAndSource(featureLayer, source), source, TableType.ExternalTable)
		{
			this.HasLayer = true;
			GisTableData.Table = new Map.Entities.TableSource(table, featureLayer);

			// create LayerDef for new layer, if it's first time adding the database to map.
			if (Source.LayerDef == null)
			{
				// The layer definition keeps a database path only if it ends in .idf, in any
				// letter case; any other path becomes null.
				var dbPath = dbSession != null ? dbSession.IdfFile.FileName : source.Path;

				var ext = Path.GetExtension(dbPath);

				if (String.Compare(ext, ".idf", StringComparison.OrdinalIgnoreCase) != 0)
					dbPath = null;

				Source.LayerDef = new LayerDef(dbPath, TableName, SpecialLayerQuery.ExternalLayer);
				Source.LayerDef.GeometryType = featureLayer.GeometryType;
				// GeometryType None maps to GeoObjectType Unknown.
				Source.LayerDef.GeoObjectType = Source.LayerDef.GeometryType != Db.Common.Entities.GeometryType.None ? Source.LayerDef.GeometryType.ToGeoObjectType() : GeoObjectType.NotSet;

				// An existing unique id on the layer is kept.
				if (string.IsNullOrWhiteSpace(featureLayer.UniqueId))
					featureLayer.SetUniqueId(this.Source.LayerDef.Guid, false);
			}

			this.Initialize(dynamicFactory, dbSession, source.WspManager, mapControl, featureLayer);
		}


		/// <summary>
		/// Constructor for cloning without GIS layer.
		/// </summary>
		/// <param name="dynamicFactory"></param>
		/// <param name="table"></param>
		/// <param name="name"></param>
		private ExternalTable(IDynamicFactory dynamicFactory, ExternalTable table, string name) :
			base(dynamicFactory, name, (GisSource)table.Source.Clone(), TableType.ExternalTable)
		{
			GisTableData.Table = table.GisTableData.Table;
			ClassDef = table.ClassDef;
			SubClassDef = table.SubClassDef;
			TableFieldProperties = (TableFieldProperties)table.TableFieldProperties.Clone();
			LinkedTable = table.LinkedTable;
			LinkField = table.LinkField;
			
			foreach(TableJoin j in table.TableJoins)
            {
				TableJoins.Add((TableJoin)j.Clone());
            }

			this.Initialize(dynamicFactory, table.DbSession);
		}
		#endregion
		#region private helper methods
		/// <summary>
		/// If the layer has an alias it is returned, otherwise the layer name is returned. Without a layer the filename (without ext) is returned.
		/// </summary>
		/// <param name="featureLayer"></param>
		/// <param name="source"></param>
		/// <returns></returns>
		private static string GetNameFromLayerAndSource(IFeatureLayer featureLayer, GisSource source)
		{
			if (featureLayer != null)
			{
				if (String.IsNullOrWhiteSpace(featureLayer.AliasName))
					return featureLayer.Name;

				return featureLayer.AliasName;
			}

			return Path.GetFileNameWithoutExtension(source.Path);

		}
		#endregion

		#region Internals
		internal void Initialize(IDynamicFactory dynamicFactory, IDbSession dbSession)
		{
			// Fields load only once; see LoadExternalFields for when that counts as done.
			if (!_initialized)
				LoadExternalFields();

			if (dbSession is Zentafen.Common.DbSession)
			{
				dbSession = DbaSession.GetDbaSession(dbSession.ConnectionString, dbSession.IdfFile.FileName);
			}

			base.Initialize(dynamicFactory, dbSession);
		}
		internal void Initialize(IDynamicFactory dynamicFactory, IDbSession dbSession, 
			IWspManager wspManager, WpfMapControl mapControl, IFeatureLayer featureLayer)
		{
			this.HasLayer = true;
			GisTableData.MapControl = mapControl;
			GisTableData.FeatureLayer = featureLayer;
			Source.WspManager = wspManager;

			if (dbSession is Zentafen.Common.DbSession)
			{
				dbSession = DbaSession.GetDbaSession(dbSession.ConnectionString, dbSession.IdfFile.FileName);
			}

			Initialize(dynamicFactory, dbSession);
			// HasLayer is set again after Initialize so this instance always ends with HasLayer
			// true.
			this.HasLayer = true;
		}

		internal override void SetDbSession(IDbSession dbSession)
		{
			// Reset is decided before DbSession is assigned, because it compares against the old
			// session. Fields are re-requested only if the session changes and they were already
			// initialized.
			bool reset = dbSession != DbSession && TableFieldProperties?.IsInitialized == true;
			this.DbSession = dbSession;
			if (reset)
			{
				TableFieldProperties.RequestInitialization();
				ResetFieldsAfterExternalTableUpdate = true;
			}
		}
		#endregion
		#region Private methods

		/// <summary>
		/// Initializes the external fields from the master table, or from the table source if there is no master table.
		/// </summary>
		private void LoadExternalFields()
		{
			// The master table takes precedence. If neither table exists, nothing is marked
			// initialized, so a later Initialize or reload tries again.
			var tableSource = GisTableData.MasterTable ?? GisTableData.Table;
			if (tableSource == null)
				return;

			HasZentafenIdColumn = TableFieldProperties.InitializeExternalFields(tableSource);
			_initialized = true;
		}

		internal override string GetTableIconResource()
        {
			return !HasLayer ? "Table" : "TableLayer";
        }

        internal override Zentafen.Db.Common.DynamicCollection.DynamicPropertyDescriptor CreateDynamicPropertyDescriptor<T>(string alias, string name, int index, bool isPwd = false, ZentafenDataType intrasisDataType = default)
        {
			if (_dynamicFactory != null)
            {
				// Only a visible field matching both name and alias gets an editable descriptor;
				// other names fall back to the base descriptor.
				var propDesc = TableFieldProperties.AllFields.FirstOrDefault(f => f.IsVisible && (f.Name == name && f.Alias == alias));
				if (propDesc != null)
				{
					return _dynamicFactory.CreateEditableDynamicPropertyDescriptor(
						name,
						alias,
						typeof(TableRow),
						 propDesc.DataType.ToNetType(),
						(x, v) => ((TableRow)x).DynamicAttributeViewModel(-1, index, false), false
					) as Zentafen.Db.Common.DynamicCollection.DynamicPropertyDescriptor;
				}

                return base.CreateDynamicPropertyDescriptor<T>(alias, name, index, isPwd, intrasisDataType);
            }

			// Without a dynamic factory the descriptor only reads the value at index.
			return new Zentafen.Db.Common.DynamicCollection.DynamicPropertyDescriptor(name, alias, typeof(TableRow), typeof(T), (x, v) =>
			{
				return ((TableRow)x).GetValue<T>(index);
			}, true);
		}

		#endregion
	}
}
