using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.Geometry;
using Zentafen.IntrasisApp.Components.Map;
using Zentafen.IntrasisApp.Docking;
using Zentafen.LibSymbol.Symbol;
using Zentafen.Map;
using Zentafen.Map.Entities;
using Zentafen.Map.Enums;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.QGis;
using GeometryType = Zentafen.Db.Common.Entities.GeometryType;
using Zentafen.Project;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIComponents.Components.DynamicDataGrid;
using MapWinGIS;
using NetTopologySuite.Geometries;
using NetTopologySuite.IO;
using System;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Controls;
using System.Windows.Forms;
using AxMapWinGIS;
using Timer = System.Timers.Timer;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
public partial class GISViewMapViewModel : DocumentViewModel, IMapViewModel
{
// =======================================================
// EXTERNAL QGIS LAYERS
// =======================================================
private void AddExternalLayer(ILayer layer, AddDataInfo addDataInfo)
{
try
{
// Get the external layers group
if (_externalLayersGroup == null)
{
if (addDataInfo?.GroupLayer == null)
{
_externalLayersGroup = _mapControl.GetLayer(Strings.ExternalLayers) as IGroupLayer;
}
}

// Set coordinate system.
SetCoordinateSystem(layer);

// Get the current external group layer, or the addDataInfo one if exist.
IGroupLayer? externalGroupLayer;
if (addDataInfo?.GroupLayer != null)
{
// Can be a IGroupLayer object (GroupLayer) or a QGis QGisLayerTreeGroup
externalGroupLayer = addDataInfo.GroupLayer;
}
else
{
// Create an external group layer if missing
if (_externalLayersGroup == null)
{
// Add new IGroupLayer object / Sets _externalLayersGroup
_externalLayersGroup = new GroupLayer(false);
_externalLayersGroup.Name = Strings.ExternalLayers;
// Reorder handling is suppressed while the group is added, so adding it does not trigger a reorder
// of the existing layers.
_ignoreLayerReorder = true;
_mapControl.AddLayer(_externalLayersGroup);
_ignoreLayerReorder = false;
TrackVisibilityChanged(_externalLayersGroup);
}
externalGroupLayer = _externalLayersGroup;
}

// Store external layer and source
// LayerType should be Utility.LayerType.External, but this causes the layerDef not to be saved.
// And must be saved for later refresh.
IRasterLayer? rasterLayer = layer as IRasterLayer;
IGroupLayer? groupLayer = layer as IGroupLayer;

if (groupLayer != null && addDataInfo != null)
{
// AddNewLayerToContent() here for all child layers so they can be reloaded.
for (int i = 0; i < groupLayer.Count; i++)
{
// A child that is not an IFeatureLayer is passed on as null.
AddNewLayerToContent(null, groupLayer.Layer[i] as IFeatureLayer, new GisSource(addDataInfo.FileName, _dbSession));
//we store the external source in GisSource.Source field. This differs from internal layers!
}
}
else if (addDataInfo != null)
{
if (rasterLayer == null
&& !(layer is IWMSMapLayer))
{
// IFeatureLayer
AddNewLayerToContent(null, layer as IFeatureLayer, new GisSource(addDataInfo.FileName, _dbSession));
}
else if (layer is IWMSMapLayer wmsMapLayer)
{
// IWMSMapLayer
AddNewWmsLayerToContent(wmsMapLayer, new GisSource(addDataInfo.FileName));
}
else if (rasterLayer != null)
{
// IRasterLayer
AddNewRasterLayerToContent(rasterLayer, new GisSource(addDataInfo.FileName));
}
}

// Add new external layer to the external group layer.
IFeatureLayer? featureLayer = layer as IFeatureLayer;
if (externalGroupLayer != null && externalGroupLayer is not TocLayersGroupLayer && featureLayer != null && featureLayer.Valid)
{
// Add the layer in the same geometry type order as done for layers from DB
int pos = 0;
for (int i = 0; i < externalGroupLayer.Count; i++)
{
// A non-feature layer, such as a nested group or a raster, ends the sorted run, so the new layer
// is placed just before it.
if (externalGroupLayer.Layer[i] is not IFeatureLayer layer2)
{
pos = i;
break;
}

if (layer2.GeometryType.Compare(featureLayer.GeometryType) < 0)
break;

pos = i + 1;
}

externalGroupLayer.InsertLayerInGroup(layer, false, pos);
}
else if (externalGroupLayer is TocLayersGroupLayer)
{
// A TocLayersGroupLayer does not hold the layer itself; the layer is added at the top level of the
// map's layer list.
MapControl.Layers.Add(layer);
}
else if (externalGroupLayer is not null)
{
externalGroupLayer.Add(layer);
}

TrackVisibilityChanged(layer);

// During progress-bar loading, the per-layer refresh is skipped so that a batch of layers does not
// redraw the map after each one.
if (!_progressBarLoading)
{
_mapControl.Map.Refresh();
}
}
catch (Exception error)
{
Kernel32.DebugLog(error.ToString());
}
finally
{
// The flag is reset here too, so an exception thrown between setting and clearing it cannot leave
// layer reorder handling switched off.
_ignoreLayerReorder = false;
}
}

// ===============================================================================
// QLR GROUP LAYERS
// ===============================================================================
private void AddExternalQlrGroupLayer(IGroupLayer qlrGroupLayer, AddDataInfo addDataInfo)
{
// See if already added
IGroupLayer? existingGroupLayer = _mapControl.GetLayer(qlrGroupLayer.Name) as GroupLayer;
// If a group with this name is already on the map, it is reused and not added again; known names
// also restore the external or database group fields.
if (existingGroupLayer != null)
{
// Store in internal structure
if (existingGroupLayer.Name == Strings.ExternalLayers)
{
_externalLayersGroup = existingGroupLayer;
}
else if (_dbSession.IdfFile.Id == existingGroupLayer.Name)
{
_databaseLayersGroup = existingGroupLayer;
}

//Keep track of actual loaded layer tree group
var tmpLayerTreeGroup = addDataInfo.LayerTreeGroup;
if (tmpLayerTreeGroup != null)
{
if (_loadingLayerTreeGroup == null)
{
_loadingLayerTreeGroup = tmpLayerTreeGroup;
}
else if (!_loadingLayerTreeGroup.Contains(addDataInfo.LayerTreeGroup))
{
_loadingLayerTreeGroup = tmpLayerTreeGroup;
}
}

// A group that is already done only has its visibility synced, and nothing more is added.
if(addDataInfo.GroupLayerDone)
{
_gisViewViewModel.GISViewTocViewModel.UpdateGroupLayerVisibility(addDataInfo.GroupLayer);
return;
}
}
else
{
// Add QLR group layer to GIS view
existingGroupLayer = qlrGroupLayer;
_ignoreLayerReorder = true;
// When the group has a parent, the parent is added to the map instead of the group itself; a
// TocLayersGroupLayer is never added as a map layer.
if (existingGroupLayer.ParentGroupLayer != null)
{
_mapControl.AddLayer(existingGroupLayer.ParentGroupLayer);
TrackVisibilityChanged(existingGroupLayer.ParentGroupLayer);
}
else if (!(existingGroupLayer is TocLayersGroupLayer))
{
_mapControl.AddLayer(existingGroupLayer);
}

//Keep track of actual loaded layer tree group
_loadingLayerTreeGroup = addDataInfo.LayerTreeGroup;

_ignoreLayerReorder = false;
TrackVisibilityChanged(existingGroupLayer);
}
}
// =======================================================
// EXTERNAL OGR LAYERS
// =======================================================
private void AddExternalLayer(IOgrLayer? ogrLayer, AddDataInfo addDataInfo)
{
try
{

// Find and set predefined group layers.
IGroupLayer? groupLayer = _mapControl.GetLayer(addDataInfo?.GroupLayer?.Name) as GroupLayer;
if (groupLayer != null)
{
// Store in internal structure
if (groupLayer.Name == Strings.ExternalLayers)
{
_externalLayersGroup = groupLayer;
}
else if (_dbSession.IdfFile.Id == groupLayer.Name)
{
_databaseLayersGroup = groupLayer;
}
}
else if(addDataInfo?.GroupLayer != null)
{
// No group layer found, lets Add the one given in addDataInfo
groupLayer = addDataInfo?.GroupLayer;
// Without an OGR layer, a QLR group is marked as having an invalid source.
if (ogrLayer == null)
if (groupLayer.IsQlrGroupLayer == true)
groupLayer.SetInvalidSource(true);

// Add QLR group layer to GIS view
_ignoreLayerReorder = true;
if (groupLayer.ParentGroupLayer != null)
{
_mapControl.AddLayer(groupLayer.ParentGroupLayer);
TrackVisibilityChanged(groupLayer.ParentGroupLayer);
}
else if (!(groupLayer is TocLayersGroupLayer))
{
_mapControl.AddLayer(groupLayer);
}
_ignoreLayerReorder = false;
TrackVisibilityChanged(groupLayer);
}
else
{
// Create the external group layer if missing. The layer can be missing if the layer is added late on. Like when markings are added.
if (_externalLayersGroup == null)
{
_externalLayersGroup = new GroupLayer(false);
_externalLayersGroup.Name = Strings.ExternalLayers;
_ignoreLayerReorder = true;
_mapControl.AddLayer(_externalLayersGroup);
_ignoreLayerReorder = false;
TrackVisibilityChanged(_externalLayersGroup);
}
groupLayer = _externalLayersGroup;
}

// Check if theres a document map layer with additional info.
// Document map layer is the MapWinGIS layer from the document.

QGisProjectLayersMapLayer? mapLayer = addDataInfo?.MapLayer;
string? mapLayerId = null;
string? infoFileName;
if (mapLayer != null)
{
// The layer's GUID comes from the document layer id and is later used to match content entries and
// as the layer's unique id.
mapLayerId = QGisUtils.GetGuidFromId(mapLayer.id);

// Fix source depending on if it is a file, directory or database.
if (string.IsNullOrEmpty(addDataInfo.FileName))
{
// File is not given, we need to figure out the format.

infoFileName = QGisUtils.GetZentafenGpkgSource(mapLayer.datasource);
}
else if (mapLayer?.datasource == addDataInfo.FileName)
{
infoFileName = addDataInfo.FileName;
}
else
{
infoFileName = QGisUtils.GetZentafenGpkgSource(mapLayer.datasource, addDataInfo.FileName);
}
}
else
{
infoFileName = addDataInfo.FileName;
}

if(mapLayer?.layername == "Väglinje")
Kernel32.DebugLog(mapLayer.layername);

if (ogrLayer == null)
if (addDataInfo.GroupLayer?.IsQlrGroupLayer == true)
addDataInfo.GroupLayer.SetInvalidSource(true);


// Load labels.
if (addDataInfo?.LabelProperties?.Length > 0)
{
if (mapLayer != null && _loadingLayerTreeGroup != null)
{
if (mapLayer.layername == "Län")
Kernel32.DebugLog(mapLayer.layername);

// Ensure that the layer is added in the QLR group layer in the right place.
// Layer still not added here, but we get the path and the index then adding below.
var layerTreeGroup = _loadingLayerTreeGroup.FindParentLayerAndIndex(mapLayer.id, out int index);
// The layer is positioned in the QLR group only when its parent group path is found in the loading
// tree.
if (!string.IsNullOrWhiteSpace(layerTreeGroup?.groupLayer))
{
Kernel32.DebugLog($"AddInQlrGroupLayerIndex({mapLayerId}, {index}) for layer: {mapLayer.layername}");
_mapControl.AddInQlrGroupLayerIndex(layerTreeGroup.groupLayer, mapLayerId!, index);
}
}


// Load labels after ogr layer, labels are being added  in MapWindowView.
LabelsLayer labelsLayer = new LabelsLayer(_mapControl, ogrLayer, addDataInfo!.LabelProperties!, infoFileName, addDataInfo.Visible ?? true);
labelsLayer.Name = mapLayer!.layername;
if (!string.IsNullOrWhiteSpace(mapLayerId))
labelsLayer.SetUniqueId(mapLayerId, false);

// Scales may be stored in either order, so they are swapped so that MinVisibleScale is never above
// MaxVisibleScale. For example, min 50000 and max 1000 give Min 1000 and Max 50000. Equal values
// take the else branch unchanged.
if (mapLayer!.GetMinMaxScale(out var min, out var max))
{
if (min < max)
{
labelsLayer.MinVisibleScale = min;
labelsLayer.MaxVisibleScale = max;
}
else
{
labelsLayer.MinVisibleScale = max;
labelsLayer.MaxVisibleScale = min;
}
labelsLayer.DynamicVisibility = true;
}

labelsLayer.AttributeField = mapLayer.MapLayerRendererV2?.Attribute;

Kernel32.DebugLog("LabelsLayer.Name: " + mapLayer.layername);
if (labelsLayer.Valid)
{
GISLayer? loadedLayer;
// When the id is missing or unset, no GUID match is possible, and the layer is matched by its
// display name.
if (string.IsNullOrEmpty(mapLayerId) || mapLayerId.Contains("Not Set"))
{
// Not added yet, lets see if we can match it by user friendly name.
loadedLayer = GisViewContent.Layers.FirstOrDefault(x =>
{
return x.Name == mapLayer.layername;
});
}
else
{
// Find existing layer using guid
loadedLayer = GisViewContent.Layers.FirstOrDefault(lyr =>
{
return lyr.LayerDef?.Guid == mapLayerId;
});

// If no layer matches the GUID, matching falls back to the display name.
if (loadedLayer == null)
{
// Not added yet, lets see if we can match it by user friendly name.
loadedLayer = GisViewContent.Layers.FirstOrDefault(x =>
{
return x.Name == mapLayer.layername;
});
}
}


// With no matching content entry, a new one is recorded; otherwise the existing entry is bound to
// the new labels layer instead of creating a duplicate.
if (loadedLayer == null)
{
// Here the datasource takes precedence over the original datasource, which is the reverse of the
// feature-layer branch below.
infoFileName = mapLayer?.datasource ?? mapLayer?.OriginalDataSource ?? addDataInfo.FileName;

var tmpQlrFileName = addDataInfo.GroupLayer?.IsQlrGroupLayer == true ? addDataInfo.GroupLayer.QlrFileName : null;
AddNewLayerToContent(null, labelsLayer, new GisSource(infoFileName, _dbSession), fromQlrFile: tmpQlrFileName);
}
else
{
// Add layer by sorting when database layer is added. IMportantly - set QLR GroupLayer info before adding layer to map control.
loadedLayer.SetLayer(DynamicFactory.Instance, _dbSession, null, MapControl, labelsLayer);
}
}


// Add layer
if (groupLayer == null)
{
// With no group, the labels layer is inserted at its own first layer handle in the top-level list.
_mapControl.Layers.Insert(labelsLayer.FirstLayerHandle, labelsLayer);
}
else if (groupLayer is TocLayersGroupLayer)
{
MapControl.Layers.Insert(0, labelsLayer);
}
else
{
groupLayer.Add(labelsLayer);
}
}
else
{

int layerHandle;
// The map control is locked so that the native AddLayer call is not run concurrently with other
// layer additions.
lock (_mapControl)
layerHandle = _mapControl.Map.AddLayer(ogrLayer, addDataInfo?.Visible ?? true);

// Ensure that the layer is added in the QLR group layer in the right place.
// Layer is added here not above.
var qlrLayerTreeLayer = _loadingLayerTreeGroup?.Layers?.FirstOrDefault(lyr =>
{
return lyr is QGisLayerTreeGroupLayerTreeLayer layerTreeLayer && layerTreeLayer.Id == mapLayer?.id;
});
if (qlrLayerTreeLayer != null)
{
// The position in the layer tree becomes the index within the QLR group, so the map order follows
// the document order.
var index = _loadingLayerTreeGroup!.Layers!.IndexOf(qlrLayerTreeLayer);
_mapControl.AddInQlrGroupLayerIndex(_loadingLayerTreeGroup.groupLayer, mapLayerId!, index);
}

// Create layer based on the MapWinGIS layer.
var buffer = ogrLayer?.GetBuffer();
// Collisions are allowed so that overlapping labels or symbols are not dropped from this layer.
if (buffer != null)
buffer.CollisionMode = tkCollisionMode.AllowCollisions;
var geoType = buffer?.ShapefileType.ToGeoObjectType() ?? GeoObjectType.NotSet;
var featureLayer = new FeatureLayer(_mapControl, layerHandle, InternalLayerType.External, null, geoType);
featureLayer.SetValid(ogrLayer);
featureLayer.SetDataSource(addDataInfo.FileName);

if (!string.IsNullOrWhiteSpace(mapLayerId))
featureLayer.SetUniqueId(mapLayerId, false);

if (addDataInfo.MapLayer != null)
{
// Scale strings that are empty or cannot be parsed leave the existing visible scale untouched.
if (!string.IsNullOrWhiteSpace(addDataInfo.MapLayer.MinScale) && double.TryParse(addDataInfo.MapLayer.MinScale, out double min))
featureLayer.MinVisibleScale = min;
if (!string.IsNullOrWhiteSpace(addDataInfo.MapLayer.MaxScale) && double.TryParse(addDataInfo.MapLayer.MaxScale, out double max))
featureLayer.MaxVisibleScale = max;
featureLayer.Name = addDataInfo.MapLayer.layername;
}

SetCoordinateSystem(featureLayer);

if (addDataInfo != null)
{
string fileName = mapLayer?.OriginalDataSource ?? mapLayer?.datasource ?? addDataInfo.FileName;
// Place here so that we could set labels.
AddNewLayerToContent(null, featureLayer, new GisSource(fileName, _dbSession));
}

// Add layer sorted by geometry type
if (groupLayer is TocLayersGroupLayer)
{
// For a TocLayersGroupLayer, the layer goes to the top of the map's layer list.
MapControl.Layers.Insert(0, featureLayer);
}
else if (groupLayer != null && featureLayer.Valid)
{
// Add the layer in the same geometry type order as done for layers from DB
int pos = 0;
for (int i = 0; i < groupLayer.Count; i++)
{
if (groupLayer.Layer[i] is not IFeatureLayer layer2)
{
pos = i;
break;
}

if (layer2.GeometryType.Compare(featureLayer.GeometryType) < 0)
break;

pos = i + 1;
}
groupLayer.InsertLayerInGroup(featureLayer, false, pos);
}
else
{
groupLayer.Add(featureLayer);
}
}

if (!_progressBarLoading)
{
_mapControl.Map.Refresh();
}
}
catch (Exception error)
{
Kernel32.DebugLog(error.ToString());
}
finally
{
_ignoreLayerReorder = false;
}
}

// =======================================================
// EXTERNAL WMS LAYERS
// =======================================================
private void AddExternalLayer(IWmsLayer? wmsLayer, AddDataInfo addDataInfo)
{
try
{
// Get the external layers group
if (_externalLayersGroup == null)
{
if (addDataInfo?.GroupLayer == null)
{
_externalLayersGroup = _mapControl.GetLayer(Strings.ExternalLayers) as IGroupLayer;
}
}

// Get the current external group layer, or the addDataInfo one if exist.
IGroupLayer? externalGroupLayer;
if (addDataInfo?.GroupLayer != null)
{
// Can be a IGroupLayer object (GroupLayer) or a QGis QGisLayerTreeGroup
externalGroupLayer = addDataInfo.GroupLayer;
}
else
{
// Create an external group layer if missing
if (_externalLayersGroup == null)
{
// Add new IGroupLayer object / Sets _externalLayersGroup
_externalLayersGroup = new GroupLayer(false);
_externalLayersGroup.Name = Strings.ExternalLayers;
_ignoreLayerReorder = true;
_mapControl.AddLayer(_externalLayersGroup);
_ignoreLayerReorder = false;
TrackVisibilityChanged(_externalLayersGroup);
}
externalGroupLayer = _externalLayersGroup;
}

if (!_progressBarLoading)
{
_mapControl.Map.Refresh();
}
}
catch (Exception error)
{
Kernel32.DebugLog(error.ToString());
}
finally
{
_ignoreLayerReorder = false;
}
}

// =======================================================
// EXTERNAL SHAPE FILE LAYERS
// =======================================================
private void AddExternalLayer(IShapefile? shapefile, AddDataInfo addDataInfo)
{
try
{

// Get the external layers group
if (_externalLayersGroup == null)
{
if (addDataInfo?.GroupLayer == null)
{
_externalLayersGroup = _mapControl.GetLayer(Strings.ExternalLayers) as IGroupLayer;
}
}

// Get the current external group layer, or the addDataInfo one if exist.
IGroupLayer? externalGroupLayer;
if (addDataInfo?.GroupLayer != null)
{
// Can be a IGroupLayer object (GroupLayer) or a QGis QGisLayerTreeGroup
externalGroupLayer = addDataInfo.GroupLayer;
}
else
{
// Create an external group layer if missing
if (_externalLayersGroup == null)
{
// Add new IGroupLayer object / Sets _externalLayersGroup
_externalLayersGroup = new GroupLayer(false);
_externalLayersGroup.Name = Strings.ExternalLayers;
_ignoreLayerReorder = true;
_mapControl.AddLayer(_externalLayersGroup);
_ignoreLayerReorder = false;
TrackVisibilityChanged(_externalLayersGroup);
}
externalGroupLayer = _externalLayersGroup;
}


// Add MapWinGIS layer.
GeoObjectType geotype = GeoObjectType.NotSet;
FeatureLayer? featureLayer;
int layerHandle;
if (shapefile != null)
{
// A shapefile without a projection is assumed to be in the map's projection.
if (shapefile.GeoProjection.IsReallyEmpty())
{
shapefile.GeoProjection = _mapControl.Map.GeoProjection;
}

bool isSame = _mapControl.Map.GeoProjection.NameIsSame(shapefile.GeoProjection);
// When the names match, the shapefile takes a clone of the map projection, so both are treated as
// identical and no reprojection is needed.
if (!_mapControl.Map.GeoProjection.IsEmpty && isSame)
{
shapefile.GeoProjection = _mapControl.Map.GeoProjection.Clone();
}

shapefile.CollisionMode = tkCollisionMode.AllowCollisions;
geotype = shapefile.ShapefileType.ToGeoObjectType();
}


lock (_mapControl)
layerHandle = _mapControl.Map.AddLayer(shapefile, true);

// A handle of -1 means the native add failed, and the layer is instead built from the file name as
// a MapWindowView layer.
if (layerHandle != -1)
{
// Create layer based on the MapWinGIS layer.
featureLayer = new FeatureLayer(_mapControl, layerHandle, InternalLayerType.External, addDataInfo?.Symbol, geotype);
featureLayer.Validate();
// The file was reprojected, update the datasource.
if (featureLayer.Reprojected == true)
{
// FileName is created when reprojected from shapefile.ConvertFile()
if (!string.IsNullOrWhiteSpace(shapefile?.Filename))
featureLayer.SetDataSource(shapefile.Filename);
}
}
else
{
// Layer is not a shapefile.
string? fileName = addDataInfo?.FileName;
featureLayer = new FeatureLayer(_mapControl, fileName, InternalLayerType.MapWindowView, addDataInfo?.MapLayer?.layername);
featureLayer.Symbol = addDataInfo?.Symbol;
if (addDataInfo != null)
{
if (addDataInfo.Visible != null)
{
featureLayer.SetVisible((bool)addDataInfo.Visible);
}
}
}

SetCoordinateSystem(featureLayer);

if (addDataInfo != null)
{
AddNewLayerToContent(null, featureLayer, new GisSource(addDataInfo.FileName, _dbSession));
}

// Add layer sorted by geometry type
if (externalGroupLayer is TocLayersGroupLayer)
{
MapControl.Layers.Add(featureLayer);
}
else if (externalGroupLayer != null && featureLayer.Valid)
{
// Add the layer in the same geometry type order as done for layers from DB
int pos = 0;
for (int i = 0; i < externalGroupLayer.Count; i++)
{
if (!(externalGroupLayer.Layer[i] is IFeatureLayer layer))
{
pos = i;
break;
}

if (layer.GeometryType.Compare(featureLayer.GeometryType) < 0)
break;

pos = i + 1;
}
externalGroupLayer.InsertLayerInGroup(featureLayer, false, pos);
}
else
{
externalGroupLayer!.Add(featureLayer);
}

if (!_progressBarLoading)
{
_mapControl.Map.Refresh();
}
}
catch (Exception error)
{
Kernel32.DebugLog(error.ToString());
}
finally
{
_ignoreLayerReorder = false;
}
}

private void SetCoordinateSystem(ILayer? layer)
{
try
{
// The coordinate system is taken only from the first layer added, and only while the map has no
// spatial reference of its own.
if(layer == null || _firstLayerAdded)
return;
if (_mapControl.SpatialReference != null && !_mapControl.SpatialReference.IsEmpty)
return;

// Get map referece.
ISpatialReference? spatialReference = null;
// For a group, each child is tried recursively; the group itself has no reference, so it returns
// after the loop.
if (layer is IGroupLayer groupLayer)
{
foreach (ILayer child in groupLayer.Layer)
SetCoordinateSystem(child);
}
else
{
spatialReference = layer.SpatialReference;
}

if (spatialReference == null)
return;

// Both the SRID and the map unit are stored in the saved view content.
GisViewContent.CoordinateSystemSrid = spatialReference.GetEpsgCode();


tkUnitsOfMeasure? mapRef = spatialReference.GetMapUnit();
if (mapRef != null)
{
GisViewContent.MapUnit = (int)mapRef;
}
}
catch (Exception error)
{
Kernel32.DebugLog(error.ToString());
}
}

// =======================================================
// LAYER ORDER
// =======================================================
private int GetNewLayersPosition(IClassDef? classDef, GeometryType geomType)
{
// The new entry is inserted before the first entry that compares lower by geometry type and passes
// the info-group order and MetaId checks. The returned value is that index. With a null classDef,
// only the geometry type decides.
for (int i = 0; i < _classDefOrderList.Count; i++)
{
ClassLayerInfo info = _classDefOrderList[i];

if (info.GeometryType.Compare(geomType) < 0)
if (classDef == null || (info.ClassDef != null && info.ClassDef.InfoGroupDef.InfoGroupOrder <= classDef.InfoGroupDef.InfoGroupOrder))
if (classDef == null || info.ClassDef!.MetaId > classDef.MetaId)
{
// Can be tested against saved position in layer def datastructure,
// calculated when group def are placed in structure
_classDefOrderList.Insert(i, new ClassLayerInfo(classDef, geomType));
return i;
}
}

// When no earlier slot fits, the entry is appended and its index is the previous count, for
// example 4 for a list of four.
int pos = _classDefOrderList.Count;
// Add new layer to the end of the ordered list.
// The list is not complete necessarily, it can be appended with more layers with another sort.
_classDefOrderList.Add(new ClassLayerInfo(classDef, geomType));

return pos;
}

// =======================================================
// IDbGISViewMap Members
// =======================================================
private IGroupLayer? FixDatabaseLayersGroup(IDbSession? dbSession = null, bool expanded = true)
{
// Only a call without a session works on this view's own session; only then is a newly created
// group stored as the database group.
bool setFieldsIfNotExist = dbSession == null;
if (dbSession == null)
dbSession = _dbSession;

IGroupLayer? groupLayer = _mapControl.GetLayer(dbSession.IdfFile.Id) as IGroupLayer;
// An existing group found on the map is always stored as the database group, whichever session was
// passed.
if (groupLayer != null)
{
_databaseLayersGroup = groupLayer;
return groupLayer;
}

// Create the group layer
groupLayer = new GroupLayer(false)
{
Name = dbSession.IdfFile.Id,
Expanded = expanded
};

_mapControl.AddLayer(groupLayer);
TrackVisibilityChanged(groupLayer);

if (setFieldsIfNotExist)
_databaseLayersGroup = groupLayer;

return groupLayer;
}
}
}
