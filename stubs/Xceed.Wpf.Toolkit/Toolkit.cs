// Stand-in for Xceed.Wpf.Toolkit (Extended WPF Toolkit): RichTextBox (with its RTF Text), RtfFormatter, ColorPicker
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
    /// <summary>
    /// The toolkit's rich text box: a WPF RichTextBox whose Text (RTF, two-way by default) loads
    /// the document when set and follows it as the user types.
    /// </summary>
    public class RichTextBox : System.Windows.Controls.RichTextBox
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text), typeof(string), typeof(RichTextBox),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                OnTextPropertyChanged, null, true, System.Windows.Data.UpdateSourceTrigger.LostFocus));

        private bool _preventDocumentUpdate;
        private bool _preventTextUpdate;

        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        private static void OnTextPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var box = (RichTextBox)d;
            if (box._preventDocumentUpdate)
                return;
            box._preventTextUpdate = true;
            new RtfFormatter().SetText(box.Document, (string)e.NewValue);
            box._preventTextUpdate = false;
        }

        protected override void OnTextChanged(TextChangedEventArgs e)
        {
            base.OnTextChanged(e);
            if (_preventTextUpdate)
                return;
            _preventDocumentUpdate = true;
            SetCurrentValue(TextProperty, new RtfFormatter().GetText(Document));
            _preventDocumentUpdate = false;
        }
    }

    /// <summary>Loads RTF text into a flow document (empty text clears it) and writes it back as RTF.</summary>
    public class RtfFormatter
    {
        public string GetText(FlowDocument document)
        {
            var range = new TextRange(document.ContentStart, document.ContentEnd);
            using var stream = new MemoryStream();
            range.Save(stream, DataFormats.Rtf);
            return Encoding.ASCII.GetString(stream.ToArray());
        }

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
