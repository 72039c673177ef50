/*
 * Runs a multi-step wizard that either adds data to a 2D GIS view, a 3D scene or a database view,
 * or repairs the broken source of an existing layer, background layer or scene item. The data can
 * be files, geodatabases, GeoPackages, project databases, WMS services, tables or 3D models. The
 * constructor reads the runtime type of the target object to fix the target type, the repair mode
 * and the first step, and sometimes jumps straight to the source-type step. GetNextStep shows the
 * file or folder dialog for the chosen source and builds the next step model; in repair mode it
 * also fills a list of layers to update, including other broken layers found next to the new
 * source. GetPreviousStep maps each step back to the one before it. Finish applies the collected
 * repairs, or adds the selected items to the map, scene, tables or database view.
 */
using Zentafen.Common;
using Zentafen.DataAccess;
using Zentafen.DataAccess.Entities;
using SymbolDef = Zentafen.DataAccess.Entities.SymbolDef;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using Zentafen.Geometry;
using Zentafen.Imaging;
using Zentafen.Import.Utils;
using Zentafen.IntrasisApp.Components.ViewModels;
using Zentafen.IntrasisApp.Dialogs;
using Zentafen.IntrasisApp.Dialogs.ViewModels;
using Zentafen.IntrasisApp.Docking;
using Zentafen.IntrasisApp.Engine3D;
using Zentafen.IntrasisApp.Map;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.LibSymbol;
using Zentafen.Map.Entities;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Map.Utils;
using Zentafen.Project;
using Zentafen.Project.Scene;
using Zentafen.Project.Tables;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Components;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.FolderBrowse;
using Zentafen.UIBase.Dialogs.Service.FrameworkDialogs.OpenFile;
using Zentafen.UIComponents.Dialogs;
using MapWinGIS;
using Microsoft.Win32;
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using GeometryType = Zentafen.Db.Common.Entities.GeometryType;

namespace Zentafen.IntrasisApp.Wizards.AddData.ViewModels
{
  /// <summary>
  /// Step models are held in fields and compared by reference with CurrentStep, so which branch
  /// runs depends on which instances the user's path through the wizard has created.
  /// </summary>
  public sealed class AddDataWizardViewModel : WizardBaseViewModel
  {
    #region Replace Shapefile

    // To avoid changing the contents of existing .lyr files on disk, UpdateLyrFileOnDiskOnRepair is false;
    private const bool UpdateLyrFileOnDiskOnRepair = false;

    /// <summary>
    /// Describes one planned repair: the affected map layer or background node, with its old and
    /// new source strings. Finish applies a list of these in insertion order, and the layer the
    /// user picked is always inserted first.
    /// </summary>
    [DebuggerDisplay("OldSource = {OldDataSource}, NewSource = {NewDataSource}")]
    internal class LayerToUpdate
    {
      /// <summary>
      /// Any of the first four can be null. Map-layer entries leave BackgroundLayerNode null,
      /// background entries leave FeatureLayer and GisLayer null, and shapefile entries leave Node
      /// null.
      /// </summary>
      public ILayer FeatureLayer { get; }
      public GISLayer GisLayer { get; }
      public MapLayerTreeItemViewModel BackgroundLayerNode { get; }
      public GdbLayerTreeItemViewModel Node { get; }
      public string OldDataSource { get; }
      public string NewDataSource { get; }

      public LayerToUpdate(ILayer featureLayer, GISLayer gisLayer, MapLayerTreeItemViewModel bgNode, 
        GdbLayerTreeItemViewModel node, string oldDataSource, string newDataSource)
      {
        FeatureLayer = featureLayer;
        GisLayer = gisLayer;
        BackgroundLayerNode = bgNode;
        Node = node;
        OldDataSource = oldDataSource;
        NewDataSource = newDataSource;
      }
    }
  
    #endregion
    
    /// <summary>
    /// Only Step 1 exists from the start; the others are created or replaced as the user moves on.
    /// A replaced instance no longer matches the reference checks in GetNextStep, GetPreviousStep
    /// and GetCurrentHelpSection.
    /// </summary>
    readonly Step1ViewModel _step1ViewModel;
    Step2ViewModel _step2ViewModel;
    Step3aLayerViewModel _step3aLayerViewModel;
    Step3aTableViewModel _step3aTableViewModel;
    Step3GdbLayersViewModel _step3aGdbLayersViewModel;
    Step3GeoPackageLayersViewModel _step3GeoPackageLayersViewModel;
    Step3WmsLayersViewModel _step3WmsLayersViewModel;
    Step3AccessTablesViewModel _step3AccessTablesViewModel;
    Step4ViewModel _step4ViewModel;


    /// <summary>
    /// Paths from the last file dialog. Finish takes the first entry to repair scene items and
    /// walks all of them when adding 3D models.
    /// </summary>
    List<string> _selectedItems;
    /// <summary>
    /// Reset each time Step 2 is left and set when a geodatabase, GeoPackage or Access table step
    /// is left. A non-null value makes Finish add these nodes instead of Step 4's file list.
    /// </summary>
    List<GdbLayerTreeItemViewModel> _selectedGdbNodes;
    /// <summary>
    /// Container path reported by the last Step 3. GetPreviousStep reads its extension to choose
    /// between .mdb and .accdb, and repair compares it with the container part of the new path.
    /// </summary>
    string _gdbSource;

    /// <summary>
    /// Map control for the open project
    /// </summary>
    readonly WpfMapControl _mapControl;

    /// <summary>
    /// Gis View Content for the open project
    /// </summary>
    readonly GisViewContent _gisViewContent;
    

    /// <summary>
    /// Starts as the constructor's path argument and is replaced by Step 2's IdfPath when a project
    /// database is chosen. Folder dialogs also fall back to its directory.
    /// </summary>
    string _idfPath;
    /// <summary>
    /// Rebuilt on each repair attempt in GetNextStep and consumed by Finish in order.
    /// </summary>
    private List<LayerToUpdate> _layersToUpdate;

/// <summary>
/// The checks on the target run in order, and the first match wins. A GIS view, or an AddDataInfo
/// that carries one, starts at Step 1. A database view or a 3D scene advances at once to Step 2. A
/// background tree node, a TOC node, a bare layer or a scene item to repair turns on repair mode
/// and starts at a Step 2 the user cannot leave backwards.
/// </summary>
public AddDataWizardViewModel(WpfMapControl mapControl, GisViewContent gisViewContent, object target, GISLayer gisLayer, string path) :
      base(Strings.AddDataWizard, ImageCacheMgr.GetImage("Wizard"))
    {
      _mapControl = mapControl;
      _gisViewContent = gisViewContent;
      // Layer input is the default. A GIS view whose tables pane is the active anchorable switches
      // Step 1 to table input.
      AddDataInputDataType inputDataType = AddDataInputDataType.Layer;

      // Each as-cast leaves its field null when the target is of another type, and the branches
      // below test these fields.
      _dbViewModel = target as DatabaseViewViewModel;
      _gisView3DSceneViewModel = target as GisView3DSceneViewModel;
      SceneItemToRepair sceneItemToRepair = target as SceneItemToRepair;
      
      _gvModel = target as GISViewViewModel;
      if (_gvModel != null)
      {
        foreach (AnchorableViewModel avm in _gvModel.Anchorables)
        {
          if (avm is GISViewTablesViewModel && avm.IsActive)
          {
            inputDataType = AddDataInputDataType.Table;
          }
        }

        // The GIS view's own scene model is taken so that rows marked for the scene can be added
        // there as well.
        _gisView3DSceneViewModel = _gvModel.GisView3DSceneViewModel;
      }

      // Created before the branches, because Finish adds to it whichever branch was taken.
      RepairedBgLayers = new List<MapLayerTreeItemViewModel>();
      _step1ViewModel = new Step1ViewModel(inputDataType);
      CurrentStep = _step1ViewModel;
      _idfPath = path;
      _layersToUpdate = new List<LayerToUpdate>();
      // None means no type has been chosen yet; the end of the constructor turns a remaining None
      // into Database.
      SelectedDataSourceDataType = AddDataSourceDataType.None;

      // An AddDataInfo target supplies the GIS view and the group layer that new map layers go
      // into.
      AddDataInfo addDataInfo = target as AddDataInfo;
      if (addDataInfo != null)
      {
        _gvModel = addDataInfo.GisViewViewModel;
        // The carried GisViewViewModel is dereferenced directly, so an AddDataInfo target must
        // have one.
        _dbSession = _gvModel.DbSession;
        if(addDataInfo.GisViewViewModel?.GisView3DSceneViewModel != null)
        {
          _gisView3DSceneViewModel = addDataInfo.GisViewViewModel.GisView3DSceneViewModel;
        }
      }
    
     
      // Any GIS view, whether passed directly or through AddDataInfo, lands here, and the wizard
      // stays on Step 1.
      if (_gvModel != null)
      {
        _targetType = AddDataTargetType.GisView;
        _dbSession = _gvModel.DbSession;

        if (addDataInfo != null)
        {
          _targetGroupLayer = addDataInfo.GroupLayer;
        }
      }
      else if (_dbViewModel != null)
      {
        _targetType = AddDataTargetType.DatabaseView;
        // Preset before NextAction so that GetNextStep, which runs from Step 1, gives the new Step
        // 2 File as its initial source type.
        SelectedDataSourceDataType = AddDataSourceDataType.File;
        _dbSession = _dbViewModel.GetDbSession();
        // Pretend to move to the next step. This will set _step2ViewModel
        NextAction(null);

        if (_step2ViewModel != null)
        {
          _step2ViewModel.ShowZentafenDb = false; // Can only add file from this Database
          // Going back from Step 2 is blocked, so GetPreviousStep returns null and Step 1 cannot
          // be reached.
          _step2ViewModel.AllowPreviousStep = false;
        }
      }
      else if (target is MapLayerTreeItemViewModel bgLayerNode)
      {
        RepairMode = true;
        _bgLayerNode = bgLayerNode;
        _bgLayer = _bgLayerNode.BackgroundLayer;
        _targetType = AddDataTargetType.BackgroundLayer;
        Title = Strings.RepairLayerWizard;
        bool allowRemote;
        // A loaded, valid layer reports its type from the layer object. Otherwise only the stored
        // background record is left: a SourceType starting with "Gdb" gives Gdb, and anything else
        // gives File.
        if(_bgLayerNode.Layer is {Valid: true})
        {
         
          SelectedDataSourceDataType = DataSourceDataTypeFromLayer(_bgLayerNode.Layer);
        }
        else
        {
          SelectedDataSourceDataType = DataSourceDataTypeFromBackgroundLayer(_bgLayerNode.BackgroundLayer);
        }

        // The earlier branches have already ruled out a GIS view and a database view, so
        // allowRemote is false on this path.
        allowRemote = _gvModel != null || _dbViewModel != null;
        // Step 2 is built here rather than through NextAction. It gets the repair prompt and the
        // detected source type, and true marks repair as available.
        _step2ViewModel = new Step2ViewModel(_idfPath,
          RepairMode ? Strings.SelectDataSourceToRepairLayerFrom : Strings.SelectDataSourceToAddDataFrom,
          SelectedDataSourceDataType,
          allowRemote, 
          true);
        _step2ViewModel.ShowZentafenDb = false;
        _step2ViewModel.AllowPreviousStep = false;
        CurrentStep = _step2ViewModel;
      }
      else if (target is GisTocItemViewModel gisTocItemNode)
      {
        // Repairing a TOC node also looks up the matching GISLayer, so that its table source path
        // can be rewritten after the repair.
        RepairMode = true;
        _gisTocItemNode = gisTocItemNode;
        _targetLayer = gisTocItemNode.Layer;
        
        // Check if this is part of a 'Group Layer'
        string dataSourceDataSourceDir;
        string layerName;
        // Layers that belong to a .qlr group are identified by the folder and name of the .qlr
        // file, not by their own data source.
        if (_targetLayer is IGroupLayer {IsQlrGroupLayerOrParentIs:true} groupLayer)
        {
          // path is reused here after _idfPath has already copied it, so the project path given to
          // Step 2 is unchanged.
          string qlrFile = groupLayer.GetQlrFileName();
          path = Path.GetDirectoryName(qlrFile);
          layerName = Path.GetFileName(qlrFile);
        }
        else if (_targetLayer is IChildLayer {ParentGroupLayer.IsQlrGroupLayerOrParentIs: true} childLayer)
        {
          string qlrFile = childLayer.ParentGroupLayer.GetQlrFileName();
          path = Path.GetDirectoryName(qlrFile);
          layerName = Path.GetFileName(qlrFile);
        }
        else
        {
          path = MapUtils.GetDataSourcePathFromLayer(_targetLayer, out layerName);
        }

        // The lookup key has the same form as GISTable source paths. For example, "C:\data\a.gpkg"
        // with "roads" gives "C:\data\a.gpkg|roads", while "C:\data" with "roads.shp" is joined to
        // "C:\data\roads.shp".
        if (MapUtils.IsGpkgPath(path))
        {
          dataSourceDataSourceDir = path + "|" + layerName;
        }
        else
        {
          dataSourceDataSourceDir = Path.Combine(path, layerName);
        }
        // A spreadsheet layer has no matching table path, so the fallback matches by layer name.
        // gisLayer can still be null when neither lookup finds anything.
        gisLayer = gisViewContent.Layers.FirstOrDefault(lyr => lyr.GISTable?.Source.Path == dataSourceDataSourceDir) // Non-spreadsheet
                   ?? gisViewContent.Layers.FirstOrDefault(lyr => lyr.Name == _targetLayer.Name); // Spreadsheet
        _targetGisLayer = gisLayer;
        _targetType = AddDataTargetType.Layer;
        Title = Strings.RepairDataSource;
        SelectedDataSourceDataType = DataSourceDataTypeFromLayer(_targetLayer);
        bool allowRemote = _gvModel != null || _dbViewModel != null;
        _step2ViewModel = new Step2ViewModel(_idfPath,
          RepairMode ? Strings.SelectDataSourceToRepairLayerFrom : Strings.SelectDataSourceToAddDataFrom,
          SelectedDataSourceDataType,
          allowRemote, 
          true);
        CurrentStep = _step2ViewModel;
        _step2ViewModel.ShowZentafenDb = false;
        _step2ViewModel.AllowPreviousStep = false;
      }
      else if (target is ILayer layer)
      {
        // A bare layer is repaired together with the GISLayer passed by the caller, which may be
        // null.
        RepairMode = true;
        _targetLayer = layer;
        _targetGisLayer = gisLayer;
        _targetType = AddDataTargetType.Layer;
        Title = Strings.RepairDataSource;
        SelectedDataSourceDataType = DataSourceDataTypeFromLayer(_targetLayer);
        bool allowRemote = _gvModel != null || _dbViewModel != null;
        _step2ViewModel = new Step2ViewModel(_idfPath,
          RepairMode ? Strings.SelectDataSourceToRepairLayerFrom : Strings.SelectDataSourceToAddDataFrom,
          SelectedDataSourceDataType,
          allowRemote,
          true);
        CurrentStep = _step2ViewModel;
        _step2ViewModel.ShowZentafenDb = false; // Can only add file from this Layer
        _step2ViewModel.AllowPreviousStep = false;
      }
      else if (target is GisView3DSceneViewModel gisView3DSceneViewModel)
      {
        // A 3D scene target has already set _gisView3DSceneViewModel through the cast, so
        // GetNextStep can force the 3D model source.
        _targetType = AddDataTargetType._3DScene;
        // Pretend to move to the next step. This will set _step2ViewModel
        NextAction(null);

        if (_step2ViewModel != null)
        {
          _step2ViewModel.ShowZentafenDb = true;
          // For a scene, the project database option stays visible but WMS is switched off.
          _step2ViewModel.WmsDataSourceIsEnabled = false;
          _step2ViewModel.AllowPreviousStep = false;
        }
      }
      else if (sceneItemToRepair != null)
      {
        RepairMode = true;
        _gisView3DSceneViewModel = sceneItemToRepair.GisView3DSceneViewModel;
        _targetSceneItemToRepair = sceneItemToRepair;
        // A scene item with a SceneLayer is repaired as a layer, and its type comes from its
        // source path. One without a SceneLayer is repaired as a 3D model file.
        if (sceneItemToRepair.SceneLayer != null)
        {
          _targetType = AddDataTargetType.SceneLayer;
          SelectedDataSourceDataType = DataSourceDataTypeFromSceneLayer(sceneItemToRepair.SceneLayer);
        }
        else
        {
          _targetType = AddDataTargetType._3DScene;
          SelectedDataSourceDataType = AddDataSourceDataType._3DModel;
        }

        // Remote sources are never offered when repairing a scene item.
        _step2ViewModel = new Step2ViewModel(_idfPath,
          Strings.SelectDataSourceToRepairLayerFrom,
          SelectedDataSourceDataType, 
          false, 
          true);
        CurrentStep = _step2ViewModel;
        _step2ViewModel.ShowZentafenDb = false; // Can only add file from this Layer
        _step2ViewModel.AllowPreviousStep = false;
      }
      else if (addDataInfo != null)
      {
        // Skip input, since _targetGroupLayer is not null
        _gvModel = addDataInfo.GisViewViewModel;
        _targetGroupLayer = addDataInfo.GroupLayer;
        _targetType = AddDataTargetType.GisView;
        SelectedDataSourceDataType = AddDataSourceDataType.File;

        // Pretend to move to the next step. This will set _step2ViewModel
        NextAction(null);
      }

      // Covers starts where nothing above chose a type, such as a plain GIS view, or a layer whose
      // type came out as None.
      if (SelectedDataSourceDataType == AddDataSourceDataType.None)
      {
        SelectedDataSourceDataType = AddDataSourceDataType.Database; // Default value. File datasource must be selected by user
      }
    }

