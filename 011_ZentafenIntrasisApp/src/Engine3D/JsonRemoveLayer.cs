/*
 * Message carrying a layer id, with eventType fixed to removeFromStack on construction.
 */
namespace Zentafen.IntrasisApp.Engine3D;
public class JsonRemoveLayer
{
    public JsonRemoveLayer(int ToRemoveLayerId)
    {
        layerId = ToRemoveLayerId;
        eventType = "removeFromStack";
    }

    public int layerId { get; set; }
    public string eventType { get; set; }
}
