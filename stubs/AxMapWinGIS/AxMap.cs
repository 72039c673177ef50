// Stand-in for the AxMapWinGIS ActiveX wrapper class AxMap (generated for the MapWinGIS map
// control, which no registry serves): a plain Windows Forms control, made without the ActiveX
// control. It holds layers, extents, cursor mode and drawings as the code sets them, and its own
// mouse input does what the map control does in each cursor mode (zoom, pan, select, identify,
// measure, digitize and edit shapes), raising the control's events through 001's multicaster with
// pixel coordinates, which its PixelToProj converts. It draws nothing; a redraw raises BeforeDrawing
// and AfterDrawing.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MapWinGIS;

namespace AxMapWinGIS
{
    public partial class AxMap : System.Windows.Forms.Control
    {
        private readonly AxMapEventMulticaster eventMulticaster;

        public AxMap()
        {
            eventMulticaster = new AxMapEventMulticaster(this);
            ShapeEditor.Shapefiles = UndoList.Shapefiles = get_Shapefile;
            ShapeEditor.AfterEdit = eventMulticaster.AfterShapeEdit;
            ShapeEditor.UndoList = UndoList;
            UndoList.ShapeEditor = ShapeEditor;
            UndoList.Changed = eventMulticaster.UndoListChanged;
        }

        private sealed class LayerEntry
        {
            public object Object;
            public bool Visible, DynamicVisibility;
            public string Name = "", Key = "", Description = "", Filename = "";
            public double MinScale, MaxScale = 100000000;
            public int MinZoom, MaxZoom = 100;
            public float FillTransparency = 1;
            public Dictionary<string, string> Options = new Dictionary<string, string>();
        }

        private readonly Dictionary<int, LayerEntry> layers = new Dictionary<int, LayerEntry>();
        private readonly List<int> positions = new List<int>();
        private readonly Dictionary<int, List<object[]>> drawings = new Dictionary<int, List<object[]>>();
        private readonly Dictionary<int, Labels> drawingLabels = new Dictionary<int, Labels>();
        private int nextHandle;
        private Extents extents = new ExtentsClass();

        public virtual tkCursorMode CursorMode { get; set; }
        private tkCursor mapCursor;
        private int udCursorHandle;

        /// <summary>The cursor shown over the map; crsrUserDefined shows the cursor of UDCursorHandle.</summary>
        public virtual tkCursor MapCursor { get => mapCursor; set { mapCursor = value; ShowCursor(); } }
        public virtual int UDCursorHandle { get => udCursorHandle; set { udCursorHandle = value; ShowCursor(); } }

        private void ShowCursor() => Cursor = mapCursor switch
        {
            tkCursor.crsrUserDefined when udCursorHandle != 0 => new Cursor(udCursorHandle),
            tkCursor.crsrAppStarting => Cursors.AppStarting,
            tkCursor.crsrArrow => Cursors.Arrow,
            tkCursor.crsrCross => Cursors.Cross,
            tkCursor.crsrHelp => Cursors.Help,
            tkCursor.crsrIBeam => Cursors.IBeam,
            tkCursor.crsrNo => Cursors.No,
            tkCursor.crsrSizeAll => Cursors.SizeAll,
            tkCursor.crsrSizeNESW => Cursors.SizeNESW,
            tkCursor.crsrSizeNS => Cursors.SizeNS,
            tkCursor.crsrSizeNWSE => Cursors.SizeNWSE,
            tkCursor.crsrSizeWE => Cursors.SizeWE,
            tkCursor.crsrUpArrow => Cursors.UpArrow,
            tkCursor.crsrWait => Cursors.WaitCursor,
            _ => Cursors.Default
        };

        public virtual bool SendMouseDown { get; set; }
        public virtual bool SendMouseUp { get; set; }
        public virtual bool SendMouseMove { get; set; }
        public virtual SelectionList IdentifiedShapes { get; } = new SelectionList();
        public virtual ShapeEditor ShapeEditor { get; } = new ShapeEditor();
        public virtual UndoList UndoList { get; } = new UndoList();
        public virtual Identifier Identifier { get; } = new Identifier();
        public virtual Measuring Measuring { get; } = new Measuring();
        public virtual int NumLayers => positions.Count;

        private readonly List<Extents> extentHistory = new List<Extents>();
        private int extentHistoryPosition = -1;
        private GeoProjection geoProjection = new GeoProjectionClass();