    /// <summary>
    /// Picks the source type to offer when repairing a layer, checked in this order. A child of a
    /// .qlr group whose layers are all invalid gives GeoPackage. A feature layer is judged by the
    /// lowercased extension of its file name: "Roads.SHP" gives File, an unknown extension gives
    /// Other, and an empty name gives None. A raster layer gives File, a WMS layer gives Wms, a
    /// .qlr group gives GeoPackage, and anything else gives None.
    /// </summary>
    private static AddDataSourceDataType DataSourceDataTypeFromLayer(ILayer layer)
    {
      if (layer is IChildLayer childLayer)
      {
        if (childLayer.ParentGroupLayer != null &&
            childLayer.ParentGroupLayer.Layer.All(lyr => !lyr.Valid) &&
            childLayer.ParentGroupLayer.IsQlrGroupLayerOrParentIs)
        {
          return AddDataSourceDataType.GeoPackage;
        }
      }

      if (layer is IFeatureLayer featureLayer)
      {
        if (string.IsNullOrWhiteSpace(featureLayer.Filename))
        {
          return AddDataSourceDataType.None;
        }

        string ext = Path.GetExtension(featureLayer.Filename.ToLower());
        switch (ext)
        {
          case ".shp":
            return AddDataSourceDataType.File;
          case ".gpkg":
            return AddDataSourceDataType.GeoPackage;
          case ".mdb":
            return AddDataSourceDataType.Mdb;
          case ".gdb":
            return AddDataSourceDataType.Gdb;
          default:
            return AddDataSourceDataType.Other;
        }
      }

      if (layer is IRasterLayer)
      {
        return AddDataSourceDataType.File;
      }

      if (layer is IWMSLayer || layer is IWMSMapLayer)
      {
        return AddDataSourceDataType.Wms;
      }

      if (layer is IGroupLayer {IsQlrGroupLayerOrParentIs: true})
      {
        return AddDataSourceDataType.GeoPackage;
      }

      return AddDataSourceDataType.None;
    }

    /// <summary>
    /// Only the stored SourceType string is checked. A null SourceType or one without the "Gdb"
    /// prefix gives File, so this method never returns None.
    /// </summary>
    private static AddDataSourceDataType DataSourceDataTypeFromBackgroundLayer(IBackgroundLayer bgLayer)
    {
      if (bgLayer.SourceType != null && bgLayer.SourceType.StartsWith("Gdb"))
      {
        return AddDataSourceDataType.Gdb;
      }

      return AddDataSourceDataType.File;
    }

    /// <summary>
    /// A scene layer is classified by its path alone: a file-geodatabase path gives Gdb, and
    /// anything else gives File.
    /// </summary>
    private static AddDataSourceDataType DataSourceDataTypeFromSceneLayer(SceneLayer sceneLayer)
    {
      if (MapUtils.IsFileGdbPath(sceneLayer.Source.Path))
      {
        return AddDataSourceDataType.Gdb;
      }
      return AddDataSourceDataType.File;
    }

    /// <summary>
    /// Initial source type handed to Step 2. Once Step 2 exists, navigation and Finish read Step
    /// 2's SourceDataType instead.
    /// </summary>
    public AddDataSourceDataType SelectedDataSourceDataType { get; set; }
    /// <summary>
    /// Set by Finish to the new path of a repaired map layer (geodatabase, shapefile or raster). It
    /// is not set for background nodes.
    /// </summary>
    public string DataSourceFile { get; private set; }
    /// <summary>
    /// Fixed by the constructor. It changes dialog titles, turns off multi-select, and makes Finish
    /// apply _layersToUpdate instead of adding data.
    /// </summary>
    public bool RepairMode { get; }
    /// <summary>
    /// Background tree nodes whose source Finish replaced, in the order they were repaired.
    /// </summary>
    public List<MapLayerTreeItemViewModel> RepairedBgLayers { get; }

    /// <summary>
    /// There are more steps until Step 4 is current; with no current step there are none.
    /// </summary>
    protected override bool GetHasMoreSteps()
    {
      return CurrentStep != null && CurrentStep != _step4ViewModel;
    }

    /// <summary>
    /// Maps each step, by reference, to a help section id. Any step not listed, including the
    /// GeoPackage layer step, gets 0.
    /// </summary>
    protected override int GetCurrentHelpSection()
    {
      if (CurrentStep == _step1ViewModel) return 1000;
      if (CurrentStep == _step2ViewModel) return 1001;
      if (CurrentStep == _step3AccessTablesViewModel) return 1002;
      if (CurrentStep == _step3WmsLayersViewModel) return 1006;
      if (CurrentStep == _step3aGdbLayersViewModel) return 1005;
      if (CurrentStep == _step3aLayerViewModel) return 1003;
      if (CurrentStep == _step3aTableViewModel) return 1004;
      if (CurrentStep == _step4ViewModel) return 1007;

      return 0;
    }

