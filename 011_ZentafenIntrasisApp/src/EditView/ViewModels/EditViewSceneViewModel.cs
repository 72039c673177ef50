using System;
using System.Collections.Generic;
using System.Windows.Input;
using CefSharp.Wpf;
using Zentafen.Db.Common;
using Zentafen.IntrasisApp.Engine3D;
using Zentafen.Project.Scene;

namespace Zentafen.IntrasisApp.EditView.ViewModels
{
    /// <summary>
    /// The 3D scene of an edit view: shows the edited objects beside the map document, which it
    /// registers with at creation.
    /// </summary>
    public class EditViewSceneViewModel : SceneViewModelBase
    {
        private readonly IEditViewMapDocumentViewModel _editViewMapDocumentViewModel;
        private bool _useBigIcons;

        public EditViewSceneViewModel(SessionBase session,
            IEditViewMapDocumentViewModel editViewMapDocumentViewModel,
            ICommand closeCommand,
            ICommand browseObjectCommand,
            ICommand addToSelectionCommand)
            : base(closeCommand)
        {
            _editViewMapDocumentViewModel = editViewMapDocumentViewModel;
            editViewMapDocumentViewModel.SetEditViewSceneViewModel(this);
        }

        /// <summary>The models the edited objects are digitized on.</summary>
        public List<SceneModel> TargetModels { get; } = new List<SceneModel>();

        public bool UseBigIcons
        {
            get => _useBigIcons;
            set
            {
                _useBigIcons = value;
                OnPropertyChanged(nameof(UseBigIcons));
            }
        }

        public override void Init(BoundApp boundApp, Guid id, ChromiumWebBrowser browser)
        {
            base.Init(boundApp, id, browser);
            _editViewMapDocumentViewModel.EditViewTocViewModel?.SetBoundApp(boundApp);
        }

        public void DeleteGeoObject(int geoObjectPublicId)
        {
            Send("removeGeoObject", geoObjectPublicId);
        }

        /// <summary>Finishes the sketch being digitized (the F2 key).</summary>
        public void FinnishSketchF2()
        {
            Send("finishSketch");
        }
    }
}
