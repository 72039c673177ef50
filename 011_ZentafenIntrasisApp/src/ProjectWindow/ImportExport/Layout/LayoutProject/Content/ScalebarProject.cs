/*
 * Converts scalebar layout elements between their view model and their stored project form. Saving
 * converts the location, outline size and image size to paper units, and copies the segment count,
 * segment distance, unit and resize flag. Loading restores the location and outline size, then
 * applies the stored segment count, distance and unit only when each is above zero. A zero or
 * negative stored value therefore leaves the new view model's own default in place.
 */
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces;
using ScalebarTemplate = Zentafen.Project.Layout.Scalebar;
using Zentafen.IntrasisApp.ProjectWindow.Extensions;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Layout.LayoutProject.Content
{
    using LayoutTemplate = Zentafen.Project.Layout.LayoutElements;
    public class ScalebarProject : IScalebarToViewModel
    {
        public static void ToProject(LayoutTemplate tpl, ScalebarViewModel vm, double paperPixelFactor, int indexInLayoutElements)
        {
            var list = tpl.Scalebars;
            var scale = new ScalebarTemplate();
            scale.LocationInPaperUnits = vm.Location.ToPaperUnits(paperPixelFactor);
            scale.WidthInPaperUnits = vm.OutlineWidth.ToPaperUnits(paperPixelFactor);
            scale.HeightInPaperUnits = vm.OutlineHeight.ToPaperUnits(paperPixelFactor);
            scale.IndexInLayoutElements = indexInLayoutElements;
            scale.ImageWidth = vm.ImageWidth.ToPaperUnits(paperPixelFactor);
            scale.ImageHeight = vm.ImageHeight.ToPaperUnits(paperPixelFactor);
            scale.NumberOfSegments = vm.NumberOfTicks;
            scale.SegmentDistance = vm.SegmentDistance;
            // The stored flag is the inverse of LockThumbs, so locked thumbs are saved as
            // UseResize false, and ToViewModel inverts it back.
            scale.UseResize = vm.LockThumbs is false;
            scale.ScalebarUnit = vm.ScalebarUnit;
            list.Add(scale);
        }

        public ScalebarViewModel ToViewModel(ScalebarTemplate scalebar, LayoutViewModel layout)
        {
            var newScalebar = new ScalebarViewModel(layout, layout.LayoutToolbarViewModel)
            {
                IndexInLayoutElements = scalebar.IndexInLayoutElements, Location = { Value = scalebar.LocationInPaperUnits.FromPaperUnits(layout.PaperPixelFactor) }
            }; 
            newScalebar.Initialize(scalebar.WidthInPaperUnits.FromPaperUnits(layout.PaperPixelFactor), scalebar.HeightInPaperUnits.FromPaperUnits(layout.PaperPixelFactor));
            // A stored NumberOfSegments of 0 keeps whatever tick count the new view model starts
            // with, while a stored 4 sets four ticks.
            if (scalebar.NumberOfSegments > 0)
            {
                newScalebar.NumberOfTicks = scalebar.NumberOfSegments;
            }
            if (scalebar.SegmentDistance > 0)
            {
                newScalebar.SegmentDistance = scalebar.SegmentDistance;
            }

            newScalebar.LockThumbs = scalebar.UseResize is false;
            
            if (scalebar.ScalebarUnit > 0)
            {
                newScalebar.ScalebarUnit = scalebar.ScalebarUnit;
            }

            // A loaded scalebar always starts with its thumbs hidden, whatever state it was saved
            // in.
            newScalebar.ThumbIsVisible = false;

            return newScalebar;
        }
    }
}
