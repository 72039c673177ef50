using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Ink;
using System.Windows.Media.Animation;
using System.Windows.Shapes;
using System.Linq;
using System.Collections;
using System.IO;
using System.Net.Http;

using Zentafen.Common;
using System.Xml.Serialization;
using Zentafen.DataAccess;
using System.Runtime.Serialization;
using Zentafen.Map.Interfaces;
using Zentafen.Map;
using Zentafen.Map.Map;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DynamicCollection;
using Zentafen.Db.Common.Entities;
using Zentafen.Map.Utils;
using Zentafen.Translations;
using Zentafen.SystemUtils;

namespace Zentafen.Project.Tables
{
	/// <summary>
	/// Represents a Gis-layer in the Intrasis application.
	/// </summary>
	[Serializable]
    [DataContract(Name = "GISLayer", Namespace = "http://www.heritage.example/Intrasis")]
    [KnownType(typeof(DynamicGisLayer))] 
    [XmlRoot(Namespace = "http://www.heritage.example/Intrasis")]
    [DebuggerDisplay("GISLayer Name: \"{Name}\"  IntrasisRendererType: {IntrasisRendererType} DisplayInLegend: {DisplayInLegend}")]
    public class GISLayer : NotifyPropertyChangedBase
    {
        public static string IntrasisCustomRenderer = "CustomRenderer"; 
        public static string IntrasisSingleSymbolRenderer = "SingleSymbolRenderer";
        public static string IntrasisMultiLayerSymbolRenderer = "MultiLayerSymbolRenderer";
        public static string IntrasisSubClassColorRenderer = "SubClassColorRenderer";
        public static string IntrasisClassUniqueValueRenderer = "ClassUniqueValueRenderer";

		internal GISLayer()
		{
			this.DisplayInLegend = true;
		}

      /// <summary>
      /// Initializes a new instance of the <see cref="GISLayer"/> class.
      /// </summary>
      /// <param name="dynamicFactory">The dynamic factory.</param>
      /// <param name="layerType">The layer type.</param>
      /// <param name="layerDef">The layer def.</param>
      /// <param name="layer">The layer.</param>
      /// <param name="source">The source.</param>
      /// <param name="dbSession">The db session.</param>
      /// <param name="mapControl">The map control.</param>
      public GISLayer(IDynamicFactory dynamicFactory, GisLayerType layerType, LayerDef layerDef, IFeatureLayer layer, GisSource source, IDbSession dbSession, WpfMapControl mapControl)
		{
			this.DisplayInLegend = true;
			this.GisLayerType = layerType;
			this.Name = layer != null ? layer.Name : Strings.InvalidGISLayer;
			this.LayerDef = layerDef;
			this.Layer = layer;
      // Null when no layer is given, in which case the name falls back to the invalid-layer text.
      this.UniqueId = this.Layer?.UniqueId;
			if (layerType == GisLayerType.IntrasisGisLayer)
			{
				this.GISTable = new ZentafenGISLayerTable(dynamicFactory, dbSession, source, mapControl, layer);
			}
			else if (layerType == GisLayerType.ExternalLayer)
			{
				// QSys 47432 - Only set GIS Table when the layer has a table or is invalid
				if (layer?.Table != null || (layer != null && !layer.Valid))
				{
						this.GISTable = new ExternalTable(dynamicFactory, dbSession, source, mapControl, layer, layer.Table);
				}
			}
	
			if (this.GISTable != null)
			{
				this.GISTable.PropertyChanged += new PropertyChangedEventHandler(GISTable_PropertyChanged);

        // As GisTableDataTable.MapControl constructor param is not set when creating the GisTableData. We must do it explicitly...
        this.GISTable.GisTableData.MapControl = mapControl;
      }
		}



