/*
 * Acts as a group layer named by the translated Layers string, with no map handle, position or
 * extents of its own. Most editing operations throw NotSupportedException, and the others return
 * fixed values or ignore their input. Child lookups go through the Layer collection, which must be
 * assigned before get_Layer, GetDataSourceLayer or GetChildLayersAsFlattenedList is called; Count
 * reads the constructor's list instead. SetMap supplies the map control that Add and Map depend
 * on; until then Add drops layers and Map is null.
 */
using System.Collections;
using AxMapWinGIS;
using System.Diagnostics;
using Zentafen.Map.Entities;
using Zentafen.Map.Enums;
using MapWinGIS;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Map;
using Zentafen.Translations;

namespace Zentafen.Map.Entities;

[DebuggerDisplay( "TocLayersGroupLayer: Name: {Name}" )]
public class TocLayersGroupLayer : IGroupLayer, ILayer, IChildLayer
{
    /// <summary>
    /// Only Count reads this list; the lookup methods below use the Layer property.
    /// </summary>
    private readonly IList _children;

    public bool Visible { get; set; } = true;

    public TocLayersGroupLayer( IList children )
    {
        _children = children;
    }

    public AxMap Map => MapControl?.Map;
    public WpfMapControl MapControl { get; private set; }

    public int LayerHandle => -1;

    public int Position => -1;

    public string Name
    {
        // The setter discards its value, so the name always follows the current translation.
        get => Strings.Layers;
        set { }
    }

    public Extents Extents => null;
    public LayerType LayerType => LayerType.LayersGroupLayer;
    public InternalLayerType InternalLayerType => InternalLayerType.Invalid;
    public bool Valid => true;
    public bool Expanded { get; set; }
    public bool HideFromToc => false;
    public string Tag { get; set; }
    public string Description { get; set; }
    public ISpatialReference SpatialReference { get; set; }
    public string UniqueId { get; private set; }
    public string SourceId => null;
    /// <summary>
    /// The getter is fixed at true and the setter ignores writes.
    /// </summary>
    public bool ParentVisible { get => true; set { } }

    public void MoveLayer( int targetPosition )
    {
    }

    public ILayer Clone( WpfMapControl mapControl, bool dynamicLoading = false )
    {
        throw new NotSupportedException( "TocLayersGroupLayer.Clone() is not supported!" );
    }

    public object GetObject()
    {
        throw new NotSupportedException( "TocLayersGroupLayer.GetObject() is not supported!" );
    }

    public void Detach()
    {
        throw new NotSupportedException( "TocLayersGroupLayer.Detach() is not supported!" );
    }

    public void Release( bool closeInternal = false )
    {
        throw new NotSupportedException( "TocLayersGroupLayer.Release() is not supported!" );
    }

    public event VisibilityChangedDelegate VisibilityChanged;

    public void RepositionLayer( IGroupLayer groupLayer )
    {
        throw new NotSupportedException( "TocLayersGroupLayer.RepositionLayer() is not supported!" );
    }

    /// <summary>
    /// setSourceId is ignored, and SourceId stays null.
    /// </summary>
    public void SetUniqueId( string uniqueId, bool setSourceId = false )
    {
        UniqueId = uniqueId;
    }

    public bool IsScaleVisible( double scale )
    {
        return true;
    }

    /// <summary>
    /// A null children list gives 0 instead of throwing.
    /// </summary>
    public int Count => _children?.Count ?? 0;

    public IGroupLayer ParentGroupLayer => null;
    public LayerCollection Layer { get; set; }
    public bool IsQlrGroupLayer => false;
    public bool IsQlrGroupLayerOrParentIs => false;

    public string GetQlrFileName()
    {
        return null;
    }

    public string QlrFileName => null;

    public bool InvalidSource => false;

    public void SetInvalidSource( bool invalidSource )
    {
    }

    public void Add( ILayer layer )
    {
        // The layer goes to the map control, not to this node's lists; before SetMap runs,
        // MapControl is null and the layer is dropped silently.
        MapControl?.AddLayer( layer );
    }

    public ILayer get_Layer( int index )
    {
        // An unassigned Layer throws here; otherwise an out-of-range index, such as 5 on a
        // three-layer collection, returns null.
        if( index >= 0 && Layer.Count > index )
        {
            return Layer[index];
        }
        return null;
    }

    public void InsertLayerInGroup( ILayer layer, bool autoArrange, int position )
    {
        throw new NotSupportedException( "TocLayersGroupLayer.InsertLayerInGroup() is not supported!" );
    }

    public int GetPosLayerCountInGroup( ILayer layer, out bool layerFound )
    {
        throw new NotSupportedException( "TocLayersGroupLayer.GetPosLayerCountInGroup() is not supported!" );
    }

    public void Delete( ILayer layer )
    {
        throw new NotSupportedException( "TocLayersGroupLayer.Delete() is not supported!" );
    }

    public void PopulateVisibleDown( bool visible )
    {
        throw new NotSupportedException( "TocLayersGroupLayer.PopulateVisibleDown() is not supported!" );
    }

    public void Clear()
    {
        throw new NotSupportedException( "TocLayersGroupLayer.Clear() is not supported!" );
    }

    public bool AreEqual( IGroupLayer grpLayer )
    {
        // Any two instances of this type count as equal, whatever their children.
        return grpLayer is TocLayersGroupLayer;
    }

    public void SetMap( WpfMapControl mapControl )
    {
        // Handlers run before MapControl is replaced, so during the event Map still reports the
        // previous control, which is null on the first call.
        VisibilityChanged?.Invoke( true );
        MapControl = mapControl;
    }

    public int GetMinimumPosition()
    {
        return 0;
    }

    public IDataSourceLayer GetDataSourceLayer( string mapLayerId )
    {
        // Depth-first search: each layer's own id is checked before its children are searched, and
        // the first match wins. A matching layer that is not an IDataSourceLayer returns null at
        // once, ending the search.
        foreach( ILayer layer in Layer )
        {
            if( layer.UniqueId == mapLayerId )
            {
                return layer as IDataSourceLayer;
            }
            if( layer is IGroupLayer groupLayer )
            {
                var ret = groupLayer.GetDataSourceLayer( mapLayerId );
                if( ret != null )
                {
                    return ret;
                }
            }
        }
        return null;
    }

    public List<ILayer> GetChildLayersAsFlattenedList()
    {
        var list = new List<ILayer>();
        foreach( ILayer layer in Layer )
        {
            // Only the concrete GroupLayer type is expanded through CollectChildLayers; any other
            // layer, including other IGroupLayer implementations, is added as a single entry.
            if( layer is GroupLayer groupLayer )
            {
                groupLayer.CollectChildLayers( ref list );
            }
            else
            {
                list.Add( layer );
            }
        }
        return list;
    }
}
