/*
 * A WMS layer with a URL and count, whose Clone hides ILayer.Clone to return IWMSLayer.
 */
using Zentafen.Map.Map;
namespace Zentafen.Map.Interfaces;

public interface IWMSLayer : ILayer
{
    string Url { get; }
    int Count { get; }

    new IWMSLayer Clone(WpfMapControl mapControl, bool dynamicLoading = false);
}
