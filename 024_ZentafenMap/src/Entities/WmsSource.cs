using System.Collections.Generic;
using System.Linq;
using System.Text;
using MapWinGIS;
using Zentafen.Map.Interfaces;
using Zentafen.Map.Utils;

namespace Zentafen.Map.Entities;

/// <summary>
/// A WMS service as a layer source: the MapWinGIS WmsLayer (InternalObject) plus what the map
/// engine does not keep (the parsed capabilities, the service URL and the login).
/// </summary>
public class WmsSource : ILayerSource
{
    private readonly WmsLayer _layer;
    private string _username;
    private string _password;

    public WmsSource(string name)
        : this(new WmsLayer())
    {
        Name = name;
    }

    public WmsSource(WmsLayer wmsLayer)
    {
        _layer = wmsLayer;
    }

    public object InternalObject => _layer;

    public string SizeInfo => string.Empty;

    public ISpatialReference Projection => new SpatialReference(_layer.GeoProjection);

    public string Name { get => _layer.Name; set => _layer.Name = value; }

    /// <summary>Comma-separated names of the layers requested.</summary>
    public string Layers { get => _layer.Layers; set => _layer.Layers = value; }

    public int Epsg { get => _layer.Epsg; set => _layer.Epsg = value; }

    public string BaseUrl { get => _layer.BaseUrl; set => _layer.BaseUrl = value; }

    /// <summary>The URL the capabilities were asked from, when it differs from BaseUrl.</summary>
    public string ServiceUrl { get; set; }

    public string Format { get => _layer.Format; set => _layer.Format = value; }

    public string Styles { get => _layer.Styles; set => _layer.Styles = value; }

    public byte Opacity { get => _layer.Opacity; set => _layer.Opacity = value; }

    public float Brightness { get => _layer.Brightness; set => _layer.Brightness = value; }

    public float Contrast { get => _layer.Contrast; set => _layer.Contrast = value; }

    public float Gamma { get => _layer.Gamma; set => _layer.Gamma = value; }

    public tkWmsBoundingBoxOrder BoundingBoxOrder { get => _layer.BoundingBoxOrder; set => _layer.BoundingBoxOrder = value; }

    /// <summary>The extent of the service; changing the returned envelope changes the layer's.</summary>
    public Envelope3D BoundingBox
    {
        get => new Envelope3D(_layer.BoundingBox);
        set => _layer.BoundingBox = value?.ToExtents();
    }

    public WmsCapabilities WmsCapabilities { get; set; }

    public void SetLogin(string username, string password)
    {
        _username = username;
        _password = password;
    }

    public WmsSource Clone()
    {
        var layer = new WmsLayer();
        layer.Deserialize(_layer.Serialize());
        var clone = new WmsSource(layer) { ServiceUrl = ServiceUrl, WmsCapabilities = WmsCapabilities };
        clone.SetLogin(_username, _password);
        return clone;
    }

    /// <summary>
    /// The service URL as a QGIS WMS data source writes it (the part after "url="), followed by
    /// the layers and the login when asked for.
    /// </summary>
    public string GetQGISDatasource(bool includeLayers, bool includeLogin)
    {
        var sb = new StringBuilder(BaseUrl);
        if (includeLayers && !string.IsNullOrWhiteSpace(Layers))
            sb.Append("&layers=").Append(Layers);
        if (includeLogin && !string.IsNullOrEmpty(_username) && !string.IsNullOrEmpty(_password))
            sb.Append("&username=").Append(_username).Append("&password=").Append(_password);
        return sb.ToString();
    }

    /// <summary>The legend (style) image URL of a layer of the service, with the login to use.</summary>
    public string GetStyleUrl(string layerName, out string username, out string password)
    {
        username = _username;
        password = _password;
        return WmsCapabilities?.Layer?.GetLayerByName(layerName)?.Style?.LegendURL?.URL;
    }

    /// <summary>The layers shown when none is chosen: the root layer when it has a name, else its sub-layers.</summary>
    public IEnumerable<string> GetDefaultLayers()
    {
        var root = WmsCapabilities?.Layer;
        if (root == null)
            return Enumerable.Empty<string>();
        if (!string.IsNullOrWhiteSpace(root.Name))
            return new[] { root.Name };
        return root.Layers?.Where(l => !string.IsNullOrWhiteSpace(l.Name)).Select(l => l.Name) ?? Enumerable.Empty<string>();
    }
}
