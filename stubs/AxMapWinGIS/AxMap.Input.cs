// Stand-in for the AxMapWinGIS ActiveX wrapper class AxMap: the map control's mouse input. The
// control raises MouseDown/MouseUp/MouseMove (when the Send flags are set) and DblClick with pixel
// coordinates, and does what its cursor mode asks: zoom in (a click or a box) and out, pan,
// select shapes (SelectBoxFinal, SelectionChanged), identify them (IdentifiedShapes,
// ShapeIdentified), measure, digitize a new shape (ChooseLayer, BeforeVertexDigitized,
// VertexAdded) and move the vertices of the shape under edit (BeforeShapeEdit; also in the edit
// tool's cmSplitByPolyline). The wheel zooms.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using MapWinGIS;
using NtsPoint = NetTopologySuite.Geometries.Point;

namespace AxMapWinGIS
{
    public partial class AxMap
    {
        /// <summary>Pixels around the mouse within which a shape or vertex is hit.</summary>
        private const int MouseTolerance = 5;

        /// <summary>The share of the extents a zoom step takes away or adds.</summary>
        private const double ZoomPercent = 0.3;

        private System.Drawing.Point? pressedAt;
        private bool afterDoubleClick;
        private int draggedVertex = -1;
        private double draggedX, draggedY;

        private static short ButtonCode(MouseButtons button) => button switch
        {
            MouseButtons.Left => 1,
            MouseButtons.Right => 2,
            MouseButtons.Middle => 4,
            _ => 0
        };

        private static short ShiftCode() => (short)(((ModifierKeys & Keys.Shift) != 0 ? 1 : 0) | ((ModifierKeys & Keys.Control) != 0 ? 2 : 0) | ((ModifierKeys & Keys.Alt) != 0 ? 4 : 0));

        private (double x, double y) ToProj(System.Drawing.Point pixel)
        {
            double x = 0, y = 0;
            PixelToProj(pixel.X, pixel.Y, ref x, ref y);
            return (x, y);
        }

        private double Tolerance => MouseTolerance * extents.Width / Math.Max(Width, 1);

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            Focus();
            if (SendMouseDown) eventMulticaster.MouseDown(ButtonCode(e.Button), ShiftCode(), e.X, e.Y);
            if (e.Button != MouseButtons.Left) return;
            pressedAt = e.Location;
            if (CursorMode is tkCursorMode.cmEditShape or tkCursorMode.cmSplitByPolyline) StartShapeEdit(ToProj(e.Location));
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (SendMouseMove) eventMulticaster.MouseMove(ButtonCode(e.Button), ShiftCode(), e.X, e.Y);
            if (pressedAt is not { } start || e.Button != MouseButtons.Left) return;
            if (CursorMode is tkCursorMode.cmSelection or tkCursorMode.cmZoomIn)
            {
                var box = System.Drawing.Rectangle.FromLTRB(Math.Min(start.X, e.X), Math.Min(start.Y, e.Y), Math.Max(start.X, e.X), Math.Max(start.Y, e.Y));
                eventMulticaster.SelectBoxDrag(box.Left, box.Right, box.Bottom, box.Top);
            }
            else if (CursorMode is tkCursorMode.cmEditShape or tkCursorMode.cmSplitByPolyline && draggedVertex >= 0 && ShapeEditor.RawData is { } shape)
            {
                var (x, y) = ToProj(e.Location);
                // The vertex moves together with the point closing its ring.
                foreach (var p in Enumerable.Range(0, shape.NumPoints).Select(shape.get_Point).Where(p => p.x == draggedX && p.y == draggedY))
                {
                    p.x = x; p.y = y;
                }
                (draggedX, draggedY) = (x, y);
                ShapeEditor.HasChanges = true;
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (SendMouseUp) eventMulticaster.MouseUp(ButtonCode(e.Button), ShiftCode(), e.X, e.Y);
            var start = pressedAt;
            pressedAt = null;
            draggedVertex = -1;
            // The second release of a double click ends no other step of the cursor mode.
            if (afterDoubleClick) { afterDoubleClick = false; return; }
            if (e.Button == MouseButtons.Right && CursorMode == tkCursorMode.cmMeasure) FinishMeasuring();
            if (e.Button != MouseButtons.Left || start == null) return;

            var box = System.Drawing.Rectangle.FromLTRB(Math.Min(start.Value.X, e.X), Math.Min(start.Value.Y, e.Y), Math.Max(start.Value.X, e.X), Math.Max(start.Value.Y, e.Y));
            bool dragged = box.Width > MouseTolerance || box.Height > MouseTolerance;
            var (x, y) = ToProj(e.Location);
            switch (CursorMode)
            {
                case tkCursorMode.cmZoomIn when dragged:
                    var (x0, y1) = ToProj(box.Location);
                    var (x1, y0) = ToProj(new System.Drawing.Point(box.Right, box.Bottom));
                    ZoomTo(x0, y0, x1, y1);
                    break;
                case tkCursorMode.cmZoomIn:
                    ZoomAround(x, y, 1 - ZoomPercent);
                    break;
                case tkCursorMode.cmZoomOut:
                    ZoomAround(x, y, 1 + ZoomPercent);
                    break;
                case tkCursorMode.cmPan:
                    var (startX, startY) = ToProj(start.Value);
                    ZoomTo(extents.xMin + startX - x, extents.yMin + startY - y, extents.xMax + startX - x, extents.yMax + startY - y);
                    break;
                case tkCursorMode.cmSelection:
                    eventMulticaster.SelectBoxFinal(box.Left, box.Right, box.Bottom, box.Top);
                    Select(box, dragged);
                    break;
                case tkCursorMode.cmIdentify:
                    Identify(x, y);
                    break;
                case tkCursorMode.cmMeasure:
                    bool started = Measuring.IsStopped;
                    Measuring.AddPoint(x, y);
                    eventMulticaster.MeasuringChanged(started ? tkMeasuringAction.MeasuringStarted : tkMeasuringAction.PointAdded);
                    break;
                case tkCursorMode.cmAddShape:
                    Digitize(x, y);
                    break;
            }
        }

