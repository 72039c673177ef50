/*
 * Adds one circle element to an SVG root by passing the root, the layout view model and the
 * pixel-to-millimetre factor to EllipseBase, together with a fixed element name and a numbered id.
 * All instances share one static counter for the numbers. Reset sets that counter to 1; before any
 * Reset it is 0.
 */
using System;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg.SvgBase;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using SvgNet.Elements;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Svg;

public class CircleElement
{
    /// <summary>
    /// Shared by every CircleElement. Each AddToRoot call advances it, so ids stay unique until
    /// Reset.
    /// </summary>
    private static int _nextId;
    private readonly SvgSvgElement _root;
    private readonly LayoutViewModel _vm;
    private readonly double _pixelToMillimeterFactor;
    public static void Reset()
    {
        _nextId = 1;
    }
    public CircleElement(SvgSvgElement root, LayoutViewModel vm, double pixelToMillimeterFactor)
    {
        _root = root ?? throw new ArgumentNullException(nameof(root));
        _vm = vm ?? throw new ArgumentNullException(nameof(vm));
        // The factor must be greater than zero. Zero and negative values throw here, before any
        // element can be added.
        if (pixelToMillimeterFactor <= 0) throw new ArgumentOutOfRangeException(nameof(pixelToMillimeterFactor));
        _pixelToMillimeterFactor = pixelToMillimeterFactor;
    }
    public void AddToRoot()
    {
        var ellipseBase = new EllipseBase<CircleElementViewModel>(_root, _vm, _pixelToMillimeterFactor);
        var elementName = $"CircleElement";
        // Post-increment uses the current number and then advances it. After Reset, the first call
        // yields circElement1 and the second yields circElement2.
        var elementId = $"circElement{_nextId++}";
        ellipseBase.AddToRoot(elementName, elementId);
    }
}
