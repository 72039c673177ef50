/*
 * Edits how a scene model is displayed: a display-mode string, a point style, a colour and face
 * culling. The constructor copies style, culling and colour from the model, then Init picks the
 * display mode from the model's ModelStyle; that setter runs SetModelStyle, which adjusts the
 * buttons, colour and style. LayerFaceCullingOnly tracks whether face culling is the only change:
 * it is null after Init, the first culling change sets it true, and colour, style or colour-panel
 * changes set it false. Callers read the result back through GetModelStyle, GetStyle, Color and
 * Dirty.
 */
using Zentafen.Db.Common;
using Zentafen.Project;
using Zentafen.Project.Scene;
using Zentafen.Project.Scene.Style;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents.Dialogs.Styles;
using Zentafen.UIComponents.Dialogs.Styles.ViewModels;

using System;
using System.Windows.Input;
using System.Windows.Media;

namespace Zentafen.IntrasisApp.Dialogs.ModelPropertiesTabs.ViewModels {
    public class ModelPropertiesStyleTabsViewModel : BaseViewModel {
        private readonly IDbSession _dbSession;
        private readonly SceneModel _sceneModel = null;
        private string _selectedDisplayMode;
        private bool _propertiesButtonEnabled;
        private Color _color;
        private Style _style;
        private bool _showColorSelect;
        private LayerFaceCulling _layerFaceCulling;
        public static string SelectedDisplayModeProperty { get { return "SelectedDisplayMode"; } }
        public static string PropertiesButtonEnabledProperty { get { return "PropertiesButtonEnabled"; } }
        public static string ShowColorSelectProperty { get { return "ShowColorSelect"; } }
        public static string ColorProperty { get { return "Color"; } }
        public static string LayerFaceCullingProperty => "LayerFaceCulling";
        public ModelPropertiesStyleTabsViewModel(IDbSession dbSession, SceneModel sceneModel) {
            _dbSession = dbSession;
            // A null scene model throws here, because the rest of the class dereferences it
            // without checks.
            _sceneModel = sceneModel ?? throw new ArgumentNullException(nameof(sceneModel));
            PropertiesCommand = new RelayCommand(PropertiesAction);
            SelectColorCommand = new RelayCommand(SelectColorAction);

            _style = _sceneModel.LayerStyle;
            _layerFaceCulling = _sceneModel.LayerFaceCulling;
            // With no ModelColor, _color stays all zeros, which SetModelStyle treats as no colour
            // chosen.
            if (_sceneModel.ModelColor != null) {
                _color = _sceneModel.ModelColor.Color;
            }

            // Init's setter calls can change Color and _style and set Dirty, so Dirty is reset
            // after it.
            Init();
            Dirty = false;
        }
        public string SelectedDisplayMode {
            get {
                return _selectedDisplayMode;
            }
            set {
                _selectedDisplayMode = value;
                OnPropertyChanged(SelectedDisplayModeProperty);
                // The field is assigned before SetModelStyle so that mode-dependent reads such as
                // PropertiesAction see the new value.
                SetModelStyle(SelectedDisplayMode);
                Dirty = true;
            }
        }
        public bool SelectDisplayModeEnabled { get; set; }
        public bool PropertiesButtonEnabled {
            get { return _propertiesButtonEnabled; }
            set {
                _propertiesButtonEnabled = value;
                OnPropertyChanged(PropertiesButtonEnabledProperty);
            }
        }
        #region UserInterface
        public bool PointCloudEnabled { get; private set; }
        public bool WireframeEnabled { get; private set; }
        public bool SolidEnabled { get; private set; }
        public bool TexturedEnabled { get; private set; }
        public bool ShowColorSelect {
            get { return _showColorSelect; }
            set {
                _showColorSelect = value;
                // Any change to colour-panel visibility counts as more than a culling change.
                LayerFaceCullingOnly = false;
                OnPropertyChanged(ShowColorSelectProperty);
            }
        }
        public Color Color {
            get {
                return _color;
            }
            set {
                // Only a real change marks Dirty, so reassigning the same colour leaves Dirty and
                // LayerFaceCullingOnly untouched.
                if (_color != value) {
                    _color = value;
                    OnPropertyChanged(ColorProperty);
                    LayerFaceCullingOnly = false;
                    Dirty = true;
                }
            }
        }

        public LayerFaceCulling LayerFaceCulling {
            get { return _layerFaceCulling; }
            set {
                _layerFaceCulling = value;
                OnPropertyChanged(LayerFaceCullingProperty);
                // Only the first change from null sets true. For example, changing culling and
                // then colour leaves false, and colour then culling also leaves false.
                if (!LayerFaceCullingOnly.HasValue) {
                    LayerFaceCullingOnly = true;
                }

                Dirty = true;
            }
        }
        #endregion