        protected override void OnDoubleClick(EventArgs e)
        {
            base.OnDoubleClick(e);
            afterDoubleClick = true;
            eventMulticaster.DblClick();
            if (CursorMode == tkCursorMode.cmMeasure) FinishMeasuring();
        }

        protected override void OnMouseWheel(MouseEventArgs e)
        {
            base.OnMouseWheel(e);
            var (x, y) = ToProj(e.Location);
            ZoomAround(x, y, e.Delta > 0 ? 1 - ZoomPercent : 1 + ZoomPercent);
        }

        private void ZoomTo(double xMin, double yMin, double xMax, double yMax)
        {
            var e = new ExtentsClass();
            e.SetBounds(xMin, yMin, 0, xMax, yMax, 0);
            Extents = e;
        }

        /// <summary>Scales the extents by the factor, keeping the point where it is on the screen.</summary>
        private void ZoomAround(double x, double y, double factor) =>
            ZoomTo(x - (x - extents.xMin) * factor, y - (y - extents.yMin) * factor, x + (extents.xMax - x) * factor, y + (extents.yMax - y) * factor);

        private void FinishMeasuring()
        {
            if (Measuring.IsStopped) return;
            Measuring.FinishMeasuring();
            eventMulticaster.MeasuringChanged(tkMeasuringAction.MesuringStopped);
        }

        /// <summary>The visible shapefile layers, the top one first.</summary>
        private IEnumerable<(int handle, Shapefile sf)> VisibleShapefiles() =>
            Enumerable.Reverse(positions).Where(get_LayerVisible).Select(h => (h, get_Shapefile(h))).Where(l => l.Item2 != null);

        /// <summary>The shapes of the shapefile lying within the tolerance of the point.</summary>
        private IEnumerable<int> ShapesAt(Shapefile sf, double x, double y)
        {
            var point = new NtsPoint(x, y);
            return Enumerable.Range(0, sf.NumShapes).Where(i => sf.get_Shape(i) is { NumPoints: > 0 } shape && shape.ToNts().Distance(point) <= Tolerance);
        }

        /// <summary>
        /// Selects the shapes of the selectable layers that the box meets (or, after a click, that
        /// lie under the mouse); with Ctrl they are added to the selection.
        /// </summary>
        private void Select(System.Drawing.Rectangle box, bool dragged)
        {
            var (x0, y1) = ToProj(box.Location);
            var (x1, y0) = ToProj(new System.Drawing.Point(box.Right, box.Bottom));
            var area = new ExtentsClass();
            area.SetBounds(x0, y0, 0, x1, y1, 0);
            var boxShape = area.ToShape().ToNts();
            foreach (var (handle, sf) in VisibleShapefiles().Where(l => l.sf.Selectable).ToList())
            {
                if ((ModifierKeys & Keys.Control) == 0) sf.SelectNone();
                var hits = dragged
                    ? Enumerable.Range(0, sf.NumShapes).Where(i => sf.get_Shape(i) is { NumPoints: > 0 } shape && shape.ToNts().Intersects(boxShape))
                    : ShapesAt(sf, (x0 + x1) / 2, (y0 + y1) / 2);
                foreach (var i in hits.ToList()) sf.set_ShapeSelected(i, true);
                eventMulticaster.SelectionChanged(handle);
            }
        }

