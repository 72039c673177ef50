/*
 * Runs georeferencing of raster layers on the map. It holds the rasters added for georeferencing,
 * the selected raster, the control-point links, the chosen tool and the transformation order. It
 * also builds the commands and menu the toolbar binds to. Any add, remove or clear on the link
 * collection lays the selected raster again from its active links. Reset puts the raster back at
 * the world file it had when it was added. MapControl must be set before a raster is selected,
 * because its setter creates the raster command that the selection setter hands the layer to.
 * UpdateGeoReferencingAction writes the world file next to the raster file and ends
 * georeferencing.
 */
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.Translations;
using Zentafen.IntrasisApp.Components.Map.GISViewCommands;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Menus;
using Zentafen.IntrasisApp.Dialogs;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.SystemUtils;
using NetTopologySuite.Geometries;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;

namespace Zentafen.IntrasisApp.Components.Map.ViewModels
{
    public class GeoReferenceViewModel : BaseViewModel
    {
        /// <summary>
        /// Each string equals the name of its property and is what the setters pass to
        /// OnPropertyChanged, so bindings on that property refresh.
        /// </summary>
        public static string ToolStatusProperty { get { return "ToolStatus"; } }
        public static string ShowToolbarProperty { get { return "ShowToolbar"; } }
        public static string IsActiveProperty { get { return "IsActive"; } }
        public static string ToggleTooltipProperty { get { return "ToggleTooltip"; } }
        public static string TransformationTypeProperty { get { return "TransformationType"; } }
        public static string SelectedGeoReferenceToolProperty { get { return "SelectedGeoReferenceTool"; } }
        public static string ActiveGeoReferenceToolProperty { get { return "ActiveGeoReferenceTool"; } }
        public static string SelectedGeoReferenceRasterFileProperty { get { return "SelectedGeoReferenceRasterFile"; } }

        public ICommand ToggleCommand { get; }
        public ICommand RotateCommand { get; }
        public ICommand ShiftCommand { get; }
        public ICommand ScaleCommand { get; }
        public ICommand AddControlPointsCommand { get; }
        public ICommand ViewLinkTableCommand { get; }

        /// <summary>
        /// This field is created by the MapControl setter. Until MapControl is set, selecting a
        /// raster fails when the layer is handed to this command.
        /// </summary>
        private GeoReferenceRasterCommand _geoReferenceRasterCommand = null!;
        private GeoRefLinkTableViewModel? _geoRefLinkTableViewModel;
        private readonly ICommand _updateGeoReferencingCommand;
        private readonly ICommand _fitToDisplayCommand;
        private readonly ICommand _deleteLinksCommand;
        private readonly ICommand _resetTransformationCommand;

        private readonly bool _isToolbarAlwaysVisible;
        private string _toolStatus;
        public string ToolStatus
        {
            get { return _toolStatus; }
            set 
            {
                _toolStatus = value;
                OnPropertyChanged(ToolStatusProperty);
            }
        }

        private WpfMapControl _mapControl = null!;
        internal WpfMapControl MapControl
        {
            get
            {
                return _mapControl;
            }
            set
            {
                _mapControl = value;
                // A new raster command is made for each map control, bound to the map and to this
                // view model.
                _geoReferenceRasterCommand = new GeoReferenceRasterCommand(_mapControl, this);
            }
        }

        public string ToggleTooltip
        {
            get
            {
                if(!_isActive)
                    return Zentafen.Translations.Strings.ActivateGeoreferencing;

                return Zentafen.Translations.Strings.DeactivateGeoreferencing;                
            }
        }

        private bool _showToolbar;
        public bool ShowToolbar
        {
            get
            {
                // When the toolbar is always visible, the getter returns true whatever was set.
                // The setter still records the value and raises the change only when that value
                // differs.
                return _isToolbarAlwaysVisible || _showToolbar;
            }
            set
            {
                if(value == _showToolbar)
                    return;

                _showToolbar = value;
                OnPropertyChanged(ShowToolbarProperty);
            }
        }

        private bool _isActive;
        public bool IsActive
        {
            get
            {
                return _isActive;
            }
            set
            {
                if(_isActive == value)
                    return;

                _isActive = value;
                OnPropertyChanged(IsActiveProperty);
                OnPropertyChanged(ToggleTooltipProperty);
                // Turning georeferencing on shows the toolbar, and turning it off hides the
                // toolbar unless it is always visible.
                ShowToolbar = _isActive;
            }
        }

