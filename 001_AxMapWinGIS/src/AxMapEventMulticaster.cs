/*
 * Receives the map control's COM event callbacks and forwards each one to the owning AxMap as a
 * .NET event. Every callback takes the same path: it copies the COM arguments into a new
 * event-data object, or a plain EventArgs when there are none, and passes it with the AxMap as
 * sender to that AxMap's matching RaiseOn method. For callbacks with ref parameters, the fields a
 * handler may have changed are copied back into those parameters after the Raise call returns.
 * That copy-back is how a .NET subscriber answers the control. The only state is the parent
 * reference, set once in the constructor.
 */
using System;
using System.Runtime.InteropServices;
using MapWinGIS;

namespace AxMapWinGIS
{
    /// <summary>
    /// With ClassInterfaceType.None no class interface is generated, so COM sees this object only
    /// through the _DMapEvents interface it implements.
    /// </summary>
    [ClassInterface(ClassInterfaceType.None)]
    public class AxMapEventMulticaster : _DMapEvents
    {
        /// <summary>
        /// The AxMap whose RaiseOn methods receive every forwarded event and which is passed as
        /// sender each time; it is assigned only in the constructor.
        /// </summary>
        private AxMap parent;

        /// <summary>
        /// No null check is made; a null parent shows up as a NullReferenceException the first time
        /// any callback runs.
        /// </summary>
        public AxMapEventMulticaster(AxMap parent)
        {
            this.parent = parent;
        }

        #region General

        /// <summary>
        /// Callbacks without arguments get a fresh EventArgs each time, so handlers receive nothing
        /// beyond the sender.
        /// </summary>
        public virtual void DblClick()
        {
            EventArgs e = new EventArgs();
            parent.RaiseOnDblClick(parent, e);
		}

        /// <summary>
        /// The three mouse callbacks copy button, shift and position unchanged into separate event
        /// types for down, up and move; the short codes are not translated here.
        /// </summary>
        public virtual void MouseDown(short button, short shift, int x, int y)
        {
            _DMapEvents_MouseDownEvent e = new _DMapEvents_MouseDownEvent(button, shift, x, y);
            parent.RaiseOnMouseDownEvent(parent, e);
		}

        public virtual void MouseUp(short button, short shift, int x, int y)
        {
            _DMapEvents_MouseUpEvent e = new _DMapEvents_MouseUpEvent(button, shift, x, y);
            parent.RaiseOnMouseUpEvent(parent, e);
		}

        public virtual void MouseMove(short button, short shift, int x, int y)
        {
            _DMapEvents_MouseMoveEvent e = new _DMapEvents_MouseMoveEvent(button, shift, x, y);
            parent.RaiseOnMouseMoveEvent(parent, e);
		}

        public virtual void FileDropped(string filename)
        {
            _DMapEvents_FileDroppedEvent e = new _DMapEvents_FileDroppedEvent(filename);
            parent.RaiseOnFileDropped(parent, e);
		}

        /// <summary>
        /// Edges go in the order left, right, bottom, top, and the event constructor takes them in
        /// that same order, so swapping arguments would silently mix up edges.
        /// </summary>
        public virtual void SelectBoxFinal(int left, int right, int bottom, int top)
        {
            _DMapEvents_SelectBoxFinalEvent e = new _DMapEvents_SelectBoxFinalEvent(left, right, bottom, top);
            parent.RaiseOnSelectBoxFinal(parent, e);
		}

        public virtual void SelectBoxDrag(int left, int right, int bottom, int top)
        {
            _DMapEvents_SelectBoxDragEvent e = new _DMapEvents_SelectBoxDragEvent(left, right, bottom, top);
            parent.RaiseOnSelectBoxDrag(parent, e);
		}

        public virtual void ExtentsChanged()
        {
            EventArgs e = new EventArgs();
            parent.RaiseOnExtentsChanged(parent, e);
		}

        public virtual void MapState(int layerHandle)
        {
            _DMapEvents_MapStateEvent e = new _DMapEvents_MapStateEvent(layerHandle);
            parent.RaiseOnMapState(parent, e);
		}

        public virtual void OnDrawBackBuffer(int backBuffer)
        {
            _DMapEvents_OnDrawBackBufferEvent e = new _DMapEvents_OnDrawBackBufferEvent(backBuffer);
            parent.RaiseOnOnDrawBackBuffer(parent, e);
		}

