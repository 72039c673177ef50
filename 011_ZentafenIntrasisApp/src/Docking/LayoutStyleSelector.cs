/*
 * Chooses a WPF style for a docked item by its view-model type. The project window gets
 * ProjectWindowStyle. Eight content-window view-model types share ContentViewStyle. Anything else
 * falls back to the base StyleSelector.
 */
using System.Windows;
using System.Windows.Controls;
using Zentafen.IntrasisApp.EditView.ViewModels;
using Zentafen.IntrasisApp.GraphWindow.ViewModels;
using Zentafen.IntrasisApp.ObjectBrowser.ViewModels;
using Zentafen.IntrasisApp.ProjectWindow.ViewModels;
using Zentafen.IntrasisApp.TableWindow.ViewModels;

namespace Zentafen.IntrasisApp.Docking
{
    /// <summary>
    /// Custom StyleSelector
    /// </summary>
    public class LayoutStyleSelector : StyleSelector
    {
        public Style ProjectWindowStyle
        {
            get;
            set;
        }

        public Style ContentViewStyle
        {
            get;
            set;
        }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (item is ProjectWindowViewModel)
                return ProjectWindowStyle;
            // Every content window shares one style, so a new content view-model type needs adding
            // here to receive it.
            if (item is DatabaseViewViewModel || item is GISViewViewModel || item is ObjectBrowserWindowViewModel || item is LayoutViewModel || item is ThumbnailViewModel || item is EditViewViewModel || item is TableWindowViewModel || item is GraphWindowViewModel)
                return ContentViewStyle;

            // An unset ProjectWindowStyle or ContentViewStyle is null, so matching items then get
            // no style from this selector.
            return base.SelectStyle(item, container);
        }
    }
}
