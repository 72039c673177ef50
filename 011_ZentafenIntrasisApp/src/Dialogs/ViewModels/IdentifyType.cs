/*
 * Identify mode: Intrasis objects or plain GIS objects.
 */
namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    public enum IdentifyType
    {
        IntrasisObjects,
        GisObjects
    }
}