        public virtual void ShapeHighlighted(int layerHandle, int shapeIndex)
        {
            _DMapEvents_ShapeHighlightedEvent e = new _DMapEvents_ShapeHighlightedEvent(layerHandle, shapeIndex);
            parent.RaiseOnShapeHighlighted(parent, e);
		}

        /// <summary>
        /// handled starts as the control's incoming value, so a handler that does nothing leaves it
        /// unchanged. Because the event data is a class instance, a change a handler makes to
        /// e.handled is visible here once RaiseOnBeforeDrawing returns.
        /// </summary>
        public virtual void BeforeDrawing(int hDC, int xMin, int xMax, int yMin, int yMax, ref tkMwBoolean handled)
        {
            _DMapEvents_BeforeDrawingEvent e = new _DMapEvents_BeforeDrawingEvent(hDC, xMin, xMax, yMin, yMax, handled);
            parent.RaiseOnBeforeDrawing(parent, e);
            // Without this copy-back the control would never see a subscriber's answer; the same
            // pattern repeats in every ref callback below.
            handled = e.handled;
		}

        /// <summary>
        /// Same round trip as BeforeDrawing: the incoming handled value is offered to handlers and
        /// the possibly changed value goes back to the control.
        /// </summary>
        public virtual void AfterDrawing(int hDC, int xMin, int xMax, int yMin, int yMax, ref tkMwBoolean handled)
        {
            _DMapEvents_AfterDrawingEvent e = new _DMapEvents_AfterDrawingEvent(hDC, xMin, xMax, yMin, yMax, handled);
            parent.RaiseOnAfterDrawing(parent, e);
            handled = e.handled;
		}

        /// <summary>
        /// Plain notification: snapShot, key and fromCache flow one way and nothing is read back.
        /// </summary>
        public virtual void TilesLoaded(bool snapShot, string key, bool fromCache)
        {
            _DMapEvents_TilesLoadedEvent e = new _DMapEvents_TilesLoadedEvent(snapShot, key, fromCache);
            parent.RaiseOnTilesLoaded(parent, e);
		}

        public virtual void MeasuringChanged(tkMeasuringAction action)
        {
            _DMapEvents_MeasuringChangedEvent e = new _DMapEvents_MeasuringChangedEvent(action);
            parent.RaiseOnMeasuringChanged(parent, e);
		}

        /// <summary>
        /// cancel travels both ways: the control's value goes into the event, and whatever is left
        /// in e.cancel after the Raise call replaces the ref argument.
        /// </summary>
        public virtual void BeforeShapeEdit(int layerHandle, int shapeIndex, ref tkMwBoolean cancel)
        {
            _DMapEvents_BeforeShapeEditEvent e = new _DMapEvents_BeforeShapeEditEvent(layerHandle, shapeIndex, cancel);
            parent.RaiseOnBeforeShapeEdit(parent, e);
            cancel = e.cancel;
		}

        /// <summary>
        /// The Shape reference is handed to subscribers as is, not copied; only cancel is written
        /// back afterwards.
        /// </summary>
        public virtual void ValidateShape(int layerHandle, Shape shape, ref tkMwBoolean cancel)
        {
            _DMapEvents_ValidateShapeEvent e = new _DMapEvents_ValidateShapeEvent(layerHandle, shape, cancel);
            parent.RaiseOnValidateShape(parent, e);
            cancel = e.cancel;
		}

        public virtual void AfterShapeEdit(tkUndoOperation operation, int layerHandle, int shapeIndex)
        {
            _DMapEvents_AfterShapeEditEvent e = new _DMapEvents_AfterShapeEditEvent(operation, layerHandle, shapeIndex);
            parent.RaiseOnAfterShapeEdit(parent, e);
		}

        /// <summary>
        /// The answer here is a layer handle, not a flag. Example: the control passes xProj 10.5,
        /// yProj 20.0 and layerHandle -1; a handler that sets e.layerHandle = 3 makes the control
        /// receive 3, and with no change it receives -1.
        /// </summary>
        public virtual void ChooseLayer(double xProj, double yProj, ref int layerHandle)
        {
            _DMapEvents_ChooseLayerEvent e = new _DMapEvents_ChooseLayerEvent(xProj, yProj, layerHandle);
            parent.RaiseOnChooseLayer(parent, e);
            layerHandle = e.layerHandle;
		}

