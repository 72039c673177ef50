/*
 * Saves and restores a scale element of a layout. ToProject appends a LayoutScale record to
 * LayoutElements.LayoutScales with position, control size in paper units and text formatting. The
 * font family is stored by its Source name and the foreground brush as a color string. ToViewModel
 * creates the view model with its index and location, then calls Initialize with the size
 * converted back through the layout's PaperPixelFactor, and only then applies the font settings.
 */
using System.Windows.Media;
using Zentafen.IntrasisApp.ProjectWindow.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Project.Layout;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Layout.LayoutProject.Content
{
    public class LayoutScaleProject : ILayoutScaleToViewModel
    {
        #region Public Static Methods

        /// <summary>
        /// Save layoutControl to project file
        /// </summary>
        /// <param name="tpl"></param>
        /// <param name="vm"></param>
        /// <param name="paperPixelFactor"></param>
        /// <param name="indexInLayoutElements"></param>
        public static void ToProject(LayoutElements tpl, LayoutScaleViewModel vm, double paperPixelFactor,
            int indexInLayoutElements)
        {
            var layoutScales = tpl.LayoutScales;

            // Where the legend, marker and polygon store their outline size, the scale stores
            // ControlWidth and ControlHeight, and ToViewModel passes them to Initialize as the
            // starting size.
            var layoutScale = new Project.Layout.LayoutScale
            {
                LocationInPaperUnits = vm.Location.ToPaperUnits(paperPixelFactor),
                WidthInPaperUnits = vm.ControlWidth.ToPaperUnits(paperPixelFactor),
                HeightInPaperUnits = vm.ControlHeight.ToPaperUnits(paperPixelFactor),
                IndexInLayoutElements = indexInLayoutElements,
                FontFamily = vm.FontFamily.Source,
                FontSize = vm.FontSize,
                Foreground = vm.Foreground.ToString(),
                FontWeight = vm.FontWeight,
                FontStyle = vm.FontStyle,
                TextDecorations = vm.TextDecorations,
                HorizontalAlignment = vm.HorizontalAlignment
            };
            layoutScales.Add(layoutScale);

        }

        #endregion Public Static Methods

        #region Public Methods

        /// <summary>
        /// create LayoutScaleViewModel from LayoutScale
        /// </summary>
        /// <param name="layoutScale"></param>
        /// <param name="layout"></param>
        /// <returns></returns>
        public LayoutScaleViewModel ToViewModel(LayoutScale layoutScale,
            LayoutViewModel layout)
        {

            // The nested Location initializer sets Value on the Location object the constructor
            // created, rather than replacing Location itself.
            var viewModel = new LayoutScaleViewModel(layout, layout.LayoutToolbarViewModel)
            {
                IndexInLayoutElements = layoutScale.IndexInLayoutElements,
                Location = { Value = layoutScale.LocationInPaperUnits.FromPaperUnits(layout.PaperPixelFactor) }
            };
            viewModel.Initialize(layoutScale.WidthInPaperUnits.FromPaperUnits(layout.PaperPixelFactor),
                layoutScale.HeightInPaperUnits.FromPaperUnits(layout.PaperPixelFactor));

            viewModel.FontFamily = new System.Windows.Media.FontFamily(layoutScale.FontFamily);
            viewModel.FontSize = layoutScale.FontSize;
            // BrushConverter reparses the color string written by ToString in ToProject, and the
            // cast needs it to yield a SolidColorBrush.
            viewModel.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom(layoutScale.Foreground);
            viewModel.FontWeight = layoutScale.FontWeight;
            viewModel.FontStyle = layoutScale.FontStyle;
            viewModel.TextDecorations = layoutScale.TextDecorations;
            viewModel.HorizontalAlignment = layoutScale.HorizontalAlignment;

            return viewModel;

        }
        #endregion Public Methods

    }
}
