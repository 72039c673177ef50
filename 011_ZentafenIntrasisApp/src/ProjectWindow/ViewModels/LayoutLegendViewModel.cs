/*
 * Builds and maintains the legend on a print layout. It reads the visible, non-draw layers from
 * the layout's map control and turns each layer's symbol infos into LayerContainer entries. It
 * then splits them into Layers, which the legend shows, and AvailableLayers, which are offered but
 * not shown. Saved project-file symbols decide where known entries go and restore their edited
 * text, while entries of layers with no saved match are placed according to the legend's previous
 * contents. LoadAllLayers rebuilds both lists, LoadNewLayer appends entries for one layer, and the
 * remove, update and rename methods patch Layers in place after map changes. Styling lives in
 * bindable properties edited through a properties dialog, and SetControls must run before
 * GetWrappingInfo can measure wrapped text on the rendered list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using Zentafen.IntrasisApp.ProjectWindow.Components;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels.Interfaces;
using Zentafen.LibSymbol.Symbol;
using Zentafen.Map.Interfaces;
using Zentafen.Project.Layout;
using Symbol = Zentafen.Project.Layout.Symbol;
using Zentafen.SystemUtils;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs.Service;
using LayerContainer = Zentafen.IntrasisApp.ProjectWindow.ViewModels.LayerContainer;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    /// <summary>
    /// PropertiesDialogIsOpen, required by IPropertiesDialogIsOpen, is true only while
    /// OpenPropertiesDialog is showing its dialog.
    /// </summary>
    public class LayoutLegendViewModel : ResizeChildControlsViewModel, IPropertiesDialogIsOpen
    {
        #region Binding Properties

        /// <summary>
        /// Names passed to OnPropertyChanged by the setters below. Each string has to equal its
        /// property's name, or bound views will not refresh.
        /// </summary>
        public static string LegendTotalWidthProperty => "LegendTotalWidth";
        public static string AvailableLayersProperty => "AvailableLayers";
        public static string LayersProperty => "Layers";
        public static string TitleProperty => "Title";
        public static string MarginTitleProperty => "MarginTitle";
        public static string FontFamilyTitleProperty => "FontFamilyTitle";
        public static string FontSizeTitleProperty => "FontSizeTitle";
        public static string ForegroundTitleProperty => "ForegroundTitle";
        public static string FontWeightTitleProperty => "FontWeightTitle";
        public static string FontStyleTitleProperty => "FontStyleTitle";
        public static string TextDecorationsTitleProperty => "TextDecorationsTitle";
        public static string HorizontalAlignmentTitleProperty => "HorizontalAlignmentTitle";
        public static string FontFamilyItemProperty => "FontFamilyItem";
        public static string FontSizeItemProperty => "FontSizeItem";
        public static string ForegroundItemProperty => "ForegroundItem";
        public static string FontWeightItemProperty => "FontWeightItem";
        public static string FontStyleItemProperty => "FontStyleItem";
        public static string TextDecorationsItemProperty => "TextDecorationsItem";
        public static string HorizontalAlignmentItemProperty => "HorizontalAlignmentItem";
        public static string IconMaxWidthProperty => "IconMaxWidth";
        public static string LegendBackgroundColorProperty => "LegendBackgroundColor";
        public static string LegendBackgroundOpacityProperty => "LegendBackgroundOpacity";

        public ICommand OpenPropertiesDialogCommand { get; }
        public bool PropertiesDialogIsOpen { get; set; }

        /// <summary>
        /// Each setter in this region raises its change notification on every assignment, even when
        /// the value has not changed.
        /// </summary>
        public double LegendTotalWidth
        {
            get => _legendTotalWidth;
            set
            {
                this._legendTotalWidth = value;
                this.OnPropertyChanged(LegendTotalWidthProperty);
            }
        }

        /// <summary>
        /// Plain auto properties. Unlike the properties around them, they raise no change
        /// notification, so a bound view is not told of later changes.
        /// </summary>
        public double LegendBackgroundWidth { get; set; }
        public double LegendBackgroundHeight { get; set; }

        public ObservableCollection<LayerContainer> AvailableLayers
        {
            get => this._availableLayers;
            set
            {
                this._availableLayers = value;
                this.OnPropertyChanged(AvailableLayersProperty);
            }
        }

        /// <summary>
        /// Entries shown in the legend, in display order. LoadAllLayers and RefreshLegend replace
        /// this collection instead of clearing it, so views follow it through the LayersProperty
        /// notification.
        /// </summary>
        public ObservableCollection<LayerContainer> Layers
        {
            get => this._layers;
            set
            {
                this._layers = value;
                this.OnPropertyChanged(LayersProperty);
            }
        }

        public string Title
        {
            get => this._title;
            set
            {
                this._title = value;
                this.OnPropertyChanged(TitleProperty);
            }
        }

        public Thickness MarginTitle
        {
            get => this._marginTitle;
            set
            {
                this._marginTitle = value;
                this.OnPropertyChanged(MarginTitleProperty);
            }
        }

        public FontFamily FontFamilyTitle
        {
            get => this._fontFamilyTitle;
            set
            {
                this._fontFamilyTitle = value;
                this.OnPropertyChanged(FontFamilyTitleProperty);
            }
        }

        public double FontSizeTitle
        {
            get => this._fontSizeTitle;
            set
            {
                this._fontSizeTitle = value;
                this.OnPropertyChanged(FontSizeTitleProperty);
            }
        }

        public Brush ForegroundTitle
        {
            get => this._foregroundTitle;
            set
            {
                this._foregroundTitle = value;
                this.OnPropertyChanged(ForegroundTitleProperty);
            }
        }

        /// <summary>
        /// Weight and style are held as strings, not as WPF FontWeight or FontStyle values. The
        /// defaults are "Bold" for the title and "Normal" elsewhere.
        /// </summary>
        public string FontWeightTitle
        {
            get => this._fontWeightTitle;
            set
            {
                this._fontWeightTitle = value;
                this.OnPropertyChanged(FontWeightTitleProperty);
            }
        }

        public string FontStyleTitle
        {
            get => this._fontStyleTitle;
            set
            {
                this._fontStyleTitle = value;
                this.OnPropertyChanged(FontStyleTitleProperty);
            }
        }

        public bool TextDecorationsTitle
        {
            get => this._textDecorationsTitle;
            set
            {
                this._textDecorationsTitle = value;
                this.OnPropertyChanged(TextDecorationsTitleProperty);
            }
        }

        public HorizontalAlignment HorizontalAlignmentTitle
        {
            get => this._horizontalAlignmentTitle;
            set
            {
                this._horizontalAlignmentTitle = value;
                this.OnPropertyChanged(HorizontalAlignmentTitleProperty);
            }
        }

        public FontFamily FontFamilyItem
        {
            get => this._fontFamilyItem;
            set
            {
                this._fontFamilyItem = value;
                this.OnPropertyChanged(FontFamilyItemProperty);
            }
        }

        public double FontSizeItem
        {
            get => this._fontSizeItem;
            set
            {
                this._fontSizeItem = value;
                this.OnPropertyChanged(FontSizeItemProperty);
            }
        }

        public Brush ForegroundItem
        {
            get => this._foregroundItem;
            set
            {
                this._foregroundItem = value;
                this.OnPropertyChanged(ForegroundItemProperty);
            }
        }

        public string FontWeightItem
        {
            get => this._fontWeightItem;
            set
            {
                this._fontWeightItem = value;
                this.OnPropertyChanged(FontWeightItemProperty);
            }
        }

        public string FontStyleItem
        {
            get => this._fontStyleItem;
            set
            {
                this._fontStyleItem = value;
                this.OnPropertyChanged(FontStyleItemProperty);
            }
        }

        public bool TextDecorationsItem
        {
            get => this._textDecorationsItem;
            set
            {
                this._textDecorationsItem = value;
                this.OnPropertyChanged(TextDecorationsItemProperty);
            }
        }

        public HorizontalAlignment HorizontalAlignmentItem
        {
            get => this._horizontalAlignmentItem;
            set
            {
                this._horizontalAlignmentItem = value;
                this.OnPropertyChanged(HorizontalAlignmentItemProperty);
            }
        }

        /// <summary>
        /// Width of the widest icon in Layers, set by SetIconMaxWidth after each load or refresh.
        /// </summary>
        public double IconMaxWidth
        {
            get => this._iconMaxWidth;
            set
            {
                this._iconMaxWidth = value;
                this.OnPropertyChanged(IconMaxWidthProperty);
            }
        }

        public double LegendBackgroundOpacity
        {
            get => this._legendBackgroundOpacity;
            set
            {
                this._legendBackgroundOpacity = value;
                this.OnPropertyChanged(LegendBackgroundOpacityProperty);
            }
        }

        public Brush LegendBackgroundColor
        {
            get => this._legendBackgroundColor;
            set
            {
                this._legendBackgroundColor = value;
                this.OnPropertyChanged(LegendBackgroundColorProperty);
            }
        }

        #endregion

        /// <summary>
        /// Symbols saved in the project file. No method in this class fills them; they must be set
        /// before LoadAllLayers or LoadNewLayer, which match them against the map's current
        /// entries.
        /// </summary>
        public List<Symbol> AvailableSymbolsFromProjectFile { get; set; } = new List<Symbol>();
        public List<Symbol> ActiveSymbolsFromProjectFile { get; set; } = new List<Symbol>();

        /// <summary>
        /// Results of that matching. They are overwritten by every call of
        /// LoadAllSymbolsFromProjectFile.
        /// </summary>
        public ObservableCollection<LayerContainer> AvailableLayerContainersFromProjectFile { get; set; } =
            new ObservableCollection<LayerContainer>();

        public ObservableCollection<LayerContainer> ActiveLayerContainersFromProjectFile { get; set; } =
            new ObservableCollection<LayerContainer>();


        public LayoutLegendViewModel(LayoutViewModel layoutViewModel, LayoutToolbarViewModel layoutToolbarViewModel) :
            base(layoutViewModel, layoutToolbarViewModel)
        {
            InitializeProperties();
            this.OpenPropertiesDialogCommand = new RelayCommand(OpenPropertiesDialog);
        }


        private void InitializeProperties()
        {
            this.Layers = new ObservableCollection<LayerContainer>();
            this.AvailableLayers = new ObservableCollection<LayerContainer>();
            // Default legend title, which the properties dialog can replace.
            this.Title = "Teckenförklaring";
            this.MarginTitle = new Thickness(0, 0, 0, 2);
            this.FontFamilyTitle = new FontFamily("Arial");
            this.FontSizeTitle = 16;
            this.FontWeightTitle = "Bold";
            this.FontStyleTitle = "Normal";
            this.TextDecorationsTitle = false;
            this.ForegroundTitle = Brushes.Black;
            this.HorizontalAlignmentTitle = HorizontalAlignment.Left;
            this.FontFamilyItem = new FontFamily("Arial");
            this.FontSizeItem = 12;
            this.FontWeightItem = "Normal";
            this.FontStyleItem = "Normal";
            this.TextDecorationsItem = false;
            this.ForegroundItem = Brushes.Black;
            this.HorizontalAlignmentItem = HorizontalAlignment.Left;
            // Starts at opacity 0.5 with a Transparent background brush.
            this.LegendBackgroundOpacity = 0.5;
            this.LegendBackgroundColor = Brushes.Transparent;
        }

        private void SetIconMaxWidth()
        {
            // Max throws on an empty sequence, so with no entries IconMaxWidth keeps its previous
            // value. Entries without an icon count as width 0; for icons of width 16, none and 24,
            // the result is 24.
            if (!this.Layers.Any())
                return;
            this.IconMaxWidth = this.Layers.Max(l => l.Symbol.SymbolIcon?.Width ?? 0);
        }

        /// <summary>
        /// Matches both saved lists against the same layersFromMapControl instances. As a result,
        /// one container can appear in both results if both saved lists hold a matching symbol.
        /// </summary>
        private void LoadAllSymbolsFromProjectFile(ObservableCollection<LayerContainer> layersFromMapControl)
        {
            AvailableLayerContainersFromProjectFile =
                LoadSymbolsFromProjectFile(layersFromMapControl, AvailableSymbolsFromProjectFile);
            ActiveLayerContainersFromProjectFile =
                LoadSymbolsFromProjectFile(layersFromMapControl, ActiveSymbolsFromProjectFile);
        }

        /// <summary>
        /// An entry matches a saved symbol when layer UniqueId, SymbolText and the value-symbol
        /// value all agree; a null ValueSymbol compares as null. Output follows the saved list's
        /// order, not the map's. A saved symbol that matches several entries adds each of them.
        /// </summary>
        private static ObservableCollection<LayerContainer> LoadSymbolsFromProjectFile(
            ObservableCollection<LayerContainer> layersFromMapControl, List<Symbol> symbolsFromProjectFile)
        {
            var output = new ObservableCollection<LayerContainer>();
            foreach (var symbol in symbolsFromProjectFile)
            {
                layersFromMapControl.Where(
                        lf => lf.Layer.UniqueId ==
                              symbol.LayerUniqueId)
                    .ToList()
                    .ForEach(s =>
                    {
                        // SymbolText has already been replaced by the layer name in
                        // GetSymbolInfoEx for empty texts and raster layers, so a saved symbol
                        // must hold that name to match.
                        if (s.Symbol.SymbolText != symbol.SymbolText ||
                            s.Symbol.ValueSymbol?.Value != symbol.ValueSymbolValue)
                            return;
                        // Matching entries are changed in place. Their edited text is restored
                        // unless the saved text is null or empty, and ManuallyAddToLegend is
                        // copied in every case.
                        if (symbol.CurrentSymbolText != null && symbol.CurrentSymbolText != "")
                        {
                            s.Symbol.CurrentSymbolText = symbol.CurrentSymbolText;
                        }

                        s.Symbol.ManuallyAddToLegend = symbol.ManuallyAddToLegend;
                        output.Add(s);
                    });
            }

            return output;
        }

        /// <summary>
        /// Returns map entries whose layer has no matched saved entry at all, kept in map order.
        /// Newness is judged per layer, not per symbol: if any entry of a layer matched, none of
        /// that layer's entries are returned. For map layers A, B and C with saved matches only for
        /// A, the result is the entries of B and C.
        /// </summary>
        private List<LayerContainer> LoadNewLayerContainersFromMapControl(
            ObservableCollection<LayerContainer> layersFromMapControl)
        {
            var activeAndAvailableSymbolFromProjectFile = ActiveLayerContainersFromProjectFile
                .Concat(AvailableLayerContainersFromProjectFile)
                .ToList();
            var activeAndAvailableUniqueLayerIdFromProjectFile = activeAndAvailableSymbolFromProjectFile
                .Select(lm => lm.Layer.UniqueId)
                .ToList();
            var layerUniqueIdFromMapControl = layersFromMapControl.Select(lm => lm.Layer.UniqueId)
                .ToList();
            var newLayerIds =
                layerUniqueIdFromMapControl.Except(activeAndAvailableUniqueLayerIdFromProjectFile).ToList();
            var newLayerContainerFromMapControl = new List<LayerContainer>();
            foreach (var uniqueLayerId in layersFromMapControl)
            {
                if (newLayerIds.Contains(uniqueLayerId.Layer.UniqueId))
                {
                    newLayerContainerFromMapControl.Add(uniqueLayerId);
                }
            }

            return newLayerContainerFromMapControl;
        }

        /// <summary>
        /// Changes the passed SymbolInfo objects in place before wrapping them. An empty
        /// SymbolText, or any text on a raster layer, becomes the layer's Name. Each SymbolInfoEx
        /// then carries the given flag, which the load methods use to decide which entries join the
        /// legend by default.
        /// </summary>
        private static List<SymbolInfoEx> GetSymbolInfoEx(List<SymbolInfo> symbolInfos,
            Zentafen.Map.Interfaces.ILayer layer, bool intrasisLayer)
        {
            symbolInfos.ForEach(s =>
            {
                if (s.SymbolText == "" || layer is IRasterLayer)
                    s.SymbolText = layer.Name;
            });

            var symbolInfosEx = new List<SymbolInfoEx>();
            symbolInfos.ForEach(s =>
            {
                var sie = new SymbolInfoEx(s.SymbolIcon, s.SymbolText, s.Symbol, s.ValueSymbol)
                {
                    IntrasisLayer = intrasisLayer
                };
                symbolInfosEx.Add(sie);
            });
            return symbolInfosEx;
        }

        /// <summary>
        /// Reads visible layers that are not draw layers, highest Position first, and makes one
        /// LayerContainer per symbol info. Given layerToLoad, only layers with its UniqueId are
        /// kept. Callers must have checked MapControl for null first.
        /// </summary>
        private ObservableCollection<LayerContainer> LoadLayersFromMapControl(
            Zentafen.Map.Interfaces.ILayer? layerToLoad = null)
        {
            var output = new ObservableCollection<LayerContainer>();
            foreach (var layer in LayoutViewModel.MapControl!.GetAllLayers(false)
                         .Where(lyr => lyr.Visible && !LayoutViewModel.MapControl.IsDrawLayer(lyr.LayerHandle))
                         .OrderByDescending(lyr => lyr.Position).ToList())
            {
                if (layerToLoad != null && layer.UniqueId != layerToLoad.UniqueId)
                    continue;
                // The first matching case wins. Layers that match no case produce no entries. Only
                // feature layers pass their own flag; the other cases pass false.
                switch (layer)
                {
                    case Zentafen.Map.Entities.FeatureLayer featureLayer:
                    {
                        var symbolInfosEx = GetSymbolInfoEx(featureLayer.Symbol.MakeSymbolInfos().ToList(), layer,
                            featureLayer.ZentafenLayer);
                        symbolInfosEx.ForEach(sie => { output.Add(new LayerContainer(layer, sie)); });
                        break;
                    }
                    case IRasterLayer rasterLayer:
                    {
                        var symbolInfosEx = GetSymbolInfoEx(rasterLayer.MakeSymbolInfos().ToList(), layer, false);
                        symbolInfosEx.ForEach(sie => { output.Add(new LayerContainer(layer, sie)); });
                        break;
                    }
                    case IWMSMapLayer wmsMapLayer:
                    {
                        var symbolInfosEx = GetSymbolInfoEx(wmsMapLayer.MakeSymbolInfos().ToList(), layer, false);
                        symbolInfosEx.ForEach(sie => { output.Add(new LayerContainer(layer, sie)); });
                        break;
                    }
                    case ILabelsLayer labelLayer:
                    {
                        var symbolInfosEx = GetSymbolInfoEx(labelLayer.MakeSymbolInfos().ToList(), layer, false);
                        symbolInfosEx.ForEach(sie => { output.Add(new LayerContainer(layer, sie)); });
                        break;
                    }
                }
            }

            return output;
        }

        /// <summary>
        /// Full rebuild of both lists from the map control and the saved symbols. It returns at
        /// once when no map control is attached.
        /// </summary>
        public void LoadAllLayers()
        {
            Kernel32.DebugLog("LoadAllLayers()");
            if (LayoutViewModel.MapControl == null)
                return;
            var layersFromMapControl = LoadLayersFromMapControl();
            LoadAllSymbolsFromProjectFile(layersFromMapControl);
            var newLayerContainerFromMapControl = LoadNewLayerContainersFromMapControl(layersFromMapControl);

            // A new collection is created rather than the old one cleared, so bound views pick up
            // the change through the property notification.
            this.AvailableLayers = new ObservableCollection<LayerContainer>();
            foreach (var lc in AvailableLayerContainersFromProjectFile)
            {
                this.AvailableLayers.Add(lc);
            }

            // Snapshot of the legend before the rebuild. It decides where entries of layers with
            // no saved match are placed.
            var activeLayersTemp = this.Layers.Select(lc => lc).ToList();
            this.Layers = new ObservableCollection<LayerContainer>();
            foreach (var lc in ActiveLayerContainersFromProjectFile)
            {
                // Saved active entries that are neither flagged by GetSymbolInfoEx nor manually
                // added are skipped, so they land in neither list.
                if (!(lc.Symbol?.IntrasisLayer ?? false))
                    if (!(lc.Symbol?.ManuallyAddToLegend ?? false))
                        continue;

                this.Layers.Add(lc);
            }

            foreach (var nlc in newLayerContainerFromMapControl)
            {
                // An unmatched entry joins the legend if the old legend contained it, as judged by
                // Contains, or if the old legend was empty and its flag is set. Otherwise it is
                // only offered. On a first load into an empty legend, flagged entries therefore
                // appear and the rest wait in AvailableLayers.
                if (activeLayersTemp.Contains(nlc) || (activeLayersTemp.Count == 0 && (nlc.Symbol?.IntrasisLayer ?? false)))
                    this.Layers.Add(nlc);
                else
                    this.AvailableLayers.Add(nlc);
            }

            SetIconMaxWidth();
        }

        /// <summary>
        /// Works like LoadAllLayers but only for newLayer, and it appends to the existing Layers
        /// and AvailableLayers instead of replacing them. The rematching also overwrites both
        /// FromProjectFile container collections with results for that single layer.
        /// </summary>
        public void LoadNewLayer(Zentafen.Map.Interfaces.ILayer newLayer)
        {
            if (LayoutViewModel.MapControl == null)
                return;
            var layersFromMapControl = LoadLayersFromMapControl(newLayer);
            LoadAllSymbolsFromProjectFile(layersFromMapControl);
            var newLayerContainerFromMapControl = LoadNewLayerContainersFromMapControl(layersFromMapControl);
            foreach (var lc in AvailableLayerContainersFromProjectFile)
            {
                this.AvailableLayers.Add(lc);
            }

            // Taken before any appends, so entries added by this call do not count as previously
            // shown.
            var activeLayersTemp = this.Layers.Select(lc => lc).ToList();
            foreach (var lc in ActiveLayerContainersFromProjectFile)
            {
                if (!(lc.Symbol?.IntrasisLayer ?? false))
                    if (!(lc.Symbol?.ManuallyAddToLegend ?? false))
                        continue;
                this.Layers.Add(lc);
            }

            foreach (var nlc in newLayerContainerFromMapControl)
            {
                if (activeLayersTemp.Contains(nlc) || (activeLayersTemp.Count == 0 && (nlc.Symbol?.IntrasisLayer ?? false)))
                    this.Layers.Add(nlc);
                else
                    this.AvailableLayers.Add(nlc);
            }

            // Recomputed over the whole legend, not only the appended entries.
            SetIconMaxWidth();
        }

        /// <summary>
        /// Removes every legend entry of the deleted layer, matched by UniqueId. AvailableLayers is
        /// not changed.
        /// </summary>
        public void RemoveDeletedLayer(Zentafen.Map.Interfaces.ILayer deletedLayer)
        {
            if (LayoutViewModel.MapControl == null)
                return;
            var i = 0;
            while (i < Layers.Count)
            {
                // The index advances only when nothing was removed, because RemoveAt shifts the
                // next entry into slot i. With entries A, X, X, B and X deleted, i stays at 1
                // twice and the list ends as A, B.
                if (Layers[i].Layer.UniqueId == deletedLayer.UniqueId)
                {
                    Layers.RemoveAt(i);
                }
                else
                {
                    i++;
                }
            }
        }

        /// <summary>
        /// Rebuilds the legend entries of a restyled layer from its current symbol infos and puts
        /// them where the first old entry stood. The feature case tests the IFeatureLayer interface
        /// here.
        /// </summary>
        public void UpdateLegendLayerRendering(Zentafen.Map.Interfaces.ILayer updatedLayer)
        {
            if (LayoutViewModel.MapControl == null)
                return;

            var activeLayerContainerList =
                Layers.Where(lc => lc.Layer.UniqueId == updatedLayer.UniqueId).ToList();
            // A layer that is only in the available list has no legend entries to rebuild.
            if (activeLayerContainerList.Count == 0)
                return;
            // IndexOf gives each entry's current position; minIndex is where the new entries will
            // begin.
            var minIndex = activeLayerContainerList.Min(lc => Layers.IndexOf(lc));
            var maxIndex = activeLayerContainerList.Max(lc => Layers.IndexOf(lc));
            List<LayerContainer>? symbolInfoExInLegend = null;
            if (updatedLayer is IFeatureLayer featureLayer)
            {
                symbolInfoExInLegend = GetSymbolInfoEx(featureLayer.Symbol.MakeSymbolInfos().ToList(),
                    updatedLayer, featureLayer.ZentafenLayer).Select(sie => new LayerContainer(updatedLayer, sie)).ToList();
            }
            else if (updatedLayer is IRasterLayer rasterLayer)
            {
                symbolInfoExInLegend = GetSymbolInfoEx(rasterLayer.MakeSymbolInfos().ToList(), updatedLayer, false)
                    .Select(sie => new LayerContainer(updatedLayer, sie)).ToList();
            }
            else if (updatedLayer is IWMSMapLayer wmsMapLayer)
            {
                symbolInfoExInLegend = GetSymbolInfoEx(wmsMapLayer.MakeSymbolInfos().ToList(), updatedLayer, false)
                    .Select(sie => new LayerContainer(updatedLayer, sie)).ToList();
            }
            else if (updatedLayer is ILabelsLayer labelsLayer)
            {
                symbolInfoExInLegend = GetSymbolInfoEx(labelsLayer.MakeSymbolInfos().ToList(), updatedLayer, false)
                    .Select(sie => new LayerContainer(updatedLayer, sie)).ToList();
            }

            if (symbolInfoExInLegend != null)
            {
                // When exactly one entry is replaced by exactly one new entry, the edited text
                // carries over. With any other counts, no edited text carries over.
                if (activeLayerContainerList.Count == 1 && symbolInfoExInLegend.Count == 1)
                {
                    symbolInfoExInLegend[0].Symbol.CurrentSymbolText = activeLayerContainerList[0].CurrentSymbolText;
                }

                // Removal runs from the highest index down so that each RemoveAt leaves the
                // remaining lower indices unchanged. Only the updated layer's entries between
                // minIndex and maxIndex are removed. For example, with entries at 2, 3 and 5,
                // indices 5, 3 and 2 are removed and the entry at 4 stays.
                for (var i = maxIndex; i >= minIndex; i--)
                {
                    if (activeLayerContainerList.Contains(Layers[i]))
                        Layers.RemoveAt(i);
                }

                // New entries are inserted one after another from minIndex. Continuing the example
                // above, after removal the entry from index 4 sits at 2; two new entries go to 2
                // and 3, and that entry moves to 4.
                for (var i = 0; i < symbolInfoExInLegend.Count; i++)
                {
                    Layers.Insert(minIndex + i, symbolInfoExInLegend[i]);
                }
            }
        }

        /// <summary>
        /// Renames only the first legend entry of the layer, through null-conditional assignment.
        /// If the layer has no entry in Layers, nothing changes. Entries in AvailableLayers keep
        /// their text.
        /// </summary>
        public void UpdateLayerName(Zentafen.Map.Interfaces.ILayer updatedLayer)
        {
            Layers.FirstOrDefault(lc => lc.Layer.UniqueId == updatedLayer.UniqueId)?.Symbol?.CurrentSymbolText =
                updatedLayer.Name;
        }

        /// <summary>
        /// Matches on the symbol's UniqueId instead of the layer's, so only the entry built from
        /// that symbol is renamed, and only the first such entry.
        /// </summary>
        public void UpdateSymbolName(SymbolInfo symbolInfo)
        {
            Layers.FirstOrDefault(lc => lc.Symbol.UniqueId == symbolInfo.Symbol.UniqueId)?.Symbol?.CurrentSymbolText =
                symbolInfo.SymbolText;
        }

        /// <summary>
        /// Uses the given collection itself as Layers, without copying it, so later changes the
        /// caller makes to it show in the legend.
        /// </summary>
        public void RefreshLegend(ObservableCollection<LayerContainer> activeLayers)
        {
            this.Layers = activeLayers;
            SetIconMaxWidth();
        }

        /// <summary>
        /// The test reads as (!result) ?? true, so a null or false dialog result cancels. Only a
        /// true result marks the layout dirty and copies Title and LegendBackgroundOpacity back
        /// from the dialog's view model. The open flag is cleared on both paths.
        /// </summary>
        public void OpenPropertiesDialog(object param)
        {
            this.PropertiesDialogIsOpen = true;
            var layoutLegendPropertiesViewModel = new LayoutLegendPropertiesViewModel(this);
            if (!DialogService.Instance.ShowDialog<LayoutLegendProperties>(this, layoutLegendPropertiesViewModel) ??
                true)
            {
                this.PropertiesDialogIsOpen = false;
                return;
            }
            this.PropertiesDialogIsOpen = false;
            this.LayoutViewModel.SetLayoutDirty();
            Title = layoutLegendPropertiesViewModel.Title;
            LegendBackgroundOpacity = layoutLegendPropertiesViewModel.LegendBackgroundOpacity;
        }

        /// <summary>
        /// Stores the rendered title block and symbol list. GetWrappingInfo reads the list, so this
        /// must run first. A null argument throws ArgumentNullException.
        /// </summary>
        public void SetControls(TextBlock titleControl, ListView symbolsControl)
        {
            this._titleControl = titleControl ?? throw new ArgumentNullException(nameof(titleControl));
            this._symbolsControl = symbolsControl ?? throw new ArgumentNullException(nameof(symbolsControl));
        }

        // Get the wrapping info directly from the TextBlock's formatted text
        public TextWrapInfo GetWrappingInfo(BaseViewModel viewModel)
        {
            // Finds the list's visual child bound to viewModel and that child's first TextBlock,
            // then splits the block's text using the list's DPI scale. The result's first argument
            // is always -1 here.
            var ctrl = VisualSearch.FindFirstChildWithModel(this._symbolsControl, viewModel);
            var textBlock = VisualSearch.FindFirstChildOfType<TextBlock>(ctrl);
            var wrappedLines = WrappedLines(VisualTreeHelper.GetDpi(_symbolsControl).PixelsPerDip, textBlock);
            return new TextWrapInfo(-1, textBlock.Text, wrappedLines);
        }

        /// <summary>
        /// Greedy word wrap measured with the TextBlock's own font settings. The first
        /// FormattedText only supplies MaxTextWidth, which is the block's ActualWidth. Each word is
        /// then tried on the current line and starts a new line when the trial is wider. With a
        /// width of 100, where "alpha beta" measures 80 and "alpha beta gamma" 130, the result is
        /// "alpha beta" and "gamma".
        /// </summary>
        private static List<string> WrappedLines(double pixelsPerDip, TextBlock textBlock)
        {
            // `FormattedText` helps to measure the wrapping of text based on the textBlock's formatting
            var formattedText = new FormattedText(
                textBlock.Text,
                CultureInfo.CurrentCulture,
                textBlock.FlowDirection,
                new Typeface(textBlock.FontFamily, textBlock.FontStyle, textBlock.FontWeight, textBlock.FontStretch),
                textBlock.FontSize,
                Brushes.Black,
                pixelsPerDip)
            {
                MaxTextWidth = textBlock.ActualWidth,
                MaxTextHeight = textBlock.ActualHeight,
                TextAlignment = textBlock.TextAlignment,
                Trimming = textBlock.TextTrimming
            };
            var allWrappedLines = new List<string>();
            // The text is trimmed and then split on single spaces only.
            var fullText = textBlock.Text.Trim();
            var line = new System.Text.StringBuilder();
            var maxWidth = formattedText.MaxTextWidth;
            foreach (var word in fullText.Split(' '))
            {
                var testLine = line.Length > 0 ? $"{line} {word}" : word;
                var testText = new FormattedText(
                    testLine,
                    CultureInfo.CurrentCulture,
                    textBlock.FlowDirection,
                    new Typeface(textBlock.FontFamily, textBlock.FontStyle, textBlock.FontWeight, textBlock.FontStretch),
                    textBlock.FontSize,
                    Brushes.Black,
                    pixelsPerDip);

                // The trial text has no width limit set, so its Width is the full single-line
                // width of the candidate line.
                if (testText.Width > maxWidth)
                {
                    allWrappedLines.Add(line.ToString());
                    line.Clear().Append(word);
                }
                else
                {
                    line.Append(line.Length > 0 ? " " + word : word);
                }
            }

            // After the loop, add the last line
            allWrappedLines.Add(line.ToString());


            // The result always holds at least one line; empty text gives a single empty string.
            return allWrappedLines;
        }

        #region Private Fields

        private double _legendTotalWidth;
        private ObservableCollection<LayerContainer> _availableLayers;
        private ObservableCollection<LayerContainer> _layers;
        private string _title;
        private Thickness _marginTitle;
        private FontFamily _fontFamilyTitle;
        private double _fontSizeTitle;
        private Brush _foregroundTitle;
        private string _fontWeightTitle;
        private string _fontStyleTitle;
        private bool _textDecorationsTitle;
        private HorizontalAlignment _horizontalAlignmentTitle;
        private FontFamily _fontFamilyItem;
        private double _fontSizeItem;
        private Brush _foregroundItem;
        private string _fontWeightItem;
        private string _fontStyleItem;
        private bool _textDecorationsItem;
        private HorizontalAlignment _horizontalAlignmentItem;
        private double _iconMaxWidth;
        private double _legendBackgroundOpacity;
        private Brush _legendBackgroundColor;
        /// <summary>
        /// Both controls are set together by SetControls and are null until then.
        /// </summary>
        private TextBlock _titleControl;
        private ListView _symbolsControl;

        #endregion
    }
}
