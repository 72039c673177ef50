/*
 * Serves as the bindable state behind a 3D scene toolbar: a navigation flag, a view-mode toggle
 * state, a computed view-mode caption, toolbar commands and two dropdown menus. The constructor
 * sets the starting state and wraps the toolbar handlers in RelayCommand instances. Setters raise
 * change notifications under the names held by the static name properties, so bound controls
 * refresh. Changing SceneViewMode also refreshes ViewModeText, because that caption is computed
 * from the mode. Both menu lists are built on their first read and the same instances are returned
 * afterwards.
 */
using System.Collections.Generic;
using System.Diagnostics;
using System.Windows.Input;
using Zentafen.IntrasisApp.Engine3D;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Menus;

namespace Zentafen.IntrasisApp.Components.ViewModels
{
    public class Scene3DToolbarViewModel : BaseViewModel
    {
        public Scene3DToolbarViewModel()
        {
            // UseBigIcons is get-only, so this constructor value holds for the object's whole
            // lifetime.
            UseBigIcons = true;

            // NavigationMode goes through its setter and raises a notification, while the view
            // mode is written straight to its field, so no notification is raised for it here.
            NavigationMode = true;
            _sceneViewMode = SceneViewMode.Perspective;

            NavigationCommand = new RelayCommand(NavigationAction);
            SetPivotCommand = new RelayCommand(SetPivotAction);
            SetObserverCommand = new RelayCommand(SetObserverAction);
            ToggleViewModeCommand = new RelayCommand(ToggleViewModeAction);
            SyncronizeCommand = new RelayCommand(SyncronizeAction);
            ResetViewCommand = new RelayCommand(ResetViewAction);
            SnapshotCommand = new RelayCommand(SnapshotAction);
            MeasureCoordinatesCommand = new RelayCommand(MeasureCoordinatesAction);
        }

        /// <summary>
        /// These static accessors give each setter one shared source for the property name it
        /// passes to OnPropertyChanged.
        /// </summary>
        public static string NavigationModeProperty => nameof(NavigationMode);
        public static string ViewModeCheckedProperty => nameof(ViewModeChecked);
        public static string ViewModeTextProperty => nameof(ViewModeText);
        public static string SceneViewModelProperty => "SceneViewModel";

        public bool UseBigIcons { get; }

        /// <summary>
        /// Hiding the backing field from debugger variable windows leaves only the public property
        /// visible there.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool _navigationMode;
        public bool NavigationMode
        {
            get { return _navigationMode; }
            set
            {
                // The notification is raised on every assignment, even when the value is
                // unchanged.
                _navigationMode = value;
                OnPropertyChanged(NavigationModeProperty);
            }
        }


        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        bool _viewModeChecked;
        public bool ViewModeChecked
        {
            get { return _viewModeChecked; }
            set
            {
                _viewModeChecked = value; 
                OnPropertyChanged(ViewModeCheckedProperty);
            }
        }

        /// <summary>
        /// Recomputed on every read with no backing field, which is why the SceneViewMode setter
        /// must announce it. Orthographic yields Strings.ViewMode followed directly by
        /// Strings.Orthographic, and any other mode yields the Perspective text.
        /// </summary>
        public string ViewModeText =>
            SceneViewMode == SceneViewMode.Orthographic ?
            Strings.ViewMode + Strings.Orthographic : 
            Strings.ViewMode + Strings.Perspective;


        
        SceneViewMode _sceneViewMode;
        public SceneViewMode SceneViewMode
        {
            get { return _sceneViewMode; }
            set
            {
                _sceneViewMode = value;
                // ViewModeText is derived from this field, so bindings would show a stale caption
                // without this call.
                OnPropertyChanged(ViewModeTextProperty);
                OnPropertyChanged(SceneViewModelProperty);
            }
        }



        List<MenuItem> _sceneViewModes;
        public List<MenuItem> SceneViewModes
        {
            get
            {
                // The list is built only on the first read, and later reads return the same items,
                // so their checked state persists between reads.
                if (_sceneViewModes == null)
                {
                    _sceneViewModes = new List<MenuItem>();

                    // Each item gets its own command that ignores the command parameter and passes
                    // a fixed mode, and both items start unchecked.
                    _sceneViewModes.Add(new MenuItemCommand(Strings.Orthographic,
                        new RelayCommand(_ => SetSceneViewMode(SceneViewMode.Orthographic)), isChecked: false));

                    _sceneViewModes.Add(new MenuItemCommand(Strings.Perspective,
                        new RelayCommand(_ => SetSceneViewMode(SceneViewMode.Perspective)), isChecked: false));
                }

                return _sceneViewModes;
            }
        }

        List<MenuItem> _predefinedViewMenu;
        public List<MenuItem> PredefinedViewMenu
        {
            get
            {
                // Built lazily like SceneViewModes, with one item per fixed direction in the order
                // Top, Bottom, Right, Left, Front, Back.
                if (_predefinedViewMenu == null)
                {
                    _predefinedViewMenu = new List<MenuItem>();

                    _predefinedViewMenu.Add(new MenuItemCommand(Strings.Top,
                       new RelayCommand(_ => SetPredefinedViewAction(Predefined3DView.Top)), isChecked: false));
                        
                    _predefinedViewMenu.Add(new MenuItemCommand(Strings.Bottom,
                       new RelayCommand(_ => SetPredefinedViewAction(Predefined3DView.Bottom)), isChecked: false));
                        
                    _predefinedViewMenu.Add(new MenuItemCommand(Strings.Right,
                       new RelayCommand(_ => SetPredefinedViewAction(Predefined3DView.Right)), isChecked: false));
                        
                    _predefinedViewMenu.Add(new MenuItemCommand(Strings.Left,
                       new RelayCommand(_ => SetPredefinedViewAction(Predefined3DView.Left)), isChecked: false));

                    _predefinedViewMenu.Add(new MenuItemCommand(Strings.Front,
                       new RelayCommand(_ => SetPredefinedViewAction(Predefined3DView.Front)), isChecked: false));

                    _predefinedViewMenu.Add(new MenuItemCommand(Strings.Back,
                       new RelayCommand(_ => SetPredefinedViewAction(Predefined3DView.Back)), isChecked: false));
                }

                return _predefinedViewMenu;
            }
        }


        /// <summary>
        /// Each command is created once in the constructor, so bindings never see it replaced.
        /// </summary>
        public ICommand NavigationCommand { get; }
        public ICommand SetPivotCommand { get; }
        public ICommand SetObserverCommand { get; }
        public ICommand ToggleViewModeCommand { get; }
        public ICommand SyncronizeCommand { get; }
        public ICommand ResetViewCommand { get; }
        public ICommand SnapshotCommand { get; }
        public ICommand MeasureCoordinatesCommand { get; }


        void NavigationAction(object param)
        {

        }
        void SetPivotAction(object param)
        {

        }
        void SetObserverAction(object param)
        {

        }
        /// <summary>
        /// Flips the checked flag and raises its notification, for example false becomes true. It
        /// leaves SceneViewMode untouched, so ViewModeText does not change here.
        /// </summary>
        void ToggleViewModeAction(object param) => ViewModeChecked = !ViewModeChecked;
        void SyncronizeAction(object param)
        {

        }
        void ResetViewAction(object param)
        {

        }
        void SetPredefinedViewAction(Predefined3DView predefinedView)
        {

        }

        void SetSceneViewMode(SceneViewMode sceneViewMode)
        {

        }

        void SnapshotAction(object param)
        {

        }
        void MeasureCoordinatesAction(object param)
        {

        }

    }
}
