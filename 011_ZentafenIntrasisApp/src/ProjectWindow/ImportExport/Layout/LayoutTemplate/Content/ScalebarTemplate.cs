/*
 * Maps a scalebar between ScalebarViewModel and the Scalebar record in a template's Scalebars
 * list. Export saves position, outline size and image size in paper units, along with segment
 * count, segment distance, unit and an inverted lock flag. Import restores only position, outline
 * size and the settings below, and it hides the resize thumbs.
 */
using Zentafen.IntrasisApp.ProjectWindow.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Project.Layout;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Layout.LayoutTemplate.Content;

public class ScalebarTemplate : IScalebarToViewModel
{
    public void ToTemplate(
        LayoutElements tpl,
        ScalebarViewModel vm,
        double paperPixelFactor,
        int indexInLayoutElements)
    {
        var list = tpl.Scalebars;

        // NumberOfTicks is saved as NumberOfSegments, and UseResize is the negation of LockThumbs,
        // so a locked scalebar is stored with UseResize false.
        var elem = new Scalebar()
        {
            LocationInPaperUnits = vm.Location.ToPaperUnits(paperPixelFactor),
            WidthInPaperUnits = vm.OutlineWidth.ToPaperUnits(paperPixelFactor),
            HeightInPaperUnits = vm.OutlineHeight.ToPaperUnits(paperPixelFactor),
            IndexInLayoutElements = indexInLayoutElements,
            ImageWidth = vm.ImageWidth.ToPaperUnits(paperPixelFactor),
            ImageHeight = vm.ImageHeight.ToPaperUnits(paperPixelFactor),
            NumberOfSegments = vm.NumberOfTicks,
            SegmentDistance = vm.SegmentDistance,
            UseResize = !vm.LockThumbs,
            ScalebarUnit = vm.ScalebarUnit
        };

        list.Add(elem);
    }

    public ScalebarViewModel ToViewModel(
        Scalebar scalebar,
        LayoutViewModel layout)
    {
        var container = new ScalebarViewModel(layout, layout.LayoutToolbarViewModel)
        {
            IndexInLayoutElements = scalebar.IndexInLayoutElements,
            Location = {Value = scalebar.LocationInPaperUnits.FromPaperUnits(layout.PaperPixelFactor)},
        };

        container.Initialize(scalebar.WidthInPaperUnits.FromPaperUnits(layout.PaperPixelFactor),
            scalebar.HeightInPaperUnits.FromPaperUnits(layout.PaperPixelFactor));

        // A record with 0 segments leaves the view model's own NumberOfTicks in place, and the
        // same positive-only guard applies to the distance and the unit below.
        if (scalebar.NumberOfSegments > 0)
        {
            container.NumberOfTicks = scalebar.NumberOfSegments;
        }

        if (scalebar.SegmentDistance > 0)
        {
            container.SegmentDistance = scalebar.SegmentDistance;
        }

        // The lock flag is restored without a guard by negating UseResize again, so false in the
        // record gives locked thumbs.
        container.LockThumbs = !scalebar.UseResize;

        if (scalebar.ScalebarUnit > 0)
        {
            container.ScalebarUnit = scalebar.ScalebarUnit;
        }
        // Thumbs start hidden on every imported scalebar, whatever the lock state.
        container.ThumbIsVisible = false;

        return container;
    }
}
