using System.Windows;
using System.Windows.Controls;
using MenuItem = Zentafen.UIBase.Menus.MenuItem;

namespace Zentafen.IntrasisApp.ProjectWindow
{
    /// <summary>
    /// Gives the entries of the menus the view models build (commands, sub menus, separators) the
    /// menu item style; set from XAML (the application resource MenuItemStyleSelector).
    /// </summary>
    public class MenuItemStyleSelector : StyleSelector
    {
        public Style MenuItemStyle { get; set; }

        public override Style SelectStyle(object item, DependencyObject container)
        {
            if (item is MenuItem)
                return MenuItemStyle;

            return base.SelectStyle(item, container);
        }
    }
}