    // Used when creating a layer based on a labels layer in a blueprint
    public GISLayer(IDynamicFactory dynamicFactory, GisLayerType layerType, LayerDef layerDef, ILabelsLayer layer, GisSource source, IDbSession dbSession, WpfMapControl mapControl)
		{
			this.DisplayInLegend = true;
			this.GisLayerType = layerType;
			this.Name = layer != null ? layer.Name : Strings.InvalidGISLayer;
			this.LayerDef = layerDef;
      this.Layer = layer;
      this.UniqueId=  this.Layer?.UniqueId;

      // Only a labels layer whose shapefile has a table gets a GISTable; its table name is taken
      // from the layer name.
      if (layer?.Shapefile?.Table != null)
      {
        this.GISTable = new ExternalTable(dynamicFactory, dbSession, source, layer.Shapefile.Table);
        this.GISTable.TableName = layer.Name;
      }

      if (this.GISTable != null)
			{
				this.GISTable.PropertyChanged += new PropertyChangedEventHandler(GISTable_PropertyChanged);

				// QSys 54474
				this.GISTable.GisTableData.MapControl = mapControl;
			}
		}


    public GISLayer(GisLayerType layerType, GISTable gisTable, IFeatureLayer layer, GisSource source, IDbSession dbSession, WpfMapControl mapControl)
    {
      this.DisplayInLegend = true;
      this.GisLayerType = layerType;
      this.Name = layer != null ? layer.Name : Strings.InvalidGISLayer;
      this.LayerDef = null;
      this.Layer = layer;

      // With no layer the table is never attached and no handler is subscribed, so the layer ends
      // up table-less.
      if (layer == null || this.Layer == null) return;
      // The layer's unique id is taken from the table id so the map layer and the table can be
      // matched.
      this.Layer.SetUniqueId(gisTable.TableId, false);
      this.UniqueId = this.Layer.UniqueId;

      this.GISTable = gisTable;

        this.GISTable.PropertyChanged += new PropertyChangedEventHandler(GISTable_PropertyChanged);

        // QSys 54474
        this.GISTable.GisTableData.MapControl = mapControl;
      
    }


		// Used when creating a layer based on a not-feature layer
		public GISLayer(GisLayerType layerType, LayerDef layerDef, ILayer layer, GisSource source, IDbSession dbSession, WpfMapControl mapControl)
		{
			this.DisplayInLegend = true;
			this.GisLayerType = layerType;
			this.Name = layer != null ? layer.Name : Strings.InvalidGISLayer;
			this.LayerDef = layerDef;
			this.Layer = layer;
			this.UniqueId = this.Layer?.UniqueId;

			this.GISTable = null;
		} //public GISLayer(GisLayerType layerType, LayerDef layerDef, ILayer layer, GisSource source, IDbSession dbSession, WpfMapControl mapControl)


    // Mandatory public-Name
    [DataMember]
		public string        Name                { get; set; }

    /// <summary>
    /// Gets and sets a string that defines which renderer the layer will use when rendered on screen.
    /// Used by custom renderers.
    /// Overrides renderer information when available in layerdef info. 
    /// </summary>
    [DataMember(IsRequired = false)]
    public string IntrasisRendererType {get;set;}

    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private LayerDef _layerDef;

    /// <summary>
    /// Gets or sets the layer definition.
    /// When not set, the layer definition of the GISTable's source is returned.
    /// </summary>
    [DataMember]
	  public LayerDef LayerDef 
		{
      // A locally set LayerDef wins; otherwise the table source's LayerDef is returned, so reading
      // LayerDef can give an object shared with the GISTable and changes through it affect the
      // table too.
      get { return _layerDef ?? this.GISTable?.Source?.LayerDef; }
      set { this._layerDef = value; }
    }

        [DataMember]
	  public string UniqueId {get; set;}

    // The layer is used to actually display a map layer
    [XmlIgnore]
		public ILayer Layer 
		{ get;  protected set; }

