/*
 * Handles the map control's events and keeps map feature selection and GIS table row selection in
 * step in both directions. A map selection change goes through UpdateTableSelection into the table
 * and its selection link object. A table selection change starts a per-layer debounce timer whose
 * callback runs SyncTableSelectionWithMap. The shared flags _ignoreSelectionChange and
 * _selectionIsSyncing stop the two directions from feeding back into each other. SetDbSession
 * gives each GIS layer a database session, and SetMapControl attaches the control, adds layers
 * queued before it existed and restores the saved extents. The class also builds per-subclass
 * colour symbols and reloads layers whose classes changed.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AvalonDock;
using AvalonDock.Layout;
using GongSolutions.Wpf.DragDrop;
using GongSolutions.Wpf.DragDrop.Utilities;
using Zentafen.DataAccess;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.Import;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Zentafen.Map;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.Project;
using Zentafen.Project.Tables;
using Zentafen.IntrasisApp.Components.Map;
using Zentafen.IntrasisApp.Docking;
using Zentafen.IntrasisApp.Map;
using Zentafen.SystemUtils;
using AxMapWinGIS;
using Zentafen.UIBase.Menus;
using Zentafen.UIBase.Dialogs.Service;
using MapWinGIS;
using NetTopologySuite.Geometries;
using NetTopologySuite.Operation.Union;

using Dispatcher = System.Windows.Threading.Dispatcher;
namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    public partial class GISViewMapViewModel : DocumentViewModel, IMapViewModel
    {
        /// <summary>
        /// Pushes the map's selection into every GIS layer that matches a map layer, then refreshes
        /// command states and raises MapStateProperty, but only if at least one layer matched.
        /// Exceptions are logged and not rethrown, so a failure never escapes into the map
        /// control's event.
        /// </summary>
        private void MapControl_OnSelectionChanged(object sender, _DMapEvents_SelectionChangedEvent a)
        {
            try
            {
                // The flag skips a single event and is then cleared, so the next selection change
                // is handled normally.
                if (_ignoreSelectionChange)
                {
                    _ignoreSelectionChange = false;
                    // We ignore this selection change
                    return;
                }

                bool selectionChanged = false;
                List<ILayer> mapLayers = _mapControl.GetAllLayers(false);
                foreach (ILayer layer in mapLayers)
                {
                    // Matching uses MapUtils.IsLayersEqual rather than reference equality, unlike
                    // UpdateLayers below.
                    var gisLayer = GisViewContent.Layers.FirstOrDefault(l => MapUtils.IsLayersEqual(l.Layer, layer));
                    if (gisLayer != null)
                    {
                        UpdateTableSelection(gisLayer, layer);
                        selectionChanged = true;
                    }
                }

                if (selectionChanged)
                {
                    // Makes WPF re-query CanExecute, so commands that depend on a selection enable
                    // or disable at once.
                    CommandManager.InvalidateRequerySuggested();
                    OnPropertyChanged(MapStateProperty);
                }
            }
            catch (Exception e)
            {
                Kernel32.DebugLog("Exception in _mapControl_OnSelectionChanged(): {0}", e.ToString());
            }
        }

        /// <summary>
        /// Opens a context menu on right button down in the WPF element; the graphics menu is used
        /// whenever at least one graphics element is selected.
        /// </summary>
        private void MapControl_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (e.RightButton != MouseButtonState.Pressed) return;

            ContextMenu menu = new ContextMenu();
            // A resource reference rather than a fixed value, so the style selector is looked up
            // in the current resources.
            menu.SetResourceReference(ItemsControl.ItemContainerStyleSelectorProperty, "MenuItemStyleSelector");
            bool graphicsSelected = SelectedGraphicsElementCount(out _) > 0;
            menu.ItemsSource = graphicsSelected ? _mapContextMenuGraphics : _mapContextMenu;
            menu.IsOpen = true;
        }

        /// <summary>
        /// The same menu logic as the WPF handler, for a right-button release reported by the
        /// WinForms event.
        /// </summary>
        private void MapControl_MouseUp(object sender, System.Windows.Forms.MouseEventArgs e)
        {
            if (e.Button != System.Windows.Forms.MouseButtons.Right) return;

            ContextMenu menu = new ContextMenu();
            menu.SetResourceReference(ItemsControl.ItemContainerStyleSelectorProperty, "MenuItemStyleSelector");
            bool graphicsSelected = SelectedGraphicsElementCount(out _) > 0;
            menu.ItemsSource = graphicsSelected ? _mapContextMenuGraphics : _mapContextMenu;
            menu.IsOpen = true;
        }

        /// <summary>
        /// Builds a unique-value symbol keyed on the subclass field. The candidate subclasses are
        /// either the table's single SubClassDef or every visible subclass with geometry for the
        /// class and geo object definition, sorted by name. Those are narrowed to names that
        /// actually occur in the layer's field; a null result from the read keeps all of them. Each
        /// one gets a symbol in its object definition's colour, chosen by geometry type. Example: a
        /// polygon layer whose field holds "A" and "B" yields two ValueSymbol entries with fill
        /// symbols.
        /// </summary>
        public static IUniqueValueSymbol MakeSubClassColorSymbol(IDbSession dbSession, ILayer? layer, GISLayer gisLayer)
        {
            // The second argument is the same key with its first character removed.
            var symbol = new UniqueValueSymbol(TableFieldKeys.SubClass, TableFieldKeys.SubClass[1..]);
            // The layer must be an IFeatureLayer: another type fails on this cast, and null fails
            // on the next line.
            var fLayer = (IFeatureLayer)layer;

            var geoObjectType = fLayer.GeoObjectType;
            // When no geo object definition matches, god is null and is passed on unchanged.
            var god = dbSession.DbFacade.ListEntitiesOfIType<IGeoObjectDef>().FirstOrDefault(god => god.GeoObjectType == geoObjectType);
            List<ISubClassDef> presentSubClassDefs = new();
            if (gisLayer.GISTable.SubClassDef == null)
            {
                presentSubClassDefs = dbSession.DbFacade.ListSubClassesWithGeometry(gisLayer.GISTable.ClassDef?.MetaId, god).Where(scd => scd.ObjectDef.IsVisible).OrderBy(scd => scd.Name).ToList();
            }
            else
            {
                presentSubClassDefs.Add(gisLayer.GISTable.SubClassDef);
            }
            
            var layerDS = new LayerDataSource(fLayer);

            // Find the field of the layer for the symbol
            int layerFieldIdx = fLayer.FindField(TableFieldKeys.SubClass);
            // Falls back to the literal "SubClass" column and also points the symbol at it, so the
            // renderer reads the same field that was scanned.
            if (layerFieldIdx == -1)
            {
                layerFieldIdx = fLayer.FindField("SubClass");
                symbol.Field = "SubClass";
            }

            // Get unique string values of the field
            var presentSubClasses = layerDS.ReadUniqueStringValues(layerFieldIdx, out bool _);
            // Or compare with all SubClassDefs
            foreach (var scs in presentSubClassDefs.Where(scs => presentSubClasses == null || presentSubClasses.Contains(scs.Name)))
            {
                var color = scs.ObjectDef.Color;
                ISymbol? valueSymbol = null;
                // Points and locations get markers, lines and extents get line symbols, polygons
                // and rings get fills; any other type throws, so no symbol is returned at all.
                switch (fLayer.GeometryType)
                {
                    case GeometryType.Point:
                    case GeometryType.Location: 
                        valueSymbol = SymbolsUtils.MakeMarkerSymbol(color, 1, 5);
                        break;
                    case GeometryType.LineString:
                    case GeometryType.Extent:
                        valueSymbol = SymbolsUtils.MakeLineSymbol(color, 0, 1);
                        break;
                    case GeometryType.Polygon:
                    case GeometryType.Ring:
                        valueSymbol = SymbolsUtils.MakeFillSymbol(color, 1, color, 1);
                        break;
                    default:
                        throw new NotSupportedException($"GeometryType: {fLayer.GeometryType} is not supported for UniqueValueSymbol.");
                }
                if (valueSymbol != null)
                {
                    // The subclass name serves as both the matched value and the label.
                    var lastValue = scs.Name;
                    symbol.ValueStyles.Add(new ValueSymbol(lastValue, lastValue, valueSymbol));
                }
            }
            return symbol;
        }

        /// <summary>
        /// Keeps the map's name equal to the view's title whenever the title changes.
        /// </summary>
        private void _gisViewViewModel_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == TitleProperty)
            {
                _mapControl.Map.Name = _gisViewViewModel.Title;
            }
        }

        /// <summary>
        /// Accepts either a table row oid or a list of geometries; any other argument is ignored
        /// without notice.
        /// </summary>
        internal void FlashInMap(object param)
        {
            switch (param)
            {
                case int:
                {
                    int tableRowOid = (int)param;
                    MapUtils.FlashInMap(_mapControl, tableRowOid);
                    break;
                }
                case List<NetTopologySuite.Geometries.Geometry> geometries:
                    MapUtils.FlashInMap(_mapControl, geometries, 2, false);
                    break;
            }
            
        }
        /// <summary>
        /// Resets the GisDb class caches first, so the reloads read fresh data, then walks the
        /// feature layers. A layer is reloaded if hsClassIds is null, if it is a table layer, or if
        /// its positive ClassId is in the set. Intrasis-symbol layers are re-rendered and matching
        /// tables refreshed either way. Example: for {5}, a ClassId 5 layer reloads and a ClassId 7
        /// layer does not. The map is refreshed only when at least one layer reloaded.
        /// </summary>
        internal void UpdateLayers(HashSet<int>? hsClassIds)
        {
            // The property pattern is false for null, so an empty set returns without resetting
            // the caches while null goes on to reload every layer.
            if (hsClassIds is { Count: <= 0 })
            {
                return;
            }

            _gisDb.ResetClassRasters();
            _gisDb.ResetClassGeometries();
            _gisDb.ResetClassSymbolIds();

            bool updated = false;
            IEnumerable<IFeatureLayer> featureLayers = _mapControl.GetAllLayers(true).OfType<IFeatureLayer>();
            foreach (IFeatureLayer featureLayer in featureLayers)
            {

                if (featureLayer.LayerDef != null)
                {
                    // && binds tighter than ||, so the ClassId test pairs only with the set
                    // lookup.
                    if (hsClassIds == null || featureLayer.LayerDef.SpecialLayerQuery == SpecialLayerQuery.TableLayer ||
                        featureLayer.LayerDef.ClassId > 0 && hsClassIds.Contains(featureLayer.LayerDef.ClassId))
                    {
                        featureLayer.ReloadFromSource();
                        updated = true;
                    }
                }

                if (MapUtils.IsIntrasisLayerSymbol(featureLayer))
                {
                    UpdateLayerRendering(featureLayer);
                }

                // Reference equality here, unlike the IsLayersEqual match in the selection
                // handler.
                var gisLayer = GisViewContent.Layers.FirstOrDefault(l => l.Layer == featureLayer);
                gisLayer?.GISTable.Refresh();
            }
            if (updated)
            {
                _mapControl.Refresh();
            }
        }

        /// <summary>
        /// Copies the map layer's selection into the GIS table and forwards the oids to the
        /// selection link object. _ignoreSelectionChange stays true for the whole call, so map
        /// selection events raised as a side effect are skipped. The finally block clears it even
        /// if the update throws.
        /// </summary>
        internal void UpdateTableSelection(GISLayer gisLayer, ILayer layer, int? firstOid = null)
        {
            try
            {
                _ignoreSelectionChange = true;
                var oids = gisLayer.GISTable?.UpdateSelectedRows(layer, firstOid);
                // Tables whose first row oid is 1 are shifted to zero-based before forwarding, for
                // example {1, 4} becomes {0, 3}.
                if (gisLayer.GISTable?.FirstRowOid == 1) oids = oids?.Select(oid => oid - 1).ToHashSet();
                gisLayer.SelectionLinkObject?.SelectOidsFromGisLayer(oids?.ToList());
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
            }
            finally
            {
                _ignoreSelectionChange = false;
            }
        }
        /// <summary>
        /// Applies coordinate system and map unit changes to the control; nothing happens until a
        /// control is attached.
        /// </summary>
        private void GISViewContent_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            try
            {
                if (_mapControl == null)
                {
                    return;
                }

                if (e.PropertyName == (GisViewContent.CoordinateSystemSridProperty))
                {
                    GeoProjection? proj = MapUtils.GetGeoProjection(GisViewContent.CoordinateSystemSrid);
                    // The projection is replaced when the map has none or when its name differs,
                    // so an equal-named projection is left alone.
                    if (_mapControl.GeoProjection == null || _mapControl.GeoProjection.IsEmpty)
                    {
                        _mapControl.GeoProjection = proj;
                    }
                    else if (_mapControl.GeoProjection.Name != proj.Name)
                    {
                        _mapControl.GeoProjection = proj;
                    }
                    OnPropertyChanged(CoordinateSystemTextProperty);
                }
                else if (e.PropertyName == GisViewContent.MapUnitProperty)
                {
                    // The numeric MapUnit value is cast directly onto tkUnitsOfMeasure.
                    _mapControl.MapUnits = (tkUnitsOfMeasure)GisViewContent.MapUnit;
                }
            }
            catch (Exception eError)
            {
                Kernel32.DebugLog(eError.ToString());
            }
        }

        /// <summary>
        /// Logs path changes, but workspace strings are changed only once: the first time a path
        /// appears while _ipfFileName is still null. Later path changes return early.
        /// </summary>
        private void ZentafenProject_PropertyChanged(object? sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == ZentafenProject.IpfFilePathProperty)
            {
                Kernel32.DebugLog("GISViewMapViewModel.ZentafenProject_PropertyChanged()  _ipfFileName: {0}, New IpfFilePath: {1}",
                    _ipfFileName ?? "<null>", GisViewContent.ZentafenProject.IpfFilePath ?? "<null>");
            }
            if (_ipfFileName != null || GisViewContent.ZentafenProject.IpfFilePath == null) return;
            _ipfFileName = GisViewContent.ZentafenProject.IpfFilePath;

            ChangeWorkspaceStrings(_ipfFileName);
        }

        /// <summary>
        /// Stores the session and opens a GisDb for its connection string unless one is already
        /// held. It then gives every GIS layer that has a LayerDef a session. Layers from the
        /// current idf file, or with none, share one lazily created DbaSession. Layers from another
        /// idf file get a session opened once per file during this call and cached with that
        /// database's SRID. All exceptions are logged and swallowed.
        /// </summary>
        internal void SetDbSession(SessionBase dbSession)
        {
            try
            {
                _dbSession = dbSession;
                string connectionString = dbSession.IdfFile.BuildConnectionString();
                _gisDb ??= GisDb.GetGisDbForConnectionString(connectionString);

                SortedList<string, DbaSession> slCachedDbaSessions = new ();
                SortedList<string, int> slCurrentSrid = new ();
                string currentIdfFile = _dbSession.IdfFile.FileName;
                DbaSession? currentDbaSession = null;
                // Proper GISLayers for idf reading.
                IEnumerable<GISLayer> gisLayers = GisViewContent.Layers.Where((layer) => layer.LayerDef != null);
                foreach (GISLayer gisLayer in gisLayers)
                {
                    if (gisLayer.LayerDef.IdfFile == null || currentIdfFile == gisLayer.LayerDef.IdfFile)
                    {
                        // Optimizing reading for Layers that are not ZentafenGISLayerTable.
                        var q = gisLayer.LayerDef.SpecialLayerQuery;
                        if (q == SpecialLayerQuery.Summation)
                        {
                            // ??= makes every same-file layer in this call share one DbaSession.
                            currentDbaSession ??= DbaSession.GetDbaSession(dbSession.ConnectionString, dbSession.IdfFile.FileName);
                            gisLayer.SetDbSession(currentDbaSession);
                        }
                        else if (gisLayer.GisLayerType == GisLayerType.IntrasisGisLayer)
                        {
                            currentDbaSession ??= DbaSession.GetDbaSession(dbSession.ConnectionString, dbSession.IdfFile.FileName);
                            gisLayer.SetDbSession(currentDbaSession);

                            // Check the table that the intrasisGISLayerTable has IntrasisId column.
                            var sw = Stopwatch.StartNew();
                            gisLayer.GISTable?.CheckExistenceOfIntrasisIdColumn();
                            sw.Stop();
                            // Milliseconds to seconds, for example 2500 becomes 2.5.
                            var seconds = sw.ElapsedMilliseconds / 1000.0;
                            Kernel32.DebugLog($"Force Reload to check if table has IntrasisId for: ({gisLayer.Name}) done in {seconds} seconds");

                            // The condition reduces to: the table exists, has the id column, and
                            // the layer has no workspace string yet. The WksString != null
                            // alternative can never hold together with the final == null test.
                            if (gisLayer.GISTable != null && (gisLayer.GISTable.HasZentafenIdColumn || gisLayer.LayerDef.WksString != null) && gisLayer.LayerDef.WksString == null)
                            {
                                string pathToIpfFile = GisViewContent.ZentafenProject.IpfFilePath!;
                                // set new WksString
                                gisLayer.LayerDef.WksString = WorkspaceString.MakeUniqueWksString(null, pathToIpfFile);
                            }
                        }
                    }
                    else
                    {
                        int currentExtDbSrid;
                        // A file already opened in this call reuses its cached session and SRID.
                        if (slCachedDbaSessions.TryGetValue(gisLayer.LayerDef.IdfFile!, out var extDbaSession))
                        {
                            currentExtDbSrid = slCurrentSrid[gisLayer.LayerDef.IdfFile!];
                        }
                        else if (File.Exists(gisLayer.LayerDef.IdfFile))
                        {
                            // An external idf file is loaded once here; if the file does not
                            // exist, extDbaSession keeps the null from the failed lookup.
                            IdfFile idfFile = IdfFile.Load(gisLayer.LayerDef.IdfFile!);
                            extDbaSession = DbaSession.CreateNewSession(DialogService.Instance, idfFile, null, false);
                            slCachedDbaSessions.Add(gisLayer.LayerDef.IdfFile!, extDbaSession);
                            GisDb extGisDb = GisDb.GetGisDbForConnectionString(idfFile.BuildConnectionString());
                            currentExtDbSrid = extGisDb.Srid;
                            slCurrentSrid.Add(gisLayer.LayerDef.IdfFile!, currentExtDbSrid);
                            // The external GisDb is opened only to read its SRID and is closed
                            // straight away.
                            extGisDb.Close();
                        }
                        // Intrasis layers from another idf file receive no session here.
                        if (gisLayer.GisLayerType != GisLayerType.IntrasisGisLayer)
                        {
                            // Reading Intrasis GisLayerTables from other Idf file is not optimized.
                            gisLayer.SetDbSession(extDbaSession);
                        }                        
                    }
                }
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
            }
        }

        /// <summary>
        /// These three methods pass straight through to the GisDb caches that UpdateLayers resets.
        /// </summary>
        internal SortedList<int, List<GeometryType>> GetClassGeometries()
        {
            return _gisDb.ClassGeometries;
        }

        internal SortedList<GeometryType, List<int>> GetGeometryClasses()
        {
            return _gisDb.GeometryClasses;
        }

        internal HashSet<int> GetSymbolsForClasses(List<int> classIds, GeometryType geometryType)
        {
            return _gisDb.GetSymbolsForClasses(classIds, geometryType);
        }

        /// <summary>
        /// Returns the first TOC tree item's group layer, or null when the tree is empty or the
        /// group is not a TocLayersGroupLayer.
        /// </summary>
        internal TocLayersGroupLayer GetTocLayersGroupLayer()
        {
            var grandParentLayer = _gisViewViewModel.GISViewTocViewModel.TreeItems.FirstOrDefault();
            return grandParentLayer?.GroupLayer as TocLayersGroupLayer;
        }

        internal void ChangeWorkspaceStrings(string ipfFileName)
        {
            return;
        }

        /// <summary>
        /// Handles the table-to-map direction and returns at once for changes that came from the
        /// map. Each GIS layer showing this table or its linked table gets a one-shot timer keyed
        /// by layer name. An existing timer is restarted with SelectUpdateDelay, so a burst of row
        /// selections produces one sync per layer after the last change. Example: ten rows picked
        /// in quick succession lead to a single SyncTableSelectionWithMap.
        /// </summary>
        internal void GISTable_OnSelectionChanged(Zentafen.Project.Tables.Table table, TableRow tableRow, bool selectionChangedFromMap)
        {
            if (selectionChangedFromMap) return;

            GISTable gisTable = table as GISTable;
            GISTable? linkedTable = gisTable?.LinkedTable;

            // Postpone the update, rows can be selected individually.
            foreach (var gisLayer in GisViewContent.Layers.Where(gisLayer => ReferenceEquals(gisLayer.GISTable, gisTable) || linkedTable == gisLayer.GISTable))
            {
                if (_slSelectUpdateTimers.ContainsKey(gisLayer.Name))
                {
                    _slSelectUpdateTimers[gisLayer.Name].Change(SelectUpdateDelay, Timeout.Infinite);
                }
                else
                {
                    // A period of Timeout.Infinite makes the timer fire only once.
                    _slSelectUpdateTimers.Add(gisLayer.Name, new Timer(SelectionTimeProc, gisLayer, SelectUpdateDelay, Timeout.Infinite));
                    Kernel32.DebugLog("Created delayed update for:{0}", gisLayer.Name);
                }
            }
        }

        /// <summary>
        /// Called by the SelectionChanged timer. Handles updates to all layers that have been changed in the time interval since
        /// the timer started.
        /// </summary>
        /// <param name="state">The object that was supplied to the constructor</param>
        private void SelectionTimeProc(object? state)
        {
            try
            {
                // Get supplied layer
                if (state is not GISLayer gisLayer)
                {
                    Kernel32.DebugLog($"SelectionTimeProc() called with state not GISLayer.");
                    return;
                }

                Kernel32.DebugLog("SelectionTimeProc(\"{0}\") updating!", gisLayer.Name);
                // Runs on a timer thread; the entry is removed under the lock, so a later table
                // change creates a fresh timer instead of restarting this one.
                Monitor.Enter(_slSelectUpdateTimers);
                if (!_slSelectUpdateTimers.ContainsKey(gisLayer.Name))
                {
                    return;
                }
                _slSelectUpdateTimers.Remove(gisLayer.Name);

                SyncTableSelectionWithMap(gisLayer);
            }

            catch (Exception exception)
            {
                Kernel32.DebugLog(exception.ToString());
            }
            finally
            {
                Monitor.Exit(_slSelectUpdateTimers);
            }
        }

        /// <summary>
        /// Waits in 125 ms steps while another sync runs, then clears the shapefile's selection and
        /// selects features by each selected row's Oid. Zentafen, child-relation, summation and
        /// north-east tables also forward those oids to the selection link object. The refresh runs
        /// directly on the UI thread or is queued to the dispatcher at Background priority.
        /// SendSelectionChanged is raised only when the selected set actually changed. The finally
        /// block always clears the busy flag.
        /// </summary>
        private void SyncTableSelectionWithMap(GISLayer gisLayer)
        {
            while (_selectionIsSyncing)
            {
                Thread.Sleep(125);
            }

            _selectionIsSyncing = true;
            try
            {
                // Non-feature layers return before the shapefile is touched; the finally block
                // still clears the flag.
                if (gisLayer.Layer is not IFeatureLayer featureLayer) return;
                IShapefile? shapefile = featureLayer.Shapefile;
                shapefile.SelectNone();
                bool selectListChanged;
                if (gisLayer.GISTable is ZentafenGISLayerTable or ChildRelationsLayerTable or SummationLayerTable or NorthEastLayerTable)
                {
                    List<int> selectedIndexes = new List<int>();
                    using (AutoLogSession session = new AutoLogSession("Extracting selected Oids"))
                    {
                        IList<TableRow> tableRows = gisLayer.GISTable.Rows.UnwrappedItems;
                        // Row Oids are used directly as shapefile indexes.
                        selectedIndexes.AddRange(tableRows.Where(row => row.IsSelected).Cast<TableRow>().Select(row => row.Oid));
                    }
                    using (AutoLogSession session = new AutoLogSession("Selecting features in layer!"))
                    {
                        selectListChanged = shapefile.SelectByIndex(selectedIndexes.ToHashSet());
                    }
                    gisLayer.SelectionLinkObject?.SelectOidsFromGisLayer(selectedIndexes);
                }
                else
                {
                    HashSet<int> selectIndexes = gisLayer.GISTable.Rows.UnwrappedItems.Where(row => row is { IsSelected: true }).Select(gtr => gtr.Oid).ToHashSet();
                    selectListChanged = shapefile.SelectByIndex(selectIndexes);
                }

                if (Application.Current.Dispatcher.CheckAccess())
                {
                    _mapControl.Refresh();
                }
                else
                {
                    Application.Current.Dispatcher.BeginInvoke(() => _mapControl.Refresh(), System.Windows.Threading.DispatcherPriority.Background);
                }

                if (selectListChanged)
                {
                    _mapControl.SendSelectionChanged(featureLayer);
                }
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
            }
            finally
            {
                _selectionIsSyncing = false;
            }
        }

        /// <summary>
        /// Attaches the map control with its window locked, so layer setup does not redraw the map
        /// step by step. Layers queued before a control existed are added in queue order. The
        /// database root node's saved visibility is applied if the node matches the session's idf
        /// id. After unlocking, the extents returned by the control manager are restored and the
        /// map state is signalled. The finally block unlocks only if still locked and hands the
        /// saved-and-unchanged flag to IgnoreLayerChanges.
        /// </summary>
        public void SetMapControl(WpfMapControl mapControl)
        {
            bool windowLocked = false;
            try
            {
                // True only when the document is not dirty and the project is neither modified,
                // new nor unsaved.
                _loadingSavedUnchangedGisView = !GisViewContent.IsMapDocumentDirty && !GisViewContent.ZentafenProject.IsModified && !GisViewContent.ZentafenProject.IsNew && !GisViewContent.ZentafenProject.IsUnsaved;
                _controlManager = MapControlManager.GetOrCreateGISViewManager(GisViewContent, mapControl, out Extents? extents);
                mapControl.Map.LockWindow(tkLockMode.lmLock);
                windowLocked = true;
                mapControl.SetTocView(_gisViewViewModel.GISViewTocViewModel);
                MapControl = mapControl;
                _gisViewViewModel.SetMapControl(_mapControl);
                if (File.Exists(GisViewContent.MapFileName))
                {
                    _needToLoadSelectableLayers = true;
                }
                while (_toBeAddedQueue.Count > 0)
                {
                    var data = _toBeAddedQueue.Dequeue();
                    Add(data);
                }

                if (_onLoadingDbRootNodeVisible.HasValue)
                {
                    var node = GisTocItemViewModel.FindNode(_gisViewViewModel.GISViewTocViewModel.TreeItems, _databaseLayersGroup);

                    if (node != null && node.Name == _dbSession.IdfFile.Id)
                    {
                        node.IsChecked = _onLoadingDbRootNodeVisible.Value;
                    }
                }

                _toBeAddedQueue.Clear();
                MapControl.Map.LockWindow(tkLockMode.lmUnlock);
                windowLocked = false;
                // Extents are set after unlocking; a null result from the manager leaves the
                // control's current extents.
                if (extents != null)
                {
                    MapControl.Extents = extents;
                }
                _gisViewViewModel.SignalMapState(force: true);
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
            }
            finally
            {
                if (windowLocked) mapControl.Map.LockWindow(tkLockMode.lmUnlock);
                GisViewContent.IgnoreLayerChanges(_loadingSavedUnchangedGisView);
            }
        }

        /// <summary>
        /// Shows one object as its own layer, restricted to its object id. It returns when the
        /// object has no geo relations or none of them has a geo object. It uses the subclass when
        /// SubClassId is set and the class otherwise, named by the object's display name.
        /// </summary>
        private void AddObjectAsLayer(IObject obj, SelectionLinkObject selectionLinkObject)
        {
            if (!obj.GeoRels.Any()) return;

            HashSet<int> oids = new HashSet<int> { obj.ObjectId };
            if (obj.GeoRels.Count == 0 || obj.GeoRels.All(geoRel => geoRel.GeoObject == null))
            {
                return;
            }
            if (obj.SubClassId.HasValue) AddSubClassAsLayer(null, null, obj.SubClass, selectionLinkObject, obj.DisplayName(), oids);
            else AddClassAsLayer(null, null, obj.Class, null, null, obj.DisplayName(), oids, selectionLinkObject);
        }
    }
}