        public virtual void ShapeValidationFailed(string errorMessage)
        {
            _DMapEvents_ShapeValidationFailedEvent e = new _DMapEvents_ShapeValidationFailedEvent(errorMessage);
            parent.RaiseOnShapeValidationFailed(parent, e);
		}

        public virtual void BeforeDeleteShape(tkDeleteTarget target, ref tkMwBoolean cancel)
        {
            _DMapEvents_BeforeDeleteShapeEvent e = new _DMapEvents_BeforeDeleteShapeEvent(target, cancel);
            parent.RaiseOnBeforeDeleteShape(parent, e);
            cancel = e.cancel;
		}

        public virtual void ProjectionChanged()
        {
            EventArgs e = new EventArgs();
            parent.RaiseOnProjectionChanged(parent, e);
		}

        public virtual void UndoListChanged()
        {
            EventArgs e = new EventArgs();
            parent.RaiseOnUndoListChanged(parent, e);
		}

        public virtual void SelectionChanged(int layerHandle)
        {
            _DMapEvents_SelectionChangedEvent e = new _DMapEvents_SelectionChangedEvent(layerHandle);
            parent.RaiseOnSelectionChanged(parent, e);
		}

        public virtual void ShapeIdentified(int layerHandle, int shapeIndex, double pointX, double pointY)
        {
            _DMapEvents_ShapeIdentifiedEvent e = new _DMapEvents_ShapeIdentifiedEvent(layerHandle, shapeIndex, pointX, pointY);
            parent.RaiseOnShapeIdentified(parent, e);
		}

        public virtual void LayerProjectionIsEmpty(int layerHandle, ref tkMwBoolean cancelAdding)
        {
            _DMapEvents_LayerProjectionIsEmptyEvent e = new _DMapEvents_LayerProjectionIsEmptyEvent(layerHandle, cancelAdding);
            parent.RaiseOnLayerProjectionIsEmpty(parent, e);
            cancelAdding = e.cancelAdding;
		}

        /// <summary>
        /// Two answers come back, each copied from the event independently, so a handler may change
        /// cancelAdding, reproject, both or neither.
        /// </summary>
        public virtual void ProjectionMismatch(int layerHandle, ref tkMwBoolean cancelAdding, ref tkMwBoolean reproject)
        {
            _DMapEvents_ProjectionMismatchEvent e = new _DMapEvents_ProjectionMismatchEvent(layerHandle, cancelAdding, reproject);
            parent.RaiseOnProjectionMismatch(parent, e);
            cancelAdding = e.cancelAdding;
            reproject = e.reproject;
		}

        public virtual void LayerReprojected(int layerHandle, bool success)
        {
            _DMapEvents_LayerReprojectedEvent e = new _DMapEvents_LayerReprojectedEvent(layerHandle, success);
            parent.RaiseOnLayerReprojected(parent, e);
		}

        public virtual void LayerAdded(int layerHandle)
        {
            _DMapEvents_LayerAddedEvent e = new _DMapEvents_LayerAddedEvent(layerHandle);
            parent.RaiseOnLayerAdded(parent, e);
		}

        public virtual void LayerRemoved(int layerHandle, bool fromRemoveAllLayers)
        {
            _DMapEvents_LayerRemovedEvent e = new _DMapEvents_LayerRemovedEvent(layerHandle, fromRemoveAllLayers);
            parent.RaiseOnLayerRemoved(parent, e);
		}

        public virtual void BackgroundLoadingStarted(int taskId, int layerHandle)
        {
            _DMapEvents_BackgroundLoadingStartedEvent e = new _DMapEvents_BackgroundLoadingStartedEvent(taskId, layerHandle);
            parent.RaiseOnBackgroundLoadingStarted(parent, e);
		}

        public virtual void BackgroundLoadingFinished(int taskId, int layerHandle, int numFeatures, int numLoaded)
        {
            _DMapEvents_BackgroundLoadingFinishedEvent e = new _DMapEvents_BackgroundLoadingFinishedEvent(taskId, layerHandle, numFeatures, numLoaded);
            parent.RaiseOnBackgroundLoadingFinished(parent, e);
		}

