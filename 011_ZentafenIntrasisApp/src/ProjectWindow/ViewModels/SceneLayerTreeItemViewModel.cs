/*
 * Backs one node of a 3D scene's layer tree: a fixed Layers or Models header, a group, a scene
 * layer, a scene model, or a symbol entry beneath a layer. Each constructor sets the node's name,
 * icon, parent and optional node data, then builds the context menu last, passing in the finished
 * node. The broken-data-source flag overrides whether the icon is shown and whether the node is
 * checkable, and its setter also raises change notices for Icon and ShowIcon. ListSceneLayers
 * walks the children recursively, SortedInsertChildNode orders layer children by geometry type,
 * and SetSymbolInfo and SetSymbolInfos replace a layer's children with symbol nodes.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using Zentafen.Db.Common;
using Zentafen.Imaging;
using Zentafen.Map;
using Zentafen.Project.Scene;
using Zentafen.Project.Scene.Style;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIBase.Menus;

namespace Zentafen.IntrasisApp.ProjectWindow.ViewModels
{
   public class SceneLayerTreeItemViewModel : BaseViewModel
   {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private bool _isSelected;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private bool _isExpanded;

      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private bool _isChecked;

      /// <summary>
      /// Holds the scene layer, scene model or style this node stands for, or null for header,
      /// group and checkable-only nodes; the typed accessors below cast it with as, so a type
      /// mismatch gives null rather than an exception.
      /// </summary>
      private readonly object _nodeData;

      private BitmapSource _icon;

      private readonly bool _isCheckable;

      private bool _dataSourceBroken;

      private bool _showIcon;

      /// <summary>
      /// Property names passed to OnPropertyChanged; each must match its public property's name for
      /// bound views to refresh.
      /// </summary>
      public static string SymbolIconProperty => "SymbolIcon";
      public static string SymbolTextProperty => "SymbolText";
      public static string HaveSymbolProperty => "HaveSymbol";
      public static string IconWidthProperty => "IconWidth";
      public static string IconHeightProperty => "IconHeight";

      public static string IconProperty => "Icon";
      public static string ShowIconProperty => "ShowIcon";
      public static string IsCheckableProperty => "IsCheckable";
      public static string IsExpandedProperty => "IsExpanded";
      public static string IsSelectedProperty => "IsSelected";
      public static string IsCheckedProperty => "IsChecked";
      public static string DataSourceBrokenProperty => "DataSourceBroken";

      /// <summary>
      /// Builds a header or group node; only Layers, GroupLayer and Models are accepted, and any
      /// other type throws. For the two headers the name argument is ignored and translated text is
      /// used instead.
      /// </summary>
      public SceneLayerTreeItemViewModel(SceneLayerTreeItemNodeType nodeType, string name, SceneLayerTreeItemViewModel parent, ContextMenuBuilder contextMenuBuilder)
      {
         NodeType = nodeType;
         switch (nodeType)
         {
            case SceneLayerTreeItemNodeType.Layers:
               Name = Zentafen.Translations.Strings.Layers;
               _icon = ImageCacheMgr.GetImage("DataFrame16");
               break;
            case SceneLayerTreeItemNodeType.GroupLayer:
               Name = name;
               _icon = null;
               break;
            case SceneLayerTreeItemNodeType.Models:
               Name = Zentafen.Translations.Strings.Models;
               _icon = ImageCacheMgr.GetImage("Color3DCube16");
               break;
            default:
               throw new ApplicationException("Unsupported NodeType: " + nodeType);
         }
 
         // The broken flag is still false here, so Icon returns the image just chosen; a group
         // node therefore starts with no icon shown.
         ShowIcon = Icon != null;

         Children = new ObservableCollection<SceneLayerTreeItemViewModel>();
         Parent = parent;

         // The builder runs last so it sees the finished node; with a null builder ContextMenu
         // stays null.
         if (contextMenuBuilder != null)
         {
            ContextMenu = contextMenuBuilder(this);
         }
      }

      /// <summary>
      /// Builds a node tied to arbitrary data, such as the style of a symbol entry; the node is not
      /// checkable unless its data source breaks.
      /// </summary>
      public SceneLayerTreeItemViewModel(SceneLayerTreeItemNodeType nodeType, 
         string name, 
         BitmapSource icon, 
         object nodeData, 
         SceneLayerTreeItemViewModel parent, 
         ContextMenuBuilder contextMenuBuilder)
      {
         NodeType = nodeType;
         Name = name;
         Children = new ObservableCollection<SceneLayerTreeItemViewModel>();
         Parent = parent;
         _icon = icon;
         ShowIcon = icon != null;
         _nodeData = nodeData;

         if (contextMenuBuilder != null)
         {
            ContextMenu = contextMenuBuilder(this);
         }
      }

      /// <summary>
      /// Builds a node with no data, whose checkability is chosen by the caller.
      /// </summary>
      public SceneLayerTreeItemViewModel(SceneLayerTreeItemNodeType nodeType, 
         string name, 
         BitmapSource icon, 
         bool isCheckable, 
         SceneLayerTreeItemViewModel parent, 
         ContextMenuBuilder contextMenuBuilder)
      {
         NodeType = nodeType;
         Name = name;
         Children = new ObservableCollection<SceneLayerTreeItemViewModel>();
         Parent = parent;
         _icon = icon;
         ShowIcon = icon != null;
         _isCheckable = isCheckable;

         if (contextMenuBuilder != null)
         {
            ContextMenu = contextMenuBuilder(this);
         }
      }

      /// <summary>
      /// Builds a layer node; no icon is assigned, so ShowIcon starts false and an icon appears
      /// only once the data source is broken.
      /// </summary>
      public SceneLayerTreeItemViewModel(SceneLayer sceneLayer, 
         SceneLayerTreeItemViewModel parent, 
         Func<SceneLayerTreeItemViewModel, List<MenuItem>> contextMenuBuilder)
      {
         NodeType = SceneLayerTreeItemNodeType.Layer;
         Name = sceneLayer.Name;
         Children = new ObservableCollection<SceneLayerTreeItemViewModel>();
         _nodeData = sceneLayer;
         ShowIcon = Icon != null;
         _isCheckable = true;
         // Works only because _isCheckable is set on the line before; otherwise the IsChecked
         // setter would drop the layer's visibility.
         IsChecked = sceneLayer.Visible;
         IsExpanded = true;
         Parent = parent;
         // Set after the other fields; its setter raises Icon and ShowIcon, so a broken layer
         // shows its broken image from the start.
         DataSourceBroken = sceneLayer.IsDataSourceBroken();

         if (contextMenuBuilder != null)
         {
            ContextMenu = contextMenuBuilder(this);
         }
      }

      public SceneLayerTreeItemViewModel(SceneModel sceneModel, 
         SceneLayerTreeItemViewModel parent,
         Func<SceneLayerTreeItemViewModel, List<MenuItem>> contextMenuBuilder)
      {
         NodeType = SceneLayerTreeItemNodeType.Model;
         Name = sceneModel.Name;
         Children = new ObservableCollection<SceneLayerTreeItemViewModel>();
         _nodeData = sceneModel;
         
         // A model style not listed here leaves _icon null, so no icon is shown unless the data
         // source is broken.
         switch (sceneModel.ModelStyle)
         {
            case ModelStyle.PointCloud :
               _icon = ImageCacheMgr.GetImage("PointCloud");
               break;
            case ModelStyle.Mesh :
               _icon = ImageCacheMgr.GetImage("Mesh");
               break;
            case ModelStyle.ColorMesh:
               _icon = ImageCacheMgr.GetImage("ColorMesh");
               break;
            case ModelStyle.TexturedMesh:
               _icon = ImageCacheMgr.GetImage("TexturedMesh");
               break;

         }

         ShowIcon = Icon != null;
         _isCheckable = true;
         // Must follow _isCheckable = true, or the IsChecked setter would refuse the model's
         // visibility.
         IsChecked = sceneModel.Visible;
         IsExpanded = true;
         Parent = parent;
         DataSourceBroken = sceneModel.IsDataSourceBroken();

         if (contextMenuBuilder != null)
         {
            ContextMenu = contextMenuBuilder(this);
         }
      }

      public SceneLayerTreeItemNodeType NodeType { get; }

      public string Name { get; }

      /// <summary>
      /// Returns the stored image, or, while the data source is broken, an image made from it by
      /// ImgUtils.MakeIconForBrokenDataSource, built anew on each read.
      /// </summary>
      public BitmapSource Icon
      {
         get
         {
            if (!DataSourceBroken) return _icon;
            return ImgUtils.MakeIconForBrokenDataSource(_icon);
         }
      }

      /// <summary>
      /// With no icon, both width and height fall back to 16.
      /// </summary>
      public double IconWidth => Icon?.Width ?? 16;

      public double IconHeight => Icon?.Height ?? 16;

      public ObservableCollection<SceneLayerTreeItemViewModel> Children { get; }

      public SceneLayerTreeItemViewModel Parent { get; }

      /// <summary>
      /// Called with the node under construction to produce its context menu items.
      /// </summary>
      public delegate List<MenuItem> ContextMenuBuilder(SceneLayerTreeItemViewModel sender);
      public List<MenuItem> ContextMenu { get; }

      public bool ShowIcon
      {
         // The icon is shown while the data source is broken, whatever the stored flag says.
         get => _showIcon || _dataSourceBroken;
         // Raises a change notice on every assignment, even when the value is the same.
         private set
         {
            _showIcon = value;
            OnPropertyChanged(ShowIconProperty);
         }
      }

      public bool IsExpanded
      {
         get { return _isExpanded; }
         set
         {
            // Equal values return early, so no change notice is raised.
            if (_isExpanded == value) return;
            _isExpanded = value;
            OnPropertyChanged(IsExpandedProperty);
         }
      }

      public bool IsSelected
      {
         get { return _isSelected; }
         set
         {
            if (_isSelected == value) return;
            _isSelected = value;
            OnPropertyChanged(IsSelectedProperty);
         }
      }

      public bool IsCheckable
      {
         // A broken data source makes any node checkable, even a header or symbol node created as
         // non-checkable.
         get { return _isCheckable || _dataSourceBroken; }
      }

      public bool IsChecked
      {
         get { return _isChecked; }
         set
         {
            if (_isChecked == value) return;
            // On a node that is not checkable the change is silently refused and no notice is
            // raised.
            if (!IsCheckable) return;
            _isChecked = value;
            OnPropertyChanged(IsCheckedProperty);
         }
      }

      public bool DataSourceBroken
      {
         get { return _dataSourceBroken; }
         set
         {
            // Icon and ShowIcon both read this flag, so their notices follow its own.
            if (_dataSourceBroken == value) return;
            _dataSourceBroken = value;
            OnPropertyChanged(DataSourceBrokenProperty);
            OnPropertyChanged(IconProperty);
            OnPropertyChanged(ShowIconProperty);
         }
      }

      public FontWeight FontWeight
      {
         get
         {
            // Only the Layers header is bold; every other node type, including the Models header,
            // is normal.
            return NodeType != SceneLayerTreeItemNodeType.Layers ? FontWeights.Normal : FontWeights.Bold;
         }
      }

      /// <summary>
      /// Each accessor returns null unless the node data is of that exact kind.
      /// </summary>
      public IClassDef ClassDef => _nodeData as IClassDef;

      public ISubClassDef SubClassDef => _nodeData as ISubClassDef;

      public SceneLayer SceneLayer => _nodeData as SceneLayer;

      public SceneModel SceneModel => _nodeData as SceneModel;

      public Zentafen.Project.Scene.Style.Style Style => _nodeData as Zentafen.Project.Scene.Style.Style;

      /// <summary>
      /// True for a layer whose layer definition exists and whose special query is anything other
      /// than VectorLayer.
      /// </summary>
      public bool IsIntrasisDbLayer => SceneLayer?.LayerDef != null && SceneLayer.LayerDef.SpecialLayerQuery != SpecialLayerQuery.VectorLayer;

      /// <summary>
      /// Non-layer nodes and layers without a definition give NotSet, which still takes part in the
      /// sort in SortedInsertChildNode.
      /// </summary>
      public GeoObjectType SceneLayerGeoObjectType => SceneLayer?.LayerDef?.GeoObjectType ?? GeoObjectType.NotSet;

      /// <summary>
      /// Collects this node's layer, if it has one, and then each child's layers depth first, so a
      /// parent comes before its descendants; for example, a group holding layers A and B gives [A,
      /// B].
      /// </summary>
      public List<SceneLayer> ListSceneLayers()
      {
         var list = new List<SceneLayer>();
         if (SceneLayer != null)
         {
            list.Add(SceneLayer);
         }
         foreach (var sceneLayerTreeItemViewModel in Children)
         {
            list.AddRange(sceneLayerTreeItemViewModel.ListSceneLayers());
         }
         return list;
      }

      public void SortedInsertChildNode(SceneLayerTreeItemViewModel newNode)
      {
         // Non-layer nodes, and any node added to an empty list, go to the end; layer nodes go
         // where the binary search places them, which relies on Children already being in
         // CompareReverse order.
         if (!Children.Any() || newNode.SceneLayer == null)
         {
            Children.Add(newNode);
            return;
         }

         var index = GetBinarySearchIndexForGeoObjectTypeNode(newNode, 0, Children.Count - 1);
         if (index < 0) index = ~index;
         Children.Insert(index, newNode);
      }

      /// <summary>
      /// For a model node, picks the icon again from the current model style and raises Icon; for a
      /// layer node, recomputes only ShowIcon from the existing image and raises Icon and
      /// IsCheckable. Any other node is left unchanged.
      /// </summary>
      public void UpdateIcon()
      {
         if (SceneModel != null)
         {
            BitmapImage icon = null;
            switch (SceneModel.ModelStyle)
            {
               case ModelStyle.PointCloud:
                  icon = ImageCacheMgr.GetImage("PointCloud");
                  break;
               case ModelStyle.Mesh:
                  icon = ImageCacheMgr.GetImage("Mesh");
                  break;
               case ModelStyle.ColorMesh:
                  icon = ImageCacheMgr.GetImage("ColorMesh");
                  break;
               case ModelStyle.TexturedMesh:
                  icon = ImageCacheMgr.GetImage("TexturedMesh");
                  break;
            }

            // Both ShowIcon and _icon are updated before Icon is raised, so listeners read the new
            // image.
            ShowIcon = icon != null;
            _icon = icon;
            OnPropertyChanged(IconProperty);
         }
         else if (SceneLayer != null)
         {
            ShowIcon = _icon != null;
            OnPropertyChanged(IconProperty);
            OnPropertyChanged(IsCheckableProperty);
         }
      }

      /// <summary>
      /// Recursive binary search over Children[low..high], comparing each child's geometry type
      /// with the new node's using CompareReverse. It returns the index of a child with an equal
      /// type, or low once the range is empty. For example, with three children ordered X, Y, Z and
      /// a new Y, the first mid is 1, which matches, so the new node is inserted before the
      /// existing Y.
      /// </summary>
      private int GetBinarySearchIndexForGeoObjectTypeNode(SceneLayerTreeItemViewModel item, int low, int high)
      {
         // An empty range means no child has an equal type; low is then the first index whose
         // child compares greater.
         if (high < low) return low;

         // Written this way rather than (low + high) / 2 so the sum cannot overflow.
         var mid = low + (high - low) / 2;
         if (Children[mid].SceneLayerGeoObjectType.CompareReverse(item.SceneLayerGeoObjectType) > 0)
         {
            return GetBinarySearchIndexForGeoObjectTypeNode(item, low, mid - 1);
         }
         if (Children[mid].SceneLayerGeoObjectType.CompareReverse(item.SceneLayerGeoObjectType) < 0)
         {
            return GetBinarySearchIndexForGeoObjectTypeNode(item, mid + 1, high);
         }

         return mid;
      }

      /// <summary>
      /// Adds one symbol child that carries the style as its node data; a child with an icon gets
      /// the UniqueValue type and one without gets Symbol. By default the existing children are
      /// cleared first.
      /// </summary>
      internal void SetSymbolInfo(BitmapSource symbolIcon, string symbolText, ISingleStyle style, ContextMenuBuilder contextMenuBuilder, bool cleareExistingSymbols = true)
      {
         if (cleareExistingSymbols)
         {
            Children.Clear();
         }

         SceneLayerTreeItemViewModel symbolNode = new(symbolIcon != null ? SceneLayerTreeItemNodeType.UniqueValue : SceneLayerTreeItemNodeType.Symbol, symbolText, symbolIcon, style, this, contextMenuBuilder);
         Children.Add(symbolNode);
      }

      /// <summary>
      /// Clears once, then appends each entry in list order with clearing turned off, so every
      /// entry is kept; an empty list leaves no children.
      /// </summary>
      internal void SetSymbolInfos(List<SceneSymbolInfo> sceneSymbolInfos, ContextMenuBuilder contextMenuBuilder)
      {
         Children.Clear();

         foreach (SceneSymbolInfo sceneSymbolInfo in sceneSymbolInfos)
         {
            SetSymbolInfo(sceneSymbolInfo.SymbolIcon, sceneSymbolInfo.SymbolText, sceneSymbolInfo.Style, contextMenuBuilder, false);
         }
      }
   }
}