    /// <summary>
    /// Builds the step that follows CurrentStep. When leaving Step 2 it also shows the dialog for
    /// the chosen source type, and a cancelled dialog returns Step 2 so the wizard stays where it
    /// is. Step 4 is built from text, a node list or a database selection depending on the path
    /// taken. Exceptions thrown here are not caught.
    /// </summary>
    protected override WizardStepBaseViewModel GetNextStep()
    {
      if (CurrentStep == _step1ViewModel)
      {
        // Remote sources are offered only for layer input into a GIS view or a database view.
        bool allowRemote = _step1ViewModel.InputDataType == AddDataInputDataType.Layer && (_gvModel != null || _dbViewModel != null);
        // A scene that began adding a model forces the 3D model source; otherwise the preset type
        // is used.
        AddDataSourceDataType srcType = _gisView3DSceneViewModel is { AddDataStartedForModel: true }
          ? AddDataSourceDataType._3DModel
          : SelectedDataSourceDataType;
        bool repairAvailable = _step1ViewModel.InputDataType == AddDataInputDataType.Layer;
        // ??= keeps any Step 2 the constructor already built, together with the settings applied
        // to it there.
        _step2ViewModel ??= new Step2ViewModel(_idfPath,
          RepairMode ? Strings.SelectDataSourceToRepairLayerFrom : Strings.SelectDataSourceToAddDataFrom, srcType,
          allowRemote,
          repairAvailable);
        return _step2ViewModel;
      }

      if (CurrentStep == _step2ViewModel)
      {
        // Cleared so that nodes from an earlier visit to a Step 3 do not reach Finish after a
        // different source is chosen.
        _selectedGdbNodes = null;
        if (_step1ViewModel.InputDataType == AddDataInputDataType.Layer)
        {
          switch (_step2ViewModel.SourceDataType)
          {
            case AddDataSourceDataType.File: // GIS datasource, like Shapefile
            {
              var dlg = new OpenFileDialogViewModel();
              var builder = new FileDialogFilterBuilder(null);
              builder.Add("ESRI Shapefile", "shp");
              builder.Add("GML File (*.gml)", ".gml");
              // Access, raster, image and .qlr filters are added only for a GIS view, a database
              // view or a background-layer repair; other targets get shapefile and GML only.
              if (_gvModel != null || _dbViewModel != null || _bgLayerNode != null)
              {
                builder.Add("Microsoft Access Database (.accdb)", "accdb");
                builder.Add("GeoTIF", "tif", "tiff");
                builder.Add("JPEG", "jpg");
                builder.Add("PNG", "png");
                builder.Add("SID", "sid");
                builder.Add("QGIS Layer file", "qlr");
              }

              dlg.Filter = builder.GetFilter();
              // A repair replaces one source, so only one file can be picked.
              dlg.Multiselect = !RepairMode;
              dlg.Title = RepairMode ? Strings.RepairDataSource : Strings.AddLayer;
              dlg.InitialDirectory = ZentafenOptions.GetInitialFolder(OpenType.AddDataToView);
              // With no remembered folder, the dialog falls back to the Gisdata folder of the
              // project site. Without a session the initial folder stays empty.
              if (string.IsNullOrWhiteSpace(dlg.InitialDirectory) && _dbSession != null)
              {
                dlg.InitialDirectory = Path.Combine(_dbSession.IdfFile.SitePath, "Gisdata");
              }

              // Reset on every attempt, so entries from an earlier or cancelled pick are never
              // applied.
              _layersToUpdate = new List<LayerToUpdate>();

              var exitOk = DialogService.Instance.ShowOpenFileDialog(this, dlg);
              if (exitOk == true)
              {
                _selectedItems = new List<string>(dlg.FileNames);
                // Collects the Step 4 text, one path per line: first the chosen files, then any
                // sibling that will be redirected along with them.
                var sbBox = new StringBuilder();
                foreach (string fileOnDisk in dlg.FileNames)
                {
                  sbBox.AppendLine(fileOnDisk);
                }

                if (RepairMode)
                {
                  if (_mapControl != null)
                  {
                    // newFile is the single selected file, and oldFile is the broken source being
                    // replaced. A target that is neither a layer nor a background node throws.
                    string newFile = dlg.FileNames[0];
                    string oldFile;
                    if (_targetLayer != null)
                    {
                      oldFile = MapUtils.GetDataSourcePathFromLayer(_targetLayer);
                    }
                    else if(_bgLayerNode != null)
                    {
                      oldFile = _bgLayerNode.BackgroundLayer.FileName;
                    }
                    else 
                    {
                      throw new ApplicationException("Unknown repair mode!");
                    }
                    
                    // A raster or other non-feature target is stored with a null FeatureLayer;
                    // Finish then falls back to _targetLayer.
                    _layersToUpdate.Insert(0, new LayerToUpdate(_targetLayer as IFeatureLayer, _targetGisLayer, 
                      _bgLayerNode, null,
                      oldFile, newFile));
                    // A source containing "Feature Class:" has no folder or file name to compare,
                    // so both values are empty and no sibling matches by name.
                    string folder = oldFile.Contains("Feature Class:") ? "" : Path.GetDirectoryName(oldFile);
                    string shpFileName = oldFile.Contains("Feature Class:") ? "" : Path.GetFileName(oldFile);
                    string dirOfNewFile = Path.GetDirectoryName(newFile);
                    string nameOfNewFile = Path.GetFileName(newFile);

                    // Siblings move only when the new file keeps the old file's name. Then other
                    // broken layers from the same old folder are pointed at the new folder, if a
                    // file with their own name exists there. For example, old C:\a\roads.shp and
                    // new D:\b\roads.shp turn a broken C:\a\rivers.shp into D:\b\rivers.shp when
                    // that file exists.
                    if (dirOfNewFile != null)
                    {
                      if (_bgLayerNode == null)
                      {
                        // Candidates are invalid map layers. IsLayersEqual leaves out the target,
                        // which is already first in the list.
                        foreach (var layer in _mapControl.GetAllLayers().Where(lyr => !lyr.Valid && !MapUtils.IsLayersEqual(_targetLayer, lyr)))
                        {
                          if (layer is IFeatureLayer fl)
                          {
                            string dataSource = MapUtils.GetDataSourcePathFromLayer(fl);
                            if (dataSource != null)
                            {
                              if (shpFileName == nameOfNewFile)
                              {
                                string dirName = Path.GetDirectoryName(dataSource);
                                string shpName = Path.GetFileName(dataSource);
                                if (dirName == folder)
                                {
                                  // Create files from new base name and see if the files exist
                                  string fullName = Path.Combine(dirOfNewFile, shpName);
                                  if (File.Exists(fullName))
                                  {
                                    sbBox.AppendLine(fullName);
                                    // The matching GIS layer record, if any, is stored so that
                                    // Finish can rewrite its table source path.
                                    var gisLayer = _gisViewContent.Layers
                                      .FirstOrDefault(l => MapUtils.IsLayersEqual(l.Layer, layer));
                                    _layersToUpdate.Add(new LayerToUpdate(fl, gisLayer, null, null, 
                                      dataSource, fullName));
                                  }
                                }
                              }
                            }
                          }
                        }
                      }
                      else
                      {
                        // For a background node, the candidates are its broken siblings under the
                        // same parent.
                        var bgLayerArray = _bgLayerNode.Parent.Children.Where(n => n.DataSourceBroken && n != _bgLayerNode)
                          .ToList();
                        foreach (var ch in bgLayerArray)
                        {
                          string shpFile = ch.BackgroundLayer.FileName;
                          if (shpFileName == nameOfNewFile)
                          {
                            // Geodatabase sources have the form "folder\name.gdb|FeatureClass".
                            // The .gdb folder name is searched for in the new directory and the
                            // feature-class part is kept. For example, C:\a\x.gdb|pts with new
                            // directory D:\b gives D:\b\x.gdb|pts, provided D:\b\x.gdb exists.
                            if (MapUtils.IsFileGdbPath(shpFile))
                            {
                              string gdbPath = shpFile;
                              int index = gdbPath.IndexOf('|');
                              if (index != -1)
                              {
                                var part1 = gdbPath.Substring(0, index);
                                string gdbName = Path.GetFileName(part1);
                                if (part1 != null)
                                {
                                  string folderPart2 = gdbPath.Substring(index + 1, gdbPath.Length - (index + 1));

                                  string newGdbPath = Path.Combine(dirOfNewFile, gdbName);
                                  if (Directory.Exists(newGdbPath))
                                  {
                                    // gdb|FeatureClass
                                    string fullName = newGdbPath + '|' + folderPart2; 
                                    sbBox.AppendLine(fullName);
                                    // Geodatabase nodes exist only if that Step 3 was visited, so
                                    // nodeFromPath can be null.
                                    GdbLayerTreeItemViewModel nodeFromPath = _step3aGdbLayersViewModel?.GetNodeByPath(fullName);
                                    _layersToUpdate.Add(new LayerToUpdate(null, null, ch, nodeFromPath,
                                      gdbPath, fullName));
                                  }
                                }
                              }
                            }
                            else
                            {
                              string dirName = Path.GetDirectoryName(shpFile);
                              string shpName = Path.GetFileName(shpFile);
                              if (shpName != null && dirName == folder)
                              {
                                // Create files from new base name and see if the files exist
                                string fullName = Path.Combine(dirOfNewFile, shpName);
                                if (File.Exists(fullName))
                                {
                                  sbBox.AppendLine(fullName);
                                  GdbLayerTreeItemViewModel nodeFromPath = null;
                                  if (_step3aGdbLayersViewModel != null)
                                  {
                                    nodeFromPath = _step3aGdbLayersViewModel.GetNodeByPath(fullName);
                                  }
                                  _layersToUpdate.Add(new LayerToUpdate(null, null, ch, nodeFromPath,
                                    shpFile, fullName));
                                }
                              }
                            }
                          }
                        }
                      }
                    }
                  }

                  // Update Scene if necessary
                  if (_targetSceneItemToRepair != null)
                  {
                    // A scene-layer repair takes effect here, before Finish: the path is rewritten
                    // and the layer reloaded. Finish later writes the same first path again.
                    string dataSourceFile = dlg.FileNames[0];
                    if (_targetSceneItemToRepair.SceneLayer != null)
                    {
                      _targetSceneItemToRepair.SceneLayer.Source.Path = dataSourceFile;
                      _targetSceneItemToRepair.GisView3DSceneViewModel
                        .ReloadExternalSceneLayer(_targetSceneItemToRepair.SceneLayer);
                    }
                  }

                }

                // Step 4 receives the newline-separated paths gathered above as its text.
                _step4ViewModel = new Step4ViewModel(sbBox.ToString(), _step1ViewModel.InputDataType,
                  _gisView3DSceneViewModel != null, RepairMode);

                return _step4ViewModel;
              }

              return _step2ViewModel;
            }

            case AddDataSourceDataType.Mdb: // ESRI Personal Geodatabase, where FeatureClasses are saved as tables in tableName_Shape
            {
              var dlg = new OpenFileDialogViewModel();
              // A personal geodatabase file is opened by the geodatabase layer step, which lists
              // its contents for selection.
              dlg.Filter = string.Format("{0} (*.mdb)|*.mdb", Strings.Layers);
              dlg.Multiselect = false;
              dlg.Title = RepairMode ? Strings.RepairDataSource : Strings.AddLayer;
              // The remembered personal-geodatabase folder is tried first, then the Access tables
              // folder.
              dlg.InitialDirectory = ZentafenOptions.GetInitialFolder(OpenType.AddDataToView_PGeodatabase);
              if (string.IsNullOrWhiteSpace(dlg.InitialDirectory))
              {
                dlg.InitialDirectory = ZentafenOptions.GetInitialFolder(OpenType.AccesTablesAdd);
              }
              var exitOk = DialogService.Instance.ShowOpenFileDialog(this, dlg);
              if (!(exitOk.HasValue && exitOk.Value))
              {
                return _step2ViewModel;
              }
              _step3aGdbLayersViewModel = new Step3GdbLayersViewModel(dlg.FileName, _dbSession, _targetType, RepairMode,
                _targetLayer, _bgLayerNode);
              return _step3aGdbLayersViewModel;
            }

            case AddDataSourceDataType.Gdb:
            {
              // A file geodatabase is a folder, so a folder browser is used, and only a selection
              // ending in ".gdb" moves on.
              var dlg = new FolderBrowserDialogViewModel();
              // In repair mode the dialog starts at the current source's folder. It tries, in
              // order, a dynamic GIS layer's path, the GIS table's source path, and the part
              // before "|" in the layer's own source, then falls back to the project file's
              // folder.
              if (RepairMode)
              {
                if (_targetGisLayer is DynamicGisLayer gis)
                {
                  dlg.SelectedPath = MapUtils.GetSourceDirectory(gis.Source.Path);
                }
                else if (_targetGisLayer?.GISTable?.Source != null)
                {
                  dlg.SelectedPath = MapUtils.GetSourceDirectory(_targetGisLayer.GISTable.Source.Path);
                }
                else if (_targetLayer != null)
                {
                  string dataSource = MapUtils.GetDataSourcePathFromLayer(_targetLayer);
                  if (!string.IsNullOrWhiteSpace(dataSource))
                  {
                    var parts = dataSource.Split('|');
                    if (parts.Length == 2) // e.g. c:\GisData\GeoPandas\Master_Tiles.gdb|FeatureLayer
                    {
                      dlg.SelectedPath = Path.GetDirectoryName(parts[0]);
                    }
                  }
                }
                
                if (string.IsNullOrWhiteSpace(dlg.SelectedPath))
                {
                  dlg.SelectedPath = Path.GetDirectoryName(_idfPath);
                }
              }

              // Outside repair, or when nothing was found, the remembered folder and then the
              // site's Gisdata folder are used. The latter needs a session.
              if (string.IsNullOrWhiteSpace(dlg.SelectedPath))
              {
                dlg.SelectedPath = ZentafenOptions.GetInitialFolder(OpenType.AddDataToView_GeodatabaseFolder);
              }

              if (string.IsNullOrWhiteSpace(dlg.SelectedPath))
              {
                dlg.SelectedPath = Path.Combine(_dbSession.IdfFile.SitePath, "Gisdata");
              }

              dlg.Description = Strings.AddLayer;

              var res = DialogService.Instance.ShowFolderBrowserDialog(this, dlg);
              // EndsWith is case-sensitive here, so a folder ending in ".GDB" sends the user back
              // to Step 2.
              if (res == true && !string.IsNullOrWhiteSpace(dlg.SelectedPath) && dlg.SelectedPath.EndsWith(".gdb"))
              {
                _step3aGdbLayersViewModel = new Step3GdbLayersViewModel(dlg.SelectedPath, _dbSession, _targetType,
                  RepairMode,
                  _targetLayer, _bgLayerNode);
                // The folder is remembered only when the first tree item lists children, that is,
                // when the geodatabase showed some content.
                if (_step3aGdbLayersViewModel.TreeItems.FirstOrDefault()?.Children.Any() == true)
                {
                  ZentafenOptions.SetInitialFolder(OpenType.AddDataToView_GeodatabaseFolder,
                    dlg.SelectedPath);
                }

                return _step3aGdbLayersViewModel;
              }

              return _step2ViewModel;
            }
            
            case AddDataSourceDataType.Database:
            {
              // The project database is opened from the file chosen in Step 2. If no session is
              // created, the wizard stays on Step 2.
              _idfPath = _step2ViewModel.IdfPath;

              var idfFile = IdfFile.Load(_idfPath);
              _dbSession =
                DbaSession.CreateNewSession(DialogService.Instance, idfFile);
              if (_dbSession == null) return _step2ViewModel;
              _step3aLayerViewModel = new Step3aLayerViewModel(_idfPath, _dbSession);
              return _step3aLayerViewModel;
            }
            case AddDataSourceDataType.Wms: // Internet map
            {
              // A new WMS step is made on each visit, so an earlier URL and layer choices are not
              // kept.
              _step3WmsLayersViewModel = new Step3WmsLayersViewModel();
              return _step3WmsLayersViewModel;
            }

            case AddDataSourceDataType._3DModel:
            {
              var dlg = new OpenFileDialogViewModel();
              var builder = new FileDialogFilterBuilder(null);
              builder.Add("Shapefile with Z-values", ".shp");
              builder.Add("Wavefront obj-file", ".obj");
              builder.Add("Agisoft Tile Archive", ".zip");
              builder.Add("Intrasis Tile Model", ".itm");
              builder.Add("Intrasis Object Model", ".iom");
              dlg.Filter = builder.GetFilter();
              dlg.DefaultExt = builder.GetDefaultExt();
              dlg.Multiselect = false;
              dlg.Title = Strings.AddLayer;
              dlg.InitialDirectory = ZentafenOptions.GetInitialFolder(OpenType.AddData3DModel);

              var exitOk = DialogService.Instance.ShowOpenFileDialog(this, dlg);
              
              
              if (!(exitOk.HasValue && exitOk.Value))
              {
                return _step2ViewModel;
              }

              // A shapefile picked in the 3D dialog switches Step 2 to File. Finish then adds it
              // through the file branch, which also handles rows marked for the scene.
              if (_step2ViewModel.SourceDataType == AddDataSourceDataType._3DModel)
              {
                if (dlg.FileNames.Any(MapUtils.IsShapefilePath))
                {
                  _step2ViewModel.SourceDataType = AddDataSourceDataType.File;
                }
              }
              _selectedItems = new List<string>(dlg.FileNames);
              // Step 4 gets the single chosen path. The folder is remembered only when Step 4
              // found something to add.
              _step4ViewModel = new Step4ViewModel(dlg.FileName, _step1ViewModel.InputDataType,
                _gisView3DSceneViewModel != null, RepairMode, true);
              if (_step4ViewModel.Layers.Any())
              {
                ZentafenOptions.SetInitialFolder(OpenType.AddData3DModel, Path.GetDirectoryName(dlg.FileName));
              }

              return _step4ViewModel;
            }

          case AddDataSourceDataType.GeoPackage:
            {
              var dlg = new OpenFileDialogViewModel();
              var builder = new FileDialogFilterBuilder(null);
              builder.Add("GeoPackage", ".gpkg");
              dlg.Filter = builder.GetFilter();
              dlg.DefaultExt = builder.GetDefaultExt();
              dlg.Multiselect = false;
              dlg.Title = Strings.AddLayer;
              dlg.InitialDirectory = ZentafenOptions.GetInitialFolder(OpenType.AddLayersFromGPackage);

              var exitOk = DialogService.Instance.ShowOpenFileDialog(this, dlg);
              if (!(exitOk.HasValue && exitOk.Value))
              {
                return _step2ViewModel;
              }

              _selectedItems = new List<string>(dlg.FileNames);
              // Repairing a .qlr group or one of its children skips the layer choice: the
              // GeoPackage path goes straight to Step 4, and Finish passes Step 4's content to the
              // group repair.
              if (RepairMode)
              {
                if (_targetLayer is IGroupLayer {IsQlrGroupLayerOrParentIs: true })
                {
                  _step4ViewModel = new Step4ViewModel(dlg.FileName, _step1ViewModel.InputDataType,
                    _gisView3DSceneViewModel != null, RepairMode);
                  return _step4ViewModel;
                }

                if (_targetLayer is IChildLayer {ParentGroupLayer.IsQlrGroupLayerOrParentIs: true})
                {
                  _step4ViewModel = new Step4ViewModel(dlg.FileName, _step1ViewModel.InputDataType,
                    _gisView3DSceneViewModel != null, RepairMode);
                  return _step4ViewModel;
                }
              }

              // Otherwise the GeoPackage's layers are listed for selection, and the folder is
              // remembered only if any layers were found.
              _step3GeoPackageLayersViewModel = new Step3GeoPackageLayersViewModel(dlg.FileName, _dbSession, _targetType, RepairMode,
                _targetLayer, _bgLayerNode);
              if (_step3GeoPackageLayersViewModel.TreeItems.FirstOrDefault()?.Children.Any() == true)
              {
                ZentafenOptions.SetInitialFolder(OpenType.AddLayersFromGPackage, Path.GetDirectoryName(dlg.FileName));
              }

              return _step3GeoPackageLayersViewModel;
            }
          }
        }

        // Table input reuses the Step 2 source types but opens table-oriented dialogs and steps.
        if (_step1ViewModel.InputDataType == AddDataInputDataType.Table)
        {
          switch (_step2ViewModel.SourceDataType)
          {
            case AddDataSourceDataType.File: // Spreadsheet Excel/Txt
            {
              var dlg = new OpenFileDialogViewModel();
              var builder = new FileDialogFilterBuilder(null);
              builder.Add("Microsoft Access Database (.accdb)", "accdb");
              builder.Add("dBase File (*.dbf)", ".dbf");
              builder.Add("Excel Workbook (*.xlsx)", ".xlsx");
              builder.Add("Text Document (*.txt)", ".txt");
              dlg.Filter = builder.GetFilter();
              dlg.DefaultExt = builder.GetDefaultExt();
              // Several table files can be added at once, and Step 4 shows them one per line.
              dlg.Multiselect = true;
              dlg.Title = Strings.AddTable;
              dlg.InitialDirectory = ZentafenOptions.GetInitialFolder(OpenType.AddTableFiles);
              var exitOk = DialogService.Instance.ShowOpenFileDialog(this, dlg);
              if (exitOk.HasValue && exitOk.Value)
              {
                _selectedItems = new List<string>(dlg.FileNames);
                string filenames = string.Join("\n", dlg.FileNames);
                _step4ViewModel = new Step4ViewModel(filenames, _step1ViewModel.InputDataType, false, RepairMode);
                ZentafenOptions.SetInitialFolder(OpenType.AddTableFiles, Path.GetDirectoryName(dlg.FileName));
                return _step4ViewModel;
              }

              return _step2ViewModel;
            }

            case AddDataSourceDataType.Mdb: // Personal Geodatabase
            {
              // The filter lists only .accdb, but the result is routed by extension: .mdb goes to
              // the geodatabase step, .accdb to the Access tables step, and any other name back to
              // Step 2.
              var gdbPg = new OpenFileDialogViewModel();
              var builder = new FileDialogFilterBuilder(null);
              builder.Add("Microsoft Access Database (.accdb)", "accdb");
              gdbPg.Filter = builder.GetFilter();
              gdbPg.DefaultExt = builder.GetDefaultExt();
              gdbPg.Multiselect = false;
              gdbPg.Title = Strings.AddTable;
              gdbPg.InitialDirectory = ZentafenOptions.GetInitialFolder(OpenType.AccesTablesAdd);
              if (string.IsNullOrWhiteSpace(gdbPg.InitialDirectory))
              {
                gdbPg.InitialDirectory = ZentafenOptions.GetInitialFolder(OpenType.AddDataToView_PGeodatabase);
              }

              var exitOk = DialogService.Instance.ShowOpenFileDialog(this, gdbPg);
              if (exitOk.HasValue && exitOk.Value)
              {
                // The folder is remembered before the extension check, even when the file is then
                // routed back to Step 2.
                ZentafenOptions.SetInitialFolder(OpenType.AccesTablesAdd, Path.GetDirectoryName(gdbPg.FileName));
                if (gdbPg.FileName.EndsWith(".mdb"))
                {
                  _step3aGdbLayersViewModel = new Step3GdbLayersViewModel(gdbPg.FileName, _dbSession, _targetType,
                    RepairMode,
                    _targetLayer, _bgLayerNode);
                  return _step3aGdbLayersViewModel;
                }

                if (gdbPg.FileName.EndsWith(".accdb"))
                {
                  _step3AccessTablesViewModel = new Step3AccessTablesViewModel(gdbPg.FileName, _targetType);
                  return _step3AccessTablesViewModel;
                }
              }

              return _step2ViewModel;
            }

            case AddDataSourceDataType.Gdb: // ESRI Geodatabase
            {
              var dlg = new FolderBrowserDialogViewModel();
              dlg.Description = Strings.AddTable;

              if (RepairMode)
              {
                // Repair starts at the current source's folder, or else at the project file's
                // folder.
                if (_targetGisLayer is DynamicGisLayer gl && gl.Source?.Path != null)
                {
                  dlg.SelectedPath = MapUtils.GetSourceDirectory(gl.Source.Path);
                }
                else if(_targetGisLayer?.GISTable?.Source != null)
                {
                  dlg.SelectedPath = MapUtils.GetSourceDirectory(_targetGisLayer.GISTable.Source.Path);
                }
                else
                {
                  dlg.SelectedPath = Path.GetDirectoryName(_idfPath);
                }
              }

              if (string.IsNullOrWhiteSpace(dlg.SelectedPath))
              {
                dlg.SelectedPath = ZentafenOptions.GetInitialFolder(OpenType.AddData_Gdb);
              }

              // If still empty, the project file's folder is used, or the site's Gisdata folder
              // when no project path is known.
              if (string.IsNullOrWhiteSpace(dlg.SelectedPath))
              {
                if (!string.IsNullOrWhiteSpace(_idfPath))
                {
                  dlg.SelectedPath = Path.GetDirectoryName(_idfPath);
                }
                else
                {
                  dlg.SelectedPath = Path.Combine(_dbSession.IdfFile.SitePath, "Gisdata");
                }
              }
              // Last fallback, so the folder browser never receives a null start path.
              dlg.SelectedPath ??= Directory.GetCurrentDirectory();

              var exitOk = DialogService.Instance.ShowFolderBrowserDialog(this, dlg);
              if (exitOk == true && dlg.SelectedPath.EndsWith(".gdb"))
              {
                _step3aGdbLayersViewModel = new Step3GdbLayersViewModel(dlg.SelectedPath, _dbSession, _targetType,
                  RepairMode,
                  _targetLayer, _bgLayerNode, false);
                if (_step3aGdbLayersViewModel.TreeItems.FirstOrDefault()?.Children.Any() == true)
                {
                  ZentafenOptions.SetInitialFolder(OpenType.AddData_Gdb, Path.GetDirectoryName(dlg.SelectedPath));
                }
                return _step3aGdbLayersViewModel;
              }

              return _step2ViewModel;
            }

            case AddDataSourceDataType.GeoPackage:
            {
              var dlg = new OpenFileDialogViewModel();
              var builder = new FileDialogFilterBuilder(null);
              builder.Add("GeoPackage", ".gpkg");
              dlg.Filter = builder.GetFilter();
              dlg.DefaultExt = builder.GetDefaultExt();
              dlg.Multiselect = false;
              dlg.Title = Strings.AddLayer;
              dlg.InitialDirectory = ZentafenOptions.GetInitialFolder(OpenType.AddLayersFromGPackage);

              var exitOk = DialogService.Instance.ShowOpenFileDialog(this, dlg);
              if (!(exitOk.HasValue && exitOk.Value))
              {
                return _step2ViewModel;
              }

              // Kept so that Finish and repair can read the chosen GeoPackage path.
              _selectedItems = dlg.FileNames.ToList();
              _step3GeoPackageLayersViewModel = new Step3GeoPackageLayersViewModel(dlg.FileName, _dbSession, _targetType, RepairMode,
                _targetLayer, _bgLayerNode, false);
              if (_step3GeoPackageLayersViewModel.TreeItems.FirstOrDefault()?.Children.Any() == true)
              {
                ZentafenOptions.SetInitialFolder(OpenType.AddLayersFromGPackage, Path.GetDirectoryName(dlg.FileName));
              }

              return _step3GeoPackageLayersViewModel;
            }

            case AddDataSourceDataType.Database:
            {
              // Same as the layer case, except the next step lists the database's tables.
              _idfPath = _step2ViewModel.IdfPath;

              var idfFile = IdfFile.Load(_idfPath);
              _dbSession =
                DbaSession.CreateNewSession(DialogService.Instance, idfFile);
              if (_dbSession == null) return _step2ViewModel;
              _step3aTableViewModel = new Step3aTableViewModel(_step2ViewModel.IdfPath, _dbSession);
              return _step3aTableViewModel;
            }
          }
        }
      }

      // When leaving the database layer step, its selection decides Step 4.
      if (_step3aLayerViewModel != null && CurrentStep == _step3aLayerViewModel)
      {
        // The database layer step is checked first, and its selection object goes straight to Step
        // 4.
        var item = _step3aLayerViewModel.GetSelection();
        _step4ViewModel = new Step4ViewModel(item, _step1ViewModel.InputDataType, _gisView3DSceneViewModel != null, RepairMode);
        return _step4ViewModel;
      }

      // Any step implementing IStep3ViewModel describes its own selection as text. This test runs
      // before the geodatabase, GeoPackage, Access and WMS checks below.
      if (CurrentStep is IStep3ViewModel step3ViewModel)
      {
        string filenames = step3ViewModel.GetSelectionDescription();
        _step4ViewModel = new Step4ViewModel(filenames, _step1ViewModel.InputDataType, _gisView3DSceneViewModel != null, RepairMode);
        return _step4ViewModel;
      }

      // Leaving the geodatabase step records the selected nodes and the container path. In repair
      // mode the first selected node becomes the new source, and siblings in the old container are
      // looked for.
      if (CurrentStep == _step3aGdbLayersViewModel)
      {
        _selectedGdbNodes = _step3aGdbLayersViewModel.GetSelectedNodes();
        _gdbSource = _step3aGdbLayersViewModel.Source;
        var nodes = _step3aGdbLayersViewModel.GetSelectedNodes();
        StringBuilder sbBox = new StringBuilder(_step3aGdbLayersViewModel.GetLayersInformation());
        if (RepairMode)
        {
          // Requires at least one selected node.
          string newFile = nodes[0].Path;

          string oldFile;
          if (_targetLayer != null)
          {
            oldFile = MapUtils.GetDataSourcePathFromLayer(_targetLayer as IFeatureLayer);
          }
          else if(_bgLayerNode != null)
          {
            oldFile = _bgLayerNode.BackgroundLayer.FileName;
          }
          else 
          {
            throw new ApplicationException("Unknown repair mode!");
          }
          // Rebuilt here, so entries from the file-dialog path are dropped.
          _layersToUpdate = new List<LayerToUpdate>();
          _layersToUpdate.Insert(0, new LayerToUpdate(_targetLayer as IFeatureLayer, _targetGisLayer, _bgLayerNode, nodes[0], 
            oldFile, newFile));

        // Sibling matching needs both paths in "container|item" form; otherwise only the chosen
        // layer is repaired.
        int indexOldGdb = oldFile.IndexOf('|');
          int indexNewGdb = newFile.IndexOf('|');

          if (indexOldGdb != -1 && indexNewGdb != -1)
          {
            var oldPart1 = oldFile.Substring(0, indexOldGdb);
            var newPart1 = newFile.Substring(0, indexNewGdb);
            // If the new node is not in the container the step was opened on, Step 4 shows the
            // node list and no siblings are collected.
            if (newPart1 != _gdbSource)
            {
              _step4ViewModel = new Step4ViewModel(_selectedGdbNodes, _step1ViewModel.InputDataType, 
                _gisView3DSceneViewModel != null, RepairMode);
              return _step4ViewModel;
            }

            var oldPart2 = oldFile.Substring(indexOldGdb + 1, oldFile.Length - (indexOldGdb + 1));
            var newPart2 = newFile.Substring(indexNewGdb + 1, newFile.Length - (indexNewGdb + 1));
            // Siblings move only when the feature-class name is unchanged. For example, with old
            // C:\a\x.gdb|pts and new D:\b\y.gdb|pts, a broken C:\a\x.gdb|lines becomes
            // D:\b\y.gdb|lines, but only if the step lists that node.
            if (oldPart2 == newPart2)
            {
              // Gdb|FeatureClass
              // Now, find any other layers from the same .gdb
              if (_bgLayerNode == null)
              {
                // Invalid map layers other than the target are the candidates, as in the
                // file-dialog path.
                foreach (var layer in _mapControl.GetAllLayers().Where(
                           lyr => !lyr.Valid && !MapUtils.IsLayersEqual(_targetLayer, lyr)))
                {
                  if (layer is IFeatureLayer fl)
                  {
                    string dataSource = MapUtils.GetDataSourcePathFromLayer(fl);
                    if (dataSource != null)
                    {
                      if (MapUtils.IsFileGdbPath(dataSource))
                      {
                        string gdbPath = dataSource;
                        int index = gdbPath.IndexOf('|');
                        string part1 = index != -1 ? gdbPath.Substring(0, index) : null;
                        if (part1 != null && part1 == oldPart1)
                        {
                          string part2 = gdbPath.Substring(index + 1, gdbPath.Length - (index + 1));

                          // gdb|FeatureClass
                          string fullName = newPart1 + '|' + part2; 
                          GdbLayerTreeItemViewModel nodeFromPath = _step3aGdbLayersViewModel.GetNodeByPath(fullName);
                          if (nodeFromPath != null)
                          {
                            sbBox.AppendLine();
                            sbBox.Append(fullName);
                            var gisLayer = _gisViewContent.Layers
                              .FirstOrDefault(l => MapUtils.IsLayersEqual(l.Layer, layer));
                            _layersToUpdate.Add(new LayerToUpdate(fl, gisLayer, null, nodeFromPath, 
                              gdbPath, fullName));
                          }
                        }
                      }

                      else
                      {
                        // Regular Shapefile
                        string shpFile = MapUtils.GetDataSourcePathFromLayer(fl);
                        // Broken shapefile layers, whatever their old folder, are pointed at the
                        // folder holding the new container if a file with their name exists there.
                        // For example, C:\a\r.shp with new D:\b\y.gdb|pts gives D:\b\r.shp.
                        string newFolder = Path.GetDirectoryName(newPart1);
                        string oldFileName = Path.GetFileName(shpFile);
                        string fullNameWithoutSuffix = newFolder != null ? Path.Combine(newFolder, oldFileName) : null;
                        if (fullNameWithoutSuffix != null && File.Exists(fullNameWithoutSuffix))
                        {
                          sbBox.AppendLine();
                          sbBox.Append(fullNameWithoutSuffix);
                          var gisLayer = _gisViewContent.Layers
                            .FirstOrDefault(l => MapUtils.IsLayersEqual(l.Layer, layer));
                          _layersToUpdate.Add(new LayerToUpdate(fl, gisLayer, null, null,
                            shpFile, fullNameWithoutSuffix));
                        }
                      }
                    }
                  }
                }
              }

              // New base name and parts are the same, so we find all other layers from the same .gdb
              else
              {
                // Background siblings are matched the same way, but geodatabase entries are added
                // even when the step has no node for their path.
                var bgLayerArray = _bgLayerNode.Parent.Children.Where(n => n.DataSourceBroken && n != _bgLayerNode)
                  .ToList();
                foreach (var ch in bgLayerArray)
                {
                  string shpFile = ch.BackgroundLayer.FileName;
                  if (shpFile != null)
                  {
                    if (MapUtils.IsFileGdbPath(shpFile))
                    {
                      string gdbPath = shpFile;
                      int index = gdbPath.IndexOf('|');
                      string part1 = index != -1 ? gdbPath.Substring(0, index) : null;
                      if (part1 != null && part1 == oldPart1)
                      {
                        string part2 = gdbPath.Substring(index + 1, gdbPath.Length - (index + 1));
                        string fullName = newPart1 + '|' + part2; // gdb|FeatureClass
                        sbBox.AppendLine();
                        sbBox.Append(fullName);
                        GdbLayerTreeItemViewModel nodeFromPath = _step3aGdbLayersViewModel.GetNodeByPath(fullName);
                        _layersToUpdate.Add(new LayerToUpdate(null, null, ch, nodeFromPath,
                          shpFile, fullName));
                      }
                    }
                    else
                    {
                      string shpFolder = Path.GetDirectoryName(newPart1);
                      string shpFileName = Path.GetFileName(shpFile);
                      string fullNameWithoutSuffix = shpFolder != null && shpFileName != null ? Path.Combine(shpFolder, shpFileName) : null;
                      if (fullNameWithoutSuffix != null && File.Exists(fullNameWithoutSuffix))
                      {
                        sbBox.AppendLine();
                        sbBox.Append(fullNameWithoutSuffix);
                        _layersToUpdate.Add(new LayerToUpdate(null, null, ch, null,
                          shpFile, fullNameWithoutSuffix));
                      }
                    }
                  }
                }
              }
            }
          }
        }
        
        // A repair shows the collected paths as text, while adding shows the selected nodes.
        if (RepairMode)
        {
          _step4ViewModel = new Step4ViewModel(sbBox.ToString(), _step1ViewModel.InputDataType, 
            _gisView3DSceneViewModel != null, RepairMode);
        }
        else
        {
          _step4ViewModel = new Step4ViewModel(_selectedGdbNodes, _step1ViewModel.InputDataType,
            _gisView3DSceneViewModel != null, RepairMode);
        }
        return _step4ViewModel;
      }
      
      // Follows the same flow as the geodatabase step, but for a GeoPackage selection.
      if (CurrentStep == _step3GeoPackageLayersViewModel)
      {
        _selectedGdbNodes = _step3GeoPackageLayersViewModel.GetSelectedNodes();
        _gdbSource = _step3GeoPackageLayersViewModel.Source;
        StringBuilder sbBox = new StringBuilder(_step3GeoPackageLayersViewModel.GetLayersInformation());
        if (RepairMode)
        {
          var nodes = _selectedGdbNodes;
          string newFile = nodes[0].Path;

          string oldFile;
          // The target is tried as a feature layer, then as a background node, then as a labels
          // layer; any other target throws. For a labels layer the old source is
          // "source|labelClass", for example "C:\d\a.gpkg|roads".
          if (_targetLayer is IFeatureLayer recentFeatureLayer)
          {
            oldFile = MapUtils.GetDataSourcePathFromLayer(recentFeatureLayer);
          }
          else if(_bgLayerNode != null)
          {
            oldFile = _bgLayerNode.BackgroundLayer.FileName;
          }
          else if(_targetLayer is ILabelsLayer)
          {
            var oldDataSource = MapUtils.GetDataSourcePathFromLayer(_targetLayer, out var labelClassName);
            if (oldDataSource != null && labelClassName != null)
            {
              oldFile = oldDataSource + '|' + labelClassName;
            }
            else
            {
              throw new ApplicationException("Unknown repair mode!");
            }
          }
          else 
          {
            throw new ApplicationException("Unknown repair mode!");
          }
          _layersToUpdate = new List<LayerToUpdate>();
          _layersToUpdate.Insert(0, new LayerToUpdate(_targetLayer as IFeatureLayer, _targetGisLayer, _bgLayerNode, _selectedGdbNodes[0], 
            oldFile, newFile));

          // The container and item parts are compared as in the geodatabase step above.
          int indexOldGdb = oldFile.IndexOf('|');
          int indexNewGdb = newFile.IndexOf('|');

          if (indexOldGdb != -1 && indexNewGdb != -1)
          {
            var oldPart1 = oldFile.Substring(0, indexOldGdb);
            var newPart1 = newFile.Substring(0, indexNewGdb);
            if (newPart1 != _gdbSource)
            {
              _step4ViewModel = new Step4ViewModel(_selectedGdbNodes, _step1ViewModel.InputDataType, 
                _gisView3DSceneViewModel != null, RepairMode);
              return _step4ViewModel;
            }

            var oldPart2 = oldFile.Substring(indexOldGdb + 1, oldFile.Length - (indexOldGdb + 1));
            var newPart2 = newFile.Substring(indexNewGdb + 1, newFile.Length - (indexNewGdb + 1));
            if (oldPart2 == newPart2)
            {
              // Gdb|FeatureClass
              // Now, find any other layers from the same .gdb
              if (_bgLayerNode == null)
              {
                foreach (var layer in _mapControl.GetLayersAsFlattenedList().Where(
                           lyr => !lyr.Valid && !MapUtils.IsLayersEqual(_targetLayer, lyr)))
                {
                  if (layer is IFeatureLayer fl)
                  {
                    string dataSource = MapUtils.GetDataSourcePathFromLayer(fl);
                    if (dataSource != null)
                    {
                      if (MapUtils.IsFileGdbPath(dataSource))
                      {
                        string gdbPath = dataSource;
                        int index = gdbPath.IndexOf('|');
                        string part1 = index != -1 ? gdbPath.Substring(0, index) : null;
                        if (part1 != null && part1 == oldPart1)
                        {
                          string part2 = gdbPath.Substring(index + 1, gdbPath.Length - (index + 1));

                          // gdb|FeatureClass
                          string fullName = newPart1 + '|' + part2; 
                          GdbLayerTreeItemViewModel nodeFromPath = _step3aGdbLayersViewModel.GetNodeByPath(fullName);
                          if (nodeFromPath != null)
                          {
                            sbBox.AppendLine();
                            sbBox.Append(fullName);
                            var gisLayer = _gisViewContent.Layers
                              .FirstOrDefault(l => 
                                MapUtils.IsLayersEqual(l.Layer, layer));
                            _layersToUpdate.Add(new LayerToUpdate(fl, gisLayer, null, nodeFromPath,
                              gdbPath, fullName));
                          }
                        }
                      }
                      else
                      {
                        // Regular Shapefile
                        string shpFile = MapUtils.GetDataSourcePathFromLayer(fl);
                        string dirOfNewFile = Path.GetDirectoryName(newPart1);
                        string nameOfNewFile = Path.GetFileName(shpFile);
                        string fullNameWithNewPath = dirOfNewFile != null ? Path.Combine(dirOfNewFile, nameOfNewFile) : null;
                        if (fullNameWithNewPath != null && File.Exists(fullNameWithNewPath))
                        {
                          sbBox.AppendLine();
                          sbBox.Append(fullNameWithNewPath);
                          var gisLayer = _gisViewContent.Layers
                            .FirstOrDefault(l => 
                              MapUtils.IsLayersEqual(l.Layer, layer));
                          _layersToUpdate.Add(new LayerToUpdate(fl, gisLayer,null,null,
                            shpFile, fullNameWithNewPath));
                        }
                      }
                    }
                  }
                }
              }

              // New base name and parts are the same, so we find all other layers from the same .gdb
              else
              {
                var bgLayerArray = _bgLayerNode.Parent.Children.Where(n => n.DataSourceBroken && n != _bgLayerNode)
                  .ToList();
                foreach (var ch in bgLayerArray)
                {
                  string shpFile = ch.BackgroundLayer.FileName;
                  if (shpFile != null)
                  {
                    if (MapUtils.IsFileGdbPath(shpFile))
                    {
                      string gdbPath = shpFile;
                      int index = gdbPath.IndexOf('|');
                      string part1 = index != -1 ? gdbPath.Substring(0, index) : null;
                      if (part1 != null && part1 == oldPart1)
                      {
                        string part2 = gdbPath.Substring(index + 1, gdbPath.Length - (index + 1));
                        string fullName = newPart1 + '|' + part2; // gdb|FeatureClass
                        sbBox.AppendLine();
                        sbBox.Append(fullName);
                        GdbLayerTreeItemViewModel nodeFromPath = _step3aGdbLayersViewModel.GetNodeByPath(fullName);
                        _layersToUpdate.Add(new LayerToUpdate(null, null, ch, nodeFromPath,
                          shpFile, fullName));
                      }
                    }
                    else
                    {
                      string dirOfNewFile = Path.GetDirectoryName(newPart1);
                      string nameOfNewFile = Path.GetFileName(shpFile);
                      string fullNameWithNewPath = dirOfNewFile != null && nameOfNewFile != null ? Path.Combine(dirOfNewFile, nameOfNewFile) : null;
                      if (fullNameWithNewPath != null && File.Exists(fullNameWithNewPath))
                      {
                        sbBox.AppendLine();
                        sbBox.Append(fullNameWithNewPath);
                        _layersToUpdate.Add(new LayerToUpdate(null, null, ch, null,
                          shpFile, fullNameWithNewPath));
                      }
                    }
                  }
                }
              }
            }
          }
        }
        
        
        if (RepairMode)
        {
          _step4ViewModel = new Step4ViewModel(sbBox.ToString(), _step1ViewModel.InputDataType, 
            _gisView3DSceneViewModel != null, RepairMode);
        }
        else
        {
          _step4ViewModel = new Step4ViewModel(_selectedGdbNodes, _step1ViewModel.InputDataType,
            _gisView3DSceneViewModel != null, RepairMode);
        }
        return _step4ViewModel;
      }

      // The Access step's text summary depends on whether the input is layers or tables.
      if (CurrentStep == _step3AccessTablesViewModel)
      {
        _selectedGdbNodes = _step3AccessTablesViewModel.GetSelectedNodes();
        _gdbSource = _step3AccessTablesViewModel.Source;
        _step4ViewModel = new Step4ViewModel(_step3AccessTablesViewModel.GetLayersInformation(_step1ViewModel.InputDataType), _step1ViewModel.InputDataType, _gisView3DSceneViewModel != null, RepairMode);
        return _step4ViewModel;
      }

      // WMS results always go to Step 4 as layers.
      if (CurrentStep == _step3WmsLayersViewModel)
      {
        _step4ViewModel = new Step4ViewModel(_step3WmsLayersViewModel.GetLayersInformation(), 
          AddDataInputDataType.Layer, _gisView3DSceneViewModel != null, RepairMode);
        return _step4ViewModel;

      }

      return null;
    }

