/*
 * Node kinds for a WMS layer tree: service, layer and group layer are 0 to 2; NotSet is 999.
 */
using GongSolutions.Wpf.DragDrop;
using System.Windows;

namespace Zentafen.IntrasisApp.Wizards.AddData.ViewModels
{
    public enum WmsLayerTreeItemNodeType
    {
        WmsService,
        WmsLayer,
        WmsGroupLayer,
        NotSet = 999
    };
}