        /// <summary>The visible area; setting it keeps the previous one for ZoomToPrev and raises
        /// ExtentsChanged.</summary>
        public virtual Extents Extents
        {
            get => extents;
            set
            {
                extentHistory.RemoveRange(extentHistoryPosition + 1, extentHistory.Count - extentHistoryPosition - 1);
                extentHistory.Add(value);
                extentHistoryPosition = extentHistory.Count - 1;
                SetExtents(value);
            }
        }

        private void SetExtents(Extents value)
        {
            extents = value;
            eventMulticaster.ExtentsChanged();
        }

        public virtual int ExtentHistoryUndoCount => Math.Max(0, extentHistoryPosition);
        public virtual int ExtentHistoryRedoCount => extentHistory.Count - 1 - extentHistoryPosition;

        public virtual int ZoomToPrev()
        {
            if (extentHistoryPosition > 0) SetExtents(extentHistory[--extentHistoryPosition]);
            return extentHistoryPosition;
        }

        public virtual int ZoomToNext()
        {
            if (extentHistoryPosition < extentHistory.Count - 1) SetExtents(extentHistory[++extentHistoryPosition]);
            return extentHistory.Count - 1 - extentHistoryPosition;
        }

        /// <summary>The map's projection; setting it raises ProjectionChanged.</summary>
        public virtual GeoProjection GeoProjection
        {
            get => geoProjection;
            set
            {
                geoProjection = value;
                eventMulticaster.ProjectionChanged();
            }
        }

        public virtual tkUnitsOfMeasure MapUnits { get; set; } = tkUnitsOfMeasure.umMeters;
        public virtual string Key { get; set; } = "";
        /// <summary>
        /// Always 0 in this stub, unlike MapWinGIS, where it reports the code of the last failed
        /// call.
        /// </summary>
        public virtual int LastErrorCode => 0;
        /// <summary>
        /// Gives only a generic text built from the number, unlike MapWinGIS, which describes each
        /// error code.
        /// </summary>
        public virtual string get_ErrorMsg(int errorCode) => errorCode == 0 ? "No Error" : "Error " + errorCode;
        public virtual ComIndexer<int, Labels> DrawingLabels => new ComIndexer<int, Labels>(get_DrawingLabels);

        /// <summary>No tiles are served here; nothing is loaded.</summary>
        public virtual Tiles Tiles { get; } = new Tiles();
        public virtual bool LoadTilesForSnapshot(Extents extents, int width, string key) => true;

        /// <summary>Scale as width in map units per (an assumed 0.25 m wide) screen.</summary>
        public virtual double CurrentScale
        {
            get => extents.Width / 0.25;
            set { var c = extents.Center; double w = value * 0.25 / 2, h = extents.Width > 0 ? w * extents.Height / extents.Width : w; var e = new ExtentsClass(); e.SetBounds(c.x - w, c.y - h, 0, c.x + w, c.y + h, 0); Extents = e; }
        }

        /// <summary>Adds a shapefile, image, OGR or WMS layer at the top; raises LayerAdded.</summary>
        public virtual int AddLayer(object @object, bool visible)
        {
            if (@object == null) return -1;
            int handle = nextHandle++;
            var entry = new LayerEntry { Object = @object, Visible = visible };
            entry.Filename = (@object as Shapefile)?.Filename ?? (@object as MapWinGIS.Image)?.Filename ?? "";
            entry.Key = (@object as Shapefile)?.Key ?? "";
            layers[handle] = entry;
            positions.Add(handle);
            eventMulticaster.LayerAdded(handle);
            return handle;
        }

        public virtual void RemoveLayer(int layerHandle)
        {
            if (!layers.Remove(layerHandle)) return;
            positions.Remove(layerHandle);
            eventMulticaster.LayerRemoved(layerHandle, false);
        }

        /// <summary>
        /// Same as RemoveLayer in this stub. MapWinGIS keeps the layer's data source open here,
        /// while RemoveLayer closes it; this stub closes nothing in either case.
        /// </summary>
        public virtual void RemoveLayerWithoutClosing(int layerHandle) => RemoveLayer(layerHandle);

        public virtual void RemoveAllLayers()
        {
            foreach (var handle in positions.ToList()) { layers.Remove(handle); positions.Remove(handle); eventMulticaster.LayerRemoved(handle, true); }
        }