    /// <summary>
    /// Step 2 goes back to Step 1 only when allowed. Each listed Step 3 goes back to Step 2. Step 4
    /// is traced back through Step 2's source type and, for Mdb, the extension of _gdbSource.
    /// </summary>
    protected override WizardStepBaseViewModel GetPreviousStep(bool isBacking = false)
    {
      if (CurrentStep == _step1ViewModel)
        return null;

      if (CurrentStep == _step2ViewModel)
        return _step2ViewModel.AllowPreviousStep ? _step1ViewModel : null;

      if (CurrentStep == _step3aLayerViewModel ||
          CurrentStep == _step3aTableViewModel ||
          CurrentStep == _step3aGdbLayersViewModel ||
          CurrentStep == _step3AccessTablesViewModel || 
          CurrentStep == _step3WmsLayersViewModel)
        return _step2ViewModel;

      if (CurrentStep == _step4ViewModel)
      {
        // A null _gdbSource gives a null extension, which matches neither ".mdb" nor ".accdb".
        // Because && binds tighter than ||, any Gdb source, or an Mdb source with an .mdb
        // container, goes back to the geodatabase step.
        string ext = Path.GetExtension(_gdbSource);
        if (_step2ViewModel.SourceDataType == AddDataSourceDataType.Gdb
            || _step2ViewModel.SourceDataType == AddDataSourceDataType.Mdb &&
            string.Compare(ext, ".mdb", StringComparison.OrdinalIgnoreCase) == 0)
        {
          return _step3aGdbLayersViewModel;
        }

        if (_step2ViewModel.SourceDataType == AddDataSourceDataType.Mdb &&
            string.Compare(ext, ".accdb", StringComparison.OrdinalIgnoreCase) == 0)
        {
          return _step3AccessTablesViewModel;
        }

        if (_step1ViewModel.InputDataType == AddDataInputDataType.Layer && _step2ViewModel.SourceDataType ==
            AddDataSourceDataType.Database)
          return _step3aLayerViewModel;

        if (_step1ViewModel.InputDataType == AddDataInputDataType.Table && _step2ViewModel.SourceDataType ==
            AddDataSourceDataType.Database)
          return _step3aTableViewModel;

        // File sources have no Step 3, so going back returns to Step 2, where Next shows the
        // dialog again.
        if (_step2ViewModel.SourceDataType == AddDataSourceDataType.File)
          return _step2ViewModel;
        
        if (_step2ViewModel.SourceDataType == AddDataSourceDataType.Wms)
          return _step3WmsLayersViewModel;


        // Source types with no earlier step return null.
        return null;
      }

      return null;
    }

