/*
 * Copies a map legend between its LayoutLegendViewModel and the Project.Layout.LayoutLegend record
 * kept in LayoutElements. ToProject builds a new record: location and outline size go into paper
 * units with the given paperPixelFactor, brushes become color strings and font families become
 * their Source names. ToViewModel reverses each step using the layout's PaperPixelFactor,
 * BrushConverter and the FontFamily constructor. The symbols shown in the legend and the symbols
 * offered for it are stored as two separate lists, each entry holding a layer id and symbol text.
 * On load both lists are handed to the view model unchanged as its FromProjectFile lists.
 */
using System.Linq;
using System.Windows.Media;
using Zentafen.IntrasisApp.ProjectWindow.Extensions;
using Zentafen.IntrasisApp.ProjectWindow.ImportExport.Interfaces;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.LibSymbol.Symbol;
using Zentafen.Project.Layout;
using Symbol = Zentafen.Project.Layout.Symbol;

namespace Zentafen.IntrasisApp.ProjectWindow.ImportExport.Layout.LayoutProject.Content
{
    public class LayoutLegendProject : ILayoutLegendToViewModel
    {
        #region Public Static Methods

        /// <summary>
        /// Save layoutControl to project file
        /// </summary>
        /// <param name="tpl"></param>
        /// <param name="vm"></param>
        /// <param name="paperPixelFactor"></param>
        /// <param name="indexInLayoutElements"></param>
        public static void ToProject(LayoutElements tpl, LayoutLegendViewModel vm, double paperPixelFactor, int indexInLayoutElements)
        {
            // Each call adds one record to LayoutLegends, so a layout can hold several legends.
            // The indexInLayoutElements value is stored with the record and read back into
            // IndexInLayoutElements on load.
            var layoutLegends = tpl.LayoutLegends;

            // Symbol here is the project-file record chosen by the alias at the top, not anything
            // under the imported LibSymbol.Symbol namespace. ActiveSymbols mirrors vm.Layers and
            // AvailableSymbols mirrors vm.AvailableLayers through the same projection. Each entry
            // keeps its layer's UniqueId, and ValueSymbolValue is null when the layer's symbol has
            // no ValueSymbol. Brushes are written through ToString, which for a WPF
            // SolidColorBrush gives a color string such as #FF000000.
            var layoutLegend = new Project.Layout.LayoutLegend
            {
                LocationInPaperUnits = vm.Location.ToPaperUnits(paperPixelFactor),
                WidthInPaperUnits = vm.OutlineWidth.ToPaperUnits(paperPixelFactor),
                HeightInPaperUnits = vm.OutlineHeight.ToPaperUnits(paperPixelFactor),
                IndexInLayoutElements = indexInLayoutElements,

                Title = vm.Title,

                ActiveSymbols = vm.Layers.Select(layerContainer => new Symbol
                {
                    SymbolText = layerContainer.Symbol.SymbolText,
                    CurrentSymbolText = layerContainer.Symbol.CurrentSymbolText,
                    ValueSymbolValue = layerContainer.Symbol.ValueSymbol?.Value,
                    LayerUniqueId = layerContainer.Layer.UniqueId,
                    ManuallyAddToLegend = layerContainer.Symbol.ManuallyAddToLegend
                }).ToList(),

                AvailableSymbols = vm.AvailableLayers.Select(layerContainer => new Symbol
                {
                    SymbolText = layerContainer.Symbol.SymbolText,
                    CurrentSymbolText = layerContainer.Symbol.CurrentSymbolText,
                    ValueSymbolValue = layerContainer.Symbol.ValueSymbol?.Value,
                    LayerUniqueId = layerContainer.Layer.UniqueId,
                    ManuallyAddToLegend = layerContainer.Symbol.ManuallyAddToLegend
                }).ToList(),

                FontFamilyTitle = vm.FontFamilyTitle.Source,
                FontSizeTitle = vm.FontSizeTitle,
                ForegroundTitle = vm.ForegroundTitle.ToString(),
                FontWeightTitle = vm.FontWeightTitle,
                FontStyleTitle = vm.FontStyleTitle,
                TextDecorationsTitle = vm.TextDecorationsTitle,
                HorizontalAlignmentTitle = vm.HorizontalAlignmentTitle,

                FontFamilyItem = vm.FontFamilyItem.Source,
                FontSizeItem = vm.FontSizeItem,
                ForegroundItem = vm.ForegroundItem.ToString(),
                FontWeightItem = vm.FontWeightItem,
                FontStyleItem = vm.FontStyleItem,
                TextDecorationsItem = vm.TextDecorationsItem,
                HorizontalAlignmentItem = vm.HorizontalAlignmentItem,
                
                LegendBackgroundOpacity = vm.LegendBackgroundOpacity,
                LegendBackgroundColor = vm.LegendBackgroundColor.ToString()
            };
            layoutLegends.Add(layoutLegend);
        }

