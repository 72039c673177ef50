/*
 * Backs the properties dialog for three kinds of object: a 2D map layer, a 3D scene layer and a 3D
 * scene model. Each constructor stores its target and builds the tab view models that apply to it.
 * The fields, relation fields and join/link tabs are built only when a GIS table is supplied, and
 * the model style tab only for a scene model. OnOk runs when the dialog is accepted and copies
 * each tab's state back onto whichever target was given. It also updates the table's joins, name
 * and link, and sets Dirty when symbols, labels or raster transparency changed. OnCancel only sets
 * a false dialog result.
 */
using System;
using System.Linq;
using System.Windows.Input;
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.Dialogs.LayerPropertiesTabs.ViewModels;
using Zentafen.IntrasisApp.Dialogs.ModelPropertiesTabs.ViewModels;
using Zentafen.IntrasisApp.Dialogs.TablePropertiesTabs.ViewModels;
using Zentafen.LibSymbol.Symbol;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.Project;
using Zentafen.Project.Scene;
using Zentafen.Project.Scene.Style;
using Zentafen.Project.Tables;
using Zentafen.Translations;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    public class LayerPropertiesDialogViewModel : BaseDialogViewModel
    {
        #region Fields
        private readonly IDbSession _dbSession;
        private readonly GISTable _table;
        private readonly GISLayer _gisLayer;
        private readonly GisViewContent _gisViewContent;
        /// <summary>
        /// Each constructor sets at most one of these three targets; OnOk branches on which one is
        /// set.
        /// </summary>
        private readonly ILayer _layer;
        private readonly SceneLayer _sceneLayer;
        private readonly SceneModel _sceneModel;
        #endregion

        #region Properties
        public int SelectedTabIndex { get; set; }
        /// <summary>
        /// Set to true by OnOk when a feature layer's symbols or labels tab is dirty. For a raster
        /// layer it is recomputed from the transparency change, which can also set it to false.
        /// </summary>
        public bool Dirty { get; private set; }
        public string Title { get; }
        /// <summary>
        /// Set by each constructor: one value for the two layer constructors and another for the
        /// model constructor.
        /// </summary>
        public string HelpKeyword { get; }
        public bool HasTable
        {
            get { return _table != null; }
        }
        public bool HasSceneModel { get { return _sceneModel != null; } }
        /// <summary>
        /// The symbols, relation fields and labels tabs are hidden only for scene models.
        /// </summary>
        public bool ShowSymbolsTab { get { return _sceneModel == null; } }
        public bool ShowRelationFieldsTab { get { return _sceneModel == null; } }
        public bool ShowLabelsTab { get { return _sceneModel == null; } }
        /// <summary>
        /// Uses the wider of its two fixed widths only when a table exists and the fields tab shows
        /// its buttons.
        /// </summary>
        public double MinWidth
        {
            get
            {
                return (HasTable && TablePropertiesFieldsTabViewModel.ButtonsVisible) ? 441: 422;
            }
        }
        /// <summary>
        /// Built by all three constructors, each passing its own target.
        /// </summary>
        public TablePropertiesGeneralTabViewModel LayerPropertiesGeneralTabViewModel { get; }
        public LayerDynamicVisibilityTabViewModel LayerDynamicVisibilityTabViewModel { get; }
        public LayerPropertiesSymbolsTabViewModel LayerPropertiesSymbolsTabViewModel { get; }
        /// <summary>
        /// This tab, the relation fields tab and the join/link tab stay null when no table is
        /// given. The model style tab below is set only by the scene model constructor.
        /// </summary>
        public TablePropertiesFieldsTabViewModel TablePropertiesFieldsTabViewModel { get; }
        public TablePropertiesRelationFieldsTabViewModel TablePropertiesRelationFieldsTabViewModel { get; }
        public LayerPropertiesLabelsTabViewModel LayerPropertiesLabelsTabViewModel { get; }
        public TablePropertiesJoinLinkTabViewModel TablePropertiesJoinLinkTabViewModel { get; }
        public ModelPropertiesStyleTabsViewModel ModelPropertiesStyleTabsViewModel { get; }
        #endregion

        #region Commands
        public ICommand OkCommand { get; }
        public ICommand CancelCommand { get; }
        #endregion

        #region Constructors
        /// <summary>
        /// Constructor for a 2D map layer; the matching GIS layer (which may be null) is passed to
        /// the general and symbols tabs.
        /// </summary>
        public LayerPropertiesDialogViewModel(IDbSession dbSession, ILayer layer, GISTable table, GisViewContent gisViewContent, WpfMapControl mapControl)
        {
            _dbSession = dbSession;
            _table = table;
            _layer = layer;
            _gisViewContent = gisViewContent;

            HelpKeyword = "110";
            Title = Strings.LayerProperties;
            // No matching GIS layer leaves this null; OnOk then skips setting its renderer type.
            _gisLayer = gisViewContent.Layers.FirstOrDefault(l => MapUtils.IsLayersEqual(l.Layer, layer));
            LayerPropertiesGeneralTabViewModel = new TablePropertiesGeneralTabViewModel(layer, _gisLayer, mapControl);
            LayerDynamicVisibilityTabViewModel = new LayerDynamicVisibilityTabViewModel(layer, gisViewContent);
            LayerPropertiesSymbolsTabViewModel = new LayerPropertiesSymbolsTabViewModel(dbSession, layer, _gisLayer);
            LayerPropertiesLabelsTabViewModel = new LayerPropertiesLabelsTabViewModel(layer, gisViewContent);
            if (_table != null)
            {
                TablePropertiesFieldsTabViewModel = new TablePropertiesFieldsTabViewModel(_table);
                TablePropertiesRelationFieldsTabViewModel = new TablePropertiesRelationFieldsTabViewModel(_table, dbSession);
                TablePropertiesJoinLinkTabViewModel = new TablePropertiesJoinLinkTabViewModel(_table, gisViewContent);
            }
            // Must run after the labels tab exists, because Init writes into it.
            Init();
            this.CancelCommand = new RelayCommand(OnCancel);
            this.OkCommand = new RelayCommand(OnOk);
        }

        /// <summary>
        /// Constructor for a 3D scene layer; the dynamic visibility tab receives no map layer.
        /// </summary>
        public LayerPropertiesDialogViewModel(IDbSession dbSession, SceneLayer sceneLayer, GISTable table, GisViewContent gisViewContent)
        {
            _dbSession = dbSession;
            _table = table;
            _sceneLayer = sceneLayer;
            // Reset here so that OnOk can set it to true only when an accepted edit keeps the
            // point color.
            _sceneLayer.PointCloudePointSizeOnly = false;
            _gisViewContent = gisViewContent;

            HelpKeyword = "110";
            Title = Strings.LayerProperties;
            LayerPropertiesGeneralTabViewModel = new TablePropertiesGeneralTabViewModel(sceneLayer);
            LayerDynamicVisibilityTabViewModel = new LayerDynamicVisibilityTabViewModel(null, gisViewContent);
            LayerPropertiesSymbolsTabViewModel = new LayerPropertiesSymbolsTabViewModel(dbSession, sceneLayer);
            LayerPropertiesLabelsTabViewModel = new LayerPropertiesLabelsTabViewModel(sceneLayer, gisViewContent);
            if (_table != null)
            {
                TablePropertiesFieldsTabViewModel = new TablePropertiesFieldsTabViewModel(_table);
                TablePropertiesRelationFieldsTabViewModel = new TablePropertiesRelationFieldsTabViewModel(_table, dbSession);
                TablePropertiesJoinLinkTabViewModel = new TablePropertiesJoinLinkTabViewModel(_table, gisViewContent);
            }
            Init();
            this.CancelCommand = new RelayCommand(OnCancel);
            this.OkCommand = new RelayCommand(OnOk);
        }

        /// <summary>
        /// Constructor for a 3D scene model: no table is involved, and only the general and model
        /// style tabs are created.
        /// </summary>
        public LayerPropertiesDialogViewModel(IDbSession dbSession, SceneModel sceneModel)
        {
            _dbSession = dbSession;
            _table = null;
            _sceneLayer = null;
            _sceneModel = sceneModel;
            // Reset here so that OnOk can raise it only when the style tab reports a
            // face-culling-only change.
            _sceneModel.LayerFaceCullingOnly = false;

            HelpKeyword = "153";
            Title = Strings.ModelProperties;
            LayerPropertiesGeneralTabViewModel = new TablePropertiesGeneralTabViewModel(sceneModel);
            ModelPropertiesStyleTabsViewModel = new ModelPropertiesStyleTabsViewModel(dbSession, sceneModel);
            Init();
            this.CancelCommand = new RelayCommand(OnCancel);
            this.OkCommand = new RelayCommand(OnOk);
        }
        #endregion

        #region Methods
        
        /// <summary>
        /// Seeds the labels checkbox: a feature layer uses its label Display flag, or false when it
        /// has no label properties, and a raster layer uses false. Scene layers and models are not
        /// touched.
        /// </summary>
        private void Init()
        {
            if (_layer is IFeatureLayer featureLayer)
            {
                LayerPropertiesLabelsTabViewModel.DisplayLabelsChecked = featureLayer.LabelProperties?.Display ?? false;
            }
            else if (_layer is IRasterLayer rasterLayer)
            {
                LayerPropertiesLabelsTabViewModel.DisplayLabelsChecked = false;
            }
        }

        /// <summary>
        /// Order of work: 2D layer symbols, labels and visibility, then table joins, name and link,
        /// then legend flag, then scene layer or scene model style. The dialog result is set last.
        /// </summary>
        public void OnOk(object p)
        {
            if (_layer is IFeatureLayer featureLayer)
            {
                //Vector layers
                ISymbol symbol = LayerPropertiesSymbolsTabViewModel.GetSymbol();

                // The symbols tab holds transparency as a percentage, which is converted to the
                // layer's own scale.
                featureLayer.Transparency = Zentafen.Map.Entities.Layer.PercentToTransparency(LayerPropertiesSymbolsTabViewModel.Transparency);

                // The name is written only when the general tab allows editing it.
                if (!this.LayerPropertiesGeneralTabViewModel.NameReadOnly)
                {
                    _layer.Name = this.LayerPropertiesGeneralTabViewModel.Name;
                }

                // For single and multi-layer symbol modes, a null symbol from GetSymbol falls back
                // to GetSingleLayerSymbol, and the renderer type is cleared.
                if (this.LayerPropertiesSymbolsTabViewModel.SelectedDisplayMode == Strings.SingleSymbol
                    || this.LayerPropertiesSymbolsTabViewModel.SelectedDisplayMode == Strings.MultiLayerSymbol)
                {
                    if (symbol == null)
                    {
                        symbol = this.LayerPropertiesSymbolsTabViewModel.GetSingleLayerSymbol();
                    }

                    if (_gisLayer != null)
                    {
                        _gisLayer.IntrasisRendererType = null; // Multilayer marker and fill symbols uses the same identifier.
                    }
                    featureLayer.Symbol = symbol;
                }
                else if (this.LayerPropertiesSymbolsTabViewModel.SelectedDisplayMode == Strings.UniqueValues
                    || this.LayerPropertiesSymbolsTabViewModel.SelectedDisplayMode == Strings.GraduateColors
                    || this.LayerPropertiesSymbolsTabViewModel.SelectedDisplayMode == Strings.GraduateSymbols
                    || this.LayerPropertiesSymbolsTabViewModel.SelectedDisplayMode == Strings.PictureMarkerSymbol
                    || this.LayerPropertiesSymbolsTabViewModel.SelectedDisplayMode == Strings.PictureFillSymbol)
                {
                    // For the remaining modes, a null symbol leaves the current symbol and
                    // renderer type in place. For graduated and picture modes a non-null symbol
                    // also clears the renderer type, while unique values leave it unchanged.
                    if (symbol != null)
                    {
                        featureLayer.Symbol = symbol;

                        if (this.LayerPropertiesSymbolsTabViewModel.SelectedDisplayMode == Strings.SingleSymbol)
                        {
                            _gisLayer.IntrasisRendererType = GISLayer.IntrasisSingleSymbolRenderer;
                        }
                        else if (this.LayerPropertiesSymbolsTabViewModel.SelectedDisplayMode == Strings.MultiLayerSymbol)
                        {
                            _gisLayer.IntrasisRendererType = GISLayer.IntrasisMultiLayerSymbolRenderer;
                        }
                        else if (this.LayerPropertiesSymbolsTabViewModel.SelectedDisplayMode != Strings.UniqueValues)
                        {
                            _gisLayer?.IntrasisRendererType = null; // Multilayer marker and fill symbols uses the same identifier.
                        }
                    }
                }

                //Labels
                this.LayerPropertiesLabelsTabViewModel.SwitchLabels();

                if (LayerPropertiesSymbolsTabViewModel.Dirty ||
                    this.LayerPropertiesLabelsTabViewModel.Dirty)
                {
                    Dirty = true;
                }

                // The visibility flag and both scale limits are copied only when that tab reports
                // changes.
                if (this.LayerDynamicVisibilityTabViewModel.Dirty)
                {
                    featureLayer.DynamicVisibility = this.LayerDynamicVisibilityTabViewModel.DynamicVisibility;
                    featureLayer.MinVisibleScale = this.LayerDynamicVisibilityTabViewModel.MinimumScale;
                    featureLayer.MaxVisibleScale = this.LayerDynamicVisibilityTabViewModel.MaximumScale;
                }
            }
            else if (_layer is IRasterLayer rasterLayer)
            {
                //Raster layers

                //Transparency
                float transparency = rasterLayer.Transparency;
                rasterLayer.Transparency = Zentafen.Map.Entities.Layer.PercentToTransparency(LayerPropertiesSymbolsTabViewModel.Transparency);
                // Compares old and new values with a 0.001 tolerance. For example, 0.5 to 0.5004
                // leaves Dirty false, while 0.5 to 0.6 sets it true.
                Dirty = Math.Abs(transparency - rasterLayer.Transparency) > 0.001;
            }
            
            // A non-null table means both layer constructors built the join/link tab, so it can be
            // read here.
            if (_table != null)
            {
                var joinIsModified = false;

                // When modified, the joins are replaced wholesale with the tab's list rather than
                // merged.
                if (this.TablePropertiesJoinLinkTabViewModel.JoinIsModified)
                {
                    _table.TableJoins.Clear();
                    foreach (var join in this.TablePropertiesJoinLinkTabViewModel.Joins)
                    {
                        _table.TableJoins.Add(join);
                    }

                    joinIsModified = true;
                }

                // The name is written when editable, and also whenever the joins changed.
                if (!this.LayerPropertiesGeneralTabViewModel.NameReadOnly || this.TablePropertiesJoinLinkTabViewModel.JoinIsModified)
                {
                    _table.TableName = this.LayerPropertiesGeneralTabViewModel.Name;
                }

                // The single | evaluates both operands. Scene tables are only refreshed, while
                // other tables are refreshed and also update the layer plugin in the view.
                if (_table.TableFieldProperties.IsDirty | joinIsModified)
                {
                    if (_table is BaseSceneTable sceneTable)
                    {
                        sceneTable.Refresh();
                    }
                    else
                    {
                        _table.Refresh();
                        _table.UpdatePluginForLayer(_gisViewContent, false);
                    }
                }

                // With no link in the tab, an existing link is removed and the table refreshed.
                // Otherwise Link is called on every OK with the tab's table and field pair.
                if (this.TablePropertiesJoinLinkTabViewModel.Link == null)
                {
                    if (_table.LinkedTable != null)
                    {
                        _table.Unlink();
                        _table.Refresh();
                    }
                }
                else
                {
                    _table.Link(this.TablePropertiesJoinLinkTabViewModel.Link.LinkedTable,
                                this.TablePropertiesJoinLinkTabViewModel.Link.MyField,
                                this.TablePropertiesJoinLinkTabViewModel.Link.OtherField);
                }
            }

            // Written on every OK for a matched GIS layer, not only when the symbols tab is dirty.
            if (_gisLayer != null)
            {
                _gisLayer.DisplayInLegend = LayerPropertiesSymbolsTabViewModel.DisplayInLegend;
            }

            if (_sceneLayer != null)
            {
                // A scene layer's legend flag, style and transparency are written only when the
                // symbols tab is dirty.
                if (LayerPropertiesSymbolsTabViewModel.Dirty)
                {
                    _sceneLayer.DisplayInLegend = this.LayerPropertiesSymbolsTabViewModel.DisplayInLegend;
                    var style = LayerPropertiesSymbolsTabViewModel.GetStyle();

                    // For point layers, when the old and new styles are both single-point styles
                    // with equal color values, the point-size-only flag is set, which the
                    // constructor had reset to false.
                    if (_sceneLayer.LayerDef.GeoObjectType == GeoObjectType.Point)
                    {
                        if (_sceneLayer.LayerStyle is ISinglePointStyle oldStyle)
                        {
                            if (style is ISinglePointStyle newStyle)
                            {
                                if (oldStyle.Color.Value == newStyle.Color.Value)
                                {
                                    _sceneLayer.PointCloudePointSizeOnly = true;
                                }
                            }
                        }
                    }

                    _sceneLayer.LayerStyle = style;
                    // The percentage is scaled to a fraction, e.g. 25 becomes 0.25.
                    _sceneLayer.Transparency = LayerPropertiesSymbolsTabViewModel.Transparency / 100.0f;
                }

                if (LayerPropertiesLabelsTabViewModel.Dirty)
                {
                    _sceneLayer.LabelStyle = this.LayerPropertiesLabelsTabViewModel.GetLabelStyle();
                }
            }

            if (_sceneModel != null)
            {
                // A scene model's style, color and face culling are written only when its style
                // tab is dirty.
                if (ModelPropertiesStyleTabsViewModel.Dirty)
                {
                    _sceneModel.LayerStyle = ModelPropertiesStyleTabsViewModel.GetStyle();
                    _sceneModel.ModelStyle = ModelPropertiesStyleTabsViewModel.GetModelStyle();

                    // The model color is taken from the tab only for the Wireframe and Both
                    // styles; otherwise the existing color stays.
                    if (_sceneModel.ModelStyle == ModelStyle.Wireframe || _sceneModel.ModelStyle == ModelStyle.Both)
                    {
                        _sceneModel.ModelColor = new StyleColor(ModelPropertiesStyleTabsViewModel.Color);
                    }

                    _sceneModel.LayerFaceCulling = ModelPropertiesStyleTabsViewModel.LayerFaceCulling;
                    // This only ever sets the flag to true; the false state comes from the
                    // constructor's reset.
                    if(ModelPropertiesStyleTabsViewModel.LayerFaceCullingOnly.HasValue)
                    {
                        if(ModelPropertiesStyleTabsViewModel.LayerFaceCullingOnly.Value)
                        {
                            _sceneModel.LayerFaceCullingOnly = true;
                        }
                    }
                }
            }

            // Set after all writes, so the target is fully updated by the time the dialog closes.
            this.DialogResult = true;
        }
        /// <summary>
        /// Writes nothing back, though the scene layer and scene model constructors have already
        /// reset their "only" flags to false.
        /// </summary>
        public void OnCancel(object p)
        {
            this.DialogResult = false;
        }
        #endregion
    }
}