    /// <summary>
    /// Repair mode applies _layersToUpdate, then scene items, then .qlr groups; add mode branches
    /// on Step 2's source type. An exception that reaches the outer catch is logged, sets
    /// DialogResult to false and returns false.
    /// </summary>
    protected override bool Finish()
    {
      bool result;
      try
      {
        if (RepairMode)
        {
          // Each entry sets _targetGisLayer and _bgLayerNode for its own iteration, so after the
          // loop they hold the last entry's values.
          foreach (var toUpdate in _layersToUpdate)
          {
            var newDataSource = toUpdate.NewDataSource;
            // A file-geodatabase path selects the geodatabase edit; anything else goes to the
            // shapefile and raster edit below.
            bool isGdbLayer = MapUtils.IsFileGdbPath(newDataSource);
            var gdbNode = toUpdate.Node;
            ILayer entryLayer = toUpdate.FeatureLayer ?? _targetLayer;
            // When no target was given, the first entry with a feature layer becomes the target,
            // which the .qlr checks at the end then read.
            if (_targetLayer == null && toUpdate.FeatureLayer != null)
              _targetLayer = toUpdate.FeatureLayer;

            _targetGisLayer = toUpdate.GisLayer;
            _bgLayerNode = toUpdate.BackgroundLayerNode;

            // Open Edit
            if (isGdbLayer)
            {
              if (_bgLayerNode != null)
              {
                _bgLayerNode.BackgroundLayer.FileName = newDataSource;
                // A background geodatabase entry is reloaded according to its node type. A raster
                // dataset reopens the image; NodeTypeInt values 4 to 7 reload a vector layer
                // through OGR and update the icon from its shape type. A null node or any other
                // type only gets the new file name.
                if (gdbNode?.NodeType == GdbLayerTreeItemNodeType.RasterDatasetNode)
                {
                  IRasterLayer rl = (IRasterLayer) _bgLayerNode.Layer;
                  var img = MapUtils.OpenFilename(gdbNode.Path, out _, false) as IImage;
                  rl.UpdateImage(img);
                }
                else if(gdbNode != null && gdbNode.NodeTypeInt >= 4 && gdbNode.NodeTypeInt <= 7)
                {
                  IFeatureLayer fl = (IFeatureLayer) _bgLayerNode.Layer;
                  var shapefile = MapUtils.CreateOgrLayerFromPath(gdbNode.Path).GetBuffer();
                  fl.UpdateShapefile(shapefile);
                  _bgLayerNode.SetIconFromGeometryType((GeometryType)shapefile.ShapefileType.ToGeoObjectType().ToGeometryTypeInt());
                }

                _bgLayerNode.Refresh();
                RepairedBgLayers.Add(_bgLayerNode);
              }
              else if (entryLayer != null)
              {
                var featureLayer = entryLayer as IFeatureLayer;
                if (featureLayer == null)
                  throw new ApplicationException("Failed to cast ILayer to IFeatureLayer!");
                // The node's path is read here, so a geodatabase repair of a map layer needs a
                // node.
                MapUtils.ReplaceGdbDataSourceInLayer(featureLayer, gdbNode.Path);
                DataSourceFile = gdbNode.Path;
                GisSource gisSource = _targetGisLayer?.GISTable?.Source;
                // The GIS table source is rewritten only if it still points at the old source.
                if (gisSource != null && gisSource.Path == toUpdate.OldDataSource)
                {
                  gisSource.Path = toUpdate.NewDataSource;
                }
              }
            }
            // Standard Edit
            else
            {
              string ext = Path.GetExtension(newDataSource);
              if (ext != null) ext = ext.ToLower();

              // A background shapefile node only gets the new file name and a refresh. A map
              // feature layer reopens the shapefile and swaps it in.
              if (MapUtils.IsShapefilePath(newDataSource))
              {
                if (_bgLayerNode != null)
                {
                  _bgLayerNode.BackgroundLayer.FileName = newDataSource;
                  _bgLayerNode.Refresh();
                  RepairedBgLayers.Add(_bgLayerNode);
                }
                else
                {
                  if (entryLayer is IFeatureLayer fl)
                  {
                    var shapefile = MapUtils.OpenShapefile(newDataSource, out _);
                    fl.UpdateShapefile(shapefile);
                    DataSourceFile = newDataSource;
                    _gisTocItemNode?.RefreshLayerValid();
                  
                    GisSource gisSource = _targetGisLayer?.GISTable?.Source;
                    if (gisSource != null && gisSource.Path == toUpdate.OldDataSource)
                    {
                      gisSource.Path = toUpdate.NewDataSource;
                    }
                  }
                }
              }
              else if (MapUtils.IsRasterFile(newDataSource))
              {
                if (_bgLayerNode != null)
                {
                  _bgLayerNode.BackgroundLayer.FileName = newDataSource;
                  IRasterLayer rl = (IRasterLayer) _bgLayerNode.Layer;
                  // A failed open throws with its error code, which the outer catch turns into a
                  // false result.
                  var img = MapUtils.OpenFilename(newDataSource, out int errCode, false) as IImage;
                  if (img == null)
                  {
                    throw new ApplicationException($"Failed to open image: {newDataSource} ErrorCode: {errCode}");
                  }
                  rl.UpdateImage(img);
                  _bgLayerNode.SetIcon(MapLayerTreeItemNodeType.RasterNode);
                  _bgLayerNode.Refresh();
                  _bgLayerNode.UpdateToolTip();
                  // After the image swap, visibility follows the tree node's check box.
                  rl.Visible = _bgLayerNode.IsChecked;
                  RepairedBgLayers.Add(_bgLayerNode);
                }
                else if (entryLayer != null)
                {
                  IRasterLayer rl = (IRasterLayer) entryLayer;
                  var img = MapUtils.OpenFilename(newDataSource, out int errCode, false) as IImage;
                  if (img == null)
                  {
                    throw new ApplicationException($"Failed to open image: {newDataSource} ErrorCode: {errCode}");
                  }
                  rl.UpdateImage(img);
                  DataSourceFile = newDataSource;
                  _gisTocItemNode?.RefreshLayerValid();
                  GisSource gisSource = _targetGisLayer?.GISTable?.Source;
                  if (gisSource != null && gisSource.Path == toUpdate.OldDataSource)
                  {
                    gisSource.Path = toUpdate.NewDataSource;
                  }
                }

              
              }
            }
          }

          // Scene items use the first selected path. An .obj model is also parsed, so that its
          // texture file and materials can be copied.
          if (_targetSceneItemToRepair != null)
          {
            if (_targetSceneItemToRepair.SceneLayer != null)
            {
              _targetSceneItemToRepair.SceneLayer.Source.Path = _selectedItems.First();
            }

            if (_targetSceneItemToRepair.SceneModel != null)
            {
              if (_selectedItems.First().EndsWith(".obj"))
              {
                var sm = Util3D.MakeSceneModelFromObj(_selectedItems.First());
                _targetSceneItemToRepair.SceneModel.ModelFileName = _selectedItems.First();
                _targetSceneItemToRepair.SceneModel.TextureFileName = sm.TextureFileName;
                _targetSceneItemToRepair.SceneModel.Materials = sm.Materials;
              }
              else
              {
                _targetSceneItemToRepair.SceneModel.ModelFileName = _selectedItems.First();
              }
            }
          }

          // .qlr groups are rebuilt from Step 4's content. A group target is always rebuilt; a
          // child only when every layer in its parent group is still invalid after the updates
          // above.
          if (_targetLayer is IGroupLayer {IsQlrGroupLayerOrParentIs: true} groupLayer && _gvModel != null)
          {
            _gvModel.GISViewMapViewModel.RepairQlrGroupLayer(groupLayer, _step4ViewModel.BoxContent);
          }
          else if (_targetLayer is IChildLayer {ParentGroupLayer.IsQlrGroupLayerOrParentIs: true} childLayer)
          {
            if (childLayer.ParentGroupLayer.Layer.All(lyr => !lyr.Valid))
            {
              _gvModel.GISViewMapViewModel.RepairQlrGroupLayer(childLayer.ParentGroupLayer, _step4ViewModel.BoxContent);
            }
          }
        }
        else
        {
          // GeoPackage, geodatabase, personal geodatabase and file sources share this block. A
          // node selection from a Step 3 takes precedence over Step 4's file list.
          if (_step2ViewModel.SourceDataType == AddDataSourceDataType.GeoPackage
              || _step2ViewModel.SourceDataType == AddDataSourceDataType.Gdb
              || _step2ViewModel.SourceDataType == AddDataSourceDataType.Mdb
              || _step2ViewModel.SourceDataType == AddDataSourceDataType.File)
          {
            // _selectedGdbNodes is set only when the last Step 3 left was a geodatabase,
            // GeoPackage or Access table step.
            if (_selectedGdbNodes != null)
            {
              if (_step1ViewModel.InputDataType == AddDataInputDataType.Table)
              {
                // Only table nodes are added. The container extension before "|" picks the reader:
                // "C:\d\t.accdb|Sites" is read as an Access table, a .gpkg path is passed whole to
                // the GeoPackage reader, and anything else is read as a geodatabase table.
                foreach (var gdbNode in _selectedGdbNodes.Where(node => node.NodeType == GdbLayerTreeItemNodeType.TableNode))
                {
                  var parts = gdbNode.Path.Split('|');
                  ITable nti; 
                  if (parts[0].EndsWith(".accdb", StringComparison.InvariantCultureIgnoreCase))
                  {
                    nti = MapUtils.ToTable(TableIO.AccdbToDataTable(parts[0], parts[1]));
                  }
                  else if (parts[0].EndsWith(".gpkg", StringComparison.InvariantCultureIgnoreCase))
                  {
                    var dtGpkg = TableIO.GpkgToITable(gdbNode.Path);
                    nti = dtGpkg;
                  }
                  else
                  {
                    var dt = MapUtils.CreateTableFromGdb(parts[0], parts[1]);
                    nti = dt;
                  }
                  _gvModel?.Add(new AddDataInfo(nti, gdbNode.Path), GisViewContentType.Table);
                }
              }
              if (_step1ViewModel.InputDataType == AddDataInputDataType.Layer)
              {
                if (_dbViewModel != null)
                {
                  // Each node becomes a background layer whose symbol type follows its geometry
                  // type. Other node types leave symbolType null.
                  foreach (var gdbNode in _selectedGdbNodes)
                  {
                    string symbolType = null;
                    switch (gdbNode.NodeType)
                    {
                      case GdbLayerTreeItemNodeType.PointNode:
                      case GdbLayerTreeItemNodeType.MultipointNode:
                        symbolType = SymbolDef.TypeName_SimpleMarkerSymbol;
                        break;
                      case GdbLayerTreeItemNodeType.LineNode:
                        symbolType = SymbolDef.TypeName_SimpleLineSymbol;
                        break;
                      case GdbLayerTreeItemNodeType.PolygonNode:
                        symbolType = SymbolDef.TypeName_SimpleFillSymbol;
                        break;
                      case GdbLayerTreeItemNodeType.RasterDatasetNode:
                        symbolType = "Raster";
                        break;
                    }

                    var laClass = new Zentafen.IntrasisApp.Map.BackgroundLayer(gdbNode.Path, symbolType,
                      gdbNode.SourceType.ToString()) { Visible = true };
                    _dbViewModel.AddNewBackgroundLayer(laClass);
                  }
                }
                else if (_gvModel != null)
                {
                  // For a GIS view, Step 4's rows decide where each node goes: Map adds it to the
                  // 2D view, Scene to the 3D scene, and a row may do both.
                  foreach (AddLayerItemViewModel nodeVM in _step4ViewModel.Layers)
                  {
                    GdbLayerTreeItemViewModel gdbNode = nodeVM.GdbLayerTreeItem;
                    string[] parts = gdbNode.Path.Split('|');

                    // To Map

                    if (nodeVM.Map)
                    {
                      ITable iTable = null;
                      OgrLayer ogrLayer = null;
                      if (gdbNode.NodeType != GdbLayerTreeItemNodeType.RasterDatasetNode)
                      {
                        // NodeTypeInt values 4 to 7 are opened as OGR layers from a geodatabase or
                        // GeoPackage, and table nodes become tables. Any other non-raster node
                        // throws, and raster nodes add nothing to the map.
                        if (gdbNode.NodeTypeInt >= 4 && gdbNode.NodeTypeInt <= 7)
                        {
                          switch (gdbNode.SourceType)
                          {
                            case SourceType.Gdb:
                              ogrLayer = MapUtils.CreateOgrLayerFromGdb(parts[0], parts[1], out _);
                              break;
                            case SourceType.GPKG:
                              ogrLayer = MapUtils.CreateOgrLayerFromGpkg(parts[0], parts[1], out _, false);
                              break;
                            default:
                              break;
                          }
                        }
                        else if (gdbNode.NodeType == GdbLayerTreeItemNodeType.TableNode)
                        {
                          iTable = MapUtils.CreateTableFromGdb(parts[0], parts[1]);
                        }
                        else
                        {
                          throw new ApplicationException($"Unsupported NodeType: {gdbNode.NodeType}");
                        }
                      }
                      if (ogrLayer != null)
                      {
                        _gvModel.Add(new AddDataInfo(_targetGroupLayer, ogrLayer, gdbNode.Path), GisViewContentType.Layer);
                      }
                      else if (iTable != null)
                      {
                        _gvModel.Add(new AddDataInfo(iTable, gdbNode.Path), GisViewContentType.Table);
                      }
                    }

                    // To Scene
                    if (nodeVM.Scene)
                    {
                      // The scene accepts only those vector node types; anything else throws and
                      // ends Finish with false.
                      if (gdbNode.NodeTypeInt >= 4 && gdbNode.NodeTypeInt <= 7)
                      {
                        OgrLayer ogrLayer = null;
                        switch (gdbNode.SourceType)
                        {
                          case SourceType.Gdb:
                            ogrLayer = MapUtils.CreateOgrLayerFromGdb(parts[0], parts[1], out _);
                            break;
                          case SourceType.GPKG:
                            ogrLayer = MapUtils.CreateOgrLayerFromGpkg(parts[0], parts[1], out _, false);
                            break;
                        }

                        if (ogrLayer != null)
                        {
                          _gisView3DSceneViewModel.Add(new AddToGisViewDataInfo(ogrLayer, GisViewContentType.Layer,
                            new AddDataInfo(gdbNode.Path)));
                        }
                      }
                      else
                      {
                        throw new ApplicationException($"Unsupported NodeType: {gdbNode.NodeType}");
                      }
                    }
                  }
                }
              }

              // Returning here skips the Step 4 file loop below.
              return true;
            }

            // Each Step 4 row is tested against every format check in turn, so a path that matches
            // more than one check is added once per match.
            foreach (AddLayerItemViewModel nodeVm in _step4ViewModel.Layers)
            {
              var ext = Path.GetExtension(nodeVm.Path);
              if (ext != null) ext = ext.ToLower();

              if (_step1ViewModel.InputDataType == AddDataInputDataType.Layer)
              {
                if (MapUtils.IsShapefilePath(nodeVm.Path))
                {
                  if (_dbViewModel != null)
                  {
                    _dbViewModel.AddNewBackgroundLayer(new Zentafen.IntrasisApp.Map.BackgroundLayer(nodeVm.Path));
                  }
                  else
                  {
                    if (nodeVm.Map)
                    {
                      _gvModel?.Add(new AddDataInfo(_targetGroupLayer, nodeVm.Path), GisViewContentType.Layer);
                    }

                    // Shapefiles go to the scene only when a scene model exists and the row is
                    // marked for it.
                    if (nodeVm.Scene && _gisView3DSceneViewModel != null)
                    {
                      var shapefile = MapUtils.OpenFilename(nodeVm.Path, out _, false) as IShapefile;
                      if (shapefile != null)
                      {
                        _gisView3DSceneViewModel.Add(new AddToGisViewDataInfo(shapefile, GisViewContentType.Layer,
                          new AddDataInfo(nodeVm.Path)));
                      }
                    }
                  }
                }

                if (MapUtils.IsRasterFile(nodeVm.Path))
                {
                  if (_gvModel != null)
                  {
                    // Raster layers for a GIS view are created by its map control before they are
                    // added.
                    var layer = _gvModel.MapControl.CreateLayerFromRasterfile(nodeVm.Path);
                    _gvModel.Add(new AddDataInfo(_targetGroupLayer, layer, nodeVm.Path), GisViewContentType.Layer);
                  }
                  else
                  {
                    _dbViewModel?.AddNewBackgroundLayer(new Zentafen.IntrasisApp.Map.BackgroundLayer(nodeVm.Path)
                      { Type = "Raster" });
                  }
                }

                if (MapUtils.IsLyrFile(nodeVm.Path))
                {
                  if (_gvModel != null)
                  {
                    _gvModel.Add(new AddDataInfo(_targetGroupLayer, nodeVm.Path), GisViewContentType.Layer);
                  }
                  else if (_dbViewModel != null)
                  {
                    _dbViewModel.AddNewBackgroundLayer(new Zentafen.IntrasisApp.Map.BackgroundLayer(nodeVm.Path));
                  }
                }

                if (MapUtils.IsQlrFile(nodeVm.Path))
                {
                  if (_gvModel != null)
                  {
                    _gvModel.Add(new AddDataInfo(_targetGroupLayer, nodeVm.Path), GisViewContentType.Layer);
                  }
                  else if (_dbViewModel != null)
                  {
                    _dbViewModel.AddNewBackgroundLayer(new Zentafen.IntrasisApp.Map.BackgroundLayer(nodeVm.Path));
                  }
                }

                // CAD files open a dialog to pick drawing layers, and cancelling skips the file.
                // For a GIS view, every checked layer is read from one OGR data source; if it
                // fails to open, the failure is logged and Finish returns false.
                if (MapUtils.IsCadFile(nodeVm.Path))
                {
                  var vm = new CadLayersDialogViewModel(nodeVm.Path);

                  var exitOk = DialogService.Instance.ShowDialog<CadLayersDialog>(this, vm);
                  if (exitOk.HasValue && exitOk.Value)
                  {
                    var cadLayerVMArray = vm.CadLayers.Where(item => item.IsChecked).ToList();
                    if (_gvModel != null)
                    {
                      OgrDatasourceClass ogrDataSource = new OgrDatasourceClass();
                      if (!ogrDataSource.Open(nodeVm.Path))
                      {
                        Kernel32.DebugLog("Failed to open CAD file: {0}", nodeVm.Path);
                        result = false;
                        return result;
                      }

                      foreach (CadLayerItemViewModel cadLayerVM in cadLayerVMArray)
                      {
                        var ogrLayer = ogrDataSource.GetLayerByName(cadLayerVM.Name, false);
                        _gvModel.Add(new AddDataInfo(_targetGroupLayer, ogrLayer, nodeVm.Path), GisViewContentType.Layer);
                      }

                      ogrDataSource.Close();
                    }
                    else if (_dbViewModel != null)
                    {
                      foreach (CadLayerItemViewModel cadLayerVM in cadLayerVMArray)
                      {
                        // For a database view the symbol type is the geometry name plus "_L", and
                        // the CAD layer name is stored in PictureFile.
                        string symbolType = cadLayerVM.GeometryType.ToGeoObjectType().ToName() + "_L";
                        var layer = new Zentafen.IntrasisApp.Map.BackgroundLayer(nodeVm.Path, symbolType, "Cad")
                          { PictureFile = cadLayerVM.Name };
                        layer.Visible = true;
                        _dbViewModel.AddNewBackgroundLayer(layer);
                      }
                    }
                  }
                }

                // Geodatabase paths in the file list are expanded into tables. Only feature
                // classes are added, to the map, the scene or both, as the row says.
                if (MapUtils.IsFileGdbPath(nodeVm.Path))
                {
                  List<ITable> tables = ext == ".mdb"
                    ? TableIO.MdbToITables(nodeVm.Path, false) // false => 'no class'
                    : TableIO.MdbToITables(nodeVm.Path); // true => 'attribute class' (.gdb)
                  if (tables.Count == 0)
                    continue;
                  foreach (ITable table in tables)
                  {
                    if (table is IFeatureClass)
                    {
                      AddToGisViewDataInfo item =
                        new AddToGisViewDataInfo(table, GisViewContentType.Layer, nodeVm.Path);
                      if (nodeVm.Map)
                      {
                        _gvModel?.GISViewMapViewModel.Add(item);
                      }

                      if (nodeVm.Scene)
                      {
                        _gisView3DSceneViewModel?.Add(item);
                      }
                    }
                  }
                }

                if (MapUtils.IsGmlFile(nodeVm.Path))
                {
                  if (_dbViewModel != null)
                  {
                    _dbViewModel.AddNewBackgroundLayer(new Zentafen.IntrasisApp.Map.BackgroundLayer(nodeVm.Path));
                  }
                  else
                  {
                    if (nodeVm.Map)
                    {
                      _gvModel?.Add(new AddDataInfo(_targetGroupLayer, nodeVm.Path), GisViewContentType.Layer);
                    }

                    if (nodeVm.Scene && _gisView3DSceneViewModel != null)
                    {
                      var shapefile = (MapUtils.OpenFilename(nodeVm.Path, out _, false) as IOgrLayer)?.GetBuffer();
                      if (shapefile != null)
                      {
                        shapefile.CollisionMode = tkCollisionMode.LocalList;
                        _gisView3DSceneViewModel.Add(new AddToGisViewDataInfo(shapefile,
                          GisViewContentType.Layer, new AddDataInfo(nodeVm.Path)));
                      }
                    }
                  }
                }
              }
              else if (_step1ViewModel.InputDataType == AddDataInputDataType.Table)
              {
                List<ITable> tables;
                // Spreadsheet, text and dBase files are added by path, .mdb and .gdb are expanded
                // into tables, and other extensions are skipped.
                switch (ext)
                {
                  case ".xls":
                  case ".xlsx":
                  case ".txt":
                  case ".dbf":
                    _gvModel?.Add(nodeVm.Path, GisViewContentType.Table);
                    continue;
                  case ".mdb":
                    tables = TableIO.MdbToITables(nodeVm.Path, false); // .mdb => 'no class attribute' (.gdb)
                    break;
                  case ".gdb":
                    tables = TableIO.MdbToITables(nodeVm.Path); // default = 'with class attribute'
                    break;
                  default:
                    continue;
                }
                if (tables.Count == 0)
                  continue;

                foreach (ITable table in tables)
                {
                  var item = new AddToGisViewDataInfo(table, GisViewContentType.Table, nodeVm.Path);
                  _gvModel.GISViewTablesViewModel.Add(item);
                }
              }
            }
          }
          else if (_step2ViewModel.SourceDataType == AddDataSourceDataType.Database)
          {
            // The session opened in GetNextStep is handed to the added data, and _dbSession is set
            // to null after each hand-off. Close therefore only shuts a session that was not
            // passed on, such as one used for a relation table.
            try
            {
              if (_step1ViewModel.InputDataType == AddDataInputDataType.Layer)
              {
                switch (_step3aLayerViewModel.IdfDataType)
                {
                  case IdfDataType.Class:
                    // Map rows and Scene rows are gathered separately, so one class can go to
                    // both.
                    List<IClassDef> classDefs = _step4ViewModel.Layers.Where(li => li.Map).Select(li => li.SelectedItem.Class).ToList();
                    if (_gvModel != null && classDefs.Any())
                    {
                      var dt1 = new AddDataInfo(_dbSession, classDefs);
                      _gvModel?.Add(dt1, GisViewContentType.Layer);
                    }

                    classDefs = _step4ViewModel.Layers.Where(li => li.Scene).Select(li => li.SelectedItem.Class)
                      .ToList();
                    if (_gisView3DSceneViewModel != null && classDefs.Any())
                    {
                      var dt2 = new AddDataInfo(_dbSession, classDefs);
                      _gisView3DSceneViewModel?.Add(
                        new AddToGisViewDataInfo(dt2, GisViewContentType.Layer, dt2));
                    }


                    break;
                  case IdfDataType.SubClass:
                    List<ISubClassDef> subClassDefs = _step4ViewModel.Layers.Where(li => li.Map).Select(li => li.SelectedItem.SubClass).ToList();
                    if (_gvModel != null && subClassDefs.Any())
                    {
                      var dt1 = new AddDataInfo(_dbSession, subClassDefs);
                      _gvModel.Add(dt1, GisViewContentType.Layer);
                    }

                    subClassDefs = _step4ViewModel.Layers.Where(li => li.Scene).Select(li => li.SelectedItem.SubClass)
                      .ToList();
                    if (_gisView3DSceneViewModel != null && subClassDefs.Any())
                    {
                      var dt2 = new AddDataInfo(_dbSession, subClassDefs);
                      _gisView3DSceneViewModel?.Add(
                        new AddToGisViewDataInfo(dt2, GisViewContentType.Layer, dt2));
                    }

                    break;
                  // Base data is added whole, once per destination, if any row targets that
                  // destination.
                  case IdfDataType.Base:
                    var dt = new AddDataInfo(_dbSession);
                    if (_gvModel != null)
                    {
                      if (_step4ViewModel.Layers.Any(li => li.Map))
                      {
                        _gvModel.Add(dt, GisViewContentType.Layer);
                      }
                    }

                    if (_gisView3DSceneViewModel != null)
                    {
                      if (_step4ViewModel.Layers.Any(li => li.Scene))
                      {
                        _gisView3DSceneViewModel.Add(
                          new AddToGisViewDataInfo(dt, GisViewContentType.Layer, dt));
                      }
                    }
                    break;
                  default:
                    throw new ApplicationException("Invalid IdfDataType: " + _step3aLayerViewModel.IdfDataType);
                }

                _dbSession = null;
              }
              else // Table
              {
                List<IClassDef> classDefs;
                List<ISubClassDef> subClassDefs;

                switch (_step3aTableViewModel.IdfDataType)
                {
                  case IdfDataType.Class:
                    classDefs = _step3aTableViewModel.SelectedClasses.Select(ciVm => ciVm.ClassDef).ToList();
                    _gvModel.Add(new AddDataInfo(_dbSession, classDefs), GisViewContentType.Table);
                    _dbSession = null;
                    break;
                  case IdfDataType.SubClass:
                    subClassDefs = _step3aTableViewModel.SelectedSubClasses.Select(sciVm => sciVm.SubClassDef)
                      .ToList();
                    _gvModel.Add(new AddDataInfo(_dbSession, subClassDefs), GisViewContentType.Table);
                    _dbSession = null;
                    break;
                  case IdfDataType.Base:
                    _gvModel.Add(new AddDataInfo(_dbSession), GisViewContentType.Table);
                    _dbSession = null;
                    break;
                  // A relation is added as a table built from its definition and labelled with the
                  // project file name. The session stays set and is closed below.
                  case IdfDataType.Relation:
                    var item = new AddToGisViewDataInfo(
                      TableDataUtils.CreateRelationTable(_step3aTableViewModel.SelectedRelation.RelationDef),
                      GisViewContentType.Table, _dbSession.IdfFile.FileName);
                    _gvModel.GISViewTablesViewModel.Add(item);
                    break;
                }
              }

              _dbSession?.Close(true);
            }
            catch (Exception e)
            {
              // Errors in the database block are logged and the session closed here. They do not
              // reach the outer catch, so Finish still returns true.
              Kernel32.DebugLog(e.ToString());
              _dbSession?.Close(true);
            }
          }
          else if (_step2ViewModel.SourceDataType == AddDataSourceDataType.Wms)
          {
            // Only the first selected WMS layer is used. Its capabilities are taken from its
            // parent when it has none of its own.
            var item = _step3WmsLayersViewModel.GetSelectedLayers().First();
            var wmsCapabilities = item.WmsCapabilities ?? item.Parent?.WmsCapabilities;
            if (wmsCapabilities == null)
            {
              Kernel32.DebugLog("wmsCapabilities is null");
              result = false;
              return result;
            }

            string baseUrl = _step3WmsLayersViewModel.MakeBaseUrl(wmsCapabilities.BaseUrl);

            if (_gvModel != null)
            {
              // An error message, when one is returned, is shown to the user, and the layer is
              // then added with whatever source came back.
              WmsSource wmsSource = BruTileHelper.CreateWmsLayer(wmsCapabilities,
                wmsCapabilities.Layer, baseUrl,
                _gvModel.MapControl.SpatialReference, out string errMsg);
              if (wmsSource == null && errMsg != null)
              {
                DialogService.Instance.ShowMessageBox(this, errMsg, Strings.Intrasis, MessageBoxButton.OK,
                  MessageBoxImage.Error);
              }

              _gvModel.Add(new AddDataInfo(_targetGroupLayer, wmsSource, _step3WmsLayersViewModel.WmsUrl),
                GisViewContentType.Layer);
            }
            else if (_dbViewModel != null)
            {
              // For a database view the WMS URL becomes a background layer. A login is stored only
              // when both user and password are filled in.
              var laClass = new Zentafen.IntrasisApp.Map.BackgroundLayer(_step3WmsLayersViewModel.WmsUrl, "WMS");
              if (!string.IsNullOrWhiteSpace(_step3WmsLayersViewModel.User) &&
                  !string.IsNullOrWhiteSpace(_step3WmsLayersViewModel.Password))
              {
                laClass.SetWmsLogin(_step3WmsLayersViewModel.User, _step3WmsLayersViewModel.Password);
              }

              laClass.Visible = true;
              _dbViewModel.AddNewBackgroundLayer(laClass);

            }
          }
          else if (_step2ViewModel.SourceDataType == AddDataSourceDataType._3DModel)
          {
            // Each 3D file is loaded by extension, after the scene window has been validated. An
            // unsupported extension is only logged.
            AddToGisViewDataInfo addRslt = null;
            foreach (string fn in _selectedItems)
            {
              string ext = Path.GetExtension(fn.ToLower());
              switch (ext)
              {
                case ".shp":
                  _gisView3DSceneViewModel.Validate3DWindow();
                  addRslt = new AddToGisViewDataInfo(
                    MapUtils.OpenShapefile(fn, out _), GisViewContentType.Layer, new AddDataInfo(fn));
                  break;
                case ".obj":
                  _gisView3DSceneViewModel.Validate3DWindow();
                  addRslt = new AddToGisViewDataInfo(
                    Util3D.MakeSceneModelFromObj(fn), GisViewContentType.Layer, new AddDataInfo(fn));
                  break;
                case ".zip":
                  _gisView3DSceneViewModel.Validate3DWindow();
                  addRslt = new AddToGisViewDataInfo(
                    Util3D.ProcessTiledArchive(_gisView3DSceneViewModel.BoundApp.Srid, this, _gisView3DSceneViewModel.BoundApp.ValueSpace3D, fn), GisViewContentType.Layer, new AddDataInfo(fn));
                  break;
                case ".itm":
                  _gisView3DSceneViewModel.Validate3DWindow();
                  addRslt = new AddToGisViewDataInfo(
                    Util3D.MakeSceneModelFromItm(fn), GisViewContentType.Layer, new AddDataInfo(fn));
                  break;
                case ".iom":
                  _gisView3DSceneViewModel.Validate3DWindow();
                  addRslt = new AddToGisViewDataInfo(
                    Util3D.MakeSceneModelFromIom(fn), GisViewContentType.Layer, new AddDataInfo(fn));
                  break;
                default:
                  Kernel32.DebugLog("Adding 3D model, extension: {0} not supported", ext);
                  break;
              }

              if (addRslt != null)
              {
                _gisView3DSceneViewModel.Add(addRslt);
              }
            }
          }
        }

        // Reached when no branch returned early or threw to the outer catch.
        DialogResult = true;
        result = true;
      }
      catch (Exception e)
      {
        Kernel32.DebugLog(e.ToString());
        DialogResult = false;
        result = false;
      }

      return result;
    }

