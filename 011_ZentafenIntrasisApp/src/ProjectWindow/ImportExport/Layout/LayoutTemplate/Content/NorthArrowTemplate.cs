/*
 * Maps a north arrow between NorthArrowViewModel and the NorthArrow record in a template's
 * NorthArrows list. Export saves only the position, the size, the index and the file name of the
 * chosen arrow image. On import the image view model is rebuilt from that file name, with its
 * description taken from the record and a fixed 96 by 96 size.
 */
using Zentafen.IntrasisApp.ProjectWindow.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Project.Layout;
using Zentafen.UIBase;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Layout.LayoutTemplate.Content;

public class NorthArrowTemplate : INorthArrowToViewModel
{
    public void ToTemplate(
        LayoutElements tpl,
        NorthArrowViewModel vm,
        double paperPixelFactor,
        int indexInLayoutElements)
    {
        var list = tpl.NorthArrows;

        // Only the file name of the current arrow is saved, so vm.CurrentNorthArrow must be set
        // before export or reading FileName fails.
        var elem = new NorthArrow
        {
            LocationInPaperUnits = vm.Location.ToPaperUnits(paperPixelFactor),
            WidthInPaperUnits = vm.ControlWidth.ToPaperUnits(paperPixelFactor),
            HeightInPaperUnits = vm.ControlHeight.ToPaperUnits(paperPixelFactor),
            IndexInLayoutElements = indexInLayoutElements,
            FileName = vm.CurrentNorthArrow.FileName
        };

        list.Add(elem);
    }

    public NorthArrowViewModel ToViewModel(
        NorthArrow northArrow,
        LayoutViewModel layout)
    {
        var container = new NorthArrowViewModel(layout, layout.LayoutToolbarViewModel)
        {
            IndexInLayoutElements = northArrow.IndexInLayoutElements,
            Location = { Value = northArrow.LocationInPaperUnits.FromPaperUnits(layout.PaperPixelFactor) },
        };
        container.Initialize(northArrow.WidthInPaperUnits.FromPaperUnits(layout.PaperPixelFactor),
            northArrow.HeightInPaperUnits.FromPaperUnits(layout.PaperPixelFactor));

        // sets the current north arrow
        container.CurrentNorthArrow = new SvgImageViewModel
        {
            FileName = northArrow.FileName,
            Description = northArrow.GetDescription(),
            ImageWidth = 96,
            ImageHeight = 96
        };
        // The image is loaded from the saved file name once the new view model is assigned. The 96
        // values above are fixed and are not read from the record.
        container.CurrentNorthArrow.LoadSvgImage(northArrow.FileName);

        return container;
    }
}