        public GeoReferenceViewModel(bool alwaysVisible = false)
        {
            _isActive = false;
            _isToolbarAlwaysVisible = alwaysVisible;
            _toolStatus = "";

            GeoReferenceRasterFiles = new ObservableCollection<GeoReferenceRasterFileViewModel>();
            GeoReferenceLinks = new ObservableCollection<LinkViewModel>();
            GeoReferenceLinks.CollectionChanged += GeoReferenceLinks_CollectionChanged;
            _selectedGeoReferenceTool = GeoReferenceTool.Rotate;
            ToggleCommand = new RelayCommand(_ => IsActive = !IsActive);
            // The CanExecute checks tie the commands to the state. Update, fit and reset need a
            // selected raster. Fit, rotate, shift and scale are only enabled while there are no
            // links, so moving the raster by hand and fitting it by links exclude each other. The
            // link table opens only while none is open.
            _updateGeoReferencingCommand = new RelayCommand(UpdateGeoReferencingAction, _ => SelectedGeoReferenceRasterFile != null);
            _fitToDisplayCommand = new RelayCommand(FitToDisplayAction, _ => (SelectedGeoReferenceRasterFile != null) && (!GeoReferenceLinks.Any()));
            _deleteLinksCommand = new RelayCommand(DeleteLinksAction, _ => (GeoReferenceLinks.Count > 0));
            _resetTransformationCommand = new RelayCommand(_ => { Reset(); }, _ => SelectedGeoReferenceRasterFile != null);
            AddControlPointsCommand = new RelayCommand(AddControlPointsAction);
            ViewLinkTableCommand = new RelayCommand(ViewLinkTableAction, _ => _geoRefLinkTableViewModel == null);
            RotateCommand = new RelayCommand(GeoReferencingRotateAction, _ => (!GeoReferenceLinks.Any()));
            ShiftCommand = new RelayCommand(GeoReferencingShiftAction, _ => (!GeoReferenceLinks.Any()));
            ScaleCommand = new RelayCommand(GeoReferencingScaleAction, _ => (!GeoReferenceLinks.Any()));

        }

        public ObservableCollection<GeoReferenceRasterFileViewModel> GeoReferenceRasterFiles { get; private set; }
        private GeoReferenceRasterFileViewModel? _selectedGeoReferenceRasterFile;
        public GeoReferenceRasterFileViewModel? SelectedGeoReferenceRasterFile
        {
            get
            {
                return _selectedGeoReferenceRasterFile;
            }
            set
            {
                if (_selectedGeoReferenceRasterFile == value)
                    return;

                // The setter needs a non-null raster, because it reads the raster's layer right
                // after storing it. Selecting a different raster clears all links and puts that
                // raster back at its original place.
                _selectedGeoReferenceRasterFile = value!;
                _geoReferenceRasterCommand.RasterLayer = _selectedGeoReferenceRasterFile!.RasterLayer;

                Reset();
                OnPropertyChanged(SelectedGeoReferenceRasterFileProperty);
            }
        }

        public ObservableCollection<LinkViewModel> GeoReferenceLinks { get; private set; }

        public List<MenuItem> GeoReferencingToolsMenu
        {
            get
            {
                // A new list is built on every read, so the checked transformation item reflects
                // TransformationType at that moment.
                var geoReferencingToolsMenu = new List<MenuItem>
                {
                    new MenuItemCommand(Zentafen.Translations.Strings.UpdateGeoreferencing, _updateGeoReferencingCommand, false),
                    new MenuItemSeparator(),
                    new MenuItemCommand(Zentafen.Translations.Strings.FitToDisplay, _fitToDisplayCommand, false)
                };

                #region _TransformationMenu
                // The polynomials a world file can hold: order 0 shifts the raster, order 1 is the
                // affine fit.
                var transformationSubMenu = new MenuItemCommand(Zentafen.Translations.Strings.Transformation);
                transformationSubMenu.Children.Add(new MenuItemCommand(Zentafen.Translations.Strings.EsriGeoTransPolyOrder0, new RelayCommand(_ => GeoTransPolyTypeAction(0)), TransformationType == 0));
                transformationSubMenu.Children.Add(new MenuItemCommand(Zentafen.Translations.Strings.EsriGeoTransPolyOrder1, new RelayCommand(_ => GeoTransPolyTypeAction(1)), TransformationType == 1));
                geoReferencingToolsMenu.Add(transformationSubMenu);
                #endregion

                geoReferencingToolsMenu.Add(new MenuItemCommand(Zentafen.Translations.Strings.DeleteLinks, _deleteLinksCommand, false));
                geoReferencingToolsMenu.Add(new MenuItemCommand(Zentafen.Translations.Strings.ResetTransformation, _resetTransformationCommand, false));

                return geoReferencingToolsMenu;
            }
        }

