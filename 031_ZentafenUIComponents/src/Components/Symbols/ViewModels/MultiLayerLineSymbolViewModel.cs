/*
 * Backs an editor for multi-layer line symbols: it holds one LayerItemViewModel per layer, lets
 * the user add, remove, reorder and toggle layers, and renders a preview image of the combined
 * symbol. Loading a symbol through SetSymbol or SetMultiLayerSymbol rebuilds the layer list and
 * selects the first layer. Selecting a layer loads its symbol into the simple-line or marker-line
 * editor. Edits in that editor are copied back into the selected layer. Every change that affects
 * the result rebuilds the symbol from the checked layers through GetMulitLayerSymbol and redraws
 * the preview.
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
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Zentafen.UIComponents.Components.Symbols.ViewModels
{
	/// <summary>
	/// обеспечивает связь между логикой(<see cref="ISymbol"/>) и форматом <see cref="IMultiLayerLineSymbol"/>
	/// </summary>
	public class MultiLayerLineSymbolViewModel : BaseViewModel
	{
		/// <summary>
		/// Width and height in pixels of the square preview bitmap passed to
		/// SymbolsUtils.SymbolToBitmapImage.
		/// </summary>
		private const int previewImageSize = 96;

		private bool _drawStraightLine;
		private bool _drawZigZagLine;
		private double _lineWidth;
		private int _selectedSymbolTypeIndex;
		/// <summary>
		/// Preview background as a database color value, fixed to white in the constructor and
		/// passed to every preview render.
		/// </summary>
		private readonly int? _backColor;
		private ObservableCollection<LayerItemViewModel> _layers;
		private LayerItemViewModel _selectedLayer;
		/// <summary>
		/// <para>True - идет внутреннее обновление, не вызывать UpdateSymbolPreview</para>
		/// </summary>
		private bool _internalUpdate;

		/// <summary>
		/// DrawStraightLine is set before any layer exists, so its redraw builds an empty symbol; a
		/// render failure there is caught and logged by UpdateSymbolPreview.
		/// </summary>
		public MultiLayerLineSymbolViewModel(IDbFacade dbFacade)
		{
			_backColor = ImgUtils.ColorToDbColorValue(Colors.White);
			_layers = new ObservableCollection<LayerItemViewModel>();
			DrawStraightLine = true;
			LayerItemHeight = 38;

			// Only the simple-line and marker-line editors are subscribed to, so only their edits
			// flow back into layers; the cartographic and hash editors are created without
			// handlers.
			SimpleLineSymbolViewModel = new SimpleLineSymbolViewModel(0, 1d, 0, 0, 0);
			SimpleLineSymbolViewModel.ShowSymbolPreview = false;
			SimpleLineSymbolViewModel.PropertyChanged += _simpleLineSymbolViewModel_PropertyChanged;
			SimpleLineSymbolViewModel.ShowSymbolPreview = false;
			MarkerLineSymbolViewModel = new MarkerLineSymbolViewModel(dbFacade);
			MarkerLineSymbolViewModel.PropertyChanged += _markerLineSymbolViewModel_PropertyChanged;
			MarkerLineSymbolViewModel.ShowSymbolPreview = false;
			CartographicLineSymbolViewModel = new CartographicLineSymbolViewModel();
			HashLineSymbolViewModel = new HashLineSymbolViewModel(dbFacade);

			AddLayerCommand = new RelayCommand(AddLayerAction);
			// Removal needs a selection and at least two layers, so the list never becomes empty
			// through this command.
			RemoveLayerCommand = new RelayCommand(RemoveLayerAction, _ => Layers.Count > 1 && SelectedLayer != null);
			// SelectedLayerIndex is -1 when nothing is selected, which also disables moving up.
			MoveLayerUpCommand = new RelayCommand(MoveLayerUpAction, _ => SelectedLayerIndex > 0);
			MoveLayerDownCommand = new RelayCommand(MoveLayerDownAction, _ => SelectedLayerIndex < Layers.Count - 1);
		}

		public static string SimpleLineSymbolViewModelProperty => nameof(SimpleLineSymbolViewModel);
		public static string MarkerLineSymbolViewModelProperty => nameof(MarkerLineSymbolViewModel);
		public static string LineWidthProperty => nameof(LineWidth);
		public static string SelectedSymbolTypeIndexProperty => nameof(SelectedSymbolTypeIndex);
		public static string LayersProperty => nameof(Layers);
		public static string SelectedLayerProperty => nameof(SelectedLayer);
		public static string PreviewImageProperty => nameof(PreviewImage);

		public SimpleLineSymbolViewModel SimpleLineSymbolViewModel { get; }
		public MarkerLineSymbolViewModel MarkerLineSymbolViewModel { get; }
		public CartographicLineSymbolViewModel CartographicLineSymbolViewModel { get; }
		public HashLineSymbolViewModel HashLineSymbolViewModel { get; }

		/// <summary>
		/// Setting the width raises its change notification and redraws; GetMulitLayerSymbol copies
		/// this value onto the built symbol.
		/// </summary>
		public double LineWidth
		{
			get { return _lineWidth; }
			set
			{
				// При изменении ширины линии вызываем обновление представления (Preview) при наличии вызываем перерисовку линии 
				_lineWidth = value;
				OnPropertyChanged(LineWidthProperty);
				UpdateSymbolPreview();
			}
		}
		/// <summary>
		/// Only redraws the preview; UpdateSymbolPreview checks this flag before DrawZigZagLine, so
		/// straight wins when both are set.
		/// </summary>
		public bool DrawStraightLine
		{
			get { return _drawStraightLine; }
			set
			{
				// При изменении состояния DrawStraightLine, вызываем обновление предварительного просмотра символов(Preview)
				_drawStraightLine = value;
				UpdateSymbolPreview();
			}
		}
		public bool DrawZigZagLine
		{
			get { return _drawZigZagLine; }
			set
			{
				// При изменении состояния DrawZigZagLine, вызываем обновление предварительного просмотра символов(Preview)
				_drawZigZagLine = value;
				UpdateSymbolPreview();
			}
		}
		/// <summary>
		/// Setting the index writes the matching editor's symbol into the selected layer via
		/// UpdateBySymbolType, even while _internalUpdate is set.
		/// </summary>
		public int SelectedSymbolTypeIndex
		{
			get { return _selectedSymbolTypeIndex; }
			set
			{
				_selectedSymbolTypeIndex = value;
				OnPropertyChanged(SelectedSymbolTypeIndexProperty);
				UpdateBySymbolType();
			}
		}
		public ObservableCollection<LayerItemViewModel> Layers
		{
			get { return _layers; }
			set
			{
				_layers = value;
				OnPropertyChanged(LayersProperty);
			}
		}
		public LayerItemViewModel SelectedLayer
		{
			get { return _selectedLayer; }
			// The field is assigned before ShowPropertiesForLayer runs, because that call sets
			// SelectedSymbolTypeIndex, which writes the editor's symbol into SelectedLayer; the
			// editor's symbol would otherwise overwrite the previously selected layer.
			set
			{
				_selectedLayer = value;
				if (SelectedLayer != null)
				{
					ShowPropertiesForLayer(SelectedLayer);
				}
				OnPropertyChanged(SelectedLayerProperty);
			}
		}
		/// <summary>
		/// Position of SelectedLayer in Layers by reference, or -1 when there is no selection or it
		/// is not in the list.
		/// </summary>
		public int SelectedLayerIndex => GetSelectedLayerIndex();

		public double LayerItemHeight { get; }

		public BitmapImage PreviewImage { get; private set; }

		#region Commands

		public ICommand AddLayerCommand { get; }

		public ICommand RemoveLayerCommand { get; }

		public ICommand MoveLayerUpCommand { get; }

		public ICommand MoveLayerDownCommand { get; }

		#endregion Commands

		#region Перекрытые методы

		/// <summary>
		/// Builds a new collection first and only then replaces Layers. With zero layers, Layers[0]
		/// throws, and the exception is logged, leaving Layers empty and the width and preview
		/// unchanged. Each new layer is subscribed so its check box redraws the preview.
		/// </summary>
		public void SetMultiLayerSymbol(IMultiLayerLineSymbol multiLayerLineSymbol)
		{
			try
			{
				ObservableCollection<LayerItemViewModel> newLayers = new ObservableCollection<LayerItemViewModel>();
				for (int layerIndex = 0; layerIndex < multiLayerLineSymbol.LayerCount; layerIndex++)
				{
					LayerItemViewModel layer = new LayerItemViewModel(multiLayerLineSymbol.Layers[layerIndex]);
					layer.PropertyChanged += LayerItemViewModel_PropertyChanged;
					newLayers.Add(layer);
				}
				Layers = newLayers;
				SelectedLayer = Layers[0];
				LineWidth = multiLayerLineSymbol.Width;
				UpdateSymbolPreview();
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
		}

		/// <summary>
		/// A plain line symbol is wrapped as the only layer of a new polyline multi-layer symbol,
		/// so the editor always works on a layer list.
		/// </summary>
		public void SetSymbol(ILineSymbol symbol)
		{
			if (symbol is IMultiLayerLineSymbol)
			{
				SetMultiLayerSymbol(symbol as IMultiLayerLineSymbol);
			}
			else
			{
				MultiLayerLineSymbol multiLayerLineSymbol = new MultiLayerLineSymbol(GeoObjectType.Polyline);
				multiLayerLineSymbol.AddLayer(symbol);
				SetMultiLayerSymbol(multiLayerLineSymbol);
			}
		}

		/// <summary>
		/// Returns a newly built symbol from the current checked layers and width on each call.
		/// </summary>
		public IMultiLayerLineSymbol GetSymbol()
		{
			return GetMulitLayerSymbol();
		}

		#endregion Перекрытые методы

		/// <summary>
		/// _internalUpdate suppresses the editor's own property-change handlers while SetSymbol
		/// fills it, so loading does not write back or redraw once per property. The finally block
		/// clears the flag even when loading throws.
		/// </summary>
		private void ShowPropertiesForLayer(LayerItemViewModel selectedLayer)
		{
			try
			{
				if (selectedLayer.Symbol is ISimpleLineSymbol)
				{
					_internalUpdate = true;
					SimpleLineSymbolViewModel.SetSymbol(selectedLayer.Symbol as ISimpleLineSymbol);
					// Setting the index runs UpdateBySymbolType, which assigns
					// SimpleLineSymbolViewModel.GetSymbol() back to the selected layer and
					// refreshes the preview. Only simple-line and marker-line layers load an editor;
					// other layer types keep the previous editor state.
					SelectedSymbolTypeIndex = 0;
				}
				else if (selectedLayer.Symbol is IMarkerLineSymbol)
				{
					// Index 1 makes UpdateBySymbolType store MarkerLineSymbolViewModel.GetSymbol()
					// into the selected layer.
					_internalUpdate = true;
					MarkerLineSymbolViewModel.SetSymbol(selectedLayer.Symbol as IMarkerLineSymbol);
					SelectedSymbolTypeIndex = 1;
				}
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
			finally
			{
				_internalUpdate = false;
			}
		}

		/// <summary>
		/// Renders with a straight line when DrawStraightLine is set, with a zig-zag only when
		/// DrawZigZagLine alone is set, and with a straight line when neither is set. A render
		/// failure is logged; PreviewImage then keeps its old value and no notification is raised.
		/// </summary>
		private void UpdateSymbolPreview()
		{
			try
			{
				IMultiLayerLineSymbol lineSymbol = GetMulitLayerSymbol();
				if (DrawStraightLine)
				{
					PreviewImage = SymbolsUtils.SymbolToBitmapImage(lineSymbol, new System.Drawing.Size(previewImageSize, previewImageSize), ImgUtils.DrawSymbolGeometry.DrawStraightLine, _backColor);
				}
				else if (DrawZigZagLine)
				{
					PreviewImage = SymbolsUtils.SymbolToBitmapImage(lineSymbol, new System.Drawing.Size(previewImageSize, previewImageSize), ImgUtils.DrawSymbolGeometry.DrawZigZagLine, _backColor);
				}
				else
				{
					PreviewImage = SymbolsUtils.SymbolToBitmapImage(lineSymbol, new System.Drawing.Size(previewImageSize, previewImageSize), ImgUtils.DrawSymbolGeometry.DrawStraightLine, _backColor);
				}
				OnPropertyChanged(PreviewImageProperty);
			}
			catch (Exception ex)
			{
				Kernel32.DebugLog(ex.ToString());
			}
		}

		/// <summary>
		/// Index 0 selects the simple-line editor and index 1 the marker-line editor. Any other
		/// index, or no selection, changes nothing.
		/// </summary>
		private void UpdateBySymbolType()
		{
			if (SelectedLayer == null)
			{
				return;
			}
			switch (SelectedSymbolTypeIndex)
			{
				case 0: // простой символ
					SelectedLayer.Symbol = SimpleLineSymbolViewModel.GetSymbol();
					UpdateSymbolPreview();
					break;
				case 1: // маркерный символ
					SelectedLayer.Symbol = MarkerLineSymbolViewModel.GetSymbol();
					UpdateSymbolPreview();
					break;
				default:
					break;
			}
		}

		/// <summary>
		/// <para>Формируем комбинацию слоев визуального представления</para>
		/// </summary>
		private IMultiLayerLineSymbol GetMulitLayerSymbol()
		{
			// Layers is walked from last to first and unchecked layers are skipped. Example: list
			// [A, B, C] with B unchecked adds C then A. The width is set after the layers are
			// added.
			MultiLayerLineSymbol multiLayerLineSymbol = new MultiLayerLineSymbol(GeoObjectType.Polyline);
			foreach (LayerItemViewModel layerViewModel in Layers.Reverse())
			{
				if (layerViewModel.IsChecked)
				{
					multiLayerLineSymbol.AddLayer(layerViewModel.Symbol as ILineSymbol);
				}
			}
			multiLayerLineSymbol.Width = LineWidth;
			return multiLayerLineSymbol;
		}

		/// <summary>
		/// <para>Индекс выбранного слоя</para>
		/// </summary>
		private int GetSelectedLayerIndex()
		{
			int index = 0;
			foreach (LayerItemViewModel layer in Layers)
			{
				if (layer == SelectedLayer)
				{
					return index;
				}
				++index;
			}
			return -1;
		}


		#region Commands Handlers

		/// <summary>
		/// A new layer holds a default SimpleLineSymbol and goes to the end of the list. Selecting
		/// it loads it into the simple editor and writes the editor's copy back onto it.
		/// </summary>
		private void AddLayerAction(object param)
		{
			LayerItemViewModel viewModel = new LayerItemViewModel(new SimpleLineSymbol());
			viewModel.PropertyChanged += LayerItemViewModel_PropertyChanged;
			Layers.Add(viewModel);
			SelectedLayer = viewModel;
			UpdateSymbolPreview();
		}

		private void RemoveLayerAction(object param)
		{
			// Repeats the CanExecute guard. The first layer is selected afterwards, which reloads
			// the editor from it.
			if (Layers.Count > 1)
			{
				Layers.Remove(SelectedLayer);
				SelectedLayer = Layers[0];
				UpdateSymbolPreview();
			}
		}

		/// <summary>
		/// Moves the selection one place toward index 0. Because building reverses the list, the
		/// layer is then added later: [A, B, C] with C moved up gives [A, C, B], built as B, C, A.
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
		/// Moves the selection one place toward the end of the list; a -1 index skips the move but
		/// the preview is still redrawn.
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

		#endregion Commands Handlers

		#region PropertyChange Handlers

		/// <summary>
		/// Only check-box changes redraw, because IsChecked decides which layers
		/// GetMulitLayerSymbol includes.
		/// </summary>
		private void LayerItemViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (e.PropertyName == LayerItemViewModel.IsCheckedProperty)
			{
				UpdateSymbolPreview();
			}
		}

		/// <summary>
		/// <para>Для простого символа</para>
		/// </summary>
		private void _simpleLineSymbolViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			// Ignored while ShowPropertiesForLayer is loading the editor.
			if (_internalUpdate)
			{
				return;
			}
			// Only these four editor properties are copied into the selected layer; the preview is
			// redrawn even when no layer is selected.
			if (e.PropertyName == SimpleLineSymbolViewModel.FillColorProperty || e.PropertyName == SimpleLineSymbolViewModel.SymbolSizeProperty || e.PropertyName == SimpleLineSymbolViewModel.SelectedLineSymbolStyleProperty || e.PropertyName == SimpleLineSymbolViewModel.OffsetProperty)
			{
				if (SelectedLayer != null)
				{
					SelectedLayer.Symbol = SimpleLineSymbolViewModel.GetSymbol();
				}
				UpdateSymbolPreview();
			}
		}

		/// <summary>
		/// <para>Для маркерного символа</para>
		/// </summary>
		private void _markerLineSymbolViewModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
		{
			if (_internalUpdate)
			{
				return;
			}
			// Interval, marker symbol and offset changes replace the selected layer's symbol with
			// the marker editor's current symbol.
			if (e.PropertyName == MarkerLineSymbolViewModel.SymbolIntervalProperty || e.PropertyName == MarkerLineSymbolViewModel.MarkerSymbolProperty || e.PropertyName == MarkerLineSymbolViewModel.OffsetProperty)
			{
				if (SelectedLayer != null)
				{
					SelectedLayer.Symbol = MarkerLineSymbolViewModel.GetSymbol();
				}
				UpdateSymbolPreview();
			}
		}

		#endregion PropertyChange Handlers
	}
}
