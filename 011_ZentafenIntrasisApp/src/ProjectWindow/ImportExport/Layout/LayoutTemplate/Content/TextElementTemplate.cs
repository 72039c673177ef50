/*
 * Converts text boxes between the TextElementViewModel shown on the layout page and the stored
 * TextElement record. ToTemplate appends a new TextElement to the shared TextElements list,
 * converting location and outline size to paper units and copying text, font, colour, decoration,
 * alignment and angle. ToViewModel rebuilds a view model from such a record using the layout's
 * PaperPixelFactor. Unlike the project converters, ToTemplate is an instance method. The font
 * family is stored as its Source name and the foreground as a brush colour string.
 */
using Zentafen.IntrasisApp.ProjectWindow.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.Project.Layout;
using System.Windows.Media;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces;
using CefSharp;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Layout.LayoutTemplate.Content
{
    public class TextElementTemplate : ITextElementToViewModel
    {
        public void ToTemplate
        (
            LayoutElements tpl, TextElementViewModel vm, double paperPixelFactor, int indexInLayoutElements
        )
        {
            var list = tpl.TextElements;
            var newText = new TextElement();
            newText.LocationInPaperUnits = vm.Location.ToPaperUnits(paperPixelFactor);
            newText.WidthInPaperUnits = vm.OutlineWidth.ToPaperUnits(paperPixelFactor);
            newText.HeightInPaperUnits = vm.OutlineHeight.ToPaperUnits(paperPixelFactor);
            newText.IndexInLayoutElements = indexInLayoutElements;
            newText.Text = vm.Text;
            // Only the family name string is kept; on load it becomes a new FontFamily. FontFamily
            // and Foreground must be non-null here, since members are read from them.
            newText.FontFamily = vm.FontFamily.Source;
            // FontSize and Angle are copied unscaled; only location and outline size pass through
            // paperPixelFactor.
            newText.FontSize = vm.FontSize;
            newText.Foreground = vm.Foreground.ToString();
            newText.FontWeight = vm.FontWeight;
            newText.FontStyle = vm.FontStyle;
            newText.TextDecorations = vm.TextDecorations;
            // Both the dialog's alignment value and HorizontalAlignment itself are saved, and
            // ToViewModel restores both.
            newText.HorizontalAlignmentPropertiesDialog = vm.HorizontalAlignmentPropertiesDialog;
            newText.HorizontalAlignment = vm.HorizontalAlignment;
            newText.VerticalAlignment = vm.VerticalAlignment;
            newText.Angle = vm.Angle;
            list.Add(newText);
        }
        public TextElementViewModel ToViewModel(TextElement newText, LayoutViewModel layout)
        {
            var lvm = new TextElementViewModel(layout, layout.LayoutToolbarViewModel)
            {
                IndexInLayoutElements = newText.IndexInLayoutElements,
                Location =
                    {
                        Value = newText.LocationInPaperUnits.FromPaperUnits(layout.PaperPixelFactor),
                    }
            };
            // Initialize runs with the converted size before any text or font property is
            // assigned, so those assignments act on an already initialized view model.
            lvm.Initialize(
                newText.WidthInPaperUnits.FromPaperUnits(layout.PaperPixelFactor),
                newText.HeightInPaperUnits.FromPaperUnits(layout.PaperPixelFactor)
            );
            lvm.Text = newText.Text;
            lvm.FontFamily = new System.Windows.Media.FontFamily(newText.FontFamily);
            lvm.FontSize = newText.FontSize;
            // BrushConverter parses the saved colour string, e.g. #FF000000 for black, and the
            // result is cast to SolidColorBrush.
            lvm.Foreground = (SolidColorBrush?)new System.Windows.Media.BrushConverter().ConvertFrom(newText.Foreground);
            lvm.FontWeight = newText.FontWeight;
            lvm.FontStyle = newText.FontStyle;
            lvm.TextDecorations = newText.TextDecorations;
            lvm.HorizontalAlignmentPropertiesDialog = newText.HorizontalAlignmentPropertiesDialog;
            lvm.HorizontalAlignment = newText.HorizontalAlignment;
            lvm.VerticalAlignment = newText.VerticalAlignment;
            lvm.Angle = newText.Angle;
            return lvm;
        }
    }
}
