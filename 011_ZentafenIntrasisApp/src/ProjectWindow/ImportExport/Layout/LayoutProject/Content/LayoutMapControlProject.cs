/*
 * Writes a layout's map frame to the project file and rebuilds it, including map scale and grid
 * settings. ToProject converts location and outline size into paper units. ToViewModel converts
 * them back with the layout's PaperPixelFactor and restores the grid type by name. When the grid
 * is visible it also switches the matching toolbar grid button on, and it marks the view model
 * Initialized last.
 */
using System;
using Zentafen.IntrasisApp.ProjectWindow.Components.LayoutViewCommands.Grid;
using Zentafen.IntrasisApp.ProjectWindow.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Project.Layout;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Layout.LayoutProject.Content
{
    public class LayoutMapControlProject : ILayoutMapControlToViewModel
    {
        #region Public Static Methods

        /// <summary>
        /// Save layoutControl to project file
        /// </summary>
        /// <param name="tpl"></param>
        /// <param name="vm"></param>
        /// <param name="paperPixelFactor"></param>
        /// <param name="indexInLayoutElements"></param>
        public static void ToProject(LayoutElements tpl, LayoutMapControlViewModel vm, double paperPixelFactor,
            int indexInLayoutElements)
        {
            var layout = tpl;
            // The grid type is stored by enum name, for example GridLines, and Enum.Parse in
            // ToViewModel turns that name back into the value.
            var layoutMapControl = new LayoutMapControl
            {
                LocationInPaperUnits = vm.Location.ToPaperUnits(paperPixelFactor),
                WidthInPaperUnits = vm.OutlineWidth.ToPaperUnits(paperPixelFactor),
                HeightInPaperUnits = vm.OutlineHeight.ToPaperUnits(paperPixelFactor),
                IndexInLayoutElements = indexInLayoutElements,
                MapScale = vm.MapScale,
                GridIsVisible = vm.GridIsVisible,
                GridType = vm.GridType.ToString()
            };
            // The record is assigned rather than added, so a layout holds one map frame and a
            // later call replaces the earlier one.
            layout.LayoutMapControl = layoutMapControl;
        }

        #endregion Public Static Methods

        #region Public Methods

        /// <summary>
        /// create LayoutMapControlViewModel from LayoutMapControl
        /// </summary>
        /// <param name="layoutMapControl"></param>
        /// <param name="layout"></param>
        /// <returns></returns>
        public LayoutMapControlViewModel ToViewModel(LayoutMapControl layoutMapControl,
            LayoutViewModel layout)
        {
            // Outline size is converted once and passed both to the constructor and to Initialize.
            var outlineWidth = layoutMapControl.WidthInPaperUnits.FromPaperUnits(layout.PaperPixelFactor);
            var outlineHeight = layoutMapControl.HeightInPaperUnits.FromPaperUnits(layout.PaperPixelFactor);

            var viewModel = new LayoutMapControlViewModel(layout, 
                layout.DbSession,
                layout.LayoutToolbarViewModel,
                outlineWidth,
                outlineHeight)
            {
                IndexInLayoutElements = layoutMapControl.IndexInLayoutElements,
            };
            viewModel.Location.Value = layoutMapControl.LocationInPaperUnits.FromPaperUnits(layout.PaperPixelFactor);
            viewModel.Initialize(outlineWidth, outlineHeight);
            viewModel.MapScale = layoutMapControl.MapScale;

            viewModel.GridIsVisible = layoutMapControl.GridIsVisible;
            // Enum.Parse throws for a stored name that is not a GridType member.
            viewModel.GridType = Enum.Parse<GridType>(layoutMapControl.GridType);
            // A hidden grid leaves the toolbar grid flags untouched, and Initialized is still set
            // before returning.
            if (!viewModel.GridIsVisible)
            {
                viewModel.Initialized = true;
                return viewModel;                
            }
            switch (viewModel.GridType)
            {
                case GridType.GridLines:
                    viewModel.LayoutToolbarViewModel.GridLinesOn = true;
                    break;
                case GridType.GridTicks:
                    viewModel.LayoutToolbarViewModel.GridTicksOn = true;
                    break;
                // A visible grid whose type is neither GridLines nor GridTicks stops the load with
                // an exception.
                default:
                    throw new ArgumentOutOfRangeException();
            }
            viewModel.Initialized = true;
            return viewModel;
        }
        #endregion Public Methods

    }
}
