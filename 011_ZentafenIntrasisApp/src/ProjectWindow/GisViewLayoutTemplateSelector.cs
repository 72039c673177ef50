/*
 * Chooses a DataTemplate for AvalonDock content and accepts either a view model itself or a
 * LayoutContent whose Content holds one. Each check tests both forms for one view model type, in a
 * fixed order, and returns the first matching template property. If nothing matches,
 * DataTemplateSelector's default is used. Unlike the style selector, the three panel types each
 * get their own template. A template property that was never set makes its match return null.
 */
using System.Windows;
using System.Windows.Controls;
using AvalonDock.Layout;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.IntrasisApp.TableWindow.ViewModels;

namespace Zentafen.IntrasisApp.ProjectWindow
{
    public class GisViewLayoutTemplateSelector : DataTemplateSelector
    {
        public DataTemplate GisViewTocTemplate { get; set; }
        public DataTemplate GisViewTablesTemplate { get; set; }
        public DataTemplate GisViewSelectableLayersTemplate { get; set; }
        public DataTemplate GisViewMapTemplate { get; set; }
        public DataTemplate GisViewTableTemplate { get; set; }
        public DataTemplate GisView3DSceneTemplate { get; set; }
        public DataTemplate GisViewSceneLayersTemplate { get; set; }
        public DataTemplate GisViewDynamicTableTemplate { get; set; }


        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The cast yields null when the item is not a LayoutContent. The ?. operator then
            // makes every Content test false instead of throwing, so a bare view model still
            // matches through the left-hand test.
            var itemContent = item as LayoutContent;

            if (item is GISViewTocViewModel || itemContent?.Content is GISViewTocViewModel)
            {
                return GisViewTocTemplate;
            }

            if (item is GISViewTablesViewModel || itemContent?.Content is GISViewTablesViewModel)
            {
                return GisViewTablesTemplate;
            }

            if (item is GisViewSelectableLayersViewModel || itemContent?.Content is GisViewSelectableLayersViewModel)
            {
                return GisViewSelectableLayersTemplate;
            }

            // Checks run in this order, so an object that fits several types gets the earliest
            // template.
            if (item is GISViewMapViewModel || itemContent?.Content is GISViewMapViewModel)
            {
                return GisViewMapTemplate;
            }

            if (item is TableWindowViewModel || itemContent?.Content is TableWindowViewModel)
            {
                return GisViewTableTemplate;
            }

            if (item is GisView3DSceneViewModel || itemContent?.Content is GisView3DSceneViewModel)
            {
                return GisView3DSceneTemplate;
            }

            if (item is GisViewSceneLayersViewModel || itemContent?.Content is GisViewSceneLayersViewModel)
            {
                return GisViewSceneLayersTemplate;
            }

            if (item is DynamicTableWindowViewModel || itemContent?.Content is DynamicTableWindowViewModel)
            {
                return GisViewDynamicTableTemplate;
            }

            // A LayoutContent whose Content is of none of the listed types, or a null item, ends
            // up here.
            return base.SelectTemplate(item, container);
        }
    }
}
