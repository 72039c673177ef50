/*
 * Exports north arrow layout elements by copying the content of each arrow's source SVG file into
 * a group on the root. AddToRoot passes the north arrow view models to AddImage. AddImage creates
 * a numbered group, fills it through EmbedInNorthArrowGroupElement, sets the group's transform
 * from the view model's matrix and appends the group to the root. Embedding loads the file without
 * resolving external resources, copies the root style, and has ImportXmlNodes convert g, path and
 * text elements recursively into SvgNet elements, logging what it skips.
 * StripNorthArrowForEmbedding and GetNorthArrowRect rebuild a minimal SVG that keeps only the root
 * style and measure its rendered bounds.
 */
using System;
using System.Drawing.Drawing2D;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Xml;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using SvgNet.Elements;
using SvgNet.Types;
using SVGImage.SVG;
using static Zentafen.SystemUtils.Kernel32;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg
{
  public class NorthArrow
  {
    #region Fields

    /// <summary>
    /// Shared by all instances; AddImage names its group with the current value and increments it
    /// afterwards.
    /// </summary>
    private static int _nextId;

    private readonly SvgSvgElement _root;
    private readonly LayoutViewModel _vm;

    #endregion

    #region Methods

    public static void Reset()
    {
      _nextId = 1;
    }

    #endregion

    public NorthArrow(SvgSvgElement root, LayoutViewModel vm)
    {
      _root = root ?? throw new ArgumentNullException(nameof(root));
      _vm = vm ?? throw new ArgumentNullException(nameof(vm));
    }

    public void AddToRoot()
    {
      var count = 0;
      foreach (var na in _vm.LayoutElements.OfType<NorthArrowViewModel>())
      {
        if (count++ == 10)
        {
          continue;
        }

        AddImage(na);
      }
    }

    private void AddImage(NorthArrowViewModel vm, bool asRaster = false)
    {
      var svgNorthArrow = new SvgGroupElement($"NorthArrow{_nextId}");
      var north = vm.GetImageRenderSize();
      var svgWidth = vm.CurrentNorthArrow.SvgImage.Bounds.Width;
      var svgHeight = vm.CurrentNorthArrow.SvgImage.Bounds.Height;
      var svgFactor = svgWidth / svgHeight;
      DebugLog($"factor {svgFactor} #{_nextId}");
      var matrix = new Matrix();
      // The file content goes into the group before the transform is set. If loading fails the
      // error is only logged, and the group is still added, possibly empty.
      EmbedInNorthArrowGroupElement(svgNorthArrow,
        vm.CurrentNorthArrow.FileName);
      // The view model supplies the whole transform for the group, replacing the matrix created
      // just above.
      matrix = vm.GetMatrix(out var useMax);
      DebugLog(
        $"Id: {svgNorthArrow.Id}, Matrix: {matrix.MatrixElements}, useMax: {useMax}\r\n");

      svgNorthArrow.Transform.Add(matrix);
      _nextId++;
      _root.AddChild(svgNorthArrow);
    }


    /// <summary>
    /// Looks for the first top-level element named svg; if there is none, First throws and the
    /// method returns null. Without a style attribute the loaded document's XML is returned whole.
    /// Otherwise a new document is written whose svg element carries only that style, so all other
    /// root attributes are dropped. Any exception is logged and turned into null.
    /// </summary>
    public static string StripNorthArrowForEmbedding(string fileName)
    {
      try
      {
        var document = new XmlDocument();
        // A null resolver stops the document from fetching external DTDs or entities while
        // loading.
        document.XmlResolver = null;
        document.Load(fileName);
        var svgElement = document.ChildNodes.OfType<XmlElement>()
          .First(node => node.Name == "svg");
        var attribute = svgElement.Attributes.OfType<XmlAttribute>()
          .FirstOrDefault(n => n.Name == "style");
        if (attribute == null)
        {
          return document.InnerXml;
        }

        var style = attribute.Value;
        var sb = new StringBuilder();
        sb.AppendLine("<?xml version=\"1.0\" encoding=\"UTF-8\" standalone=\"no\"?>");
        sb.Append($"<svg style=\"{style}\">");
        sb.Append(svgElement.InnerXml);
        sb.AppendLine("</svg>");
        return sb.ToString();
      }
      catch (Exception ex)
      {
        DebugLog(ex.ToString());
        return null;
      }
    }


    /// <summary>
    /// Encodes the stripped markup as UTF-8, renders it with SVGRender and returns the drawing's
    /// bounds. This depends on the strip succeeding.
    /// </summary>
    public static Rect GetNorthArrowRect(string fileName)
    {
      var s = StripNorthArrowForEmbedding(fileName);
      var msStyledNorth = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(s));
      var r = new SVGRender();
      var d = r.LoadDrawing(msStyledNorth);
      return d.Bounds;
    }
    
    /// <summary>
    /// Copies the root style onto the group, then imports the child nodes. An exception is logged
    /// and leaves the group with whatever was added before it.
    /// </summary>
    public static void EmbedInNorthArrowGroupElement(SvgGroupElement svgNorthArrow, string fileName)
    {
      try
      {
        var document = new XmlDocument();
        document.XmlResolver = null;
        document.Load(fileName);
        var svgElement = document.ChildNodes.OfType<XmlElement>()
          .First(node => node.Name == "svg");
        // The root style attribute is optional. Without it only the content is copied.
        var attribute = svgElement.Attributes.OfType<XmlAttribute>().FirstOrDefault(attr => attr.Name == "style");
        if (attribute != null)
        {
          svgNorthArrow.Attributes.Add("style", attribute.Value);
        }
        ImportXmlNodes(svgNorthArrow, svgElement.ChildNodes);
      }
      catch (Exception ex)
      {
        DebugLog(ex.ToString());
      }
    }

    /// <summary>
    /// Recursively converts XML children into SvgNet children of svgNode. Elements other than g,
    /// path and text are logged and skipped along with their subtrees.
    /// </summary>
    public static void ImportXmlNodes(SvgElement svgNode, XmlNodeList childNodes)
    {
      foreach (var baseNode in childNodes)
      {
        if (baseNode is XmlElement xmlElement)
        {
          if (xmlElement.Name == "g")
          {
            var groupElement = new SvgGroupElement();
            foreach (var attr in xmlElement.Attributes.OfType<XmlAttribute>())
            {
              // Only a transform survives on a group; any other attribute is logged and dropped.
              if (attr.Name == "transform")
              {
                groupElement.Transform = new SvgTransformList(attr.Value);
              }
              else
              {
                DebugLog($"Unhandled attribute.Name: {attr.Name}");
              }
            }

            if (xmlElement.HasChildNodes)
            {
              ImportXmlNodes(groupElement, xmlElement.ChildNodes);
            }

            svgNode.AddChild(groupElement);
          }
          else if (xmlElement.Name == "path")
          {
            var svgPath = new SvgPathElement();
            foreach (var attr in xmlElement.Attributes.OfType<XmlAttribute>())
            {
              switch (attr.Name)
              {
                case "d":
                  // Adds spaces around the uppercase L, C and Z commands, e.g. "M0,0L10,0Z"
                  // becomes "M0,0 L 10,0 Z ". Lowercase commands are left as they are.
                  svgPath.D = new SvgPath(attr.Value.Replace("L", " L ").Replace("C", " C ").Replace("Z", " Z "));
                  break;
                case "style":
                  svgPath.Style = new SvgStyle(attr.Value);
                  break;
                case "transform":
                  svgPath.Transform = new SvgTransformList(attr.Value);
                  break;
                default:
                  DebugLog($"Unhandled attribute.Name: {attr.Name}");
                  break;
              }
            }

            svgNode.AddChild(svgPath);
          }
          else if (xmlElement.Name == "text")
          {
            var svgText = new SvgTextElement();
            foreach (var attr in xmlElement.Attributes.OfType<XmlAttribute>())
            {
              // Text attributes other than these four are dropped without logging.
              switch (attr.Name)
              {
                case "style":
                  svgText.Style = new SvgStyle(attr.Value);
                  break;
                case "x":
                  svgText.X = attr.Value;
                  break;
                case "y":
                  svgText.Y = attr.Value;
                  break;
                case "transform":
                  svgText.Transform = new SvgTransformList(attr.Value);
                  break;
              }
            }

            if (xmlElement.HasChildNodes)
            {
              ImportXmlNodes(svgText, xmlElement.ChildNodes);
            }

            svgNode.AddChild(svgText);
          }
          else
          {
            DebugLog($"Unhandled Element: {xmlElement.Name}");
          }
        }
        else if (baseNode is XmlText textNode)
        {
          // Character data is kept only inside a text element and is dropped silently anywhere
          // else.
          if (svgNode is SvgTextElement textElement)
          {
            var textNode1 = new TextNode(textNode.Value);
            textElement.AddChild(textNode1);
          }
        }
        else if (!(baseNode is XmlSignificantWhitespace))
        {
          DebugLog($"Unhandled Node: {baseNode}");
        }
      }
    }
  }
}