    // Specifies the type of layer. Can be used for converting a layer from normal layer to a qlr-only-legend
    [DataMember]
		public GisLayerType GisLayerType { get; set; }  // Could be: IntrasisGisLayer, ExternalLayer, QlrLegendLayer, StructureLayer (QlrLegendLayer+StructureInfo)


    
    [DebuggerBrowsable(DebuggerBrowsableState.Never)] // Disable debug-evaluation as it makes debugging very slow and consumes loads of memory!
    private     GISTable _gisTable;
    protected bool HideGisTable;

    //May be null for elements of type QlrLegendLayer and StructureLayer
    /// <summary>
    /// Barely any condition (maybe only when there are no geometry to draw)
    /// for this to be NULL
    /// </summary>
    [DataMember]
    public GISTable GISTable
    {
      get 
      {
        // While HideGisTable is set the getter returns null even when a table is stored, so every
        // null check on GISTable in this class also treats a hidden table as absent; the backing
        // field is never cleared.
        if (this.HideGisTable) return null;
        return this._gisTable; 
      }
      set { this._gisTable = value; }
    }

    // True if layer should be displayed in the legend
    [DataMember(IsRequired = false)]
		public bool DisplayInLegend { get; set; }

    [DataMember(IsRequired = false)]
		public string FromQlr { get; set; }

    // Only used when restoring a map-selection
    [DataMember]
    public SelectionLinkObject SelectionLinkObject { get; set; }

    
    public static string GISTableProperty
    {
      get { return "GISTable"; }
    }

    public GISLayer Clone(ref SortedList<string, string> slTableIdMapping)
    {
			// The internal constructor sets DisplayInLegend to true before it is overwritten
			// below; Layer, UniqueId, IntrasisRendererType and SelectionLinkObject are not copied.
			var retVal = new GISLayer();
      retVal.Name = this.Name;
      retVal.GisLayerType = this.GisLayerType;
      retVal.DisplayInLegend = this.DisplayInLegend;
      if (this.GISTable != null)
      {
        // slTableIdMapping is passed on so the table clone can record mappings from old to new
        // table ids.
        retVal.GISTable = this.GISTable.Clone(ref slTableIdMapping);
      }
      if (this.LayerDef != null)
      {
        retVal.LayerDef = this.LayerDef.Clone();
      }
      // Called after the table is cloned and the LayerDef copied, so the clone's table gets its
      // own first object ids.
      retVal.GISTable?.SetupFirstOids();
      retVal.FromQlr = this.FromQlr;

      return retVal;
    } //public GISLayer Clone(ref SortedList<string, string> slTableIdMapping) {


    [OnDeserializing]
	  internal void OnDeserializingMethod(StreamingContext context)
		{
			// DataContract deserialization skips constructors, so the default is set here; an
			// older file lacking DisplayInLegend then shows the layer in the legend.
			this.DisplayInLegend = true;
		}
      

		[OnDeserialized]
		internal void OnDeserializedMethod(StreamingContext context)
		{
      //Minimize differences between this layer and its associated GISTable!
      //Ideally this is not neccessary as the Get Accessor also fallbacks to the GISTable's Layerdef.
      this.MakeLayerDefSameInstance();
		}

    public void Initialize(IDbSession dbSession)
    {
      this.Initialize(null, dbSession, null, null, null);
    }


