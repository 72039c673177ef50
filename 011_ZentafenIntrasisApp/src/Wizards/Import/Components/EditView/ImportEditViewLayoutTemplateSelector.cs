/*
 * Chooses a data template for items in the import edit view layout. An item can be a view model
 * itself or an AvalonDock LayoutContent that wraps one in its Content. Map, table and scene view
 * models each get their own settable template, and anything else goes to the base selector.
 */
using System.Windows;
using System.Windows.Controls;
using AvalonDock.Layout;


using Zentafen.IntrasisApp.Components;
using Zentafen.IntrasisApp.EditView.ViewModels;
using Zentafen.IntrasisApp.Wizards.Import.ViewModels.EditView;
using Zentafen.IntrasisApp.Wizards.Import.ViewModels;

namespace Zentafen.IntrasisApp.Wizards.Import.Components.EditView
{
    public class ImportEditViewLayoutTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// If a template is left unset, null is returned for items of its matching type.
        /// </summary>
        public DataTemplate? EditViewMapTemplate { get; set; }
        public DataTemplate? EditViewTableTemplate { get; set; }
        public DataTemplate? EditViewSceneTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // Null when the item is not a LayoutContent, so each ?. check below then tests only
            // the item itself.
            var layoutContent = item as LayoutContent;

            // ViewModel or wrapped ViewModel
            var typedViewModel = (item as ImportEditViewMapDocumentViewModel) ?? (layoutContent?.Content as ImportEditViewMapDocumentViewModel);
            // The checks run in order (map, table, scene), and the first match wins.
            if (typedViewModel != null)
            {
                return EditViewMapTemplate;
            }

            var typedTableViewModel = (item as ImportEditViewTableViewModel) ?? (layoutContent?.Content as ImportEditViewTableViewModel);
            if (typedTableViewModel != null)
            {
                return EditViewTableTemplate;
            }

            var typedSceneViewModel = (item as EditViewSceneViewModel) ?? (layoutContent?.Content as EditViewSceneViewModel);
            if (typedSceneViewModel != null)
            {
                return EditViewSceneTemplate;
            }

            // Reached for items of none of the three types, including a LayoutContent whose
            // Content matches none of them.
            return base.SelectTemplate(item, container);
        }
    }
}