        public virtual bool MoveLayer(int initialPosition, int targetPosition)
        {
            if (initialPosition < 0 || initialPosition >= positions.Count || targetPosition < 0 || targetPosition >= positions.Count) return false;
            int handle = positions[initialPosition];
            positions.RemoveAt(initialPosition);
            positions.Insert(targetPosition, handle);
            return true;
        }

        private LayerEntry Layer(int layerHandle) => layers.TryGetValue(layerHandle, out var entry) ? entry : null;

        public virtual object get_GetObject(int layerHandle) => Layer(layerHandle)?.Object;
        /// <summary>The layer's shapefile; for an OGR layer its buffer.</summary>
        public virtual Shapefile get_Shapefile(int layerHandle) => Layer(layerHandle)?.Object switch
        {
            Shapefile sf => sf,
            OgrLayer ogr => ogr.GetBuffer(),
            _ => null
        };
        public virtual MapWinGIS.Image get_Image(int layerHandle) => Layer(layerHandle)?.Object as MapWinGIS.Image;
        public virtual OgrLayer get_OgrLayer(int layerHandle) => Layer(layerHandle)?.Object as OgrLayer;
        public virtual WmsLayer get_WmsLayer(int layerHandle) => Layer(layerHandle)?.Object as WmsLayer;
        public virtual int get_LayerHandle(int layerPosition) => layerPosition >= 0 && layerPosition < positions.Count ? positions[layerPosition] : -1;
        public virtual int get_LayerPosition(int layerHandle) => positions.IndexOf(layerHandle);
        public virtual string get_LayerFilename(int layerHandle) => Layer(layerHandle)?.Filename ?? "";
        public virtual bool get_LayerVisible(int layerHandle) => Layer(layerHandle)?.Visible ?? false;
        public virtual void set_LayerVisible(int layerHandle, bool value) { if (Layer(layerHandle) is { } l) l.Visible = value; }
        public virtual string get_LayerName(int layerHandle) => Layer(layerHandle)?.Name ?? "";
        public virtual void set_LayerName(int layerHandle, string value) { if (Layer(layerHandle) is { } l) l.Name = value; }
        public virtual string get_LayerKey(int layerHandle) => Layer(layerHandle)?.Key ?? "";
        public virtual void set_LayerKey(int layerHandle, string value) { if (Layer(layerHandle) is { } l) l.Key = value; }
        public virtual string get_LayerDescription(int layerHandle) => Layer(layerHandle)?.Description ?? "";
        public virtual void set_LayerDescription(int layerHandle, string value) { if (Layer(layerHandle) is { } l) l.Description = value; }
        public virtual bool get_LayerDynamicVisibility(int layerHandle) => Layer(layerHandle)?.DynamicVisibility ?? false;
        public virtual void set_LayerDynamicVisibility(int layerHandle, bool value) { if (Layer(layerHandle) is { } l) l.DynamicVisibility = value; }
        public virtual double get_LayerMinVisibleScale(int layerHandle) => Layer(layerHandle)?.MinScale ?? 0;
        public virtual void set_LayerMinVisibleScale(int layerHandle, double value) { if (Layer(layerHandle) is { } l) l.MinScale = value; }
        public virtual double get_LayerMaxVisibleScale(int layerHandle) => Layer(layerHandle)?.MaxScale ?? 0;
        public virtual void set_LayerMaxVisibleScale(int layerHandle, double value) { if (Layer(layerHandle) is { } l) l.MaxScale = value; }
        public virtual int get_LayerMinVisibleZoom(int layerHandle) => Layer(layerHandle)?.MinZoom ?? 0;
        public virtual void set_LayerMinVisibleZoom(int layerHandle, int value) { if (Layer(layerHandle) is { } l) l.MinZoom = value; }
        public virtual int get_LayerMaxVisibleZoom(int layerHandle) => Layer(layerHandle)?.MaxZoom ?? 0;
        public virtual void set_LayerMaxVisibleZoom(int layerHandle, int value) { if (Layer(layerHandle) is { } l) l.MaxZoom = value; }
        public virtual void set_ShapeLayerFillTransparency(int layerHandle, float value) { if (Layer(layerHandle) is { } l) l.FillTransparency = value; }

        public virtual bool get_LayerVisibleAtCurrentScale(int layerHandle)
        {
            var l = Layer(layerHandle);
            if (l == null || !l.Visible) return false;
            return !l.DynamicVisibility || (CurrentScale >= l.MinScale && CurrentScale <= l.MaxScale);
        }