        public virtual void GridOpened(int layerHandle, string gridFilename, int bandIndex, bool isUsingProxy)
        {
            _DMapEvents_GridOpenedEvent e = new _DMapEvents_GridOpenedEvent(layerHandle, gridFilename, bandIndex, isUsingProxy);
            parent.RaiseOnGridOpened(parent, e);
		}

        /// <summary>
        /// The buffer geometry and scan0 arrive as plain ints and are passed straight through;
        /// nothing here reads or checks the buffer.
        /// </summary>
        public virtual void OnDrawBackBuffer2(int height, int width, int stride, int pixelFormat, int scan0)
        {
            _DMapEvents_OnDrawBackBuffer2Event e = new _DMapEvents_OnDrawBackBuffer2Event(height, width, stride, pixelFormat, scan0);
            parent.RaiseOnOnDrawBackBuffer2(parent, e);
		}

        public virtual void BeforeLayers(int hDC, int xMin, int xMax, int yMin, int yMax, ref tkMwBoolean handled)
        {
            _DMapEvents_BeforeLayersEvent e = new _DMapEvents_BeforeLayersEvent(hDC, xMin, xMax, yMin, yMax, handled);
            parent.RaiseOnBeforeLayers(parent, e);
            handled = e.handled;
		}

        public virtual void AfterLayers(int hDC, int xMin, int xMax, int yMin, int yMax, ref tkMwBoolean handled)
        {
            _DMapEvents_AfterLayersEvent e = new _DMapEvents_AfterLayersEvent(hDC, xMin, xMax, yMin, yMax, handled);
            parent.RaiseOnAfterLayers(parent, e);
            handled = e.handled;
		}

        public virtual void LayerReprojectedIncomplete(int layerHandle, int numReprojected, int numShapes)
        {
            _DMapEvents_LayerReprojectedIncompleteEvent e = new _DMapEvents_LayerReprojectedIncompleteEvent(layerHandle, numReprojected, numShapes);
            parent.RaiseOnLayerReprojectedIncomplete(parent, e);
		}

        /// <summary>
        /// Subscribers may move the point by changing e.pointX and e.pointY, which are copied back;
        /// selectedVertex is input only.
        /// </summary>
        public virtual void BeforeVertexDigitized(ref double pointX, ref double pointY, int selectedVertex)
        {
            _DMapEvents_BeforeVertexDigitizedEvent e = new _DMapEvents_BeforeVertexDigitizedEvent(pointX, pointY, selectedVertex);
            parent.RaiseOnBeforeVertexDigitized(parent, e);
            pointX = e.pointX;
            pointY = e.pointY;
		}

        /// <summary>
        /// Four values return: snappedX, snappedY, isFound and isFinal, while pointX and pointY are
        /// input only. Example: called with point (5, 7) and snapped (0, 0), a handler that sets
        /// snappedX 5.2, snappedY 7.1 and isFound sends those back, and isFinal keeps its incoming
        /// value.
        /// </summary>
        public virtual void SnapPointRequested(double pointX, double pointY, ref double snappedX, ref double snappedY, ref tkMwBoolean isFound, ref tkMwBoolean isFinal)
        {
            _DMapEvents_SnapPointRequestedEvent e = new _DMapEvents_SnapPointRequestedEvent(pointX, pointY, snappedX, snappedY, isFound, isFinal);
            parent.RaiseOnSnapPointRequested(parent, e);
            snappedX = e.snappedX;
            snappedY = e.snappedY;
            isFound = e.isFound;
            isFinal = e.isFinal;
		}

        /// <summary>
        /// Unlike SnapPointRequested, only the snapped coordinates are returned here; there are no
        /// found or final flags.
        /// </summary>
        public virtual void SnapPointFound(double pointX, double pointY, ref double snappedX, ref double snappedY)
        {
            _DMapEvents_SnapPointFoundEvent e = new _DMapEvents_SnapPointFoundEvent(pointX, pointY, snappedX, snappedY);
            parent.RaiseOnSnapPointFound(parent, e);
            snappedX = e.snappedX;
            snappedY = e.snappedY;
		}

        /// <summary>
        /// Notification only: the coordinates go out and nothing is read back.
        /// </summary>
        public virtual void VertexAdded(double pointX, double pointY)
        {
            _DMapEvents_VertexAddedEvent e = new _DMapEvents_VertexAddedEvent(pointX, pointY);
            parent.RaiseOnVertexAdded(parent, e);
		}
        #endregion
    }
}