    public virtual void Initialize(IDynamicFactory dynamicFactory, IDbSession dbSession, IWspManager wspManager, WpfMapControl mapControl, ILayer layer)
    { 
      // Keeps the deserialized map layer unless a new one is passed in; passing a non-null layer
      // always replaces the current one, even when one is already set.
      if (this.Layer == null || layer != null)  // Since project is serialzied as map-layer... Not a neat solution, but it will have to do for now!  //??? in rare cases we want to "switch" maplayer, i.e. layer != null AND this.iLayer != null
      {
        this.Layer = layer;
      }
      // When no layer was stored and none is passed, the deserialized UniqueId is kept.
      if (this.Layer != null)
        this.UniqueId = this.Layer.UniqueId;

      if (this.GISTable == null)
      {
        return;
      }


      // If dbSession as only argument, this distincts: loading a project when the application starts 
      if (dbSession != null && dynamicFactory == null 
                            && wspManager == null
                            && mapControl == null
                            && layer == null)
      {
        // Reuses the session when it already is a DbaSession; otherwise one is looked up from the
        // connection string and IDF file name.
        this.GISTable.SetDbSession(dbSession as DbaSession ?? DbaSession.GetDbaSession(dbSession.ConnectionString, dbSession.IdfFile.FileName));
        return;
      }


      //Not for States table!
      this.GISTable.PropertyChanged += new PropertyChangedEventHandler(GISTable_PropertyChanged);


      IFeatureLayer featureLayer = layer as IFeatureLayer;
      // A non-feature layer reaching this point is a hard error; non-feature layers are expected
      // to have no GISTable and return earlier.
      if (featureLayer == null)
      {
        throw new ApplicationException("Failed to cast ILayer to IFeatureLayer!");
      }

      this.GISTable.GisTableData.FeatureLayer = featureLayer;
      this.GISTable.GisTableData.MapControl = mapControl;

      if (wspManager != null)
        this.GISTable.Source.WspManager = wspManager; // Used when refreshing table


      switch (this.GisLayerType)
      {
        case GisLayerType.ExternalLayer:
          ExternalTable table = this.GISTable as ExternalTable;
          if (table == null)
            throw new ApplicationException("Failed to cast GISTable to ExternalTable!");

          var data = table.GisTableData;
          // Reloads the table from its source only when no data table is attached yet, so an
          // already loaded table is not read again.
          if (data.Table == null)
            data.Table = table.ReloadSource(false);
          // When the map layer is invalid but data exists, the method returns before table
          // initialization and before the field rebuild check below.
          if (!layer.Valid && data.Table != null)
          {
            // When re-loading a lockview...
            if (!layer.Valid)
            {
              return;
            }
            table.Initialize(dynamicFactory, dbSession, wspManager, mapControl, featureLayer);
          }
          else
          {
            table.Initialize(dynamicFactory, dbSession, wspManager, mapControl, featureLayer);
          }

          break;

        case GisLayerType.IntrasisGisLayer:
        case GisLayerType.ChildRelationsLayer:
        case GisLayerType.SummationLayer:
        case GisLayerType.NorthEastDataLayer:
          this.GISTable.Initialize(dynamicFactory, dbSession, wspManager, mapControl, featureLayer);
          break;
      }

      var fieldsPublicGeoObjectOId = this.GISTable.TableFieldProperties.GetFieldsForTableType(InternalTableType.PublicIdTable, this.GISTable.GisTableData.Table);
      var fieldsGeoObjectIdTable = this.GISTable.TableFieldProperties.GetFieldsForTableType(InternalTableType.GeoObjectIdJoinTable, this.GISTable.GisTableData.Table);

      // Rebuild fields if they have been pre-figured when user selected
      // PublicIdTable and GeoObjectIdJoinTable must also be verified when refreshing !!!
      if ((this.LayerDef != null && this.LayerDef.RebuildFields) ||
          (this.GISTable.GisTableData.MasterTable == null &&
          (this.GISTable.TableFieldProperties.HaveGeoInfoField ||
           fieldsPublicGeoObjectOId.Count > 0 ||
           fieldsGeoObjectIdTable.Count > 0 ||
           this.GISTable.TableJoins.Count > 0 ||
           this.GISTable.TableFieldProperties.HaveVisibleInfoGroupRelationFields() ||
           this.GISTable.TableFieldProperties.HaveVisibleInfoGroupRelationFields()))
      )
      {
        this.GISTable.RefreshTableFromSource();
      }
    } // public virtual void Initialize(IDynamicFactory dynamicFactory, IDbSession dbSession, IWspManager wspManager, WpfMapControl mapControl, ILayer layer)


