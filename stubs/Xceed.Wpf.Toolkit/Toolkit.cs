// Stand-in for Xceed.Wpf.Toolkit (Extended WPF Toolkit): RichTextBox, RtfFormatter, ColorPicker
// and the version marker type, with the members the code calls.
using System.IO;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://schemas.xceed.com/wpf/xaml/toolkit", "Xceed.Wpf.Toolkit")]

namespace Xceed.Wpf.Toolkit
{
    /// <summary>The toolkit's rich text box: a WPF RichTextBox.</summary>
    public class RichTextBox : System.Windows.Controls.RichTextBox
    {
    }

    /// <summary>Loads RTF text into a flow document; empty text clears it.</summary>
    public class RtfFormatter
    {
        public void SetText(FlowDocument document, string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                document.Blocks.Clear();
                return;
            }
            try
            {
                var range = new TextRange(document.ContentStart, document.ContentEnd);
                using var stream = new MemoryStream(Encoding.ASCII.GetBytes(text));
                range.Load(stream, DataFormats.Rtf);
            }
            catch
            {
                throw new InvalidDataException("Data provided is not in the correct RTF format.");
            }
        }
    }

    /// <summary>A drop-down of the named colours; SelectedColor binds two-way.</summary>
    public class ColorPicker : ComboBox
    {
        public static readonly DependencyProperty SelectedColorProperty = DependencyProperty.Register(
            nameof(SelectedColor), typeof(Color?), typeof(ColorPicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                (d, e) => ((ColorPicker)d).SelectedValue = e.NewValue));

        public ColorPicker()
        {
            foreach (var p in typeof(Colors).GetProperties())
            {
                var color = (Color)p.GetValue(null);
                Items.Add(new ComboBoxItem { Content = p.Name, Tag = color, Background = new SolidColorBrush(color) });
            }
            SelectedValuePath = "Tag";
        }

        public Color? SelectedColor
        {
            get => (Color?)GetValue(SelectedColorProperty);
            set => SetValue(SelectedColorProperty, value);
        }

        protected override void OnSelectionChanged(SelectionChangedEventArgs e)
        {
            base.OnSelectionChanged(e);
            if (SelectedValue is Color color)
                SelectedColor = color;
        }
    }
}

namespace Xceed.Wpf.Toolkit.Core
{
    /// <summary>The toolkit's versioned resource dictionary; the code reads its assembly version.</summary>
    public class VersionResourceDictionary : ResourceDictionary
    {
    }
}
