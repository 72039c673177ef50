/*
 * Places a new text label where the user clicks on the map. A mouse-down converts the click to map
 * coordinates and opens the text dialog; on OK, the symbol becomes a label in a drawing layer that
 * the constructor creates and publishes to the map control. The redraw then raises AfterDrawing
 * once. That handler adds a rectangle shape to the label-extent layer for each label past the
 * layer's current shape count, so extent shapes are added in label order. Activate must run before
 * the first click because it fetches that extent layer.
 */
using Zentafen.IntrasisApp.Dialogs;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Zentafen.Map.Commands;
using Zentafen.Map.Enums;
using Zentafen.Map.Map;
using Zentafen.SystemUtils;
using Zentafen.Imaging;
using Zentafen.UIBase.Dialogs.Service;
using MapWinGIS;
using NetTopologySuite.Geometries;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;
using Color = System.Drawing.Color;
using Point = NetTopologySuite.Geometries.Point;

namespace Zentafen.IntrasisApp.Components.Map.GISViewCommands
{
    public class NewTextTool : ToolBase
    {
        private readonly IMapViewModel _mapViewModel;
        /// <summary>
        /// Assigned in Activate and read in Map_AfterDrawing, so Activate must have run before any
        /// drawing reaches that handler.
        /// </summary>
        private Zentafen.Map.Interfaces.IFeatureLayer? _labelExtentLayer;
        private MapWinGIS.Point? _point;
        private readonly int _layerHandle;
        private readonly uint _rectColor;
        private readonly uint _lineColor;
        private readonly double _inversePixelPerProjectionX;
        private SortedList<Point, Zentafen.LibSymbol.Symbol.TextSymbol> _slTextSymbols;

        public NewTextTool(IMapViewModel mapViewModel, WpfMapControl map) : base(map)
        {
            _mapViewModel = mapViewModel;

            MapControl.RestoreSelectable();

            // Spatially referenced drawing layer whose label collection holds each text placed by
            // this tool, anchored in map coordinates.
            _layerHandle = Map.NewDrawing(tkDrawReferenceList.dlSpatiallyReferencedList);

            _rectColor = Zentafen.Map.Utils.ColorUtils.ColorToUInt(Color.DarkSeaGreen);
            _lineColor = Zentafen.Map.Utils.ColorUtils.ColorToUInt(Color.Black);

            _slTextSymbols = new SortedList<Point, Zentafen.LibSymbol.Symbol.TextSymbol>();
            _inversePixelPerProjectionX = MapControl.GetInversePixelPerProjectionX();

            // Publishing the handle lets RotateElementTool reach these labels through
            // GetTextDrawingLayerHandle.
            MapControl.SetTextDrawingLayerHandle(_layerHandle);

        }

        private void Map_MouseDownEvent(object sender, AxMapWinGIS._DMapEvents_MouseDownEvent e)
        {
            double projectedX = 0;
            double projectedY = 0;
            // Map coordinates of the click become the anchor of the new text symbol.
            Map.PixelToProj(e.x, e.y, ref projectedX, ref projectedY);

            PointClass point = new()
            {
                x = projectedX,
                y = projectedY
            };
            _point = point;

            // create a new text symbol
            TextDialogViewModel model = new TextDialogViewModel(true);

            bool? ok = DialogService.Instance.ShowDialog<TextDialog>(_mapViewModel as UIBase.BaseViewModel, model);
            // Cancel and a null dialog result both leave the map unchanged.
            if (ok != true)
            {
                return;
            }
            ITextSymbol iTextSymbol = model.GetTextSymbol(projectedX, projectedY);

            MapWinGIS.Labels labels = Map.get_DrawingLabels(_layerHandle);
            labels.Key = _layerHandle.ToString();

            // Count is read before the label is added, so the key equals the new label's index:
            // with two labels present, the third gets key "2".
            int i = labels.Count;
            MapWinGIS.Label label = SymbolsUtils.SetSymbol(labels, iTextSymbol);
            label.Key = $"{i}";

            // Subscribed once per placed text and removed on its first call, so extents are built
            // after the new label has been drawn.
            Map.AfterDrawing += Map_AfterDrawing;

            Map.Redraw();
        }