        /// <summary>
        /// Tri-state: null means untouched, true means only culling changed, false means other
        /// settings changed too.
        /// </summary>
        internal bool? LayerFaceCullingOnly { get; set; }
        public ICommand PropertiesCommand { get; }
        public ICommand SelectColorCommand { get; }
        public bool Dirty { get; private set; }
        public void PropertiesAction(object param) {
            if (_sceneModel != null) {
                // Only point-cloud mode has a properties dialog; in other modes SetModelStyle
                // disables the button and this does nothing.
                if (SelectedDisplayMode == Strings.PointCloud) {
                    // Falls back to a size 1.0 point style with a random colour when no style
                    // exists.
                    Style s = _style ?? new SinglePointStyle(1.0f, StyleUtils.GetRandomColor());
                    PointStyleDialogViewModel viewModel = new PointStyleDialogViewModel(s, true);
                    bool? dialogResult = DialogService.Instance.ShowDialog<PointStyleDialog>(this, viewModel);
                    // ShowDialog returns a nullable bool; only an explicit true applies the edited
                    // style.
                    if (dialogResult == true) {
                        _style = viewModel.ReadStyle();
                        LayerFaceCullingOnly = false;
                        Dirty = true;
                    }
                    return;
                }
            }
        }
        private void SelectColorAction(object param) {
            ColorPickerViewModel viewModel = new ColorPickerViewModel(Color, Strings.SelectColor, false);
            DialogService.Instance.ShowDialog<ColorPickerDialog>(this, viewModel);
            if (viewModel.DialogResult == true) {
                // Goes through the Color setter, so picking the same colour does not mark Dirty.
                Color = viewModel.SelectedColor;
            }
        }
        public Style GetStyle() {
            return _style;
        }
        public ModelStyle GetModelStyle() {
            if (SelectedDisplayMode == Strings.PointCloud) {
                return ModelStyle.PointCloud;
            }
            if (SelectedDisplayMode == Strings.Wireframe) {
                return ModelStyle.Mesh;
            }
            if (SelectedDisplayMode == Strings.Solid) {
                return ModelStyle.ColorMesh;
            }
            if (SelectedDisplayMode == Strings.Textured) {
                return ModelStyle.TexturedMesh;
            }
            // Any mode outside the four strings throws, including null when Init met an unknown
            // ModelStyle.
            throw new ApplicationException("Unsupported SelectedDisplayMode: " + SelectedDisplayMode);
        }
        private void SetModelStyle(string selectedDisplayMode) {
            // Null when the current style is not an ISingleStyle, which makes the colour branches
            // below fall through.
            ISingleStyle stlye = _style as ISingleStyle;
            if (selectedDisplayMode == Strings.PointCloud) {
                PropertiesButtonEnabled = true;
                ShowColorSelect = false;
                // Builds a point style from the model colour, or a random one, only when none
                // exists; it does not set Dirty itself.
                if (_style == null) {
                    _style = new SinglePointStyle(1.0f, _sceneModel.ModelColor?.Color ?? StyleUtils.GetRandomColor());
                }
                return;
            }
            if (selectedDisplayMode == Strings.Wireframe) {
                PropertiesButtonEnabled = false;
                if (stlye != null) {
                    // An existing single style's colour takes priority over the colour loaded from
                    // the model.
                    Color = stlye.Color.Color;
                }
                else if (Color == Color.FromScRgb(0, 0, 0, 0)) {
                    Color = StyleUtils.GetRandomColor();
                }
                ShowColorSelect = true;
                return;
            }
            if (selectedDisplayMode == Strings.Solid) {
                PropertiesButtonEnabled = false;
                if (stlye != null) {
                    Color = stlye.Color.Color;
                }
                else if (Color == Color.FromScRgb(0, 0, 0, 0)) {
                    Color = StyleUtils.GetRandomColor();
                }
                ShowColorSelect = true;
                return;
            }
            if (selectedDisplayMode == Strings.Textured) {
                // Textured mode uses neither the properties dialog nor the colour picker.
                PropertiesButtonEnabled = false;
                ShowColorSelect = false;
                return;
            }
        }
        private void Init() {
            try {
                PointCloudEnabled = true;
                WireframeEnabled = true;
                SolidEnabled = true;
                TexturedEnabled = true;
                // All four display modes and the mode selector are always enabled.
                SelectDisplayModeEnabled = true;
                switch (_sceneModel.ModelStyle) {
                    case ModelStyle.PointCloud:
                        SelectedDisplayMode = Strings.PointCloud;
                        break;
                    case ModelStyle.Mesh:
                        SelectedDisplayMode = Strings.Wireframe;
                        break;
                    case ModelStyle.ColorMesh:
                        SelectedDisplayMode = Strings.Solid;
                        break;
                    case ModelStyle.TexturedMesh:
                        SelectedDisplayMode = Strings.Textured;
                        break;
                    default:
                        // An unrecognised ModelStyle leaves SelectedDisplayMode null, so
                        // GetModelStyle would later throw.
                        break;
                }
                // Cleared after the setter's side effects so that only later user edits decide the
                // flag.
                LayerFaceCullingOnly = null;
            }
            catch (Exception e) {
                Zentafen.SystemUtils.Kernel32.DebugLog(e.ToString());
                // This falls back to point-cloud mode and runs SetModelStyle again, but skips the
                // LayerFaceCullingOnly reset above.
                SelectedDisplayMode = Strings.PointCloud;
            }
        }
    }
}
