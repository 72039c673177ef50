/*
 * Builds map label layers from an OGR layer's features. The constructor calls Build, which reads
 * the layer's buffer shapefile under a data-source lock and fills FindFields and FindAliasFields
 * through ReadFields. For each label property it then clones the buffer into shapefiles, adds each
 * clone as a hidden-geometry map layer styled from the property, and adds one text label per
 * shape. LayerHandles and _shapefiles grow together, one pair per added layer. Visibility, zoom,
 * moving and release act on every handle at once, and the visibility a layer shows is its own flag
 * combined with the parent's flag.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing.Text;
using System.Linq;
using AxMapWinGIS;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.Geometry;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Zentafen.Map.Enums;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using MapWinGIS;

namespace Zentafen.Map.Entities
{
	[DebuggerDisplay(
		"LabelsLayer: Name: {" + nameof(Name) + "}, " +
		"Count: {" + nameof(LayerHandles) + ".Count}, " +
		"GeoObjectType: {" + nameof(GeoObjectType) + "}")]
    public class LabelsLayer : ILabelsLayer, IDataSourceLayer, IFeatureBasedLayer
    {
	    /// <summary>
	    /// Only creates the empty lists; Build never runs, so Valid stays false and OgrLayer,
	    /// LabelProperties, FindFields and MapControl stay null.
	    /// </summary>
	    public LabelsLayer()
	    {
		    LayerHandles = new List<int>();
		    _shapefiles = new List<IShapefile>();
	    }

	    /// <summary>
	    /// Every field Build reads (MapControl for AddLayer, Name for layer names, _dataSource for
	    /// the lock) is set before Build is called. UniqueId is a fresh GUID each time, and
	    /// SourceId stays null until Clone or SetUniqueId sets it.
	    /// </summary>
	    public LabelsLayer(
		    WpfMapControl mapControl,
		    IOgrLayer ogrLayer,
		    ILabelProperties[] labelProperties,
		    string dataSource,
		    bool visible,
		    bool hideFromToc = false)
	    {
		    MapControl = mapControl;
		    LayerHandles = new List<int>();
		    _shapefiles = new List<IShapefile>();
		    Name = ogrLayer?.Name;
		    UniqueId = Guid.NewGuid().ToString();
		    SourceId = null;
		    GeoObjectType = ogrLayer?.ActiveShapeType.ToGeoObjectType() ?? GeoObjectType.NotSet;
		    HideFromToc = hideFromToc;
		    // Caches the requested visibility so the Visible getter has a value before any handle
		    // exists or after Release clears them.
		    _visible = visible;

		    _dataSource = dataSource;
		    Build(ogrLayer, labelProperties, visible);
	    }

	    public AxMap? Map => MapControl?.Map;

	    public WpfMapControl? MapControl { get; }
	    public bool Empty => LayerHandles.Count == 0;
	    public int Count => LayerHandles.Count;

	    /// <summary>
	    /// Always -1, because one instance spans several map layers; use LayerHandles or
	    /// FirstLayerHandle for real handles.
	    /// </summary>
	    public int LayerHandle => -1;

	    public List<int> LayerHandles { get; }

	    public int FirstLayerHandle => LayerHandles.Count > 0 ? LayerHandles.First() : -1;

	    public string? SourceId { get; private set; }

	    public string? Description { get; set; }
	    public string? AttributeField { get; set; }

	    public IOgrLayer? OgrLayer { get; private set; }

	    /// <summary>
	    /// LayerHandle is always -1, so this always returns _shapefile, the unfiltered buffer read
	    /// in Build, and not one of the label clones.
	    /// </summary>
	    public IShapefile? Shapefile => LayerHandle != -1 ? (Map?.get_Shapefile(LayerHandle) ?? _shapefile) : _shapefile;

	    public ITable? Table => Shapefile?.Table;

	    /// <summary>
	    /// The first label shapefile with a real geometry type; the zoom getters read from it.
	    /// </summary>
	    public IShapefile? LabelShapefile => _shapefiles.FirstOrDefault(shp => shp.ShapefileType != ShpfileType.SHP_NULLSHAPE);

	    public ISpatialReference? SpatialReference
	    {
		    // The getter wraps the buffer's projection in a new object on each call, and the
		    // setter throws when no buffer exists.
		    get => Shapefile == null ? null : new SpatialReference(Shapefile.GeoProjection);
		    set => Shapefile!.GeoProjection = value.GetInternal();
	    }

	    public string UniqueId { get; private set; }
	    public GeoObjectType GeoObjectType { get; }

	    public GeometryType GeometryType => GeoObjectType.ToGeometryType();

	    /// <summary>
	    /// Map position of the first handle only; the other handles can sit at other positions.
	    /// </summary>
	    public int Position => FirstLayerHandle != -1 ? Map!.get_LayerPosition(FirstLayerHandle) : -1;
	    public string? Name { get; set; }
	    /// <summary>
	    /// Extents of the first label shapefile, which can cover only a filtered subset of the
	    /// features.
	    /// </summary>
	    public Extents? Extents => _shapefiles.FirstOrDefault()?.Extents;
	    public LayerType LayerType => LayerType.LabelsLayer;
	    public InternalLayerType InternalLayerType => InternalLayerType.VectorLayer;
	    public bool AvoidCollisions { get; set; }
	    public string? FloatNumberFormat { get; set; }
	    public bool RemoveDuplicates { get; set; }
	    public TextRenderingHint TextRenderingHint { get; set; }

	    public bool Visible
	    {
		    // With handles, reports the map's state of the first handle, which already includes
		    // the parent flag; otherwise the cached flag, or false if it was never set.
		    get => LayerHandles.Count > 0 ? Map!.get_LayerVisible(LayerHandles.First()) : _visible ?? false;
		    set => SetVisible(value);
	    }

	    public event VisibilityChangedDelegate? VisibilityChanged;


		public bool DynamicVisibility { get; set; }
		public double MinVisibleScale { get; set; }
		public double MaxVisibleScale { get; set; }
	    public int MinVisibleZoom
	    {
		    // Returns -1 when there is no label shapefile; the setter writes the value to every
		    // label shapefile.
		    get => LabelShapefile?.Labels?.MinVisibleZoom ?? -1;
		    set
		    {
			    foreach (var shp in _shapefiles)
			    {
				    shp.Labels.MinVisibleZoom = value;
			    }
		    }
	    }

	    public int MaxVisibleZoom
	    {
		    get => LabelShapefile?.Labels?.MaxVisibleZoom ?? -1;
		    set
		    {
			    foreach (var shp in _shapefiles)
			    {
				    shp.Labels.MaxVisibleZoom = value;
			    }
		    }
	    }

	    public bool Valid { get; private set; }

	    public bool ParentVisible
	    {
		    get => _parentVisible;
		    set
		    {
			    _parentVisible = value;
			    // The own flag is taken from the current state only when it was never set. Each
			    // handle is then shown only when both the parent and own flags are true, and
			    // locking the window groups the changes into one redraw. No VisibilityChanged
			    // event is raised here.
			    _visible ??= Visible;
			    Map?.LockWindow(tkLockMode.lmLock);
			    foreach (var handle in LayerHandles)
			    {
				    Map?.set_LayerVisible(handle, _parentVisible && _visible.Value);
			    }
			    Map?.LockWindow(tkLockMode.lmUnlock);
		    }
	    }

		public bool HideFromToc { get; private set; }
	    public string? Tag { get; set; }
	    public int MinDrawingSize { get; set; }
	    public bool LogScaleForSize { get; set; }
	    public bool UseVariableSize { get; set; }

	    /// <summary>
	    /// Moves each handle to targetPosition, starting from the last handle. The loop stops at
	    /// the first handle already at that position, and an error on one handle is logged while
	    /// the loop goes on with the rest.
	    /// </summary>
	    public void MoveLayer(int targetPosition)
	    {
		    if (Map == null || LayerHandles.Count == 0) return;

		    try
		    {
			    Map.LockWindow(tkLockMode.lmLock);

			    // Iterate backwards so layer references don't get stale
			    for (var i = LayerHandles.Count - 1; i >= 0; i--)
			    {
				    try
				    {
					    var handle = LayerHandles[i];
					    var currentPosition = Map.get_LayerPosition(handle);

					    if (currentPosition == targetPosition) break; // This is the top layer

					    Map.MoveLayer(currentPosition, targetPosition);
					    var newPosition = Map.get_LayerPosition(handle);
				    }
				    catch (Exception ex)
				    {
					    Kernel32.DebugLog(ex.ToString());
				    }
			    }

			    Map.LockWindow(tkLockMode.lmUnlock);
		    }
		    catch (Exception ex)
		    {
			    Kernel32.DebugLog(ex.ToString());
		    }
		}

	    /// <summary>
	    /// Returns early only when the cached flag, the parent flag and the map state all equal the
	    /// request. For example, with the parent hidden, SetVisible(true) stores true but leaves
	    /// every layer hidden, and the event then reports false, because it carries the effective
	    /// value and not the requested one.
	    /// </summary>
	    public void SetVisible(bool visible)
	    {
		    var hasHandles = LayerHandles.Count > 0;
		    var mapVisibility = hasHandles && (Map?.get_LayerVisible(LayerHandles.First()) ?? false);

		    // no change
		    if (_visible == visible && _parentVisible == visible && mapVisibility == visible) return;

		    _visible = visible;
		    var actual = _parentVisible && visible;

		    Map?.LockWindow(tkLockMode.lmLock);
		    foreach (var h in LayerHandles)
		    {
			    Map?.set_LayerVisible(h, actual);
		    }

		    Map?.LockWindow(tkLockMode.lmUnlock);

		    VisibilityChanged?.Invoke(actual);
	    }

	    /// <summary>
	    /// Clones the OGR layer and runs a full Build on the given control with the same property
	    /// array. Expressions are not processed twice, because their Converted flag is already set.
	    /// The clone's SourceId records this layer's UniqueId, and this throws when OgrLayer is
	    /// null.
	    /// </summary>
	    public ILayer Clone(WpfMapControl mapControl, bool dynamicLoading = false)
	    {
		    var srcLayerClone = OgrLayer.Clone(dynamicLoading);
		    var labelsLayerClone = new LabelsLayer(
			    mapControl,
			    srcLayerClone,
			    LabelProperties,
			    _dataSource,
			    Visible,
			    HideFromToc);
		    labelsLayerClone.Name = Name;
		    labelsLayerClone.Description = Description;
		    labelsLayerClone.AttributeField = AttributeField;
		    labelsLayerClone.Tag = Tag;
		    labelsLayerClone.Expanded = Expanded;
		    labelsLayerClone.SourceId = UniqueId;
		    // Workaround for MapWinGIS defect in assigning projection to clipped shapefile.        
		    labelsLayerClone.SpatialReference = SpatialReference.Clone();

		    // The scale settings are copied only while dynamic visibility is on.
		    if (DynamicVisibility)
		    {
			    labelsLayerClone.MinVisibleScale = MinVisibleScale;
			    labelsLayerClone.MaxVisibleScale = MaxVisibleScale;
			    labelsLayerClone.DynamicVisibility = DynamicVisibility;
		    }

		    return labelsLayerClone;
	    }

		public bool Expanded { get; set; }

	    public object? GetObject()
	    {
			return null;
	    }

	    public void Detach()
	    {
	    }

	    /// <summary>
	    /// Releases the COM object of each layer's shapefile and clears the handles. Afterwards
	    /// Empty is true and Visible falls back to the cached flag.
	    /// </summary>
	    public void Release(bool closeInternal = false)
	    {
		    if (LayerHandles.Count <= 0) return;

		    foreach (var hLayer in LayerHandles)
		    {
			    var shapefile = Map!.get_Shapefile(hLayer);
			    if (shapefile == null) continue;

			    shapefile.ReleaseComObject();
		    }

		    LayerHandles.Clear();
	    }

	    public void RepositionLayer(IGroupLayer? groupLayer)
	    {
	    }

	    /// <summary>
	    /// Only when setSourceId is true does the id also become the SourceId.
	    /// </summary>
	    public void SetUniqueId(string uniqueId, bool setSourceId = false)
	    {
		    UniqueId = uniqueId;
		    if (setSourceId) SourceId = uniqueId;
	    }

	    /// <summary>
	    /// Decides from the first label shapefile only, and returns true when there is none.
	    /// Because &amp;&amp; binds tighter than ||, labels with min 1000 and max 50000 are visible
	    /// at scale 20000 but not at 60000, while with DynamicVisibility off they are visible at
	    /// any scale.
	    /// </summary>
	    public bool IsScaleVisible(double scale)
	    {
		    if (_shapefiles.Count == 0) return true;
		    return _shapefiles[0].Labels.DynamicVisibility == false ||
		           _shapefiles[0].Labels.MinVisibleScale <= scale && _shapefiles[0].Labels.MaxVisibleScale >= scale;
	    }

	    public void SetHideFromToc(bool hideFromToc)
	    {
		    HideFromToc = hideFromToc;
	    }

	    public ILabelProperties[] LabelProperties { get; private set; }

	    public IGroupLayer? ParentGroupLayer { get; internal set; }

	    public void SetParentGroupLayer(IGroupLayer? groupLayer)
	    {
		    ParentGroupLayer = groupLayer;
	    }

	    /// <summary>
	    /// One entry per label property, carrying only the property's description and no symbol.
	    /// </summary>
	    public List<SymbolInfo> MakeSymbolInfos()
	    {
		    var list = new List<SymbolInfo>();

		    foreach (var lp in LabelProperties)
		    {
			    var symbolinfo = new SymbolInfo(null, lp.Description);
			    list.Add(symbolinfo);
		    }

		    return list;
	    }
	    
	    public void SetDataSource(string dataSource)
	    {
		    _dataSource = dataSource;
	    }
	    
	    public string? GetDataSource() => _dataSource;

	    /// <summary>
	    /// Returns the live internal list, so callers see, and can change, the layer's own
	    /// shapefiles.
	    /// </summary>
	    public List<IShapefile> GetLabelShapefiles()
	    {
		    return _shapefiles;
	    }

	    /// <summary>
	    /// Builds the name and alias lists that FindField searches, renaming leading key columns on
	    /// the shapefile itself. Any exception, such as an empty field name hitting field.Name[0],
	    /// is logged, and the lists keep their previous values.
	    /// </summary>
	    public void ReadFields(IShapefile? shp)
	    {
			try
			{
				if (shp == null) return;

		    List<Column> columns = new List<Column>();
			List<string> findFields = new List<string>();
			List<string> findAliasFields = new List<string>();

			shp.StartEditingTable();
			var first = true;
			for (var i = 0; i < shp.NumFields; i++)
			{
				var field = shp.get_Field(i);

				// Adjust numeric value for VB anomaly.
				field.AdjustField();

				var column = new Column(field.Name, columns.Count, AttributeType.None);
				var type = field.Type.ToColumnDataType();
				column.SetColumnDataType(type);

				// Store the Internal PublicId as the external name = alias.
				string alias = field.Name switch
				{
					"PublicId" =>
						Strings.IntrasisId,
					var n when n == $"{SymbolsUtils.SpecialChar}PublicId" =>
						Strings.IntrasisId,
					_ => field.Name[0] == SymbolsUtils.SpecialChar ? field.Name[1..] : field.Name
				};

				if (field.Alias == "")
				{
					field.Alias = alias;
				}

				// The first flag stays true only across the leading run of known key columns and
				// geometry columns. For fields ObjectId, the_geom, Name, Depth, ClassId, the
				// fields ObjectId and Name are renamed to _ObjectId and _Name, Depth ends the run,
				// and the later ClassId keeps its name.
				if (first)
				{
					switch (column.Name)
					{
						case "GeoObjectId":
						case "ObjectId":
						case "PublicId":
						case "SymbolId":
						case "ClassId":
						case "SubClassId":
							column.AttributeType = AttributeType.Root;
							if (field.Name[0] != SymbolsUtils.SpecialChar)
							{
								field.Name = $"{SymbolsUtils.SpecialChar}{field.Name}";
							}

							break;
						case "SubClass":
						case "Name":
						case "Class":
							column.AttributeType = AttributeType.Root;
							column.Length = 50;
							if (field.Name[0] != SymbolsUtils.SpecialChar)
							{
								field.Name = $"{SymbolsUtils.SpecialChar}{field.Name}";
							}

							break;
						case "OtherDbId":
							column.AttributeType = AttributeType.Root;
							column.InternalName = "OtherDbId";
							column.Name = "OtherDbId";
							break;
						// Geometry columns leave first set, so they don't end the run of leading
						// key columns.
						case "the_geom":
						case "raster":
							break;
						default:
							first = false;
							break;
					}

					if (column.AttributeType == AttributeType.Root)
					{
						// Overwrites the special-char rename made in the switch; every root column
						// ends up as '_' followed by its original name, for example OtherDbId
						// becomes _OtherDbId.
						field.Name = '_' + column.Name;
					}
					else if (column.AttributeType == AttributeType.Class)
					{
						field.Name = TableFieldKeys.GetClassAttributeKey(column.MetaId);
					}
					else if (column.AttributeType == AttributeType.SubClass)
					{
						field.Name = TableFieldKeys.GetSubclassAttributeKey(column.MetaId);
					}
				}

				columns.Add(column);
				findFields.Add(field.Name);
				findAliasFields.Add(field.Alias);
			}

			// Both lists are in field order, so an index found in either one is the field index
			// that get_CellValue expects.
			FindFields = findFields;
			FindAliasFields = findAliasFields;
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
	    }

	    public List<string> FindFields { get; private set; }

	    public List<string> FindAliasFields { get; private set; }

	    /// <summary>
	    /// Searches field names first and then aliases. For a field named _Name with alias Name,
	    /// FindField("Name") misses the names and returns the alias index. It returns -1 when
	    /// neither list matches, and throws if ReadFields never filled the lists.
	    /// </summary>
	    public int FindField(string fieldName)
	    {
		    var i = FindFields.IndexOf(fieldName);
		    return i != -1 ? i : FindAliasFields.IndexOf(fieldName);
	    }
		/// <summary>
		/// Nullable so that ParentVisible can tell that a flag was never set.
		/// </summary>
		private bool? _visible;
	    #region Not Serialized

	    /// <summary>
	    /// Index i here matches index i in LayerHandles, because Build adds a shapefile and its
	    /// handle together.
	    /// </summary>
	    private List<IShapefile> _shapefiles;
	    private string? _dataSource;
	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
	    private bool _parentVisible;
	    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
	    private IShapefile? _shapefile;

	    #endregion

	    /// <summary>
	    /// Converts each unconverted filter expression once; the Converted flag keeps a property
	    /// array shared with a clone from being processed again.
	    /// </summary>
	    private void Build(IOgrLayer? ogrLayer, ILabelProperties[] labelPropertiesArray, bool visible)
	    {
		    var labelProperties = labelPropertiesArray.ToList();
		    foreach (var lp in labelProperties.Where(lp => lp.Expression != null && !lp.Converted))
		    {
			    lp.Expression = SymbolsUtils.ProcessFilter(lp.Expression);
			    lp.Converted = true;
		    }

		    if (ogrLayer != null)
		    {
			    OgrLayer = ogrLayer;
			    IShapefile? buffer;
			    // The lock is held only while the buffer is read, and the lock object is released
			    // in finally even if GetBuffer throws.
			    lock (_dataSource.GetDataSourceLockObject())
			    {
				    try
				    {
					    buffer = ogrLayer.GetBuffer();
				    }
				    finally
				    {
					    _dataSource.ReleaseDataSourceLockObject();
				    }
			    }

			    if (FindFields == null)
			    {
				    ReadFields(buffer);
			    }

			    _shapefile = buffer;

			    var list = new SortedList<int, List<int>>();
			    // Only the first property's SizeField counts, so an empty property array throws
			    // here. Shapes are grouped by integer size in ascending order: sizes 8, 12, 8 on
			    // shapes 0, 1, 2 give {8: [0, 2], 12: [1]}. Shapes with a null size get no label,
			    // and a non-numeric size throws.
			    var idxSize = !String.IsNullOrWhiteSpace(labelProperties[0].SizeField)
				    ? FindField(labelProperties[0].SizeField)
				    : -1;
			    if (idxSize != -1)
			    {
				    for (var i = 0; i < buffer!.NumShapes; i++)
				    {
					    var cellValue = buffer.get_CellValue(idxSize, i);
					    if (cellValue == null) continue;
					    var size = Convert.ToInt32(cellValue);
					    if (!list.ContainsKey(size))
					    {
						    list.Add(size, new List<int>());
					    }

					    list[size].Add(i);
				    }
			    }

           var idx = 0;

			    foreach (var size in list.Keys)
			    {
				    // Each size and each property gets its own clone, filtered by the property's
				    // expression and limited to that size's shape indices; two sizes with three
				    // properties make six layers. Grouping only orders the properties by
				    // expression, and idx keeps counting across both branches.
				    foreach (var g in labelProperties.ToList().GroupBy(lp => lp.Expression))
				    {
					    var expr = g.Key;
					    foreach (var lp in g.ToList())
					    {
						    var shp = buffer!.DeepClone(expr, list[size]);
						    if (shp == null) continue;

						    int handle;
						    lock (MapControl!)
						    {
							    handle = Map!.AddLayer(shp, visible);
						    }
						    Map.set_LayerName(handle, $"LabelsLayer.Name: {Name}, Idx: {idx++}");

						    // The geometry is hidden so that only the labels are drawn.
						    shp.DefaultDrawingOptions.Visible = false;
						    shp.DefaultDrawingOptions.LineVisible = false;
						    shp.DefaultDrawingOptions.FillVisible = false;

						    shp.Labels.TextRenderingHint = tkTextRenderingHint.trhAntiAlias;

						    shp.Labels.FontColor = lp.LabelColor;
						    shp.Labels.FontBold = lp.LabelFont.Bold;
						    shp.Labels.FontName = lp.LabelFont.Name;
						    // The font size comes from the size group, not from the property's
						    // LabelSize.
						    shp.Labels.FontSize = size;
						    shp.Labels.FontItalic = lp.LabelFont.Italic;
						    shp.Labels.FontUnderline = lp.LabelFont.Underline;
						    shp.Labels.FontStrikeOut = lp.LabelFont.Strikeout;

						    shp.Labels.Alignment = tkLabelAlignment.laCenter;
						    shp.Labels.FrameVisible = lp.FrameVisible;
						    shp.Labels.FrameType = tkLabelFrameType.lfRectangle;

						    if (lp.FrameVisible)
						    {
							    shp.Labels.FrameOutlineColor = lp.FrameOutlineColor;
							    shp.Labels.FrameBackColor = lp.FrameBgColor;
							    shp.Labels.FrameOutlineWidth = lp.FrameOutlineWidth;
							    shp.Labels.FrameOutlineStyle = lp.FrameOutlineStyle;
							    shp.Labels.FrameTransparency = (int)lp.FrameTransparency;
							    shp.Labels.FontTransparency = (int)lp.LabelTransparency;
							    shp.Labels.FramePaddingX = lp.FramePaddingX;
							    shp.Labels.FramePaddingY = lp.FramePaddingY;
						    }

						    shp.Labels.HaloVisible = lp.HaloVisible;
						    if (lp.HaloVisible)
						    {
							    shp.Labels.HaloColor = lp.HaloColor;
							    shp.Labels.HaloSize = lp.HaloSize;
						    }

						    // A scale range applies only when at least one bound restricts and min
						    // is below max. Min 0 with max double.MaxValue, or min 5000 with max
						    // 1000, leaves the labels always visible.
						    if (lp.MinScale > 0 || lp.MaxScale < double.MaxValue)
						    {
							    if (lp.MinScale < lp.MaxScale)
							    {
								    shp.Labels.MinVisibleScale = lp.MinScale;
								    shp.Labels.MaxVisibleScale = lp.MaxScale;
								    shp.Labels.DynamicVisibility = true;
							    }
						    }

						    var idxField = -1;

						    LabelExpression? expression = null;
						    // The text comes either from a LabelExpression evaluated per shape or
						    // from one field. If neither resolves, the layer is still added, but
						    // with no labels.
						    if (lp.IsExpression)
						    {
							    expression = new LabelExpression(lp.FieldName, shp, FindFields, FindAliasFields);
						    }
						    else
						    {
							    idxField = FindField(lp.FieldName);
						    }

						    if (idxField != -1 || expression?.IsValid == true)
						    {
							    var idxRotation = !String.IsNullOrWhiteSpace(lp.RotationField)
								    ? FindField(lp.RotationField)
								    : -1;
							    for (var i = 0; i < shp.NumShapes; i++)
							    {
								    var shape = ToPoint(shp.get_Shape(i));

								    string label;
								    if (idxField != -1)
								    {
									    var cellValue = shp.get_CellValue(idxField, i);
									    // A null cell gives an empty label, so every shape still
									    // gets a label.
									    label = cellValue != null ? cellValue?.ToString() ?? "" : "";
								    }
								    else
								    {
									    label = expression!.Evaluate(i);
								    }

								    var rotation = 0.0;
								    if (idxRotation != -1)
								    {
									    rotation = Convert.ToDouble(shp.get_CellValue(idxRotation, i));
								    }

								    shp.Labels.AddLabel(label, shape.x, shape.y, rotation);
							    }
						    }

						    LayerHandles.Add(handle);
						    _shapefiles.Add(shp);
					    }
				    }
			    }
			    // Runs when no size groups exist: the size field is unset, not found, or null in
			    // every shape. Each property with a FieldName gets one layer. With several
			    // properties, each gets a clone filtered by its expression, falling back to an
			    // unfiltered shallow clone and a field dump when filtering fails. With a single
			    // property, the buffer itself is used, so _shapefile and the label shapefile are
			    // the same object.
			    if (list.Count == 0)
			    {
				    foreach (var lp in labelProperties.Where(lp => lp.FieldName != null))
				    {
					    IShapefile? shp;
					    if (labelProperties.Count > 1)
					    {
						    var sw = Stopwatch.StartNew();
						    shp = buffer!.DeepClone(lp.Expression, null);
						    sw.Stop();
						    double swSeconds = sw.ElapsedMilliseconds / 1000.0;
						    if (shp == null)
						    {
							    MapUtils.DumpFieldsEx(buffer.Table, $"shp.DeepClone({lp.Expression}) failed!");
							    shp = buffer!.ShallowClone();
						    }
						    else
						    {
							    Kernel32.DebugLog($"shp.DeepClone({lp.Expression}),  in {swSeconds} seconds, from {buffer.NumShapes} to {shp.NumShapes}");
						    }
					    }
					    else
					    {
						    shp = buffer;
					    }

					    int handle;
					    lock (MapControl!)
					    {
						    handle = Map!.AddLayer(shp, visible);
					    }
					    Map.set_LayerName(handle, $"LabelsLayer.Name: {Name}, Idx: {idx++}");

					    shp.DefaultDrawingOptions.Visible = false;
					    shp.DefaultDrawingOptions.LineVisible = false;
					    shp.DefaultDrawingOptions.FillVisible = false;

					    shp.Labels.TextRenderingHint = tkTextRenderingHint.trhAntiAlias;
					    // The property's expression is also set as the draw-time label filter in
					    // this branch only.
					    shp.Labels.VisibilityExpression = lp.Expression;

					    shp.Labels.FontColor = lp.LabelColor;
					    shp.Labels.FontBold = lp.LabelFont.Bold;
					    shp.Labels.FontName = lp.LabelFont.Name;
					    // Here the font size is the property's own LabelSize.
					    shp.Labels.FontSize = lp.LabelSize;
					    shp.Labels.FontItalic = lp.LabelFont.Italic;
					    shp.Labels.FontUnderline = lp.LabelFont.Underline;
					    shp.Labels.FontStrikeOut = lp.LabelFont.Strikeout;

					    shp.Labels.Alignment = tkLabelAlignment.laCenter;
					    shp.Labels.FrameVisible = lp.FrameVisible;
					    shp.Labels.FrameType = tkLabelFrameType.lfRectangle;

					    if (lp.FrameVisible)
					    {
						    shp.Labels.FrameOutlineColor = lp.FrameOutlineColor;
						    shp.Labels.FrameBackColor = lp.FrameBgColor;
						    shp.Labels.FrameOutlineWidth = lp.FrameOutlineWidth;
						    shp.Labels.FrameOutlineStyle = lp.FrameOutlineStyle;
						    shp.Labels.FrameTransparency = (int)lp.FrameTransparency;
						    shp.Labels.FontTransparency = (int)lp.LabelTransparency;
						    shp.Labels.FramePaddingX = lp.FramePaddingX;
						    shp.Labels.FramePaddingY = lp.FramePaddingY;
					    }

					    shp.Labels.HaloVisible = lp.HaloVisible;
					    if (lp.HaloVisible)
					    {
						    shp.Labels.HaloColor = lp.HaloColor;
						    shp.Labels.HaloSize = lp.HaloSize;
					    }

					    if (lp.MinScale > 0 || lp.MaxScale < double.MaxValue)
					    {
						    if (lp.MinScale < lp.MaxScale)
						    {
							    shp.Labels.MinVisibleScale = lp.MinScale;
							    shp.Labels.MaxVisibleScale = lp.MaxScale;
							    shp.Labels.DynamicVisibility = true;
						    }
					    }

					    var idxField = -1;

					    LabelExpression? expression = null;
					    if (lp.IsExpression)
					    {
						    expression = new LabelExpression(lp.FieldName, shp, FindFields, FindAliasFields);
					    }
					    else
					    {
						    idxField = FindField(lp.FieldName);
					    }

					    if (idxField != -1 || expression?.IsValid == true)
					    {
						    var idxRotation = !String.IsNullOrWhiteSpace(lp.RotationField)
							    ? FindField(lp.RotationField)
							    : -1;
						    for (var i = 0; i < shp.NumShapes; i++)
						    {
							    var shape = ToPoint(shp.get_Shape(i));

							    string label;
							    if (idxField != -1)
							    {
								    var cellValue = shp.get_CellValue(idxField, i);
								    label = cellValue != null ? cellValue?.ToString() ?? "" : "";
							    }
							    else
							    {
								    label = expression!.Evaluate(i);
							    }

							    var rotation = 0.0;
							    if (idxRotation != -1)
							    {
								    rotation = Convert.ToDouble(shp.get_CellValue(idxRotation, i));
							    }

							    shp.Labels.AddLabel(label, shape.x, shape.y, rotation);
						    }
					    }

					    LayerHandles.Add(handle);
					    _shapefiles.Add(shp);
				    }
			    }

			    // Valid is set whenever an OGR layer was given, even if no layer was added.
			    Valid = true;
		    }
		    else
		    {
			    Valid = false;
		    }

		    // Stores the caller's array, whose items now hold converted expressions.
		    LabelProperties = labelPropertiesArray;

		    Kernel32.DebugLog($"{nameof(LabelsLayer)}.{nameof(Build)}(Name: {Name}) Count: {Count}");
	    }

	    /// <summary>
	    /// Label anchor: points and multipoints use their first vertex, polygons use the shape's
	    /// Center, and every other type uses its Centroid.
	    /// </summary>
	    private static Point ToPoint(IShape shape)
	    {
		    if (shape.ShapeType == ShpfileType.SHP_POINT ||
		        shape.ShapeType == ShpfileType.SHP_POINTZ ||
		        shape.ShapeType == ShpfileType.SHP_POINTM)
		    {
			    return shape.get_Point(0);
		    }

		    if (shape.ShapeType == ShpfileType.SHP_MULTIPOINT ||
		        shape.ShapeType == ShpfileType.SHP_MULTIPOINTZ ||
		        shape.ShapeType == ShpfileType.SHP_MULTIPOINTM)
		    {
			    return shape.get_Point(0);
		    }

		    if (shape.ShapeType == ShpfileType.SHP_POLYGON ||
		        shape.ShapeType == ShpfileType.SHP_POLYGONZ ||
		        shape.ShapeType == ShpfileType.SHP_POLYGONM)
		    {
			    return shape.Center;
		    }

		    return shape.Centroid;
	    }
    }
}
