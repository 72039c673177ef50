/*
 * Converts a layout scale element in both directions between its on-screen view model and the
 * LayoutScale record held in a template's LayoutElements. ToTemplate appends a new record to
 * tpl.LayoutScales. Position and size go through ToPaperUnits, and the font, color and alignment
 * settings are copied across. ToViewModel builds a LayoutScaleViewModel back from such a record.
 * Both directions depend on the paper-pixel factor: export takes it as an argument, and import
 * reads it from layout.PaperPixelFactor.
 */
using Zentafen.IntrasisApp.ProjectWindow.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Project.Layout;
using System.Windows.Media;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Layout.LayoutTemplate.Content;

public class LayoutScaleTemplate : ILayoutScaleToViewModel
{
    public void ToTemplate(
        LayoutElements tpl,
        LayoutScaleViewModel vm,
        double paperPixelFactor,
        int indexInLayoutElements)
    {
        // Each element type goes into its own list, so the index argument is stored on the record
        // to keep the element's place among all layout elements.
        var list = tpl.LayoutScales;

        var elem = new Project.Layout.LayoutScale()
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

        list.Add(elem);
    }

    public LayoutScaleViewModel ToViewModel(
        Project.Layout.LayoutScale layoutScale,
        LayoutViewModel layout)
    {
        var container = new LayoutScaleViewModel(layout, layout.LayoutToolbarViewModel)
        {
            IndexInLayoutElements = layoutScale.IndexInLayoutElements,
            Location = { Value = layoutScale.LocationInPaperUnits.FromPaperUnits(layout.PaperPixelFactor) },
        };
        // Width and height are converted back with FromPaperUnits and the layout's factor. They
        // are passed to Initialize only after the initializer has set the index and location.
        container.Initialize(layoutScale.WidthInPaperUnits.FromPaperUnits(layout.PaperPixelFactor),
            layoutScale.HeightInPaperUnits.FromPaperUnits(layout.PaperPixelFactor));
        // The family is rebuilt from the name that ToTemplate saved from FontFamily.Source.
        container.FontFamily = new FontFamily(layoutScale.FontFamily);
        container.FontSize = layoutScale.FontSize;
        // The stored string is parsed with BrushConverter and cast to SolidColorBrush, so it has
        // to describe a solid color, like the one ToTemplate wrote; otherwise the cast throws.
        container.Foreground = (SolidColorBrush)new BrushConverter().ConvertFrom(layoutScale.Foreground);
        container.FontWeight = layoutScale.FontWeight;
        container.FontStyle = layoutScale.FontStyle;
        container.TextDecorations = layoutScale.TextDecorations;
        container.HorizontalAlignment = layoutScale.HorizontalAlignment;

        return container;
    }
}