        #endregion Public Static Methods

        #region Public Methods

        /// <summary>
        /// Create viewModel from LayoutLegend.
        /// </summary>
        /// <param name="layoutLegend"></param>
        /// <param name="layout"></param>
        /// <returns></returns>
        public LayoutLegendViewModel ToViewModel(Project.Layout.LayoutLegend layoutLegend,
            LayoutViewModel layout)
        {
            var viewModel = new LayoutLegendViewModel(layout, layout.LayoutToolbarViewModel);
            // A blank or whitespace title in the file leaves the title the new view model starts
            // with, instead of replacing it with an empty one.
            if (!string.IsNullOrWhiteSpace(layoutLegend.Title))
            {
                viewModel.Title = layoutLegend.Title;
            }

            viewModel.IndexInLayoutElements = layoutLegend.IndexInLayoutElements;

            // Location is set before Initialize, which receives the outline width and height
            // converted back from paper units with the layout's PaperPixelFactor.
            viewModel.Location.Value = layoutLegend.LocationInPaperUnits.FromPaperUnits(layout.PaperPixelFactor);
            viewModel.Initialize(layoutLegend.WidthInPaperUnits.FromPaperUnits(layout.PaperPixelFactor), layoutLegend.HeightInPaperUnits.FromPaperUnits(layout.PaperPixelFactor));

            viewModel.FontFamilyTitle = new System.Windows.Media.FontFamily(layoutLegend.FontFamilyTitle);
            viewModel.FontSizeTitle = layoutLegend.FontSizeTitle;
            // BrushConverter parses the color string written by ToString in ToProject. The cast
            // needs that string to yield a SolidColorBrush, and the same holds for the item
            // foreground and the background color below.
            viewModel.ForegroundTitle = (SolidColorBrush)new BrushConverter().ConvertFrom(layoutLegend.ForegroundTitle);
            viewModel.FontWeightTitle = layoutLegend.FontWeightTitle;
            viewModel.FontStyleTitle = layoutLegend.FontStyleTitle;
            viewModel.TextDecorationsTitle = layoutLegend.TextDecorationsTitle;
            viewModel.HorizontalAlignmentTitle = layoutLegend.HorizontalAlignmentTitle;

            viewModel.FontFamilyItem = new System.Windows.Media.FontFamily(layoutLegend.FontFamilyItem);
            viewModel.FontSizeItem = layoutLegend.FontSizeItem;
            viewModel.ForegroundItem = (SolidColorBrush)new BrushConverter().ConvertFrom(layoutLegend.ForegroundItem);
            viewModel.FontWeightItem = layoutLegend.FontWeightItem;
            viewModel.FontStyleItem = layoutLegend.FontStyleItem;
            viewModel.TextDecorationsItem = layoutLegend.TextDecorationsItem;
            viewModel.HorizontalAlignmentItem = layoutLegend.HorizontalAlignmentItem;

            viewModel.LegendBackgroundOpacity = layoutLegend.LegendBackgroundOpacity;
            viewModel.LegendBackgroundColor = (SolidColorBrush)new BrushConverter().ConvertFrom(layoutLegend.LegendBackgroundColor);

            // Files without symbol lists load as empty lists, so the view model never receives
            // null for either list.
            viewModel.AvailableSymbolsFromProjectFile = layoutLegend.AvailableSymbols ?? new System.Collections.Generic.List<Symbol>();
            viewModel.ActiveSymbolsFromProjectFile = layoutLegend.ActiveSymbols ?? new System.Collections.Generic.List<Symbol>();


            return viewModel;

        }
        #endregion Public Methods

    }
}