        private GeoReferenceTool _selectedGeoReferenceTool;
        public GeoReferenceTool SelectedGeoReferenceTool
        {
            get
            {
                return _selectedGeoReferenceTool;
            }
            set
            {
                _selectedGeoReferenceTool = value;
                // The map's own tools are put aside, so its clicks and drags go to this tool.
                _mapControl?.SetMapTool(Zentafen.Map.Commands.MapTool.None);
                OnPropertyChanged(SelectedGeoReferenceToolProperty);
            }
        }

        private int _transformationType = 1;
        /// <summary>
        /// The order of the polynomial that lays the raster on its links: 0 shifts it, 1 is the
        /// affine fit.
        /// </summary>
        public int TransformationType
        {
            get
            {
                return _transformationType;
            }
            set
            {
                _transformationType = value;
                OnPropertyChanged(TransformationTypeProperty);
            }
        }

        private GeometryCollection GetGeoReferenceSourcePoints()
        {
            // Source and target points are taken from the same active links in the same order, so
            // the i-th source point pairs with the i-th target point.
            return new GeometryCollection(
                GeoReferenceLinks
                .Where(l => l.IsActive)
                .Select(
                    rl =>
                        (NetTopologySuite.Geometries.Geometry)rl.SourcePoint
                    ).ToArray()
                );
        }
        private GeometryCollection GetGeoReferenceTargetPoints()
        {
            return new GeometryCollection(
                GeoReferenceLinks
                .Where(l => l.IsActive)
                .Select(
                    rl =>
                        (NetTopologySuite.Geometries.Geometry)rl.TargetPoint
                    ).ToArray()
                );
        }


        private void UpdateGeoReferencingAction(object? param)
        {
            // The raster's place is written to its world file, which places it from now on.
            var rasterFile = SelectedGeoReferenceRasterFile!.FullFileName!;
            // Only the part of the file name before the first '|' is used as the raster file's
            // path.
            rasterFile = rasterFile.Split('|')[0];
            SelectedGeoReferenceRasterFile.WorldFile.Write(MapUtils.WorldFileName(rasterFile));
            MapUtils.FixRasterGeoreference(rasterFile);

            // The raster takes the map's spatial reference once its world file is written.
            SelectedGeoReferenceRasterFile.RasterLayer.SpatialReference = _mapControl.SpatialReference;

            IsActive = false;
        }

        private void FitToDisplayAction(object? param)
        {
            try
            {
                // The raster is laid north up in the middle of the map's view, as large as fits.
                var extent = _mapControl.Extents;
                var image = SelectedGeoReferenceRasterFile!.RasterLayer.Image;
                // The smaller of the two ratios is used so the whole image fits inside the view.
                // For a view 1000 by 500 wide and high and an image 200 by 100 pixels, both ratios
                // are 5, so the pixel size is 5. The -pixelSize term makes map y fall as the row
                // number grows. The last two values place the centre of the upper-left pixel so
                // that the image's middle lands on the view's centre: x = centre.x − 5·199/2 =
                // centre.x − 497.5.
                var pixelSize = Math.Min(extent.Width / image.Width, extent.Height / image.Height);
                var center = extent.Center;
                SelectedGeoReferenceRasterFile.Place(new WorldFile(pixelSize, 0, 0, -pixelSize,
                    center.x - pixelSize * (image.Width - 1) / 2, center.y + pixelSize * (image.Height - 1) / 2));

                _mapControl.Refresh();
            }
            catch (Exception e)
            {
                // A failure is only logged. The raster then stays where it was.
                Kernel32.DebugLog(e.ToString());
            }
        }