    /// <summary>
    /// Only code that reads _gvModel later sees the new view; the target type fixed by the
    /// constructor stays as it was.
    /// </summary>
    public void SetGisViewViewModel(GISViewViewModel gisViewViewModel)
    {
      _gvModel = gisViewViewModel;
    }

    /// <summary>
    /// Drives the wizard without dialogs for one path. A "container|layer" GeoPackage or
    /// geodatabase path checks the named layer and runs FinishCommand. A URL loads WMS layers and
    /// checks the first tree item. .xlsx, .shp, raster, .qlr and GML paths go straight to Step 4
    /// and call Finish. The checks are not exclusive, and exceptions are only logged.
    /// </summary>
    public void StartWithTest(string fullDataPath)
    {
      try
      {
        if (MapUtils.IsGpkgPath(fullDataPath))
        {
          // From Step 1, GetNextStep builds or reuses Step 2. The source type is then set
          // directly, bypassing Step 2's dialog.
          CurrentStep = GetNextStep(); // Step2
          _step2ViewModel.SourceDataType = AddDataSourceDataType.GeoPackage;
          var parts = fullDataPath.Split('|');

          _step3GeoPackageLayersViewModel = new Step3GeoPackageLayersViewModel(parts[0], _dbSession, _targetType, RepairMode,
            _targetLayer, _bgLayerNode);
          CurrentStep = _step3GeoPackageLayersViewModel;
          // parts[1] must match a child of the first tree item by name; with no match, nothing is
          // checked.
          GdbLayerTreeItemViewModel node = _step3GeoPackageLayersViewModel.TreeItems[0].Children.FirstOrDefault(n => n.Name == parts[1]);
          if (node != null)
          {
            node.IsChecked = true;
          }
          // Leaving the GeoPackage step builds Step 4 from the checked node.
          CurrentStep = GetNextStep();

          if (FinishCommand.CanExecute(null))
          {
            FinishCommand.Execute(null);
          }
        }

        if (MapUtils.IsFileGdbPath(fullDataPath))
        {
          CurrentStep = GetNextStep(); // Step2
          _step2ViewModel.SourceDataType = AddDataSourceDataType.Gdb;
          var parts = fullDataPath.Split('|');

          _step3aGdbLayersViewModel = new Step3GdbLayersViewModel(parts[0], _dbSession, _targetType, RepairMode,
            _targetLayer,
            _bgLayerNode);
          CurrentStep = _step3aGdbLayersViewModel;
          GdbLayerTreeItemViewModel node = _step3aGdbLayersViewModel.TreeItems[0].Children.FirstOrDefault(n => n.Name == parts[1]);
          if (node != null)
          {
            node.IsChecked = true;
          }

          CurrentStep = GetNextStep();

          if (FinishCommand.CanExecute(null))
          {
            FinishCommand.Execute(null);
          }
        }

        if (fullDataPath.StartsWith("http://", StringComparison.CurrentCultureIgnoreCase) || fullDataPath.StartsWith("https://"))
        {
          _step1ViewModel.InputDataType = AddDataInputDataType.Layer;
          CurrentStep = GetNextStep(); // Step2
          _step2ViewModel.SourceDataType = AddDataSourceDataType.Wms;
          CurrentStep = GetNextStep(); // Step3
          _step3WmsLayersViewModel.WmsUrl = fullDataPath;
          _step3WmsLayersViewModel.GetLayersCommand.Execute(null);
          // Only the first tree item is checked, and Finish is not called for URLs.
          _step3WmsLayersViewModel.TreeItems[0].IsChecked = true;
        }

        // The comparisons below are ordinal, so ".XLSX" or ".SHP" do not match.
        string ext = Path.GetExtension(fullDataPath);
        if (ext == ".xlsx")
        {
          _step1ViewModel.InputDataType = AddDataInputDataType.Table;
          CurrentStep = GetNextStep(); // Step2
          _step2ViewModel.SourceDataType = AddDataSourceDataType.File;
          // Step 4 is built straight from the path, skipping the file dialog.
          _step4ViewModel = new Step4ViewModel(fullDataPath, _step1ViewModel.InputDataType, false, RepairMode);
          CurrentStep = _step4ViewModel;
          Finish();
        }

        if (ext == ".shp")
        {
          _step1ViewModel.InputDataType = AddDataInputDataType.Layer;
          CurrentStep = GetNextStep(); // Step2
          _step2ViewModel.SourceDataType = AddDataSourceDataType.File;
          _step4ViewModel = new Step4ViewModel(fullDataPath, _step1ViewModel.InputDataType, false, RepairMode);
          CurrentStep = _step4ViewModel;
          Finish();
        }

        if (MapUtils.IsRasterExtension(ext))
        {
          _step1ViewModel.InputDataType = AddDataInputDataType.Layer;
          CurrentStep = GetNextStep(); // Step2
          _step2ViewModel.SourceDataType = AddDataSourceDataType.File;
          _step4ViewModel = new Step4ViewModel(fullDataPath, _step1ViewModel.InputDataType, false, RepairMode);
          CurrentStep = _step4ViewModel;
          Finish();
        }

        if (MapUtils.IsQlrFile(fullDataPath))
        {
          _step1ViewModel.InputDataType = AddDataInputDataType.Layer;
          CurrentStep = GetNextStep(); // Step2
          _step2ViewModel.SourceDataType = AddDataSourceDataType.File;
          _step4ViewModel = new Step4ViewModel(fullDataPath, _step1ViewModel.InputDataType, false, RepairMode);
          CurrentStep = _step4ViewModel;
          Finish();
        }

        if (MapUtils.IsGmlFile(fullDataPath))
        {
          _step1ViewModel.InputDataType = AddDataInputDataType.Layer;
          CurrentStep = GetNextStep(); // Step2
          _step2ViewModel.SourceDataType = AddDataSourceDataType.File;
          _step4ViewModel = new Step4ViewModel(fullDataPath, _step1ViewModel.InputDataType, false, RepairMode);
          CurrentStep = _step4ViewModel;
          Finish();
        }
      }
      catch (Exception e)
      {
        Kernel32.DebugLog(e.ToString());
      }
    }