        public virtual Extents get_layerExtents(int layerHandle) => Layer(layerHandle)?.Object switch
        {
            Shapefile sf => sf.Extents,
            MapWinGIS.Image img => img.Extents,
            WmsLayer wms => wms.BoundingBox,
            OgrLayer ogr => ogr.GetBuffer().Extents,
            _ => null
        };

        /// <summary>
        /// Writes only the layer's name, unlike MapWinGIS, which serializes the layer's full
        /// settings (symbology, labels, categories).
        /// </summary>
        public virtual string SerializeLayer(int layerHandle) => Layer(layerHandle) is { } l ? $"<Layer Name=\"{System.Security.SecurityElement.Escape(l.Name)}\" />" : "";
        /// <summary>
        /// The string is ignored: the result only says whether the handle exists, unlike MapWinGIS,
        /// which applies the serialized settings to the layer.
        /// </summary>
        public virtual bool DeserializeLayer(int layerHandle, string newVal) => Layer(layerHandle) != null;

        /// <summary>
        /// Options are kept in memory per layer, keyed by name, for as long as the layer lives,
        /// unlike MapWinGIS, which writes them to a file beside the layer's data.
        /// </summary>
        public virtual bool SaveLayerOptions(int layerHandle, string optionsName, bool overwrite, string description)
        {
            var l = Layer(layerHandle);
            if (l == null || (!overwrite && l.Options.ContainsKey(optionsName ?? ""))) return false;
            l.Options[optionsName ?? ""] = description;
            return true;
        }

        /// <summary>
        /// Only hands back the stored description; unlike MapWinGIS, nothing is applied to the
        /// layer.
        /// </summary>
        public virtual bool LoadLayerOptions(int layerHandle, string optionsName, ref string description)
        {
            var l = Layer(layerHandle);
            if (l == null || !l.Options.TryGetValue(optionsName ?? "", out var d)) return false;
            description = d;
            return true;
        }

        public virtual bool RemoveLayerOptions(int layerHandle, string optionsName) => Layer(layerHandle)?.Options.Remove(optionsName ?? "") ?? false;
        public virtual bool ReloadOgrLayerFromSource(int ogrLayerHandle) => get_OgrLayer(ogrLayerHandle)?.ReloadFromSource() ?? false;
        /// <summary>
        /// Does nothing in this stub, unlike MapWinGIS, which restarts the background loading of
        /// the OGR layer.
        /// </summary>
        public virtual void RestartBackgroundLoading(int ogrLayerHandle) { }

        /// <summary>Nothing is drawn, so no label is placed.</summary>
        public virtual PlacedLabels PlaceAllMapLabels(int layerHandle) => new PlacedLabels(Array.Empty<int>());

        /// <summary>Nothing is drawn; each redraw raises BeforeDrawing and AfterDrawing over the control's area.</summary>
        public virtual void Redraw()
        {
            var handled = tkMwBoolean.blnFalse;
            eventMulticaster.BeforeDrawing(0, 0, Width, 0, Height, ref handled);
            eventMulticaster.AfterDrawing(0, 0, Width, 0, Height, ref handled);
        }

        /// <summary>
        /// The redraw type is ignored.
        /// </summary>
        public virtual void Redraw2(tkRedrawType redrawType) => Redraw();
        /// <summary>
        /// Does nothing in this stub; in MapWinGIS a lock holds back redrawing until it is
        /// unlocked.
        /// </summary>
        public virtual void LockWindow(tkLockMode lockMode) { }

        /// <summary>Screen pixels map onto the extents as if the control were Width x Height pixels.</summary>
        public virtual void PixelToProj(double pixelX, double pixelY, ref double projX, ref double projY)
        {
            projX = extents.xMin + pixelX * extents.Width / Math.Max(Width, 1);
            projY = extents.yMax - pixelY * extents.Height / Math.Max(Height, 1);
        }

        public virtual void ProjToPixel(double projX, double projY, ref double pixelX, ref double pixelY)
        {
            pixelX = extents.Width > 0 ? (projX - extents.xMin) * Math.Max(Width, 1) / extents.Width : 0;
            pixelY = extents.Height > 0 ? (extents.yMax - projY) * Math.Max(Height, 1) / extents.Height : 0;
        }