        public void AddLayer(IRasterLayer rasterLayer)
        {
            // A layer that is already in the list is reused, so adding it again keeps the original
            // world file it was first added with. A new layer takes the map's spatial reference
            // before its current place is recorded. Selecting a layer that is already selected
            // returns early, without a reset.
            var grf = GeoReferenceRasterFiles.FirstOrDefault(grf => grf.RasterLayer.IsLayersEqual(rasterLayer));
            if (grf == null)
            {
                rasterLayer.SpatialReference = _mapControl.SpatialReference;
                grf = new GeoReferenceRasterFileViewModel(rasterLayer);
                GeoReferenceRasterFiles.Add(grf);
            }

            SelectedGeoReferenceRasterFile = grf;
        }

        internal void UpdateLinksTransformation()
        {
            // Exceptions are logged here rather than thrown, because this method runs from the
            // link collection's change event.
            try
            {
                if (SelectedGeoReferenceRasterFile?.RasterLayer == null)
                {
                    return;
                }

                // The active links lay the raster by the chosen transformation; too few of them
                // leave it where it is.
                var worldFile = WorldFile.FromControlPoints(
                    GeoReferenceLinks.Where(l => l.IsActive).Select(l => (l.SourcePoint.X, l.SourcePoint.Y, l.TargetPoint.X, l.TargetPoint.Y)).ToList(),
                    TransformationType, SelectedGeoReferenceRasterFile.WorldFile);
                if (worldFile != null)
                {
                    SelectedGeoReferenceRasterFile.Place(worldFile);
                }

                _mapControl.Refresh();
            }
            catch (Exception e)
            {
                Kernel32.DebugLog(e.ToString());
            }
        }

        /// <summary>
        /// The selected raster goes back to where it lay when georeferencing started, without its
        /// links.
        /// </summary>
        public void Reset()
        {
            // Clearing the links raises the collection's change event and so runs
            // UpdateLinksTransformation before the raster is placed at its original world file.
            GeoReferenceLinks.Clear();
            ToolStatus = "";
            if (SelectedGeoReferenceRasterFile == null)
            {
                return;
            }

            SelectedGeoReferenceRasterFile.Place(SelectedGeoReferenceRasterFile.OriginalWorldFile);
            // The map control may not be set yet, so it is only refreshed when present.
            _mapControl?.Refresh();
        }

        private void AddControlPointsAction(object? param)
        {
            SelectedGeoReferenceTool = GeoReferenceTool.AddControlPoints;
        }

        private void ViewLinkTableAction(object? param)
        {
            _geoRefLinkTableViewModel = new GeoRefLinkTableViewModel(this);
            _geoRefLinkTableViewModel.OnCloseHandler = OnCloseHandler;

            DialogService.Instance.Show<GeoRefLinkTableDialog>(this, _geoRefLinkTableViewModel);
            // Whether the link table may open depends on a field that WPF does not watch.
            // Requerying makes the button grey out while a table is open.
            CommandManager.InvalidateRequerySuggested();
        }

        private void OnCloseHandler(object? sender, EventArgs? eventArgs)
        {
            // Clearing the field when the dialog closes lets the link table be opened again.
            _geoRefLinkTableViewModel = null;
            CommandManager.InvalidateRequerySuggested();
        }

        private void DeleteLinksAction(object? param)
        {
            GeoReferenceLinks.Clear();
        }

        private void GeoReferencingRotateAction(object? param)
        {
            SelectedGeoReferenceTool = GeoReferenceTool.Rotate;
        }

        private void GeoReferencingShiftAction(object? param)
        {
            SelectedGeoReferenceTool = GeoReferenceTool.Shift;
        }

        private void GeoReferencingScaleAction(object? param)
        {
            SelectedGeoReferenceTool = GeoReferenceTool.Scale;
        }

        private void GeoTransPolyTypeAction(object? param)
        {
            // The menu's lambdas pass a boxed 0 or 1, which is unboxed here. The raster is laid
            // again at once with the new order.
            TransformationType = (int)param!;
            UpdateLinksTransformation();
        }

        private void GeoReferenceLinks_CollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            // Only adding, removing, replacing, moving or clearing links raises this event. A
            // change inside a link, such as to its IsActive, does not raise it.
            UpdateLinksTransformation();
        }
    }
}
