using System.Collections.Generic;
using System.Windows;
using System.Linq;
using System.Windows.Input;
using Zentafen.IntrasisApp.Engine3D;
using Zentafen.Project;
using Zentafen.Project.Scene;
using Zentafen.SystemUtils;
using Zentafen.UIBase.Dialogs;
using Zentafen.UIBase.Dialogs.Service;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
    /// <summary>
    /// The 3D scene of a GIS view: holds the scene's layers and models (the GIS view's scene
    /// content) and keeps the scene in step when they are added, restyled, shown, hidden or removed.
    /// </summary>
    public class GisView3DSceneViewModel : SceneViewModelBase
    {
        public GisView3DSceneViewModel(GisViewContent gisViewContent, ICommand closeCommand) : base(closeCommand)
        {
            GisViewContent = gisViewContent;
        }

        public GisViewContent GisViewContent { get; }

        /// <summary>Set while the add-data wizard runs from the models node of the scene layers.</summary>
        public bool AddDataStartedForModel { get; set; }

        private SceneContent SceneContent => GisViewContent.SceneContent;

        /// <summary>
        /// Makes sure the scene content exists before data is added to it (a GIS view gets one
        /// the first time it shows a 3D scene).
        /// </summary>
        public void Validate3DWindow()
        {
            if (GisViewContent.SceneContent == null)
            {
                GisViewContent.SceneContent = new SceneContent();
            }
        }

        /// <summary>Adds a scene layer or model to the scene and shows it.</summary>
        public void Add(AddToGisViewDataInfo addToGisViewDataInfo)
        {
            Validate3DWindow();
            switch (addToGisViewDataInfo.Parameter)
            {
                case SceneModel sceneModel:
                    SceneContent.Models.Add(sceneModel);
                    LoadModel(sceneModel);
                    break;
                case SceneLayer sceneLayer:
                    SceneContent.Layers.Add(sceneLayer);
                    LayerStyleUpdated(sceneLayer);
                    break;
                default:
                    Kernel32.DebugLog("3D scene: no scene layer can be made from {0}", addToGisViewDataInfo.Parameter);
                    break;
            }
        }

        /// <summary>
        /// Hands the model's files to the scene's resource handler and tells the scene where to
        /// find them.
        /// </summary>
        private void LoadModel(SceneModel sceneModel)
        {
            string errorMessage = null;
            List<string> urls;
            switch (sceneModel.SourceType)
            {
                case ModelSourceType.ObjFile:
                    urls = ElementsResourceHandler.ParseAndAddObjModel(sceneModel.ModelFileName, sceneModel.GetTextureFileName(),
                        BoundApp?.ValueSpace3D ?? new ValueSpace3D(null), ref sceneModel, this, null, out errorMessage).ToList();
                    break;
                case ModelSourceType.TiledModel:
                    var tiles = ElementsResourceHandler.LoadTiledModel(ref sceneModel, BoundApp?.Srid ?? GisViewContent.CoordinateSystemSrid, out errorMessage);
                    urls = tiles == null ? new List<string>() : new List<string> { tiles };
                    break;
                case ModelSourceType.IntrasisObjModel:
                    urls = ElementsResourceHandler.LoadIntrasisObjectModel(ref sceneModel, BoundApp?.ValueSpace3D ?? new ValueSpace3D(null), out errorMessage)
                           ?? new List<string>();
                    break;
                default:
                    urls = new List<string> { ElementsResourceHandler.AddBinaryPath(sceneModel.ModelFileName) };
                    break;
            }

            if (!string.IsNullOrEmpty(errorMessage))
            {
                DialogService.Instance.ShowMessageBox(this, errorMessage, Title, MessageBoxButton.OK, MessageBoxImage.Error);
                return;
            }
            Send("loadModel", new
            {
                layerId = sceneModel.LayerId, sourceType = sceneModel.SourceType.ToString(), urls, visible = sceneModel.Visible,
                texture = System.IO.Path.GetFileName(sceneModel.GetTextureFileName())
            });
        }

        public void LayerStyleUpdated(SceneLayer sceneLayer)
        {
            if (sceneLayer == null) return;
            Send("updateLayer", new { layerId = sceneLayer.LayerId, visible = sceneLayer.Visible, pointSizeOnly = sceneLayer.PointCloudePointSizeOnly });
        }

        /// <summary>
        /// Reloads a model whose style or colour changed (the renderer takes them with the files);
        /// previousModelStyle is the style it had, null when unknown.
        /// </summary>
        public void ModelStyleUpdated(SceneModel sceneModel, ModelStyle? previousModelStyle)
        {
            ElementsResourceHandler.RemoveModelLayer(sceneModel.LayerId);
            BoundApp?.Send(new JsonRemoveLayer(sceneModel.LayerId));
            LoadModel(sceneModel);
        }

        /// <summary>Shows a layer again after its data source was repaired.</summary>
        public void ReloadExternalSceneLayer(SceneLayer sceneLayer)
        {
            BoundApp?.Send(new JsonRemoveLayer(sceneLayer.LayerId));
            LayerStyleUpdated(sceneLayer);
        }

        public void UpdateLayerVisible(SceneLayer sceneLayer) => Send("setVisible", new { layerId = sceneLayer.LayerId, visible = sceneLayer.Visible });

        public void UpdateModelVisible(SceneModel sceneModel) => Send("setVisible", new { layerId = sceneModel.LayerId, visible = sceneModel.Visible });

        public void ZoomToLayer(SceneLayer sceneLayer) => Send("zoomToExtent", sceneLayer.Extent3D?.ToArray());

        public void ZoomToModel(SceneModel sceneModel) => Send("zoomToExtent", sceneModel.Extent3D?.ToArray());

        public void SetPointCloudPointSize(float size) => Send("setPointSize", size);

        public void SetLayerFaceCulling(int layerId, LayerFaceCulling layerFaceCulling) => Send("setCulling", new { layerId, culling = layerFaceCulling.ToText() });

        public void RemoveLayer(SceneLayer sceneLayer)
        {
            SceneContent?.Layers.Remove(sceneLayer);
            BoundApp?.Send(new JsonRemoveLayer(sceneLayer.LayerId));
        }

        public void RemoveModel(SceneModel sceneModel)
        {
            SceneContent?.Models.Remove(sceneModel);
            ElementsResourceHandler.RemoveModelLayer(sceneModel.LayerId);
            BoundApp?.Send(new JsonRemoveLayer(sceneModel.LayerId));
        }

        /// <summary>The info stored with a tiled model: its box in the scene and the scene's value space.</summary>
        public ItmInfo CreateItmInfo(SceneModel sceneModel)
        {
            var (bbox, valueSpace) = ModelSpace(sceneModel);
            return new ItmInfo
            {
                TiledFileName = sceneModel.ModelFileName,
                IsTransforming = BoundApp?.ValueSpace3D.IsTransforming ?? false,
                ModelBBox = bbox,
                ValueSpace = valueSpace
            };
        }

        public IomInfo CreateIomInfo(SceneModel sceneModel)
        {
            var (bbox, valueSpace) = ModelSpace(sceneModel);
            return new IomInfo
            {
                ObjectFileName = sceneModel.ModelFileName,
                IsTransforming = BoundApp?.ValueSpace3D.IsTransforming ?? false,
                ModelBBox = bbox,
                ValueSpace = valueSpace
            };
        }

        /// <summary>
        /// The model's box in scene units (min xyz, max xyz) and the same corners in the scene's
        /// coordinates.
        /// </summary>
        private (double[] bbox, double[] valueSpace) ModelSpace(SceneModel sceneModel)
        {
            var valueSpace3D = BoundApp?.ValueSpace3D ?? new ValueSpace3D(null);
            var e = sceneModel.Extent3D;
            var min = valueSpace3D.From3DSpace(e.MinX, e.MinY, e.MinZ);
            var max = valueSpace3D.From3DSpace(e.MaxX, e.MaxY, e.MaxZ);
            return (e.ToArray().Select(v => (double)v).ToArray(), new[] { min.X, min.Y, min.Z, max.X, max.Y, max.Z });
        }

        public void ShowSceneDevTools() => BoundApp?.Browser?.ShowDevTools();

        /// <summary>Asks the scene to show what its graphics adapter reports.</summary>
        public void Show3DGpuInfoAction() => Send("showGpuInfo");
    }
}
