using System.IO;
using System.Windows.Media;
using SVGImage.SVG;
using Zentafen.UIBase;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels;

/// <summary>
/// A north arrow picture: its SVG file, the name shown for it, a preview, and the drawing read
/// from the file.
/// </summary>
public class SvgImageViewModel : BaseViewModel
{
    public string FileName { get; set; }
    public string Description { get; set; }
    public int ImageWidth { get; set; }
    public int ImageHeight { get; set; }
    public ImageSource ImageSource { get; set; }

    /// <summary>The drawing of the SVG file, null until LoadSvgImage has read it.</summary>
    public DrawingGroup SvgImage { get; private set; }

    /// <summary>Reads the drawing again from FileName.</summary>
    public void LoadSvgImage()
    {
        LoadSvgImage(FileName);
    }

    public void LoadSvgImage(string fileName)
    {
        FileName = fileName;
        using var stream = File.OpenRead(fileName);
        SvgImage = new SVGRender().LoadDrawing(stream);
        OnPropertyChanged(nameof(SvgImage));
    }
}
