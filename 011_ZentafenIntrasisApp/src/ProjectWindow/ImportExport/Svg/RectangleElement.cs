/*
 * Exports rectangle layout elements through the generic PolygonBase, specialised for the rectangle
 * view model, so rectangles are handled by the same code as polygons. The constructor rejects a
 * null root, a null layout, or a factor of zero or less. A static counter shared by instances,
 * reset to 1 by Reset, supplies the id.
 */
using System;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.SvgBase;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using SvgNet.Elements;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg
{
  public class RectangleElement
  {
    #region Fields

    private static int _nextId;

    private readonly SvgSvgElement _root;
    private readonly LayoutViewModel _vm;
    private readonly double _pixelToMillimeterFactor;

    #endregion

    #region Methods

    public static void Reset()
    {
      _nextId = 1;
    }

    #endregion

    public RectangleElement(SvgSvgElement root, LayoutViewModel vm,
      double pixelToMillimeterFactor)
    {
      _root = root ?? throw new ArgumentNullException(nameof(root));
      _vm = vm ?? throw new ArgumentNullException(nameof(vm));
      if (pixelToMillimeterFactor <= 0)
      {
        throw new ArgumentOutOfRangeException(nameof(pixelToMillimeterFactor));
      }

      _pixelToMillimeterFactor = pixelToMillimeterFactor;
    }

    public void AddToRoot()
    {
      var pb = new PolygonBase<RectangleElementViewModel>(_root, _vm,
        _pixelToMillimeterFactor);
      // Advances the counter once per call and passes true, the same flag the polygon exporter
      // uses.
      pb.AddToRoot("RectangleElement", $"rectangleElement{_nextId++}", true);
    }
  }
}
