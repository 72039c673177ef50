/*
 * A map layer over a WMS source with its own group layers, possibly a child of a group layer; it
 * can be cloned onto a control or an AxMap, disconnected, and turned into a style URL.
 */
using System.Collections.Generic;
using AxMapWinGIS;
using Zentafen.Map.Entities;
using Zentafen.LibSymbol.Symbol;
using Zentafen.Map.Map;
using MapWinGIS;


namespace Zentafen.Map.Interfaces;

public interface IWMSMapLayer : ILayer
{
    int Count { get; }
    IWmsLayer WmsLayer { get; }
    WmsSource WmsSource { get; }
    IReadOnlyList<WmsGroupLayer> Layers { get; }
    bool ChildLayer { get; }

    IGroupLayer ParentGroupLayer { get; }
    internal bool ParentVisible { set; get; }

    void SetVisible(bool visible);
    void SetValid(IWmsLayer wmsLayer);
    bool AreEqual(IWMSMapLayer ftLayer);
    List<SymbolInfo> MakeSymbolInfos();
    IWMSMapLayer Clone(WpfMapControl mapControl, bool dynamicLoading = false);
    IWMSMapLayer Clone(AxMap map);
    void DisconnectLayer();

    string MakeStyleUrl();
}