    public void SetLayer(IDynamicFactory dynamicFactory, IDbSession dbSession, IWspManager wspManager, WpfMapControl mapControl, IFeatureBasedLayer featureBasedLayer, bool delayLoading = false)
    {
      this.Layer = featureBasedLayer;

			//NOTE: State info from previous m-file is used by event handler GISTable_PropertyChanged in MapPageImpl 
			if (this.GISTable.IsCreated)
        return;

      // Only reached when IsCreated is already false.
      this.GISTable.IsCreated = false;  //Otherwise the below Initialize-call will not be run...

      this.GISTable.TableFieldProperties.RequestInitialization();

      // With delayLoading the table is left uninitialized, with field initialization requested,
      // for a later Initialize call.
      if (!delayLoading)
      {
        var sw = Stopwatch.StartNew();
        this.GISTable.Initialize(dynamicFactory, dbSession, wspManager, mapControl, featureBasedLayer);
        sw.Stop();
        // Milliseconds converted to seconds for the debug log, e.g. 2500 ms gives 2.5.
        double seconds = sw.ElapsedMilliseconds / 1000.0;
        Kernel32.DebugLog($"GISTable.Initialize({featureBasedLayer.Name}) elapsed: {seconds} seconds");
      }

      var featureLayer = featureBasedLayer as IFeatureLayer;
      if (featureLayer != null)
      {
        var intrLayer = featureLayer.ZentafenLayer;
      }
    } // public void SetLayer(IDynamicFactory dynamicFactory, IDbSession dbSession, IWspManager wspManager, WpfMapControl mapControl, IFeatureBasedLayer featureBasedLayer, bool delayLoading = false)

    public void DetachLayer()
    {
      if (this.Layer != null)
      {
        this.Layer.Detach();
      }
    } // public void DetachLayer()


    public void SetDbSession(IDbSession dbSession)
    { 
      this.GISTable?.SetDbSession(dbSession);
    }


    public void MakeLayerDefSameInstance()
    {
      // Make sure GISLayer and GISTable share same LayerDef instance, or else GISLayer serializes LayerDef before GISTable and when Layerdef later is de-serialized the instance changes
      if (this.LayerDef != null)
      {
        var tableLayerDef = this.GISTable?.Source?.LayerDef;

        // If not equal, the layer-node will use the layerdef-node's data from m-file (i.e. from user selection) and tablenode will use data from table (i.e. from sde)
        if (tableLayerDef != null && LayerDef.Compare(this.LayerDef, tableLayerDef) == 0)
        {
          // Only replaces the local LayerDef when Compare finds them equal, so both references
          // point to one instance and serialization writes it once; differing definitions stay
          // separate on purpose.
          this.LayerDef = this.GISTable.Source.LayerDef;
        }
      }
    }

    public void SetLayer(ILayer layer)
    {
      this.Layer = layer;

      IFeatureLayer featureLayer = layer as IFeatureLayer;
      if (featureLayer != null)
      {
        this.UniqueId = featureLayer.UniqueId;
        if (this.LayerDef != null)
        {
          this.LayerDef.Guid = featureLayer.UniqueId;
        }
        // Unlike the LayerDef above, the table source's LayerDef is not null-checked, so a feature
        // layer with no GISTable, source or source LayerDef throws here.
        this.GISTable.Source.LayerDef.Guid = featureLayer.UniqueId;

      }
    } // public void SetLayer(ILayer layer)


    public bool IsGisLayersEqual(GISLayer otherGisLayer)
    {
      // Check if BOTH are custom names
      if (this.GISTable == null && otherGisLayer.GISTable == null)
      {
        if (this.Name != otherGisLayer.Name)
        {
          return false;
        }

        string lDataSourcePath1 = MapUtils.GetDataSourcePathFromLayer(this.Layer);
        string lDataSourcePath2 = MapUtils.GetDataSourcePathFromLayer(otherGisLayer.Layer);
        return ((lDataSourcePath1 == lDataSourcePath2));
      }


      // Check if BOTH are public IDs
      return (this.GISTable?.TableId == otherGisLayer.GISTable?.TableId);
    }

