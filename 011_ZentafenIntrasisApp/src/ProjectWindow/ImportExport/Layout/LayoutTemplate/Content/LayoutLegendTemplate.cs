/*
 * Converts map legends between the layout editor's view model and the saved LayoutLegend record.
 * Besides location, size and index, it carries two separate sets of text styling, one for the
 * legend title and one for the legend items, plus a background colour and opacity. ToTemplate
 * turns font families and brushes into strings and appends the record to the template's legend
 * list. ToViewModel first initializes the view model with the converted outline size and then
 * restores every styling property from the record.
 */
using Zentafen.IntrasisApp.ProjectWindow.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Project.Layout;
using System.Windows.Media;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Layout.LayoutTemplate.Content
{
    public class LayoutLegendTemplate : ILayoutLegendToViewModel
    {
        public void ToTemplate(Zentafen.Project.Layout.LayoutElements tpl, LayoutLegendViewModel vm,
            double paperPixelFactor, int indexInLayoutElements)
        {
            // Each call appends one more legend to this shared list on the template.
            var templateSave = tpl.LayoutLegends;
            var newTemplateLayoutLegend = new LayoutLegend();
            
            newTemplateLayoutLegend.LocationInPaperUnits = vm.Location.ToPaperUnits(paperPixelFactor);
            newTemplateLayoutLegend.WidthInPaperUnits = vm.OutlineWidth.ToPaperUnits(paperPixelFactor);
            newTemplateLayoutLegend.HeightInPaperUnits = vm.OutlineHeight.ToPaperUnits(paperPixelFactor);
            newTemplateLayoutLegend.IndexInLayoutElements = indexInLayoutElements;
            // Font families are stored by their Source string. ToViewModel rebuilds them with new
            // FontFamily(string), and the title and item fonts are kept separately.
            newTemplateLayoutLegend.FontFamilyTitle = vm.FontFamilyTitle.Source;
            newTemplateLayoutLegend.FontSizeTitle = vm.FontSizeTitle;
            // Foreground brushes are saved through ToString, which gives a colour string such as
            // "#FF000000" for opaque black. The same format is parsed by BrushConverter when
            // loading.
            newTemplateLayoutLegend.ForegroundTitle = vm.ForegroundTitle.ToString();
            // Weight, style, decorations and alignment are assigned as they are, with no string
            // conversion. The saved record therefore holds them in the view model's own types.
            newTemplateLayoutLegend.FontWeightTitle = vm.FontWeightTitle;
            newTemplateLayoutLegend.FontStyleTitle = vm.FontStyleTitle;
            newTemplateLayoutLegend.TextDecorationsTitle = vm.TextDecorationsTitle;
            newTemplateLayoutLegend.HorizontalAlignmentTitle = vm.HorizontalAlignmentTitle;
            newTemplateLayoutLegend.FontFamilyItem = vm.FontFamilyItem.Source;
            newTemplateLayoutLegend.FontSizeItem = vm.FontSizeItem;
            newTemplateLayoutLegend.ForegroundItem = vm.ForegroundItem.ToString();
            newTemplateLayoutLegend.FontWeightItem = vm.FontWeightItem;
            newTemplateLayoutLegend.FontStyleItem = vm.FontStyleItem;
            newTemplateLayoutLegend.TextDecorationsItem = vm.TextDecorationsItem;
            newTemplateLayoutLegend.HorizontalAlignmentItem = vm.HorizontalAlignmentItem;
            // Opacity is saved as its own number, separate from the background colour string, and
            // the two are restored independently.
            newTemplateLayoutLegend.LegendBackgroundOpacity = vm.LegendBackgroundOpacity;
            // The background colour uses the same string form as the foreground brushes.
            newTemplateLayoutLegend.LegendBackgroundColor = vm.LegendBackgroundColor.ToString();

            templateSave.Add(newTemplateLayoutLegend);
        }

        public LayoutLegendViewModel ToViewModel(LayoutLegend layoutLegend, LayoutViewModel layout)
        {
            // Only index and location are set in the initializer. All title, item and background
            // styling is applied after Initialize.
            var layoutLegendVm = new LayoutLegendViewModel(layout, layout.LayoutToolbarViewModel)
            {
                IndexInLayoutElements = layoutLegend.IndexInLayoutElements,
                Location =
                {
                    Value = layoutLegend.LocationInPaperUnits.FromPaperUnits(layout.PaperPixelFactor)
                },
            };

            // Initialize receives the outline size converted back from paper units with the
            // layout's PaperPixelFactor.
            layoutLegendVm.Initialize(
                layoutLegend.WidthInPaperUnits.FromPaperUnits(layout.PaperPixelFactor),
                layoutLegend.HeightInPaperUnits.FromPaperUnits(layout.PaperPixelFactor)
            );

            // The font family is rebuilt from the stored Source string. The title and item
            // families are restored separately.
            layoutLegendVm.FontFamilyTitle = new FontFamily(layoutLegend.FontFamilyTitle);
            layoutLegendVm.FontSizeTitle = layoutLegend.FontSizeTitle;
            // BrushConverter throws on a colour string it cannot parse. The cast also requires a
            // SolidColorBrush result.
            layoutLegendVm.ForegroundTitle = (SolidColorBrush)new BrushConverter().ConvertFrom(layoutLegend.ForegroundTitle);
            layoutLegendVm.FontWeightTitle = layoutLegend.FontWeightTitle;
            layoutLegendVm.FontStyleTitle = layoutLegend.FontStyleTitle;
            layoutLegendVm.TextDecorationsTitle = layoutLegend.TextDecorationsTitle;
            layoutLegendVm.HorizontalAlignmentTitle = layoutLegend.HorizontalAlignmentTitle;
            layoutLegendVm.FontFamilyItem = new FontFamily(layoutLegend.FontFamilyItem);
            layoutLegendVm.FontSizeItem = layoutLegend.FontSizeItem;
            layoutLegendVm.ForegroundItem = (SolidColorBrush)new BrushConverter().ConvertFrom(layoutLegend.ForegroundItem);
            layoutLegendVm.FontWeightItem = layoutLegend.FontWeightItem;
            layoutLegendVm.FontStyleItem = layoutLegend.FontStyleItem;
            layoutLegendVm.TextDecorationsItem = layoutLegend.TextDecorationsItem;
            layoutLegendVm.HorizontalAlignmentItem = layoutLegend.HorizontalAlignmentItem;
            layoutLegendVm.LegendBackgroundOpacity = layoutLegend.LegendBackgroundOpacity;
            // The background colour is parsed back into a SolidColorBrush in the same way as the
            // foreground brushes.
            layoutLegendVm.LegendBackgroundColor = (SolidColorBrush)new BrushConverter().ConvertFrom(layoutLegend.LegendBackgroundColor);

            return layoutLegendVm;
        }
    }
}
