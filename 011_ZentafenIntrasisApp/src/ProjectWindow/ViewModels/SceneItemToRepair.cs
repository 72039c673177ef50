/*
 * Pairs a GisView3DSceneViewModel with either a SceneLayer or a SceneModel, depending on the
 * constructor used; the other property stays null, so a reader checks which one is set.
 */
using Zentafen.Project.Scene;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
   public class SceneItemToRepair
   {
      public SceneItemToRepair(GisView3DSceneViewModel gisView3DSceneViewModel, SceneLayer sceneLayer)
      {
         GisView3DSceneViewModel = gisView3DSceneViewModel;
         SceneLayer = sceneLayer;
      }

      public SceneItemToRepair(GisView3DSceneViewModel gisView3DSceneViewModel, SceneModel sceneModel)
      {
         GisView3DSceneViewModel = gisView3DSceneViewModel;
         SceneModel = sceneModel;
      }

      public GisView3DSceneViewModel GisView3DSceneViewModel { get; }
      
      public SceneLayer SceneLayer { get; }

      public SceneModel SceneModel { get; }
   }
}
