/*
 * Saves and restores a north arrow image on a layout. ToProject writes only position, control
 * size, element index and the SVG file name of the chosen arrow to LayoutElements.NorthArrows. On
 * load the view model is initialized with the size converted back from paper units. A new
 * SvgImageViewModel is then built from that file name and loaded from it.
 */
using Zentafen.IntrasisApp.ProjectWindow.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Project.Layout;
using Zentafen.UIBase;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Layout.LayoutProject.Content
{
    public class NorthArrowProject: INorthArrowToViewModel
    {
        #region Public Static Methods

        /// <summary>
        /// Save layoutControl to project file
        /// </summary>
        /// <param name="tpl"></param>
        /// <param name="vm"></param>
        /// <param name="paperPixelFactor"></param>
        /// <param name="indexInLayoutElements"></param>
        public static void ToProject(LayoutElements tpl, NorthArrowViewModel vm, double paperPixelFactor,
            int indexInLayoutElements)
        {
            var northArrows = tpl.NorthArrows;
            // The arrow is identified in the file by FileName alone, and its description is
            // recovered on load through northArrow.GetDescription.
            var item = new NorthArrow
            {
                LocationInPaperUnits = vm.Location.ToPaperUnits(paperPixelFactor),
                WidthInPaperUnits = vm.ControlWidth.ToPaperUnits(paperPixelFactor),
                HeightInPaperUnits = vm.ControlHeight.ToPaperUnits(paperPixelFactor),
                IndexInLayoutElements = indexInLayoutElements,
                FileName = vm.CurrentNorthArrow.FileName
            };
            northArrows.Add(item);
        }

        #endregion Public Static Methods

        #region Public Methods

        /// <summary>
        /// create NorthArrowViewModel from NorthArrow settings in project
        /// </summary>
        /// <param name="northArrow"></param>
        /// <param name="layout"></param>
        /// <returns></returns>
        public NorthArrowViewModel ToViewModel(NorthArrow northArrow,
            LayoutViewModel layout)
        {

            var viewModel = new NorthArrowViewModel(layout, layout.LayoutToolbarViewModel)
            {
                IndexInLayoutElements = northArrow.IndexInLayoutElements,
                Location = { Value = northArrow.LocationInPaperUnits.FromPaperUnits(layout.PaperPixelFactor) }
            };
            viewModel.Initialize(northArrow.WidthInPaperUnits.FromPaperUnits(layout.PaperPixelFactor),
                northArrow.HeightInPaperUnits.FromPaperUnits(layout.PaperPixelFactor));

            // The image size comes from OutlineWidth and OutlineHeight after Initialize has run,
            // truncated to whole numbers, so an outline of 120.7 by 80.2 gives 120 by 80.
            viewModel.CurrentNorthArrow = new SvgImageViewModel
            {
                FileName = northArrow.FileName,
                Description = northArrow.GetDescription(),
                ImageWidth = (int)viewModel.OutlineWidth,
                ImageHeight = (int)viewModel.OutlineHeight,
            };
            // The SVG is loaded from the stored file name only after the image view model has its
            // size.
            viewModel.CurrentNorthArrow.LoadSvgImage(northArrow.FileName);
            
            return viewModel;
        }
        #endregion Public Methods

    }
}