    /// <summary>
    /// Progress callback. A null message with a positive count sets the total; any other null
    /// message counts one processed item. For example, after a total of 40, each later call shows
    /// "1 of 40", "2 of 40" and so on. A non-null message is shown as it is. Nothing happens while
    /// the progress dialog is closed, and UI updates go through the dispatcher.
    /// </summary>
    private void TileArchiveProgressCallback(string message, int totalCount)
    {
      if (!ProgressDialogManager.IsOpen)
        return;
      if (message == null)
      {
        if (totalCount > 0)
        {
          _totalCount = totalCount;
          return;
        }

        // _count is only ever incremented, so the count carries on from any earlier run within
        // this wizard instance.
        _count = _count + 1;

        Application.Current.Dispatcher.Invoke
        (() =>
        {
          ProgressDialogManager.SetProgressMessage(
            String.Format(Strings._0_of_1_tilesProcessed, _count, _totalCount));
        });
      }
      else
      {
        Application.Current.Dispatcher.Invoke
        (() =>
        {
          ProgressDialogManager.SetProgressMessage(message);
        });
      }
    }

    /// <summary>
    /// Taken from the target view, or opened in GetNextStep for a project database source.
    /// </summary>
    IDbSession _dbSession;
    /// <summary>
    /// Fixed by the constructor and passed to each Step 3 model.
    /// </summary>
    readonly AddDataTargetType _targetType;
    
