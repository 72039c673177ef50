/*
 * Adds one ellipse element to an SVG root. It builds a PolygonBase for the ellipse view model from
 * the root, the layout view model and the pixel-to-millimetre factor, and passes a fixed name, a
 * numbered id and a true flag. The ids come from a static counter that all instances share. Reset
 * sets it to 1; before any Reset it starts at 0.
 */
using System;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.SvgBase;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using SvgNet.Elements;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg;

public class EllipseElement
{
    private static int _nextId;
    private readonly SvgSvgElement _root;
    private readonly LayoutViewModel _vm;
    private readonly double _pixelToMillimeterFactor;
    public static void Reset()
    {
        _nextId = 1;
    }
    public EllipseElement(SvgSvgElement root, LayoutViewModel vm, double pixelToMillimeterFactor)
    {
        _root = root ?? throw new ArgumentNullException(nameof(root));
        _vm = vm ?? throw new ArgumentNullException(nameof(vm));
        // Only a factor greater than zero is accepted. Zero or negative values throw.
        if (pixelToMillimeterFactor <= 0) throw new ArgumentOutOfRangeException(nameof(pixelToMillimeterFactor));
        _pixelToMillimeterFactor = pixelToMillimeterFactor;
    }
    public void AddToRoot()
    {
        var ellipseBase = new PolygonBase<EllipseElementViewModel>(_root, _vm, _pixelToMillimeterFactor);
        var elementName = $"EllipseElement";
        // Post-increment means that after Reset the ids run ellipseElement1, ellipseElement2 and
        // so on.
        var elementId = $"ellipseElement{_nextId++}";
        // The third argument is passed as true here, while CircleElement calls AddToRoot with only
        // two arguments.
        ellipseBase.AddToRoot(elementName, elementId,true);
    }
}
