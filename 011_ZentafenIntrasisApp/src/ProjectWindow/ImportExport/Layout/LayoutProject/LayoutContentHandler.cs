/*
 * Loads and saves the contents of a layout page. LoadContent reads layout elements from a file
 * into the layout view model and then drops north arrows that have no file name.
 * CreateLayoutElements walks the view model's elements in order, sends each one by its runtime
 * type to the matching ToProject converter, and collects the results into one LayoutElements
 * object whose Layout holds orientation and paper size. SaveContent builds that object and hands
 * it to LayoutHandlerCommon. The position counter passed to every converter ties each stored
 * element back to its slot in the page order.
 */
using Zentafen.IntrasisApp.ProjectWindow.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Layout.LayoutProject.Content;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Layout.LayoutTemplate.Content;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels.Model;
using Zentafen.Map;
using Zentafen.Project;
using Zentafen.Project.Layout;
using Zentafen.SystemUtils;
using Zentafen.UIBase;
using System;
using System.Windows;
using System.Windows.Controls;
namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Layout.LayoutProject
{
    public class LayoutContentHandler
    {
        /// <summary>
        /// Any exception from loading or cleanup is written to the debug log and swallowed, so the
        /// caller sees no error and the view model keeps whatever state it had reached.
        /// </summary>
        public static void LoadContent(LayoutViewModel layoutVm, string templatePath)
        {
            try
            {
                LayoutHandlerCommon.LoadLayoutElementsFromFile(layoutVm, templatePath);
                // i advances only when an arrow is kept, because RemoveAt shifts the next arrow
                // into slot i; e.g. file names [a, "", " ", b] lose index 1 twice, end as [a, b],
                // and the loop stops with i at 2.
                int i = 0;
                while (layoutVm.ImportedLayoutElements.NorthArrows.Count > i)
                {
                    if (string.IsNullOrWhiteSpace(layoutVm.ImportedLayoutElements.NorthArrows[i].FileName))
                    {
                        layoutVm.ImportedLayoutElements.NorthArrows.RemoveAt(i);
                    }
                    else
                    {
                        i++;
                    }
                }
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog($"LoadContent({templatePath}) : {ex}");
            }
        }
        /// <summary>
        /// Create a LayoutElement object that represents the same layout as the vm
        /// </summary>
        /// <param name="layoutVm">ViewModel of open layout</param>
        /// <returns>A LayoutElement object that represents the same layout as the vm</returns>
        public static LayoutElements CreateLayoutElements(LayoutViewModel layoutVm)
        {
            // Orientation, paper width and paper height are copied as they are, without the pixel
            // factor used for the elements.
            var tpl = new LayoutElements
            {
                Layout = new Zentafen.Project.Layout.Layout
                {
                    Orientation = layoutVm.Orientation,
                    PaperWidth = layoutVm.PaperWidth,
                    PaperHeight = layoutVm.PaperHeight
                }
            };
            // Counts every element in LayoutElements, matched or not, so the stored index equals
            // the element's position in that collection.
            int indexInLayoutElements = 0;
            //Go thhrough all layoutContent and add new Tamplate element 
            foreach (var o in layoutVm.LayoutElements)
            {
                //Map
                var map = o as LayoutMapControlViewModel;
                // Each type is tested separately rather than with else-if, so an element is passed
                // to every converter whose type it matches.
                if (map is not null)
                {
                    LayoutMapControlProject.ToProject(tpl, map, layoutVm.PaperPixelFactor, indexInLayoutElements);
                }
                //Legend
                var legend = o as LayoutLegendViewModel;
                if (legend is not null)
                {
                    LayoutLegendProject.ToProject(tpl, legend, layoutVm.PaperPixelFactor, indexInLayoutElements);
                }
                //Northarrow
                var northArrow = o as NorthArrowViewModel;
                if (northArrow is not null)
                {
                    NorthArrowProject.ToProject(tpl, northArrow, layoutVm.PaperPixelFactor, indexInLayoutElements);
                }
                //Scalebar
                var scalebar = o as ScalebarViewModel;
                if (scalebar is not null)
                {
                    ScalebarProject.ToProject(tpl, scalebar, layoutVm.PaperPixelFactor, indexInLayoutElements);
                }
                //TextElement
                var text = o as TextElementViewModel;
                if (text is not null)
                {
                    TextElementProject.ToProject(tpl, text, layoutVm.PaperPixelFactor, indexInLayoutElements);
                }
                //Scale
                var scale = o as LayoutScaleViewModel;
                if (scale is not null)
                {
                    LayoutScaleProject.ToProject(tpl, scale, layoutVm.PaperPixelFactor, indexInLayoutElements);
                }
                //MarkerElement
                var marker = o as MarkerElementViewModel;
                if (marker is not null)
                {
                    MarkerElementProject.ToProject(tpl, marker, layoutVm.PaperPixelFactor, indexInLayoutElements);
                }
                //Circle
                var circle = o as CircleElementViewModel;
                if (circle is not null)
                {
                    CircleElementProject.ToProject(tpl, circle, layoutVm.PaperPixelFactor, indexInLayoutElements);
                }
                //Ellipse
                var ellipse = o as EllipseElementViewModel;
                if (ellipse is not null)
                {
                    EllipseElementProject.ToProject(tpl, ellipse, layoutVm.PaperPixelFactor, indexInLayoutElements);
                }
                //Rectangle
                var rectangle = o as RectangleElementViewModel;
                if (rectangle is not null)
                {
                    RectangleElementProject.ToProject(tpl, rectangle, layoutVm.PaperPixelFactor, indexInLayoutElements);
                }
                //Polygon
                var polygon = o as PolygonElementViewModel;
                if (polygon is not null)
                {
                    PolygonElementProject.ToProject(tpl, polygon, layoutVm.PaperPixelFactor, indexInLayoutElements);
                }
                //Polyline
                var polyline = o as PolylineElementViewModel;
                if (polyline is not null)
                {
                    PolylineElementProject.ToProject(tpl, polyline, layoutVm.PaperPixelFactor, indexInLayoutElements);
                }
                //FreehandLine
                var freehandLine = o as FreehandLineElementViewModel;
                if (freehandLine is not null)
                {
                    FreehandLineElementProject.ToProject(tpl, freehandLine, layoutVm.PaperPixelFactor, indexInLayoutElements);
                }
                // Incremented at the end of each pass, after all type checks; an element of an
                // unhandled type is skipped but still uses up an index, leaving a gap in the
                // stored indices.
                indexInLayoutElements++;
            }
            return tpl;
        }
        /// <summary>
        /// writeToFile is passed through to SaveLayoutElements, and the possibly null result is
        /// whatever that call returns.
        /// </summary>
        public static LayoutElements? SaveContent(LayoutViewModel layoutVm, bool writeToFile)
        {
            // The whole layout is converted before saving, even when writeToFile is false.
            var tpl = CreateLayoutElements(layoutVm);
            return LayoutHandlerCommon.SaveLayoutElements(layoutVm, tpl, writeToFile);
        }

    }
}
