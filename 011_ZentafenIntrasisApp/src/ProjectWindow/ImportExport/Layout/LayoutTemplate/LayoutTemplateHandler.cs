/*
 * Static entry points that save a layout as a template and load one back. CreateLayoutElements
 * builds the page header from the layout's orientation and paper size. It then passes each visible
 * element to the template class for its type, along with a running index. SaveTemplate wraps
 * CreateLayoutElements and hands the result to LayoutHandlerCommon for saving. LoadTemplate hands
 * file reading to LayoutHandlerCommon and turns any failure into a debug-log entry. ChangeLayout
 * lets the user pick a file and then reloads controls, the map and the legends.
 */
using GongSolutions.Wpf.DragDrop.Utilities;
using Zentafen.IntrasisApp.ProjectWindow.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Layout.LayoutTemplate.Content;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels.Model;
using Zentafen.Project.Layout;
using Zentafen.SystemUtils;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.OpenFile;
using Newtonsoft.Json;
using System;
using System.Buffers;


namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Layout.LayoutTemplate
{
    public static class LayoutTemplateHandler
    {
        /// <summary>
        /// All coordinates and dimensions in the config files are saved in paper coordinates/dimensions. You can find a description to
        /// coordinates in paper coordinates in the <see cref="BaseLayoutElementModel"/> class.
        /// </summary>
        public static void LoadTemplate(LayoutViewModel layoutVm, string templatePath)
        {
            // Any exception raised while reading or applying the file is caught and only written
            // to the debug log, so the caller receives no sign that loading failed.
            try
            {
                LayoutHandlerCommon.LoadLayoutElementsFromFile(layoutVm, templatePath);
            }
            catch (Exception e)
            {
                Kernel32.DebugLog($"LoadTemplate({templatePath}) : {e}");
            }
        }

        public static Zentafen.Project.Layout.LayoutElements CreateLayoutElements(LayoutViewModel layoutVm)
        {
            // Orientation and paper size are copied as they are, while element geometry is
            // converted into paper units by the template classes. The ToTemplate calls add to
            // collections on this object, so those collections must exist once it is constructed.
            var layoutElements = new Zentafen.Project.Layout.LayoutElements
            {
                Layout = new Zentafen.Project.Layout.Layout()
                {
                    Orientation = layoutVm.Orientation,
                    PaperWidth = layoutVm.PaperWidth,
                    PaperHeight = layoutVm.PaperHeight
                }

            };

            // The index counts every element visited, including elements that no branch below
            // handles, so saved indexes can skip numbers. For example, with a map control, an
            // unhandled element and a circle, the circle is saved with index 2.
            int index = 0;

            // add controls based on the collections in 'layoutVM.LayoutElements'. This contains all visible controls for the layout.
            foreach (var layoutElementModelVm in layoutVm.LayoutElements)
            {
                // The type checks are separate if statements, not else-if. An object that matches
                // more than one of these types is therefore written once for each match.
                if (layoutElementModelVm is LayoutMapControlViewModel layoutMapControlVm)
                {
                    new LayoutMapControlTemplate().ToTemplate(layoutElements, layoutMapControlVm, layoutVm.PaperPixelFactor, index);
                }

                if (layoutElementModelVm is LayoutLegendViewModel layoutLegendVm)
                {
                    new LayoutLegendTemplate().ToTemplate(layoutElements, layoutLegendVm, layoutVm.PaperPixelFactor, index);
                }

                if (layoutElementModelVm is NorthArrowViewModel northArrowVm)
                {
                    new NorthArrowTemplate().ToTemplate(layoutElements, northArrowVm, layoutVm.PaperPixelFactor, index);
                }

                if (layoutElementModelVm is ScalebarViewModel scalebarVm)
                {
                    new ScalebarTemplate().ToTemplate(layoutElements, scalebarVm, layoutVm.PaperPixelFactor, index);
                }

                if (layoutElementModelVm is TextElementViewModel textElementVm)
                {
                    new TextElementTemplate().ToTemplate(layoutElements, textElementVm, layoutVm.PaperPixelFactor, index);
                }

                if (layoutElementModelVm is LayoutScaleViewModel layoutScaleVm)
                {
                    new LayoutScaleTemplate().ToTemplate(layoutElements, layoutScaleVm, layoutVm.PaperPixelFactor, index);
                }

                if (layoutElementModelVm is MarkerElementViewModel markerElementVm)
                {
                    new MarkerElementTemplate().ToTemplate(layoutElements, markerElementVm, layoutVm.PaperPixelFactor, index);
                }

                if (layoutElementModelVm is CircleElementViewModel circleElementVm)
                {
                    new CircleElementTemplate().ToTemplate(layoutElements, circleElementVm, layoutVm.PaperPixelFactor, index);
                }

                if (layoutElementModelVm is EllipseElementViewModel ellipseElementVm)
                {
                    new EllipseElementTemplate().ToTemplate(layoutElements, ellipseElementVm, layoutVm.PaperPixelFactor, index);
                }

                if (layoutElementModelVm is RectangleElementViewModel rectangleElementVm)
                {
                    new RectangleElementTemplate().ToTemplate(layoutElements, rectangleElementVm, layoutVm.PaperPixelFactor, index);
                }

                if (layoutElementModelVm is PolygonElementViewModel polygonElementVm)
                {
                    new PolygonElementTemplate().ToTemplate(layoutElements, polygonElementVm, layoutVm.PaperPixelFactor, index);
                }

                if (layoutElementModelVm is PolylineElementViewModel polylineElementVm)
                {
                    new PolylineElementTemplate().ToTemplate(layoutElements, polylineElementVm, layoutVm.PaperPixelFactor, index);
                }

                if (layoutElementModelVm is FreehandLineElementViewModel freehandLineElementVm)
                {
                    new FreehandLineElementTemplate().ToTemplate(layoutElements, freehandLineElementVm, layoutVm.PaperPixelFactor, index);
                }

                // Incrementing once per pass keeps each element's saved index equal to its
                // position in layoutVm.LayoutElements.
                index++;
            }

            return layoutElements;
        }

        public static Zentafen.Project.Layout.LayoutElements SaveTemplate(LayoutViewModel layoutVm, bool writeToFile)
        {
            // Returns whatever LayoutHandlerCommon.SaveLayoutElements returns, with writeToFile
            // passed through unchanged.
            var layoutElements = CreateLayoutElements(layoutVm);

            return LayoutHandlerCommon.SaveLayoutElements(layoutVm, layoutElements, writeToFile);
        }

        public static void ChangeLayout(LayoutViewModel layoutVm)
        {
            // 1: show a dialog to select the name of the to loaded template file
            var vm = new OpenFileDialogViewModel();

            // The dialog result is nullable, and only an explicit true loads the chosen file. The
            // reset steps below still run when the dialog is cancelled or loading fails.
            if (DialogService.Instance.ShowOpenFileDialog(layoutVm, vm) == true)
            {
                LoadTemplate(layoutVm, vm.FileName);
            }

            // 2: reset all layout-controls
            layoutVm.LoadAllControls();

            // 3: reset the map
            layoutVm.SetGisMap();

            // 4: reset all legends on the layout
            layoutVm.LoadAllLegends();
        }
    }
}