    protected void GISTable_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      // Row changes are filtered out so that editing rows does not raise a GISTable change for the
      // whole layer.
      if (e.PropertyName != Table.RowsProperty)
      {
        this.OnPropertyChanged(GISTableProperty);
      }
    }

  } // public class GISLayer : NotifyPropertyChangedBase


	[Serializable]
	[DataContract(Name = "GisSource", Namespace = "http://www.heritage.example/Intrasis")]
  public class GisSource :  ICloneable
  {
    /// <summary>
    /// The ctor used by XML Serialize
    /// </summary>
    public GisSource()
		{
		}

		public GisSource(LayerDef layerDef)
		{
			this.LayerDef = layerDef;
		}

    public GisSource(LayerDef layerDef, IDbSession dbSession)
		{
			this.LayerDef = layerDef;
			// Ids of zero or less are treated as not set and leave ClassId and SubClassId null.
			if (layerDef.ClassId > 0)
			{
				this.ClassId = layerDef.ClassId;
			}
			if (layerDef.SubClassId > 0)
			{
				this.SubClassId = layerDef.SubClassId;
      }

      this.AsOtherDb = layerDef.AsOtherDbLayer;
      // dbSession must not be null here, unlike in the path constructor, which checks it.
      this.GisDb = GisDb.GetGisDbForConnectionString(dbSession.ConnectionString);
    }

		public GisSource(IClassDef classDef)
		{
			this.ClassId = classDef.MetaId;
		}

		public GisSource(ISubClassDef subClassDef)
		{
			this.ClassId = subClassDef.Class.MetaId;
			this.SubClassId = subClassDef.MetaId;
		}

		public GisSource(string path)
		{
			this.Path = path;
			this.DataSourceInfo = Strings.Path_colon + " " + path;
		}

    public GisSource(string path, IDbSession dbSession)
    {
      this.Path = path;
      // A blank path describes the source by its database session instead.
      if (!string.IsNullOrWhiteSpace(path))
        this.DataSourceInfo = string.Format(Strings.Path_0, path);
      else 
        this.DataSourceInfo = DbUtils.BuildDataSourceString(dbSession);

      if (dbSession != null)
      {
        this.GisDb = GisDb.GetGisDbForConnectionString(dbSession.ConnectionString);
      }
    }

    public GisSource(IDbSession dbSession, GeoObjectType geoObjectType)
    {
      this.DataSourceInfo = DbUtils.BuildDataSourceString(dbSession);

      //Create a LayerDef which will allow us to build a WKS String
      this.GisDb = GisDb.GetGisDbForConnectionString(dbSession.ConnectionString);
      this.LayerDef = new LayerDef()
      {
        SpecialLayerQuery = SpecialLayerQuery.BuildFromSqlSelectLists, // It doesn't really matter which SpecialLayerQuery is used, something just needs to be used to build the whole WKS string
        GeoObjectType = geoObjectType,
        GeometryType = (GeometryType)geoObjectType.ToGeometryTypeInt()
      };
    }

    public GisSource(ChildRelationsData childRelationsData, IDbSession dbSession, GeoObjectType geoObjectType)
    {
      this.ChildRelationsData = childRelationsData;
      this.DataSourceInfo = DbUtils.BuildDataSourceString(dbSession);

      //Create a LayerDef which will allow us to build a WKS String
      this.GisDb = GisDb.GetGisDbForConnectionString(dbSession.ConnectionString);
      this.LayerDef = new LayerDef()
      {
        SpecialLayerQuery = SpecialLayerQuery.BuildFromSqlSelectLists, // It doesn't really matter which SpecialLayerQuery is used, something just needs to be used to build the whole WKS string
        GeoObjectType = geoObjectType,
        GeometryType = (GeometryType)geoObjectType.ToGeometryTypeInt()
      };
    }

    public GisSource(SummationData summationData, IDbSession dbSession, GeoObjectType geoObjectType)
    {
      this.SummationData = summationData;
      this.DataSourceInfo = DbUtils.BuildDataSourceString(dbSession);

      //Create a LayerDef which will allow us to build a WKS String
      this.GisDb = GisDb.GetGisDbForConnectionString(dbSession.ConnectionString);
      this.LayerDef = new LayerDef()
      {
        SpecialLayerQuery = SpecialLayerQuery.BuildFromSqlSelectLists, // It doesn't really matter which SpecialLayerQuery is used, something just needs to be used to build the whole WKS string
        GeoObjectType = geoObjectType,
        GeometryType = (GeometryType)geoObjectType.ToGeometryTypeInt()
      };
    }


    [XmlIgnore]
    public string WksString
    {
      get
      {
        // WksString is dereferenced without a null check, so only a missing LayerDef gives null.
        return this.LayerDef?.WksString.ToString();
      }
    }

    //Needed when XML serialized
    [DataMember]
		public string Path { get; set; }

    [DataMember]
		public LayerDef LayerDef { get; set; }

    [DataMember]
		public int? ClassId { get; set; }

    [DataMember]
		public int? SubClassId { get; set; }

    // Used when reloading data from a table to filter on ID-fields. Ps! If this is used to filter table, LayerDef.FilterQuery or WksString cannot be used!
    [DataMember]
		public List<int> FilterById { get; set; }
    [DataMember]
		public bool FilterByIdIsPublicId { get; set; }

    [XmlIgnore]
		public bool FilterByGeoObjectId { get; set; }

    // Used when reloading from _kdb/_ldb when deleting state.
    [XmlIgnore]
		public bool InvertFilter { get; set; }

    //Public-set used when deserializing projectfiles created before GIS-cmdrs was introduced in the strategy tab
		[DataMember(Name = "AsOtherDb", IsRequired = false)]
		public bool AsOtherDb { get; set; }

    [DataMember]
		public ChildRelationsData ChildRelationsData { get; set; }

    [DataMember]
		public SummationData SummationData { get; set; }

    [DataMember]
    public string DataSourceInfo { get; set; }

    [XmlIgnore]
    public IWspManager WspManager { get; set; }

    [XmlIgnore]
    public GisDb GisDb { get; private set; }


    public void InitGisDb(IDbSession dbSession)
    {
      if (dbSession != null)
      {
        this.GisDb = GisDb.GetGisDbForConnectionString(dbSession.ConnectionString);
      }
    }

    public override string ToString()
    {
      // Path is checked first, then child relations, then summation data; a source with none gives
      // an empty string.
      if (this.Path != null) { return this.Path; }
      if (this.ChildRelationsData != null) { return this.ChildRelationsData.ToString(); }
      if (this.SummationData != null) { return this.SummationData.ToString(); }
      return string.Empty;
    }


    #region ICloneable Members

    public object Clone()
    {
      var retVal = new GisSource
      {
        Path = this.Path,
      };

      retVal.LayerDef = this.LayerDef?.Clone();
      retVal.ClassId = this.ClassId;
      retVal.SubClassId = this.SubClassId;
      // The id filter list is copied so filtering the clone does not change the original;
      // ChildRelationsData and SummationData are shared, and GisDb, WspManager and AsOtherDb are
      // not copied.
      retVal.FilterById = this.FilterById?.ToList();
      retVal.FilterByIdIsPublicId = this.FilterByIdIsPublicId;
      retVal.FilterByGeoObjectId = this.FilterByGeoObjectId;
      retVal.InvertFilter = this.InvertFilter;
      retVal.ChildRelationsData = this.ChildRelationsData;
      retVal.SummationData = this.SummationData;
      retVal.DataSourceInfo = this.DataSourceInfo;

      return retVal;
    }

    #endregion
  }

}
