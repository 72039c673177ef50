/*
 * Picks a DataTemplate by view-model type, matching either the item itself or the Content of an
 * AvalonDock LayoutContent. The checks run in order and the first match wins, and map-document and
 * map view models share EditViewMapTemplate.
 */
using AvalonDock.Layout;
using Zentafen.IntrasisApp.EditView.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace Zentafen.IntrasisApp.EditView
{
    public class EditViewLayoutTemplateSelector : DataTemplateSelector
    {
        public DataTemplate EditViewMapTemplate { get; set; }

        public DataTemplate EditViewTableTemplate { get; set; }

        public DataTemplate EditViewSceneTemplate { get; set; }

        public DataTemplate EditViewTocTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            LayoutContent lcItem = item as LayoutContent;

            if (item is EditViewMapDocumentViewModel || (lcItem != null && lcItem.Content is EditViewMapDocumentViewModel))
                return EditViewMapTemplate;
            if (item is EditViewMapViewModel || (lcItem != null && lcItem.Content is EditViewMapViewModel))
                return EditViewMapTemplate;
            if (item is EditViewTableViewModel || (lcItem != null && lcItem.Content is EditViewTableViewModel))
                return EditViewTableTemplate;
            if (item is EditViewSceneViewModel || (lcItem != null && lcItem.Content is EditViewSceneViewModel))
                return EditViewSceneTemplate;
            if (item is EditViewTocViewModel || (lcItem != null && lcItem.Content is EditViewTocViewModel))
                return EditViewTocTemplate;

            // Anything else falls through to WPF's DataTemplateSelector, which returns null.
            return base.SelectTemplate(item, container);
        }
    }
}