        /// <summary>Lists the shapes of the identifiable layers under the mouse in IdentifiedShapes and raises ShapeIdentified for the first (-1 when none).</summary>
        private void Identify(double x, double y)
        {
            IdentifiedShapes.Clear();
            foreach (var (handle, sf) in VisibleShapefiles().Where(l => l.sf.Identifiable).ToList())
            {
                var hits = ShapesAt(sf, x, y).ToList();
                foreach (var i in hits) IdentifiedShapes.AddShape(handle, i);
                if (hits.Count > 0 && Identifier.IdentifierMode == tkIdentifierMode.imAllLayersStopOnFirst) break;
            }
            bool found = IdentifiedShapes.Count > 0;
            eventMulticaster.ShapeIdentified(found ? IdentifiedShapes.get_LayerHandle(0) : -1, found ? IdentifiedShapes.get_ShapeIndex(0) : -1, x, y);
        }

        /// <summary>
        /// Adds a vertex to the new shape: its layer is asked for (ChooseLayer) when the shape is
        /// started, the vertex may be moved by the handler of BeforeVertexDigitized. A point is
        /// saved into its layer at once.
        /// </summary>
        private void Digitize(double x, double y)
        {
            int layerHandle = ShapeEditor.RawData != null ? ShapeEditor.LayerHandle : -1;
            if (layerHandle < 0) eventMulticaster.ChooseLayer(x, y, ref layerHandle);
            var sf = get_Shapefile(layerHandle);
            if (sf == null || !sf.InteractiveEditing) return;
            eventMulticaster.BeforeVertexDigitized(ref x, ref y, ShapeEditor.SelectedVertex);
            ShapeEditor.AddVertex(layerHandle, sf.ShapefileType, x, y);
            eventMulticaster.VertexAdded(x, y);
            if (sf.ShapefileType is ShpfileType.SHP_POINT or ShpfileType.SHP_POINTZ or ShpfileType.SHP_POINTM) ShapeEditor.SaveChanges();
        }

        /// <summary>
        /// A press on a vertex of the shape under edit starts moving it; in cmEditShape a press on
        /// another shape of an editable layer starts editing that one, unless the handler of
        /// BeforeShapeEdit cancels.
        /// </summary>
        private void StartShapeEdit((double x, double y) at)
        {
            if (ShapeEditor.EditorState == tkEditorState.esEdit && ShapeEditor.RawData is { } shape)
            {
                draggedVertex = Enumerable.Range(0, shape.NumPoints)
                    .Select(i => (i, d: Math.Sqrt(Math.Pow(shape.get_Point(i).x - at.x, 2) + Math.Pow(shape.get_Point(i).y - at.y, 2))))
                    .Where(v => v.d <= Tolerance).OrderBy(v => v.d).Select(v => v.i).DefaultIfEmpty(-1).First();
                if (draggedVertex >= 0)
                {
                    ShapeEditor.SelectedVertex = draggedVertex;
                    (draggedX, draggedY) = (shape.get_Point(draggedVertex).x, shape.get_Point(draggedVertex).y);
                    return;
                }
                if (shape.ToNts().Distance(new NtsPoint(at.x, at.y)) <= Tolerance) return;
            }
            // The edit tool's mode (cmSplitByPolyline) picks the shape to edit itself.
            if (CursorMode != tkCursorMode.cmEditShape) return;
            foreach (var (handle, sf) in VisibleShapefiles().Where(l => l.sf.InteractiveEditing).ToList())
            {
                int index = ShapesAt(sf, at.x, at.y).DefaultIfEmpty(-1).First();
                if (index < 0) continue;
                var cancel = tkMwBoolean.blnFalse;
                eventMulticaster.BeforeShapeEdit(handle, index, ref cancel);
                if (cancel == tkMwBoolean.blnFalse) ShapeEditor.StartEdit(handle, index);
                return;
            }
        }
    }
}