    // For '2D Map'
    GISViewViewModel _gvModel;
    readonly DatabaseViewViewModel _dbViewModel;
    readonly IBackgroundLayer _bgLayer;
    /// <summary>
    /// Group layer that new map layers are passed with in AddDataInfo; it is set only from an
    /// AddDataInfo target.
    /// </summary>
    readonly IGroupLayer _targetGroupLayer;
    /// <summary>
    /// Map layer under repair. Finish may fill it from the first update entry that carries a
    /// feature layer.
    /// </summary>
    ILayer _targetLayer;
    GISLayer _targetGisLayer;
    private readonly GisTocItemViewModel _gisTocItemNode;
    /// <summary>
    /// Background node under repair. Finish overwrites it with each update entry's node in turn.
    /// </summary>
    private MapLayerTreeItemViewModel _bgLayerNode;

    // For '3D Scene'
    readonly GisView3DSceneViewModel _gisView3DSceneViewModel;
    /// <summary>
    /// Set only for a scene-item repair. Both GetNextStep and Finish write the new path into it.
    /// </summary>
    private readonly SceneItemToRepair _targetSceneItemToRepair;

    /// <summary>
    /// Total and processed counts kept by the progress callback.
    /// </summary>
    int _totalCount;
    int _count;
  }
}