        private void Map_AfterDrawing(object sender, AxMapWinGIS._DMapEvents_AfterDrawingEvent e)
        {
            Kernel32.DebugLog("NewTextTool.Map_AfterDrawing()");
            Map.AfterDrawing -= Map_AfterDrawing;

            MapWinGIS.Labels labels = Map.get_DrawingLabels(_layerHandle);
            MapWinGIS.Shapefile shapeFile = (MapWinGIS.Shapefile)_labelExtentLayer.Shapefile;
            // Extent shapes are appended in label order, so a shape count that has reached the
            // label count means no label is left to process.
            if (shapeFile.NumShapes >= labels.Count)
                return;

            double inversePixelPerProjectionX = MapControl.GetInversePixelPerProjectionX();
            Envelope envelope = Map.Extents.ToEnvelope();

            // Screen device context used only to measure label text; it is released once after the
            // loop.
            nint hDc = User32.GetDC(nint.Zero);

            // Starts at the first label that has no extent shape yet, e.g. 3 shapes and 5 labels
            // processes labels 3 and 4.
            for (int i = shapeFile.NumShapes; i < labels.Count; i++)
            {
                Label label = labels.get_Label(i);
                Extents extents = label.get_MapExtents(inversePixelPerProjectionX);
                // When the control returns no extents, a label whose anchor lies outside the
                // visible map is skipped; otherwise its box is measured.
                if (extents == null)
                {
                    // envelope contains label x,y.
                    if (!envelope.Contains(label.x, label.y))
                        continue;
                    // calculate extent
                    extents = CalculateLabelExtent(MapControl, hDc, labels, label);
                }

                // create label extents shape
                Shape shape = extents.ToShape();
                // create label extent shape and save for later use
                int shpId = _labelExtentLayer.Shapefile.EditAddShape(shape);

                // edit cell value
                _labelExtentLayer.Shapefile.EditCellValue(WpfMapControl.IdxCatId, shpId, label.Category);
            }

            User32.ReleaseDC(IntPtr.Zero, hDc);

        }

        /// <summary>
        /// Builds a box centred on the label anchor: the text is measured in pixels with its
        /// category's style, converted to map length and scaled by xFactor and yFactor. With anchor
        /// x 100 and scaled width 10, minX is 95 and maxX 105; Z bounds are 0.
        /// </summary>
        public static Extents CalculateLabelExtent(WpfMapControl mapControl, nint hDc, MapWinGIS.ILabels labels, MapWinGIS.ILabel label, double xFactor=  1.4298713, double yFactor = 1.5217391)
        
        {
            LabelCategory labelCategory = labels.get_Category(label.Category);
            System.Windows.Size size = Zentafen.LibSymbol.Utils.TextUtils.MeasureString(hDc, label.Text, labelCategory);

            double width = mapControl.PixelToMapLength(size.Width) * xFactor;
            double height = mapControl.PixelToMapLength(size.Height) * yFactor;

            double minX = label.x - (width / 2);
            double maxX = label.x + (width / 2);
            double minY = label.y - (height / 2);
            double maxY = label.y + (height / 2);

            ExtentsClass extents = new();
            extents.SetBounds(minX, minY, 0, maxX, maxY, 0);
            return extents;
        }

        public override void Activate()
        {
            _labelExtentLayer = _mapViewModel.GetDrawLayer(DrawLayerType.LabelExtent);

            // With no built-in cursor action and SendMouseDown on, each click goes to
            // Map_MouseDownEvent instead of panning or zooming.
            MapControl.Map.CursorMode = tkCursorMode.cmNone;
            base.SetCursor(CursorType.Cross);
            MapControl.Map.SendMouseDown = true;
            MapControl.Map.MouseDownEvent += Map_MouseDownEvent;
        }

        public override void Deactivate()
        {
            MapControl.Map.MouseDownEvent -= Map_MouseDownEvent;
        }
    }
}
