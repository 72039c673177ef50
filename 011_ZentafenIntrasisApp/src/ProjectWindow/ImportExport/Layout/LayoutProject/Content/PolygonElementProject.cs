/*
 * Saves and restores a free-form polygon drawn on a layout. ToProject appends a PolygonElement to
 * LayoutElements.PolygonElements, converting location, outline size and every shape point to paper
 * units. It also stores the colors as strings, the stroke width, the transparency flag and the
 * original width and height. ToViewModel sets all of these in the view model's initializer and
 * turns the points back into an ObservableCollection using the layout's PaperPixelFactor. It calls
 * Initialize last, with the converted outline size.
 */
using Zentafen.SystemUtils;
using System.Linq;
using System.Windows.Media;
using Zentafen.IntrasisApp.ProjectWindow.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Project.Layout;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Layout.LayoutProject.Content
{
    public class PolygonElementProject : IPolygonElementToViewModel
    {
        #region Public Static Methods

        /// <summary>
        /// Save PolygonElement to project file
        /// </summary>
        /// <param name="vm"></param>
        /// <param name="tpl"></param>
        /// <param name="paperPixelFactor"></param>
        /// <param name="indexInLayoutElements"></param>
        public static void ToProject(LayoutElements tpl, PolygonElementViewModel vm, double paperPixelFactor,
            int indexInLayoutElements)
        {
            var polygonElements = tpl.PolygonElements;

            // OriginalHeight and OriginalWidth are stored as they are, without ToPaperUnits, and
            // are read back the same way. Shape points are converted one by one in their original
            // order, so an empty ShapePoints gives an empty list.
            var polygonElement = new Project.Layout.PolygonElement
            {
                LocationInPaperUnits = vm.Location.ToPaperUnits(paperPixelFactor),
                WidthInPaperUnits = vm.OutlineWidth.ToPaperUnits(paperPixelFactor),
                HeightInPaperUnits = vm.OutlineHeight.ToPaperUnits(paperPixelFactor),
                IndexInLayoutElements = indexInLayoutElements,
                Stroke = vm.Stroke.ToString(),
                Fill = vm.Fill.ToString(),
                StrokeWidth = vm.StrokeWidth,
                IsTransparent = vm.IsTransparent,
                OriginalHeight = vm.OriginalHeight,
                OriginalWidth = vm.OriginalWidth,
                ShapePoints = vm.ShapePoints.Select
                    (sp => sp.ToPaperUnits(paperPixelFactor)).ToList()
            };
            polygonElements.Add(polygonElement);

        }

        #endregion Public Static Methods

        #region Public Methods

        /// <summary>
        /// create PolygonElementViewModel from PolygonElement
        /// </summary>
        /// <param name="polygonElement"></param>
        /// <param name="layout"></param>
        /// <returns></returns>
        public PolygonElementViewModel ToViewModel(PolygonElement polygonElement,
            LayoutViewModel layout)
        {

            // Stroke and Fill are parsed from the color strings written in ToProject, and each
            // must yield a SolidColorBrush. The points go back into an ObservableCollection
            // through ToObservableCollection.
            var viewModel = new PolygonElementViewModel(layout, layout.LayoutToolbarViewModel)
            {
                IndexInLayoutElements = polygonElement.IndexInLayoutElements,
                Location = { Value = polygonElement.LocationInPaperUnits.FromPaperUnits(layout.PaperPixelFactor) },
                Stroke = (SolidColorBrush)new BrushConverter().ConvertFrom(polygonElement.Stroke),
                Fill = (SolidColorBrush)new BrushConverter().ConvertFrom(polygonElement.Fill),
                StrokeWidth = polygonElement.StrokeWidth,
                IsTransparent = polygonElement.IsTransparent,
                ShapePoints = polygonElement.ShapePoints.Select
                    (sp => sp.FromPaperUnits(layout.PaperPixelFactor)).ToObservableCollection(),
                OriginalHeight = polygonElement.OriginalHeight,
                OriginalWidth = polygonElement.OriginalWidth
            };
            // Unlike the marker and the scale, all styling here is set before Initialize, which
            // receives only the outline size converted from paper units.
            viewModel.Initialize(polygonElement.WidthInPaperUnits.FromPaperUnits(layout.PaperPixelFactor),
                polygonElement.HeightInPaperUnits.FromPaperUnits(layout.PaperPixelFactor));

            return viewModel;
        }
        #endregion Public Methods

    }
}
