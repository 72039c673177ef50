// Stand-in for the AxMapWinGIS ActiveX wrapper class AxMap (generated for the MapWinGIS map
// control, which no registry serves). It holds layers, extents, cursor mode and drawings as the
// code sets them and raises the control's events through 001's multicaster when the code calls the
// matching members; it draws nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using MapWinGIS;

namespace AxMapWinGIS
{
    public partial class AxMap : System.Windows.Forms.AxHost
    {
        private readonly AxMapEventMulticaster eventMulticaster;

        public AxMap() : base("54f4c2f7-ed40-43b7-9d6f-e45965df7f95")
        {
            eventMulticaster = new AxMapEventMulticaster(this);
        }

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