        /// <summary>
        /// The projection argument is ignored: items are only recorded, never drawn, unlike
        /// MapWinGIS, where it chooses between screen and map coordinates.
        /// </summary>
        public virtual int NewDrawing(tkDrawReferenceList projection)
        {
            int handle = drawings.Count == 0 ? 0 : drawings.Keys.Max() + 1;
            drawings[handle] = new List<object[]>();
            drawingLabels[handle] = new Labels();
            return handle;
        }

        /// <summary>
        /// The drawing functions of MapWinGIS draw on the map. Here they only record the call, and
        /// a handle with no drawing falls back to the highest existing one, or to a new drawing
        /// when there is none.
        /// </summary>
        private void Draw(int drawHandle, params object[] item)
        {
            if (!drawings.ContainsKey(drawHandle)) drawHandle = drawings.Count == 0 ? NewDrawing(tkDrawReferenceList.dlSpatiallyReferencedList) : drawings.Keys.Max();
            drawings[drawHandle].Add(item);
        }

        public virtual void ClearDrawing(int drawHandle) { drawings.Remove(drawHandle); drawingLabels.Remove(drawHandle); }
        public virtual void ClearDrawings() { drawings.Clear(); drawingLabels.Clear(); }
        public virtual Labels get_DrawingLabels(int drawingLayerIndex) => drawingLabels.TryGetValue(drawingLayerIndex, out var l) ? l : null;
        public virtual void DrawPoint(double x, double y, int pixelSize, uint color) => Draw(-1, "point", x, y, pixelSize, color);
        public virtual void DrawPointEx(int layerHandle, double x, double y, int pixelSize, uint color) => Draw(layerHandle, "point", x, y, pixelSize, color);
        public virtual void DrawLine(double x1, double y1, double x2, double y2, int pixelWidth, uint color) => Draw(-1, "line", x1, y1, x2, y2, pixelWidth, color);
        public virtual void DrawLineEx(int layerHandle, double x1, double y1, double x2, double y2, int pixelWidth, uint color) => Draw(layerHandle, "line", x1, y1, x2, y2, pixelWidth, color);
        public virtual void DrawCircleEx(int layerHandle, double x, double y, double pixelRadius, uint color, bool fill) => Draw(layerHandle, "circle", x, y, pixelRadius, color, fill);
        public virtual void DrawCircleEx(int layerHandle, double x, double y, double pixelRadius, uint color, bool fill, byte alpha) => Draw(layerHandle, "circle", x, y, pixelRadius, color, fill, alpha);
        public virtual void DrawPolygonEx(int layerHandle, ref object xPoints, ref object yPoints, int numPoints, uint color, bool fill) => Draw(layerHandle, "polygon", xPoints, yPoints, numPoints, color, fill);
        public virtual void DrawPolygonEx(int layerHandle, ref object xPoints, ref object yPoints, int numPoints, uint color, bool fill, byte alpha) => Draw(layerHandle, "polygon", xPoints, yPoints, numPoints, color, fill, alpha);
        public virtual void DrawPointEx(int layerHandle, double x, double y, int pixelSize, uint color, byte alpha) => Draw(layerHandle, "point", x, y, pixelSize, color, alpha);

