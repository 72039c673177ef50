/*
 * Converts text layout elements between their view model and their stored project form. Saving
 * converts the location and outline size to paper units and copies the text, font, colour,
 * decoration, alignment and angle settings. The font family is stored by its Source name and the
 * foreground brush by its string form. Loading creates the view model and sets its location,
 * initializes its size, then applies the text properties, and recomputes the text size last.
 */
using System.Windows.Media;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces;
using Zentafen.IntrasisApp.ProjectWindow.Extensions;
using TextElementTemplate = Zentafen.Project.Layout.TextElement;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Layout.LayoutProject.Content
{
    using LayoutTemplate = Zentafen.Project.Layout.LayoutElements;
    public class TextElementProject : ITextElementToViewModel
    {
        public static void ToProject(LayoutTemplate tpl, TextElementViewModel vm, double paperPixelFactor, int indexInLayoutElements)
        {
            var list = tpl.TextElements;
            var text = new TextElementTemplate();
            text.LocationInPaperUnits = vm.Location.ToPaperUnits(paperPixelFactor);
            text.WidthInPaperUnits = vm.OutlineWidth.ToPaperUnits(paperPixelFactor);
            text.HeightInPaperUnits = vm.OutlineHeight.ToPaperUnits(paperPixelFactor);
            text.IndexInLayoutElements = indexInLayoutElements;
            text.Text = vm.Text;
            // FontFamily.Source holds the family name, and ToViewModel passes that name to new
            // FontFamily to rebuild the font.
            text.FontFamily = vm.FontFamily.Source;
            // FontSize and Angle are stored unscaled; only the location and the outline size go
            // through paperPixelFactor.
            text.FontSize = vm.FontSize;
            text.Foreground = vm.Foreground.ToString();
            text.FontWeight = vm.FontWeight;
            text.FontStyle = vm.FontStyle;
            text.TextDecorations = vm.TextDecorations;
            text.HorizontalAlignmentPropertiesDialog = vm.HorizontalAlignmentPropertiesDialog;
            text.HorizontalAlignment = vm.HorizontalAlignment;
            text.VerticalAlignment = vm.VerticalAlignment;
            text.Angle = vm.Angle;
            list.Add(text);
        }

        public TextElementViewModel ToViewModel(TextElementTemplate newText, LayoutViewModel layout)
        {
            var newElement = new TextElementViewModel(layout, layout.LayoutToolbarViewModel)
            {
                IndexInLayoutElements = newText.IndexInLayoutElements,
                Location = { Value = newText.LocationInPaperUnits.FromPaperUnits(layout.PaperPixelFactor) },
            };
            // Initialize runs before any text property is set, using the outline size converted
            // from paper units back to pixels.
            newElement.Initialize(newText.WidthInPaperUnits.FromPaperUnits(layout.PaperPixelFactor), newText.HeightInPaperUnits.FromPaperUnits(layout.PaperPixelFactor));
            newElement.Text = newText.Text;
            newElement.FontFamily = new FontFamily(newText.FontFamily);
            newElement.FontSize = newText.FontSize;
            // Parses the stored string with BrushConverter. The cast expects a solid colour, which
            // is the form SolidColorBrush.ToString writes when saving.
            newElement.Foreground = (SolidColorBrush) new BrushConverter().ConvertFrom(newText.Foreground);
            newElement.FontWeight = newText.FontWeight;
            newElement.FontStyle = newText.FontStyle;
            newElement.TextDecorations = newText.TextDecorations;
            newElement.HorizontalAlignmentPropertiesDialog = newText.HorizontalAlignmentPropertiesDialog;
            newElement.HorizontalAlignment = newText.HorizontalAlignment;
            newElement.VerticalAlignment = newText.VerticalAlignment;
            newElement.Angle = newText.Angle;
            // Runs after the text, font, decoration and alignment values are all assigned, so the
            // recomputation works from their final values.
            newElement.UpdateTextSize();
            return newElement;
        }
    }
}
