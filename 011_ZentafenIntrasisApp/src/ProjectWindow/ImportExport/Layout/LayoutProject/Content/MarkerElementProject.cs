/*
 * Saves and restores a marker element placed on a layout. ToProject adds a MarkerElement to
 * LayoutElements.MarkerElements, holding position and outline size in paper units. The record also
 * keeps marker size, point symbol style, stroke and fill colors as strings, stroke width and the
 * UseOutlineColor flag. ToViewModel rebuilds a MarkerElementViewModel from such a record,
 * converting sizes back with the layout's PaperPixelFactor and parsing the colors with
 * BrushConverter.
 */
using System.Windows.Media;
using Zentafen.IntrasisApp.ProjectWindow.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Project.Layout;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Layout.LayoutProject.Content
{
    public class MarkerElementProject : IMarkerElementToViewModel
    {
        #region Public Static Methods

        /// <summary>
        /// Save MarkerElement to project file
        /// </summary>
        /// <param name="vm"></param>
        /// <param name="tpl"></param>
        /// <param name="paperPixelFactor"></param>
        /// <param name="indexInLayoutElements"></param>
        public static void ToProject(LayoutElements tpl, MarkerElementViewModel vm, double paperPixelFactor,
            int indexInLayoutElements)
        {
            var markerElements = tpl.MarkerElements;

            var markerElement = new Project.Layout.MarkerElement
            {
                LocationInPaperUnits = vm.Location.ToPaperUnits(paperPixelFactor),
                WidthInPaperUnits = vm.OutlineWidth.ToPaperUnits(paperPixelFactor),
                HeightInPaperUnits = vm.OutlineHeight.ToPaperUnits(paperPixelFactor),
                IndexInLayoutElements = indexInLayoutElements,
                MarkerSize = vm.MarkerSize,
                PointSymbolStyle = vm.PointSymbolStyle,
                Stroke = vm.Stroke.ToString(),
                Fill = vm.Fill.ToString(),
                StrokeWidth = vm.StrokeWidth,
                UseOutlineColor = vm.UseOutlineColor
            };
            markerElements.Add(markerElement);

        }

        #endregion Public Static Methods

        #region Public Methods

        /// <summary>
        /// create MarkerElementViewModel from MarkerElement
        /// </summary>
        /// <param name="markerElement"></param>
        /// <param name="layout"></param>
        /// <returns></returns>
        public MarkerElementViewModel ToViewModel(MarkerElement markerElement,
            LayoutViewModel layout)
        {

            var viewModel = new MarkerElementViewModel(layout, layout.LayoutToolbarViewModel)
            {
                IndexInLayoutElements = markerElement.IndexInLayoutElements,
                Location = { Value = markerElement.LocationInPaperUnits.FromPaperUnits(layout.PaperPixelFactor) }
            };
            // Initialize runs after index and location are set but before the marker styling is
            // assigned, so the styling values from the file are the last ones written to the view
            // model.
            viewModel.Initialize(markerElement.WidthInPaperUnits.FromPaperUnits(layout.PaperPixelFactor),
                markerElement.HeightInPaperUnits.FromPaperUnits(layout.PaperPixelFactor));

            // MarkerSize and StrokeWidth are copied as they are in both directions, without the
            // paper-unit conversion that location and outline size go through.
            viewModel.MarkerSize = markerElement.MarkerSize;
            viewModel.PointSymbolStyle = markerElement.PointSymbolStyle;
            // Both colors come back from the strings written by ToString in ToProject, and each
            // string must parse to a SolidColorBrush for the cast to succeed.
            viewModel.Stroke =  (SolidColorBrush)new BrushConverter().ConvertFrom(markerElement.Stroke);
            viewModel.Fill =  (SolidColorBrush)new BrushConverter().ConvertFrom(markerElement.Fill);
            viewModel.StrokeWidth = markerElement.StrokeWidth;
            viewModel.UseOutlineColor = markerElement.UseOutlineColor;

            return viewModel;
        }
        #endregion Public Methods

    }
}
