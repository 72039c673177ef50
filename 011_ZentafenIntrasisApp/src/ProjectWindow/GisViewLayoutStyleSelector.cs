/*
 * Picks a WPF style for a docked item from the runtime type of its view model, returning one of
 * six settable Style properties. Three panel view models share TocContentViewStyle, and any other
 * item falls back to the base StyleSelector. A matched property that was never set makes the
 * method return null.
 */
using System.Windows;
using System.Windows.Controls;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.IntrasisApp.TableWindow.ViewModels;

namespace Zentafen.IntrasisApp.ProjectWindow
{
    public class GisViewLayoutStyleSelector : StyleSelector
    {
        public Style MapViewStyle { get; set; }
        public Style SceneViewStyle { get; set; }
        public Style TocContentViewStyle { get; set; }
        public Style SceneLayersViewStyle { get; set; }
        public Style TableViewStyle { get; set; }
        public Style DynamicTableViewStyle { get; set; }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            // Cases are tested top to bottom, so an item that fits more than one listed type gets
            // the style of the first case it fits.
            switch (item)
            {
                case GISViewMapViewModel _:
                    return MapViewStyle;
                case GisView3DSceneViewModel _:
                    return SceneViewStyle;
                case TableWindowViewModel _:
                    return TableViewStyle;
                case DynamicTableWindowViewModel _:
                    return DynamicTableViewStyle;
                case GisViewSelectableLayersViewModel _:
                case GISViewTablesViewModel _:
                case GISViewTocViewModel _:
                    return TocContentViewStyle;
                case GisViewSceneLayersViewModel _:
                    return SceneLayersViewStyle;
                default:
                    return base.SelectStyle(item, container);
            }
        }
    }
}
