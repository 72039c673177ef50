/*
 * Picks the data template for a docking item from its view-model type. The item may be the view
 * model itself, or an AvalonDock LayoutContent whose Content holds the view model; both forms map
 * to the same template. Nine view-model types each have their own template property. The checks
 * run in a fixed order and the first match wins. Anything unmatched goes to the base
 * DataTemplateSelector.
 */
using System.Windows;
using System.Windows.Controls;
using AvalonDock.Layout;
using Zentafen.IntrasisApp.EditView.ViewModels;
using Zentafen.IntrasisApp.GraphWindow.ViewModels;
using Zentafen.IntrasisApp.ObjectBrowser.ViewModels;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.IntrasisApp.TableWindow.ViewModels;

namespace Zentafen.IntrasisApp.Docking
{
    /// <summary>
    /// Custom DataTemplateSelector
    /// </summary>
    public class LayoutTemplateSelector : DataTemplateSelector
    {
        /// <summary>
        /// Each template property defaults to null, so a type whose template was never assigned
        /// gets no template.
        /// </summary>
        public DataTemplate ProjectWindowTemplate
        {
            get;
            set;
        }

        public DataTemplate DatabaseViewTemplate
        {
            get;
            set;
        }

        public DataTemplate GISViewTemplate
        {
            get;
            set;
        }

        public DataTemplate LayoutTemplate
        {
            get;
            set;
        }

        public DataTemplate ObjectBrowserWindowTemplate
        {
            get;
            set;
        }

        public DataTemplate ThumbnailTemplate
        {
            get;
            set;
        }
        public DataTemplate EditViewTemplate
        {
            get;
            set;
        }
        public DataTemplate TableViewTemplate
        {
            get;
            set;
        }

        public DataTemplate GraphTemplate
        {
            get;
            set;
        }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The cast yields null for items that are not LayoutContent; the ?. then makes each
            // Content test false, leaving only the direct type check.
            LayoutContent itemAsLayoutContent = item as LayoutContent;

            // Order matters: an item matching more than one test gets the template of the earliest
            // test listed.
            if (item is ProjectWindowViewModel || (itemAsLayoutContent?.Content is ProjectWindowViewModel))
                return ProjectWindowTemplate;
            if (item is DatabaseViewViewModel || (itemAsLayoutContent?.Content is DatabaseViewViewModel))
                return DatabaseViewTemplate;
            if (item is GISViewViewModel || (itemAsLayoutContent?.Content is GISViewViewModel))
                return GISViewTemplate;
            if (item is LayoutViewModel || (itemAsLayoutContent?.Content is LayoutViewModel))
                return LayoutTemplate;
            if (item is ObjectBrowserWindowViewModel || (itemAsLayoutContent?.Content is ObjectBrowserWindowViewModel))
                return ObjectBrowserWindowTemplate;
            if (item is ThumbnailViewModel || (itemAsLayoutContent?.Content is ThumbnailViewModel))
                return ThumbnailTemplate;
            if (item is EditViewViewModel || (itemAsLayoutContent?.Content is EditViewViewModel))
                return EditViewTemplate;
            if (item is TableWindowViewModel || (itemAsLayoutContent?.Content is TableWindowViewModel))
                return TableViewTemplate;
            if (item is GraphWindowViewModel || (itemAsLayoutContent?.Content is GraphWindowViewModel))
                return GraphTemplate;
            // Reached for unknown types, for null items, and for LayoutContent holding other or no
            // content.
            return base.SelectTemplate(item, container);
        }
    }
}
