/*
 * Edits a fill symbol as an ordered list of layer items and mirrors the selected layer into a
 * per-type editor, either simple fill or picture fill, where the user changes it. Edits in those
 * editors come back through their PropertyChanged events, which replace the selected layer's
 * symbol and redraw a 130 by 110 preview built from the checked layers. The _internalUpdate flag
 * suppresses this write-back while an editor is being loaded from a layer. SetSymbol fills the
 * list and selects the first layer, and GetSymbol assembles a new multi-layer symbol from the list
 * on each call.
 */
using Zentafen.Db.Common;
using Zentafen.Imaging;
using Zentafen.LibSymbol.Symbol;
using Zentafen.LibSymbol.Utils;
using Zentafen.SystemUtils;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Zentafen.UIComponents.Components.Symbols.ViewModels
{
    /// <summary>
    /// Viewmodel for the fill symbol component
    /// </summary>
    public class MultiLayerFillSymbolViewModel : BaseViewModel
    {
        #region Members

        /// <summary>
        /// Index of the editor shown for the selected layer; ShowPropertiesForLayer sets 0 for
        /// simple fill and 2 for picture fill.
        /// </summary>
        private int _selectedSymbolTypeIndex;
        private readonly int? _backColor;
        private ObservableCollection<LayerItemViewModel> _layers;
        private LayerItemViewModel _selectedLayer;
        /// <summary>
        /// True only while ShowPropertiesForLayer pushes a layer's symbol into an editor, so the
        /// editor's resulting change events are ignored instead of being written back to that same
        /// layer.
        /// </summary>
        private bool _internalUpdate;

        #endregion

        #region Constructors

        /// <summary>
        /// Constructor for Multi Layer fill symbol viewmodel
        /// </summary>
        public MultiLayerFillSymbolViewModel()
        {
            _backColor = Zentafen.Imaging.ImgUtils.ColorToDbColorValue(Colors.White);

            this._layers = new ObservableCollection<LayerItemViewModel>();

            this.LayerItemHeight = 38;  // already defined by template
            this.PreviewImageWidth = 130;   // already defined for preview image
            this.PreviewImageHeight = 110;  // already defined for preview image

            this.SimpleFillSymbolViewModel = new SimpleFillSymbolViewModel(Colors.Black, FillSymbolStyle.Hollow);
            // Its own preview is turned off because this view model draws the combined preview for
            // all layers.
            this.SimpleFillSymbolViewModel.ShowSymbolPreview = false;
            this.SimpleFillSymbolViewModel.PropertyChanged += _simpleFillSymbolViewModel_PropertyChanged;

            this.PictureFillSymbolViewModel = new PictureFillSymbolViewModel();
            this.PictureFillSymbolViewModel.PropertyChanged += _pictureFillSymbolViewModel_PropertyChanged;

            this.AddLayerCommand = new RelayCommand(AddLayerAction);
            // Removing is allowed only while at least two layers remain, so the list never becomes
            // empty through this command.
            this.RemoveLayerCommand = new RelayCommand(RemoveLayerAction, p => this.Layers.Count > 1 && this.SelectedLayer != null);
            // An index of -1, meaning no selection, also fails this test, so moving up needs a
            // selected layer that is not first.
            this.MoveLayerUpCommand = new RelayCommand(MoveLayerUpAction, p => this.SelectedLayerIndex > 0);
            // For three layers, index 2 gives 2 < 2, which is false, so the last layer cannot move
            // down; with no selection -1 passes, and the action's own -1 check then skips the
            // move.
            this.MoveLayerDownCommand = new RelayCommand(MoveLayerDownAction, p => this.SelectedLayerIndex < this.Layers.Count - 1);
        }

        #endregion

        #region Propertynames

        public static String SimpleFillSymbolViewModelProperty
        {
            get
            {
                return "SimpleFillSymbolViewModel";
            }
        }

        public static String LineFillSymbolViewModelProperty
        {
            get
            {
                return "LineFillSymbolViewModel";
            }
        }

        public static String LineWidthProperty
        {
            get
            {
                return "LineWidth";
            }
        }

        public static String SelectedSymbolTypeIndexProperty
        {
            get
            {
                return "SelectedSymbolTypeIndex";
            }
        }

        public static String LayersProperty
        {
            get
            {
                return "Layers";
            }
        }

        public static String SelectedLayerProperty
        {
            get
            {
                return "SelectedLayer";
            }
        }

        public static String PreviewImageProperty
        {
            get
            {
                return "PreviewImage";
            }
        }

        #endregion

        #region Public properties

       public SimpleFillSymbolViewModel SimpleFillSymbolViewModel { get; }

       public LineFillSymbolViewModel LineFillSymbolViewModel { get; }

        public PictureFillSymbolViewModel PictureFillSymbolViewModel { get; }

        public MarkerFillSymbolViewModel MarkerFillSymbolViewModel { get; }
       
        public int SelectedSymbolTypeIndex
        {
            get
            {
                return _selectedSymbolTypeIndex;
            }
            set
            {                
                // No equality check: every assignment notifies and calls UpdateBySymbolType.
                _selectedSymbolTypeIndex = value;
                this.OnPropertyChanged(SelectedSymbolTypeIndexProperty);
                UpdateBySymbolType();
            }
        }

        public ObservableCollection<LayerItemViewModel> Layers
        {
            get
            {
                return _layers;
            }
            set
            {

                _layers = value;
                this.OnPropertyChanged(LayersProperty);
            }
        }

        public LayerItemViewModel SelectedLayer
        {
            get
            {
                return _selectedLayer;
            }
            set
            {
                // The editors are loaded for the new layer before SelectedLayer is announced, so
                // views bound to both see the editors already updated.
                _selectedLayer = value;
                if (this.SelectedLayer != null)
                {
                    ShowPropertiesForLayer(this.SelectedLayer);
                }
                this.OnPropertyChanged(SelectedLayerProperty);
            }
        }

        public int SelectedLayerIndex
        {
            get
            {
                return this.GetSelectedLayerIndex();
            }
        }

        public double LayerItemHeight { get; }

        public int PreviewImageWidth { get; }

        public int PreviewImageHeight { get; }

        /// <summary>
        /// The setter does not notify; UpdateSymbolPreview raises PreviewImageProperty itself after
        /// assigning.
        /// </summary>
        public BitmapImage PreviewImage { get; private set; }

        public ICommand AddLayerCommand { get; }

        public ICommand RemoveLayerCommand { get; }

        public ICommand MoveLayerUpCommand { get; }

        public ICommand MoveLayerDownCommand { get; }

        #endregion

        #region Public methods

        public void SetMultiLayerSymbol(IMultiLayerFillSymbol multiLayerFillSymbol)
        {
            try
            {
                // Each layer item is hooked up so that toggling its check box redraws the preview.
                ObservableCollection<LayerItemViewModel> newLayerList = new ObservableCollection<LayerItemViewModel>();
                for (int layerIndex = 0; layerIndex < multiLayerFillSymbol.LayerCount; layerIndex++)
                {
                    LayerItemViewModel lyrItem = new LayerItemViewModel(multiLayerFillSymbol.Layers[layerIndex]);
                    lyrItem.PropertyChanged += LayerItemViewModel_PropertyChanged;
                    newLayerList.Add(lyrItem);
                }

                // The whole collection is swapped and not cleared in place, so views rebind
                // through the Layers notification; if the symbol has no layers, the next line
                // throws, and the exception is only logged, leaving Layers empty.
                this.Layers = newLayerList;
                this.SelectedLayer = this.Layers[0];
                UpdateSymbolPreview();
            }
            catch (Exception exp)
            {
                Kernel32.DebugLog(exp.ToString());
            }
        }

        public void SetSymbol(IFillSymbol symbol)
        {            
            if (symbol is IMultiLayerFillSymbol multiLayerFillSymbol)
            {
                this.SetMultiLayerSymbol(multiLayerFillSymbol);
            }
            else
            {
                // A single fill symbol is wrapped as a one-layer polygon symbol, so the editor
                // always works on layers.
                MultiLayerFillSymbol newMultiLayerFillSymbol = new MultiLayerFillSymbol(GeoObjectType.Polygon);
                newMultiLayerFillSymbol.AddLayer(symbol);
                this.SetMultiLayerSymbol(newMultiLayerFillSymbol);
            }
        }

        public IMultiLayerFillSymbol GetSymbol()
        {
            return GetMulitLayerSymbol();
        }
        #endregion

        #region Private methods

        private void ShowPropertiesForLayer(LayerItemViewModel selectedLayer)
        {
            try
            {
                // Only simple and picture fills are loaded into an editor; for any other symbol
                // type the editors keep their previous contents.
                if (selectedLayer.Symbol is ISimpleFillSymbol)
                {
                    _internalUpdate = true;
                    this.SimpleFillSymbolViewModel.SetSymbol(selectedLayer.Symbol as ISimpleFillSymbol);
                    // Setting the index while the flag is still set means any change events this
                    // triggers are also ignored by the handlers.
                    SelectedSymbolTypeIndex = 0;
                }
                else if (selectedLayer.Symbol is IPictureFillSymbol)
                {
                    _internalUpdate = true;
                    var pfSymbol = selectedLayer.Symbol as IPictureFillSymbol;
                    this.PictureFillSymbolViewModel.SetSymbol(pfSymbol);
                    SelectedSymbolTypeIndex = 2;
                }
            }
            catch (Exception exp)
            {
                Kernel32.DebugLog(exp.ToString());
            }
            finally
            {
                // The flag is cleared in finally, so a throwing SetSymbol cannot leave write-back
                // permanently disabled.
                _internalUpdate = false;
            }
        }

        private void UpdateSymbolPreview()
        {
            try
            {
                var symbol = GetMulitLayerSymbol();
                // Rendering errors are caught and logged, so a failure leaves the previous preview
                // in place.
                this.PreviewImage = SymbolsUtils.SymbolToBitmapImage(symbol, new System.Drawing.Size(this.PreviewImageWidth, this.PreviewImageHeight), ImgUtils.DrawSymbolGeometry.Polygon, _backColor);
                OnPropertyChanged(PreviewImageProperty);
            }
            catch (Exception exp)
            {
                Kernel32.DebugLog(exp.ToString());
            }
        }

        private void UpdateBySymbolType()
        {
            LayerItemViewModel selectedLayerItem = this.SelectedLayer;
        }

        private IMultiLayerFillSymbol GetMulitLayerSymbol()
        {
            MultiLayerFillSymbol mutlifillSymbol = new MultiLayerFillSymbol(GeoObjectType.Polygon);
            // Layers is walked from last to first, skipping unchecked items, so the layer at the
            // bottom of the list is added first; for [A, B, C] with B unchecked the symbol gets C,
            // then A.
            var layerList = this.Layers.Reverse().Where(lyrItem => lyrItem.IsChecked == true);
            foreach (LayerItemViewModel layerItem in layerList)
            {
                // The as cast passes null for a layer whose symbol is not an IFillSymbol.
                mutlifillSymbol.AddLayer(layerItem.Symbol as IFillSymbol);
            }
            return mutlifillSymbol;
        }

        private int GetSelectedLayerIndex()
        {
            // Items are matched against SelectedLayer one by one; a result of -1 means no
            // selection or a selected item that is no longer in the list.
            int index = 0;
            foreach (LayerItemViewModel lyrItem in this.Layers)
            {
                if (lyrItem == this.SelectedLayer)
                {
                    return index;
                }
                index++;
            }
            return -1;
        }

        private void AddLayerAction(object param)
        {
            LayerItemViewModel newLayerItem = new LayerItemViewModel(new SimpleFillSymbol());
            newLayerItem.PropertyChanged += LayerItemViewModel_PropertyChanged;
            // The new layer is a default SimpleFillSymbol appended at the end, and selecting it
            // loads it into the simple fill editor.
            this.Layers.Add(newLayerItem);
            this.SelectedLayer = newLayerItem;
            this.UpdateSymbolPreview();
        }

        private void RemoveLayerAction(object param)
        {
            if (this.Layers.Count > 1)
            {
                // After removal the first layer is selected, whichever position the removed one
                // had.
                this.Layers.Remove(this.SelectedLayer);
                this.SelectedLayer = this.Layers[0];
                this.UpdateSymbolPreview();
            }
        }

        private void MoveLayerUpAction(object param)
        {
            // Get current index
            int currentIndex = this.GetSelectedLayerIndex();
            if (currentIndex != -1)
            {
                // Move up                
                this.Layers.Move(currentIndex, currentIndex - 1);
            }
            this.UpdateSymbolPreview();
        }

        private void MoveLayerDownAction(object param)
        {
            // Get current index
            int currentIndex = this.GetSelectedLayerIndex();
            if (currentIndex != -1)
            {
                // Move down                
                this.Layers.Move(currentIndex, currentIndex + 1);
            }
            this.UpdateSymbolPreview();
        }
        #endregion

        #region Event handlers

        private void LayerItemViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only IsChecked matters because unchecked layers are left out of the symbol the
            // preview is built from.
            if (e.PropertyName == LayerItemViewModel.IsCheckedProperty)
            {                                            
                UpdateSymbolPreview();
            }
        }

        private void _simpleFillSymbolViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Changes raised while the editor is being loaded from a layer are ignored so the
            // layer is not overwritten with its own copy.
            if (this._internalUpdate)
            {
                return;
            }
            if (e.PropertyName == SimpleFillSymbolViewModel.FillColorProperty ||
                e.PropertyName == SimpleFillSymbolViewModel.SelectedFillSymbolStyleProperty ||
                e.PropertyName == SimpleFillSymbolViewModel.UseFillColorProperty ||
                e.PropertyName == SimpleFillSymbolViewModel.UseOutlineColorProperty ||
                e.PropertyName == SimpleFillSymbolViewModel.BorderColorProperty ||
                e.PropertyName == SimpleFillSymbolViewModel.BorderWidthProperty)
            {
                // Each listed change replaces the selected layer's symbol with a new one built by
                // the editor.
                if (SelectedLayer != null)
                {
                    SelectedLayer.Symbol = SimpleFillSymbolViewModel.GetSymbol();
                }
                UpdateSymbolPreview();
            }
        }

        private void _lineFillSymbolViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this._internalUpdate)
            {
                return;
            }
            if (e.PropertyName == LineFillSymbolViewModel.LineColorProperty ||
                e.PropertyName == LineFillSymbolViewModel.AngleProperty ||
                e.PropertyName == LineFillSymbolViewModel.OffsetProperty ||
                e.PropertyName == LineFillSymbolViewModel.SeparationProperty)
            {
                // This replaces the selected layer's symbol with the one built by the line fill
                // editor and then redraws.
                this.SelectedLayer.Symbol = this.LineFillSymbolViewModel.GetSymbol() as ISymbol;
                this.UpdateSymbolPreview();
            }
        }

        private void _pictureFillSymbolViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this._internalUpdate)
            {
                return;
            }
            if (e.PropertyName == PictureFillSymbolViewModel.PictureFileProperty ||
                e.PropertyName == PictureFillSymbolViewModel.AngleProperty ||
                e.PropertyName == PictureFillSymbolViewModel.ScaleXProperty ||
                e.PropertyName == PictureFillSymbolViewModel.ScaleYProperty ||
                e.PropertyName == PictureFillSymbolViewModel.OffsetXProperty ||
                e.PropertyName == PictureFillSymbolViewModel.OffsetYProperty ||
                e.PropertyName == PictureFillSymbolViewModel.SeparationXProperty ||
                e.PropertyName == PictureFillSymbolViewModel.SeparationYProperty)
            {
                if (SelectedLayer != null)
                {
                    // The picture editor builds a new symbol, which replaces the selected layer's
                    // symbol; the preview is redrawn even when no layer is selected.
                    SelectedLayer.Symbol = this.PictureFillSymbolViewModel.GetSymbol();
                }
                this.UpdateSymbolPreview();
            }
        }

        private void _markerFillSymbolViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (this._internalUpdate)
            {
                return;
            }
            if (e.PropertyName == MarkerFillSymbolViewModel.FillColorProperty ||
                e.PropertyName == MarkerFillSymbolViewModel.GridLayoutProperty ||
                e.PropertyName == MarkerFillSymbolViewModel.RandomLayoutProperty ||
                e.PropertyName == MarkerFillSymbolViewModel.OffsetXProperty ||
                e.PropertyName == MarkerFillSymbolViewModel.OffsetYProperty ||
                e.PropertyName == MarkerFillSymbolViewModel.SeparationXProperty ||
                e.PropertyName == MarkerFillSymbolViewModel.SeparationYProperty ||
                e.PropertyName == MarkerFillSymbolViewModel.MarkerSymbolProperty)
            {
                // Any listed change replaces the selected layer's symbol with the marker fill
                // editor's result and redraws the preview.
                SelectedLayer.Symbol = this.MarkerFillSymbolViewModel.GetSymbol();
                this.UpdateSymbolPreview();
            }
        }
        #endregion
    }
}