        public event _DMapEvents_AfterDrawingEventHandler AfterDrawing;
        internal void RaiseOnAfterDrawing(object sender, _DMapEvents_AfterDrawingEvent e) => AfterDrawing?.Invoke(sender, e);
        public event _DMapEvents_AfterLayersEventHandler AfterLayers;
        internal void RaiseOnAfterLayers(object sender, _DMapEvents_AfterLayersEvent e) => AfterLayers?.Invoke(sender, e);
        public event _DMapEvents_AfterShapeEditEventHandler AfterShapeEdit;
        internal void RaiseOnAfterShapeEdit(object sender, _DMapEvents_AfterShapeEditEvent e) => AfterShapeEdit?.Invoke(sender, e);
        public event _DMapEvents_BackgroundLoadingFinishedEventHandler BackgroundLoadingFinished;
        internal void RaiseOnBackgroundLoadingFinished(object sender, _DMapEvents_BackgroundLoadingFinishedEvent e) => BackgroundLoadingFinished?.Invoke(sender, e);
        public event _DMapEvents_BackgroundLoadingStartedEventHandler BackgroundLoadingStarted;
        internal void RaiseOnBackgroundLoadingStarted(object sender, _DMapEvents_BackgroundLoadingStartedEvent e) => BackgroundLoadingStarted?.Invoke(sender, e);
        public event _DMapEvents_BeforeDeleteShapeEventHandler BeforeDeleteShape;
        internal void RaiseOnBeforeDeleteShape(object sender, _DMapEvents_BeforeDeleteShapeEvent e) => BeforeDeleteShape?.Invoke(sender, e);
        public event _DMapEvents_BeforeDrawingEventHandler BeforeDrawing;
        internal void RaiseOnBeforeDrawing(object sender, _DMapEvents_BeforeDrawingEvent e) => BeforeDrawing?.Invoke(sender, e);
        public event _DMapEvents_BeforeLayersEventHandler BeforeLayers;
        internal void RaiseOnBeforeLayers(object sender, _DMapEvents_BeforeLayersEvent e) => BeforeLayers?.Invoke(sender, e);
        public event _DMapEvents_BeforeShapeEditEventHandler BeforeShapeEdit;
        internal void RaiseOnBeforeShapeEdit(object sender, _DMapEvents_BeforeShapeEditEvent e) => BeforeShapeEdit?.Invoke(sender, e);
        public event _DMapEvents_BeforeVertexDigitizedEventHandler BeforeVertexDigitized;
        internal void RaiseOnBeforeVertexDigitized(object sender, _DMapEvents_BeforeVertexDigitizedEvent e) => BeforeVertexDigitized?.Invoke(sender, e);
        public event _DMapEvents_ChooseLayerEventHandler ChooseLayer;
        internal void RaiseOnChooseLayer(object sender, _DMapEvents_ChooseLayerEvent e) => ChooseLayer?.Invoke(sender, e);
        public event EventHandler DblClick;
        internal void RaiseOnDblClick(object sender, EventArgs e) => DblClick?.Invoke(sender, e);
        public event EventHandler ExtentsChanged;
        internal void RaiseOnExtentsChanged(object sender, EventArgs e) => ExtentsChanged?.Invoke(sender, e);
        public event _DMapEvents_FileDroppedEventHandler FileDropped;
        internal void RaiseOnFileDropped(object sender, _DMapEvents_FileDroppedEvent e) => FileDropped?.Invoke(sender, e);
        public event _DMapEvents_GridOpenedEventHandler GridOpened;
        internal void RaiseOnGridOpened(object sender, _DMapEvents_GridOpenedEvent e) => GridOpened?.Invoke(sender, e);
        public event _DMapEvents_LayerAddedEventHandler LayerAdded;
        internal void RaiseOnLayerAdded(object sender, _DMapEvents_LayerAddedEvent e) => LayerAdded?.Invoke(sender, e);
        public event _DMapEvents_LayerProjectionIsEmptyEventHandler LayerProjectionIsEmpty;
        internal void RaiseOnLayerProjectionIsEmpty(object sender, _DMapEvents_LayerProjectionIsEmptyEvent e) => LayerProjectionIsEmpty?.Invoke(sender, e);
        public event _DMapEvents_LayerRemovedEventHandler LayerRemoved;
        internal void RaiseOnLayerRemoved(object sender, _DMapEvents_LayerRemovedEvent e) => LayerRemoved?.Invoke(sender, e);
        public event _DMapEvents_LayerReprojectedEventHandler LayerReprojected;
        internal void RaiseOnLayerReprojected(object sender, _DMapEvents_LayerReprojectedEvent e) => LayerReprojected?.Invoke(sender, e);
        public event _DMapEvents_LayerReprojectedIncompleteEventHandler LayerReprojectedIncomplete;
        internal void RaiseOnLayerReprojectedIncomplete(object sender, _DMapEvents_LayerReprojectedIncompleteEvent e) => LayerReprojectedIncomplete?.Invoke(sender, e);
        public event _DMapEvents_MapStateEventHandler MapState;
        internal void RaiseOnMapState(object sender, _DMapEvents_MapStateEvent e) => MapState?.Invoke(sender, e);
        public event _DMapEvents_MeasuringChangedEventHandler MeasuringChanged;
        internal void RaiseOnMeasuringChanged(object sender, _DMapEvents_MeasuringChangedEvent e) => MeasuringChanged?.Invoke(sender, e);
        public event _DMapEvents_MouseDownEventHandler MouseDownEvent;
        internal void RaiseOnMouseDownEvent(object sender, _DMapEvents_MouseDownEvent e) => MouseDownEvent?.Invoke(sender, e);
        public event _DMapEvents_MouseMoveEventHandler MouseMoveEvent;
        internal void RaiseOnMouseMoveEvent(object sender, _DMapEvents_MouseMoveEvent e) => MouseMoveEvent?.Invoke(sender, e);
        public event _DMapEvents_MouseUpEventHandler MouseUpEvent;
        internal void RaiseOnMouseUpEvent(object sender, _DMapEvents_MouseUpEvent e) => MouseUpEvent?.Invoke(sender, e);
        public event _DMapEvents_OnDrawBackBufferEventHandler OnDrawBackBuffer;
        internal void RaiseOnOnDrawBackBuffer(object sender, _DMapEvents_OnDrawBackBufferEvent e) => OnDrawBackBuffer?.Invoke(sender, e);
        public event _DMapEvents_OnDrawBackBuffer2EventHandler OnDrawBackBuffer2;
        internal void RaiseOnOnDrawBackBuffer2(object sender, _DMapEvents_OnDrawBackBuffer2Event e) => OnDrawBackBuffer2?.Invoke(sender, e);
        public event EventHandler ProjectionChanged;
        internal void RaiseOnProjectionChanged(object sender, EventArgs e) => ProjectionChanged?.Invoke(sender, e);
        public event _DMapEvents_ProjectionMismatchEventHandler ProjectionMismatch;
        internal void RaiseOnProjectionMismatch(object sender, _DMapEvents_ProjectionMismatchEvent e) => ProjectionMismatch?.Invoke(sender, e);
        public event _DMapEvents_SelectBoxDragEventHandler SelectBoxDrag;
        internal void RaiseOnSelectBoxDrag(object sender, _DMapEvents_SelectBoxDragEvent e) => SelectBoxDrag?.Invoke(sender, e);
        public event _DMapEvents_SelectBoxFinalEventHandler SelectBoxFinal;
        internal void RaiseOnSelectBoxFinal(object sender, _DMapEvents_SelectBoxFinalEvent e) => SelectBoxFinal?.Invoke(sender, e);
        public event _DMapEvents_SelectionChangedEventHandler SelectionChanged;
        internal void RaiseOnSelectionChanged(object sender, _DMapEvents_SelectionChangedEvent e) => SelectionChanged?.Invoke(sender, e);
        public event _DMapEvents_ShapeHighlightedEventHandler ShapeHighlighted;
        internal void RaiseOnShapeHighlighted(object sender, _DMapEvents_ShapeHighlightedEvent e) => ShapeHighlighted?.Invoke(sender, e);
        public event _DMapEvents_ShapeIdentifiedEventHandler ShapeIdentified;
        internal void RaiseOnShapeIdentified(object sender, _DMapEvents_ShapeIdentifiedEvent e) => ShapeIdentified?.Invoke(sender, e);
        public event _DMapEvents_ShapeValidationFailedEventHandler ShapeValidationFailed;
        internal void RaiseOnShapeValidationFailed(object sender, _DMapEvents_ShapeValidationFailedEvent e) => ShapeValidationFailed?.Invoke(sender, e);
        public event _DMapEvents_SnapPointFoundEventHandler SnapPointFound;
        internal void RaiseOnSnapPointFound(object sender, _DMapEvents_SnapPointFoundEvent e) => SnapPointFound?.Invoke(sender, e);
        public event _DMapEvents_SnapPointRequestedEventHandler SnapPointRequested;
        internal void RaiseOnSnapPointRequested(object sender, _DMapEvents_SnapPointRequestedEvent e) => SnapPointRequested?.Invoke(sender, e);
        public event _DMapEvents_TilesLoadedEventHandler TilesLoaded;
        internal void RaiseOnTilesLoaded(object sender, _DMapEvents_TilesLoadedEvent e) => TilesLoaded?.Invoke(sender, e);
        public event EventHandler UndoListChanged;
        internal void RaiseOnUndoListChanged(object sender, EventArgs e) => UndoListChanged?.Invoke(sender, e);
        public event _DMapEvents_ValidateShapeEventHandler ValidateShape;
        internal void RaiseOnValidateShape(object sender, _DMapEvents_ValidateShapeEvent e) => ValidateShape?.Invoke(sender, e);
        public event _DMapEvents_VertexAddedEventHandler VertexAdded;
        internal void RaiseOnVertexAdded(object sender, _DMapEvents_VertexAddedEvent e) => VertexAdded?.Invoke(sender, e);
    }
}
