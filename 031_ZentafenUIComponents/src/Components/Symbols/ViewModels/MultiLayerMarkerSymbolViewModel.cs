/*
 * Edits a marker symbol made of a stack of layers and keeps a 96×96 preview image of it current.
 * Layers holds LayerItemViewModel rows. Selecting a row loads its symbol into one of three child
 * editors: simple, character or picture. A relevant change in a child editor, or a change of the
 * type index, writes a freshly built symbol back into the selected row and redraws the preview.
 * Check-box toggles, scale changes and layer moves also redraw. Callers load a symbol with
 * SetSymbol or SetMultiLayerSymbol and read the result with GetMultiLayerSymbol, which copies the
 * checked layers into a new multi-layer symbol.
 */
using Zentafen.Db.Common;
using Zentafen.Imaging;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Zentafen.SystemUtils;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Zentafen.UIComponents.Components.Symbols.ViewModels
{
    public class MultiLayerMarkerSymbolViewModel : BaseViewModel
    {
        #region instance data

        /// <summary>
        /// Copied into the returned symbol's Size by GetMultiLayerSymbol; the constructor starts it
        /// at 1.
        /// </summary>
        private double _symbolScale;
        /// <summary>
        /// 0 = simple marker, 1 = character marker, 2 = picture marker, matching the branches of
        /// ShowPropertiesForLayer and UpdateBySymbolType.
        /// </summary>
        private int _selectedSymbolTypeIndex;
        private bool _drawCenterCross;
        private readonly int? _backColor;

        /// <summary>
        /// Row order is drawing order in RenderMultiLayerSymbol: index 0 is painted first and the
        /// last row ends up on top.
        /// </summary>
        private ObservableCollection<LayerItemViewModel> _layers;
        private LayerItemViewModel _selectedLayer;

        #endregion

        #region ctor

        /// <summary>
        /// Order matters here: the child editors must exist before SelectedSymbolTypeIndex is set,
        /// and Layers must be filled before UpdateSymbolPreview renders. Setting the type index
        /// changes no layer at this point because SelectedLayer is still null.
        /// </summary>
        public MultiLayerMarkerSymbolViewModel()
        {
            //  create three symbols layer view models
            SimpleMarkerSymbolViewModel = new SimpleMarkerSymbolViewModel(
                backColor: Colors.Black,
                symbolSize: 4,
                PointSymbolStyle.Circle,
                offsetX: 0,
                offsetY: 0);
            SimpleMarkerSymbolViewModel.ShowSymbolPreview = false;
            // Each child editor is subscribed so its edits reach the selected layer through the
            // handlers below.
            SimpleMarkerSymbolViewModel.PropertyChanged += _simpleMarkerSymbolViewModel_PropertyChanged;

            CharacterSymbolViewModel = new CharacterSymbolViewModel(
                backColor: Colors.Black,
                symbolSize: 4,
                fontName: "Arial");
            CharacterSymbolViewModel.ShowSymbolPreview = false;
            CharacterSymbolViewModel.PropertyChanged += _characterSymbolViewModel_PropertyChanged;

            PictureMarkerSymbolViewModel = new PictureMarkerSymbolViewModel();
            PictureMarkerSymbolViewModel.PropertyChanged += _pictureMarkerSymbolViewModel_PropertyChanged;

            SelectedSymbolTypeIndex = 0;
            LayerItemHeight = 38;

            _symbolScale = 1;
            _backColor = ImgUtils.ColorToDbColorValue(Colors.White);

            _layers = new ObservableCollection<LayerItemViewModel>();
            // Seeds the list with one marker layer, so the first preview below has a layer to
            // draw.
            var defaultSymbol = SymbolsUtils.MakeMarkerSymbol(rgbColor: 5000, outlineWidth: 2, size: 8.0);
            _layers.Add(new LayerItemViewModel(symbol: defaultSymbol));

            UpdateSymbolPreview();

            //  commands
            AddLayerCommand = new RelayCommand(AddLayerAction);
            // Removal is disabled when only one layer is left, so this command never empties the
            // list.
            RemoveLayerCommand = new RelayCommand(
                RemoveLayerAction,
                (param) => Layers.Count > 1 && SelectedLayer != null);
            // SelectedLayerIndex is -1 with no selection, which also disables moving up.
            MoveLayerUpCommand = new RelayCommand(
                MoveLayerUpAction,
                (param) => SelectedLayerIndex > 0);
            // With no selection, -1 is still below Count - 1, so this can report enabled;
            // MoveLayerDownAction then skips the move for -1.
            MoveLayerDownCommand = new RelayCommand(
                MoveLayerDownAction,
                (param) => SelectedLayerIndex < Layers.Count - 1);
        }

        #endregion

        #region properties

        /// <summary>
        /// Names passed to OnPropertyChanged for the matching properties below.
        /// </summary>
        public static string SimpleMarkerSymbolViewModelProperty { get => "SimpleMarkerSymbolViewModel"; }
        public static string CharacterSymbolViewModelProperty { get => "CharacterSymbolViewModel"; }
        public static string PictureMarkerSymbolViewModelProperty { get => "PictureMarkerSymbolViewModel"; }
        public static string SymbolScaleProperty { get => "SymbolScale"; }
        public static string SelectedSymbolTypeIndexProperty { get => "SelectedSymbolTypeIndex"; }
        public static string LayersProperty { get => "Layers"; }
        public static string SelectedLayerProperty { get => "SelectedLayer"; }
        public static string PreviewImageProperty { get => "PreviewImage"; }

        public SimpleMarkerSymbolViewModel SimpleMarkerSymbolViewModel { get; }
        public CharacterSymbolViewModel CharacterSymbolViewModel { get; }
        public PictureMarkerSymbolViewModel PictureMarkerSymbolViewModel { get; }

        /// <summary>
        /// Every assignment, including one with an unchanged value, raises the notification and
        /// redraws the preview.
        /// </summary>
        public double SymbolScale
        {
            get => _symbolScale;
            set
            {
                _symbolScale = value;
                OnPropertyChanged(SymbolScaleProperty);
                UpdateSymbolPreview();
            }
        }

        /// <summary>
        /// Setting the index does more than record it: UpdateBySymbolType replaces the selected
        /// layer's symbol with the chosen editor's current symbol, so switching the type converts
        /// the layer.
        /// </summary>
        public int SelectedSymbolTypeIndex
        {
            get => _selectedSymbolTypeIndex;
            set
            {
                _selectedSymbolTypeIndex = value;
                OnPropertyChanged(SelectedSymbolTypeIndexProperty);
                UpdateBySymbolType();
            }
        }

        /// <summary>
        /// Redraws the preview with or without the dashed center cross; no change notification is
        /// raised for this property.
        /// </summary>
        public bool DrawCenterCross
        {
            get => _drawCenterCross;
            set
            {
                _drawCenterCross = value;
                UpdateSymbolPreview();
            }
        }

        public ObservableCollection<LayerItemViewModel> Layers
        {
            get => _layers;
            set
            {
                _layers = value;
                OnPropertyChanged(LayersProperty);
            }
        }

        /// <summary>
        /// _selectedLayer is assigned before ShowPropertiesForLayer runs. The
        /// SelectedSymbolTypeIndex assignment inside that method therefore reaches
        /// UpdateBySymbolType and writes the editor's rebuilt symbol back into this same layer.
        /// Null clears the selection without touching the editors.
        /// </summary>
        public LayerItemViewModel SelectedLayer
        {
            get => _selectedLayer;
            set
            {
                _selectedLayer = value;
                if (SelectedLayer != null)
                {
                    ShowPropertiesForLayer(selectedLayer: SelectedLayer);
                }
                OnPropertyChanged(SelectedLayerProperty);
            }
        }

        public int SelectedLayerIndex => GetSelectedLayerIndex();
        public double LayerItemHeight { get; private set; }
        /// <summary>
        /// Replaced only by UpdateSymbolPreview, which raises the notification itself because this
        /// setter raises none.
        /// </summary>
        public BitmapImage PreviewImage { get; private set; }

        //  commands
        public ICommand AddLayerCommand { get; private set; }
        public ICommand RemoveLayerCommand { get; private set; }
        public ICommand MoveLayerUpCommand { get; private set; }
        public ICommand MoveLayerDownCommand { get; private set; }

        #endregion

        #region public methods

        /// <summary>
        /// Rebuilds Layers from scratch, subscribing every new row, then selects the first row,
        /// which loads it into its editor. A symbol with zero layers throws on Layers[0] after
        /// Layers has already been replaced. That exception, like any other here, is only logged,
        /// which leaves the view model partly updated.
        /// </summary>
        public void SetMultiLayerSymbol(IMultiLayerMarkerSymbol multiLayerMarkerSymbol)
        {
            try
            {
                var layers = new ObservableCollection<LayerItemViewModel>();
                // Row i takes layer i of the symbol, so the symbol's layer order becomes list
                // order.
                for (int i = 0; i < multiLayerMarkerSymbol.LayerCount; i++)
                {
                    var layer = new LayerItemViewModel(symbol: multiLayerMarkerSymbol.Layers[i]);
                    layer.PropertyChanged += LayerItemViewModel_PropertyChanged;
                    layers.Add(layer);
                }
                Layers = layers;
                SelectedLayer = Layers[0];

                // The SymbolScale setter already redraws; the explicit call below redraws once
                // more.
                SymbolScale = multiLayerMarkerSymbol.SymbolScale;

                UpdateSymbolPreview();
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// A plain marker is wrapped as the single layer of a new multi-layer symbol, so both kinds
        /// of input go through SetMultiLayerSymbol.
        /// </summary>
        public void SetSymbol(IMarkerSymbol symbol)
        {
            if (symbol is IMultiLayerMarkerSymbol multiLayerMarkerSymbol)
            {
                SetMultiLayerSymbol(multiLayerMarkerSymbol: multiLayerMarkerSymbol);
                return;
            }
            else
            {
                //  make simple multi layer marker symbol
                IMultiLayerMarkerSymbol multiLayer = new MultiLayerMarkerSymbol();
                multiLayer.AddLayer(symbol);
                SetMultiLayerSymbol(multiLayerMarkerSymbol: multiLayer);
                return;
            }
        }

        /// <summary>
        /// Walks the rows from last to first and adds only the checked ones. Example: rows A, B, C
        /// with B unchecked are added as C, then A. For a row whose symbol is not an IMarkerSymbol,
        /// the as cast passes null to AddLayer.
        /// </summary>
        public IMultiLayerMarkerSymbol GetMultiLayerSymbol()
        {
            IMultiLayerMarkerSymbol symbol = new MultiLayerMarkerSymbol();

            foreach (var layer in Layers.Reverse())
            {
                if (layer.IsChecked)
                {
                    symbol.AddLayer(layer.Symbol as IMarkerSymbol);
                }
            }

            //  always make a copy, thus a scaled symbol may be returned that is not the same as the IsCheked symbol
            symbol = symbol.Clone();

            //  set the symbol scale to the symbol size 
            symbol.Size = (float)SymbolScale;

            return symbol;
        }

        #endregion

        #region private methods

        /// <summary>
        /// Picks the editor by the symbol's runtime interface, testing simple, then character, then
        /// picture. A symbol matching none leaves the editors and the type index unchanged.
        /// Exceptions are logged, not rethrown.
        /// </summary>
        private void ShowPropertiesForLayer(LayerItemViewModel selectedLayer)
        {
            try
            {
                if (selectedLayer.Symbol is ISimpleMarkerSymbol simple)
                {
                    SimpleMarkerSymbolViewModel.SetSymbol(simple);
                    // Setting the index here also runs UpdateBySymbolType, which writes
                    // SimpleMarkerSymbolViewModel.GetSymbol() back into the selected layer; the
                    // other two branches do the same with their editors.
                    SelectedSymbolTypeIndex = 0;
                }
                else if (selectedLayer.Symbol is ICharacterMarkerSymbol character)
                {
                    CharacterSymbolViewModel.SetSymbol(character);
                    SelectedSymbolTypeIndex = 1;
                }
                else if (selectedLayer.Symbol is IPictureMarkerSymbol picture)
                {
                    PictureMarkerSymbolViewModel.SetSymbol(picture);
                    SelectedSymbolTypeIndex = 2;
                }
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Renders the checked layers into a 96×96 bitmap at 96 DPI, where one device-independent
        /// unit is one pixel, so Width/Height and PixelWidth/PixelHeight are all 96. On failure the
        /// exception is logged and the previous PreviewImage stays.
        /// </summary>
        private void UpdateSymbolPreview()
        {
            try
            {
                GetMultiLayerSymbol().Size = (float)SymbolScale;

                var bmp = new RenderTargetBitmap(96, 96, 96, 96, PixelFormats.Pbgra32);
                var drawingVisual = new DrawingVisual();
                var dc = drawingVisual.RenderOpen();

                // Without the cross nothing paints a background, so the preview keeps the bitmap's
                // transparent pixels.
                if (DrawCenterCross)
                {
                    //  draw background
                    var brushBg = new SolidColorBrush(Colors.White);
                    var penCross = new Pen(new SolidColorBrush(Colors.DarkGray), 2);

                    dc.DrawRectangle(
                        brush: brushBg,
                        pen: null,
                        rectangle: new Rect(0, 0, 96, 96));

                    // Both centers are 48.
                    var centerX = bmp.Width / 2;
                    var centerY = bmp.Height / 2;

                    //  horizontal line
                    for (double x = 6; x < bmp.Width; x += 10)
                    {
                        // Called once per dash: x runs 6, 16, …, 86, giving nine 5-unit dashes
                        // (6–11 up to 86–91) along y = 48.
                        DrawingGuidedLine(
                            dc: dc,
                            pen: penCross,
                            pt1: new Point(x, centerY),
                            pt2: new Point(x + 5, centerY));
                    }

                    //  vertical line
                    for (double y = 6; y < bmp.Height; y += 10)
                    {
                        // The same nine dashes vertically along x = 48.
                        DrawingGuidedLine(
                            dc: dc,
                            pen: penCross,
                            pt1: new Point(centerX, y),
                            pt2: new Point(centerX, y + 5));
                    }

                    //  render symbol
                    RenderMultiLayerSymbol(dc, bmp.PixelWidth, bmp.PixelHeight);

                    // The context must be closed before Render, because the visual's content is
                    // committed on Close. The layers were drawn after the cross, so they cover it.
                    dc.Close();
                    bmp.Render(drawingVisual);
                    PreviewImage = bmp.ToBitmapImage();
                }
                else
                {
                    RenderMultiLayerSymbol(dc, bmp.PixelWidth, bmp.PixelHeight);

                    dc.Close();
                    bmp.Render(drawingVisual);
                    PreviewImage = bmp.ToBitmapImage();
                }

                // PreviewImage has a private auto-setter that raises nothing, so the change is
                // announced here.
                OnPropertyChanged(PreviewImageProperty);
            }
            catch (Exception ex)
            {
                Kernel32.DebugLog(ex.ToString());
            }
        }

        /// <summary>
        /// Draws every checked layer stretched over the whole bitmap in list order, so later rows
        /// are painted on top; unchecked layers are skipped.
        /// </summary>
        private void RenderMultiLayerSymbol(DrawingContext dc, int pixelWidth, int pixelHeight)
        {
            // The rectangle is in device-independent units; it matches the pixel size only because
            // the bitmap is 96 DPI.
            Rect rc = new Rect(new Point(0, 0), new Size(pixelWidth, pixelHeight));

            foreach (var layer in this.Layers)
            {
                if (!layer.IsChecked)
                {
                    continue;
                }

                // Each checked layer gets its own image at the full bitmap size, rendered in
                // marker context.
                var img = SymbolsUtils.RenderSymbolPreview(
                    symbol: layer.Symbol,
                    symbolContext: SymbolContext.Marker,
                    pixelWidth: pixelWidth,
                    pixelHeight: pixelHeight);

                dc.DrawImage(imageSource: img, rectangle: rc);
            }
        }

        /// <summary>
        /// Finds SelectedLayer by reference equality, so selecting the third row gives 2. Returns
        /// -1 when nothing is selected or the selected row is no longer in Layers.
        /// </summary>
        private int GetSelectedLayerIndex()
        {
            int index = 0;
            foreach (var layer in Layers)
            {
                if (layer == SelectedLayer)
                {
                    return index;
                }
                index++;
            }

            return -1;
        }

        /// <summary>
        /// Pushes guidelines offset by half the pen thickness, so WPF snaps the stroke to whole
        /// pixels instead of anti-aliasing it across a pixel boundary; with the 2-unit pen the
        /// offset is 1. Pop removes the guidelines so they do not affect later drawing.
        /// </summary>
        private static void DrawingGuidedLine(DrawingContext dc, Pen pen, Point pt1, Point pt2)
        {
            double offset = pen.Thickness / 2;

            GuidelineSet guidelineSet = new GuidelineSet();
            guidelineSet.GuidelinesX.Add(pt1.X + offset);
            guidelineSet.GuidelinesX.Add(pt2.X + offset);
            guidelineSet.GuidelinesY.Add(pt1.Y + offset);
            guidelineSet.GuidelinesY.Add(pt2.Y + offset);

            dc.PushGuidelineSet(guidelineSet);
            dc.DrawLine(pen, pt1, pt2);
            dc.Pop();
        }

        #endregion

        #region event handlers

        /// <summary>
        /// Only check-box toggles redraw; other row changes are ignored here.
        /// </summary>
        private void LayerItemViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == LayerItemViewModel.IsCheckedProperty)
            {
                UpdateSymbolPreview();
            }
        }

        /// <summary>
        /// Any listed change rebuilds a simple marker from the editor and replaces the selected
        /// layer's symbol, whatever type that layer held before. The preview is redrawn even when
        /// nothing is selected.
        /// </summary>
        private void _simpleMarkerSymbolViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == SimpleMarkerSymbolViewModel.FillColorProperty ||
                e.PropertyName == SimpleMarkerSymbolViewModel.SymbolSizeProperty ||
                e.PropertyName == SimpleMarkerSymbolViewModel.SelectedPointSymbolStyleProperty ||
                e.PropertyName == SimpleMarkerSymbolViewModel.UseOutlineColorProperty ||
                e.PropertyName == SimpleMarkerSymbolViewModel.BorderColorProperty ||
                e.PropertyName == SimpleMarkerSymbolViewModel.BorderWidthProperty ||
                e.PropertyName == SimpleMarkerSymbolViewModel.OffsetXProperty ||
                e.PropertyName == SimpleMarkerSymbolViewModel.OffsetYProperty)
            {
                if (SelectedLayer != null)
                {
                    SelectedLayer.Symbol = SimpleMarkerSymbolViewModel.GetSymbol();
                }
                UpdateSymbolPreview();
            }
        }

        /// <summary>
        /// Same pattern for the character editor: a change of font, selected symbol, fill color,
        /// size or offset replaces the selected layer's symbol.
        /// </summary>
        private void _characterSymbolViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == CharacterSymbolViewModel.FillColorProperty ||
                e.PropertyName == CharacterSymbolViewModel.SymbolSizeProperty ||
                e.PropertyName == CharacterSymbolViewModel.SelectedFontProperty ||
                e.PropertyName == CharacterSymbolViewModel.SelectedSymbolProperty ||
                e.PropertyName == CharacterSymbolViewModel.OffsetXProperty ||
                e.PropertyName == CharacterSymbolViewModel.OffsetYProperty)
            {
                if (SelectedLayer != null)
                {
                    SelectedLayer.Symbol = CharacterSymbolViewModel.GetSymbol();
                }
                UpdateSymbolPreview();
            }
        }

        /// <summary>
        /// Same pattern for the picture editor; a new picture file also replaces the selected
        /// layer's symbol.
        /// </summary>
        private void _pictureMarkerSymbolViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == PictureMarkerSymbolViewModel.FillColorBrushProperty ||
                e.PropertyName == PictureMarkerSymbolViewModel.SymbolSizeProperty ||
                e.PropertyName == PictureMarkerSymbolViewModel.PictureFileProperty ||
                e.PropertyName == PictureMarkerSymbolViewModel.OffsetXProperty ||
                e.PropertyName == PictureMarkerSymbolViewModel.OffsetYProperty)
            {
                if (SelectedLayer != null)
                {
                    SelectedLayer.Symbol = PictureMarkerSymbolViewModel.GetSymbol();
                }
                UpdateSymbolPreview();
            }
        }

        /// <summary>
        /// Converts the selected layer to the current symbol of the editor chosen by the type
        /// index. An index outside 0–2, or a null selection, changes nothing.
        /// </summary>
        private void UpdateBySymbolType()
        {
            if (SelectedLayer == null)
            {
                return;
            }

            switch (SelectedSymbolTypeIndex)
            {
                case 0:
                    SelectedLayer.Symbol = SimpleMarkerSymbolViewModel.GetSymbol();
                    UpdateSymbolPreview();
                    break;

                case 1:
                    SelectedLayer.Symbol = CharacterSymbolViewModel.GetSymbol();
                    UpdateSymbolPreview();
                    break;

                case 2:
                    SelectedLayer.Symbol = PictureMarkerSymbolViewModel.GetSymbol();
                    UpdateSymbolPreview();
                    break;

                default:
                    break;
            }
        }

        /// <summary>
        /// New rows go to the end of the list, which RenderMultiLayerSymbol paints last, on top.
        /// Selecting the row loads it into an editor through the SelectedLayer setter.
        /// </summary>
        private void AddLayerAction(object param)
        {
            LayerItemViewModel layerItemViewModel = new LayerItemViewModel(new SimpleMarkerSymbol());
            layerItemViewModel.PropertyChanged += LayerItemViewModel_PropertyChanged;
            Layers.Add(layerItemViewModel);
            SelectedLayer = layerItemViewModel;
        }

        /// <summary>
        /// The count check repeats the command's guard for direct calls. After removal the first
        /// row is selected. If SelectedLayer was null, Remove finds nothing and the first row is
        /// still selected.
        /// </summary>
        private void RemoveLayerAction(object param)
        {
            if (Layers.Count > 1)
            {
                Layers.Remove(SelectedLayer);
                SelectedLayer = Layers[0];
            }
        }

        /// <summary>
        /// Moving changes drawing order, hence the redraw. For index 0, Move would get -1 and
        /// throw; the command's CanExecute keeps the index at 1 or more.
        /// </summary>
        private void MoveLayerUpAction(object param)
        {
            int selectedLayerIndex = GetSelectedLayerIndex();
            if (selectedLayerIndex != -1)
            {
                Layers.Move(selectedLayerIndex, selectedLayerIndex - 1);
            }
            UpdateSymbolPreview();
        }

        /// <summary>
        /// Mirror of MoveLayerUpAction; the -1 check matters here because the command's CanExecute
        /// can still allow a call with no selection.
        /// </summary>
        private void MoveLayerDownAction(object param)
        {
            int selectedLayerIndex = GetSelectedLayerIndex();
            if (selectedLayerIndex != -1)
            {
                Layers.Move(selectedLayerIndex, selectedLayerIndex + 1);
            }
            UpdateSymbolPreview();
        }

        #endregion
    }
}
