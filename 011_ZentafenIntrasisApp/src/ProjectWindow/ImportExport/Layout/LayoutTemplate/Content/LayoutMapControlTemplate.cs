/*
 * Converts the layout's map frame between its view model and the saved LayoutMapControl record,
 * including whether a grid is shown and its type. ToTemplate stores a single map control on the
 * template rather than appending to a list. ToViewModel constructs the view model with the
 * layout's database session and converted size, then calls Initialize. It restores the grid
 * settings and, when the grid is visible, switches on the matching toolbar option.
 */
using Zentafen.IntrasisApp.ProjectWindow.Components.LayoutViewCommands.Grid;
using Zentafen.IntrasisApp.ProjectWindow.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Project.Layout;
using System;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Layout.LayoutTemplate.Content
{
    public class LayoutMapControlTemplate : ILayoutMapControlToViewModel
    {
        public void ToTemplate(Zentafen.Project.Layout.LayoutElements tpl, LayoutMapControlViewModel vm,
            double paperPixelFactor, int indexInLayoutElements)
        {
            // Unlike the shape templates, the map control goes into a single LayoutMapControl slot
            // on the template. A later call therefore replaces an earlier one.
            var templateLayoutSave = tpl;
            var newTemplateLayoutMapControl = new LayoutMapControl();
            
            newTemplateLayoutMapControl.LocationInPaperUnits = vm.Location.ToPaperUnits(paperPixelFactor);
            newTemplateLayoutMapControl.WidthInPaperUnits = vm.OutlineWidth.ToPaperUnits(paperPixelFactor);
            newTemplateLayoutMapControl.HeightInPaperUnits = vm.OutlineHeight.ToPaperUnits(paperPixelFactor);
            newTemplateLayoutMapControl.IndexInLayoutElements = indexInLayoutElements;
            newTemplateLayoutMapControl.GridIsVisible = vm.GridIsVisible;
            // The grid type is saved by its enum member name and parsed back by name with
            // Enum.Parse on load.
            newTemplateLayoutMapControl.GridType = vm.GridType.ToString();

            templateLayoutSave.LayoutMapControl = newTemplateLayoutMapControl;
        }

        public LayoutMapControlViewModel ToViewModel(LayoutMapControl layoutMapControl, LayoutViewModel layout)
        {
            // Despite their names, these two values hold the stored sizes after conversion back
            // with the layout's factor. The same values are passed to both the constructor and
            // Initialize.
            var widthInPaperUnits = layoutMapControl.WidthInPaperUnits.FromPaperUnits(layout.PaperPixelFactor);
            var heightInPaperUnits = layoutMapControl.HeightInPaperUnits.FromPaperUnits(layout.PaperPixelFactor);

            var layoutMapControlVm = new LayoutMapControlViewModel(layout, layout.DbSession, layout.LayoutToolbarViewModel, widthInPaperUnits, heightInPaperUnits)
            {
                IndexInLayoutElements = layoutMapControl.IndexInLayoutElements,
                Location =
                {
                    Value = layoutMapControl.LocationInPaperUnits.FromPaperUnits(layout.PaperPixelFactor)
                }
            };

            layoutMapControlVm.Initialize(widthInPaperUnits, heightInPaperUnits);
            layoutMapControlVm.GridIsVisible = layoutMapControl.GridIsVisible;
            // Enum.Parse throws ArgumentException when the stored name matches no GridType member.
            layoutMapControlVm.GridType = Enum.Parse<GridType>(layoutMapControl.GridType);
            layoutMapControlVm.Initialized = true;

            // When the grid is hidden, the toolbar grid flags are left unchanged and the view
            // model is returned immediately.
            if (!layoutMapControlVm.GridIsVisible)
            {
                layoutMapControlVm.Initialized = true;
                return layoutMapControlVm;
            }

            // A visible grid switches on the matching toolbar option. A visible grid of any
            // GridType other than GridLines or GridTicks throws ArgumentOutOfRangeException.
            switch (layoutMapControlVm.GridType)
            {
                case GridType.GridLines:
                    layoutMapControlVm.LayoutToolbarViewModel.GridLinesOn = true;
                    break;
                case GridType.GridTicks:
                    layoutMapControlVm.LayoutToolbarViewModel.GridTicksOn = true;
                    break;
                default:
                    throw new ArgumentOutOfRangeException();
            }

            layoutMapControlVm.Initialized = true;

            return layoutMapControlVm;
        }
    }
}
