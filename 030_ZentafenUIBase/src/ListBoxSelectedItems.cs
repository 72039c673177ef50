using System.Collections;
using System.Windows;
using System.Windows.Controls;

namespace Zentafen.UIBase
{
    /// <summary>
    /// Attached property Items on a ListBox: the bound list follows the ListBox's selected items.
    /// SelectionChanged is raised, with the ListBox as sender, after each update of a list.
    /// </summary>
    public static class ListBoxSelectedItems
    {
        public static readonly DependencyProperty ItemsProperty = DependencyProperty.RegisterAttached("Items",
            typeof(IList), typeof(ListBoxSelectedItems), new PropertyMetadata(null, OnItemsChanged));

        public static event SelectionChangedEventHandler SelectionChanged;

        public static IList GetItems(DependencyObject d) => (IList)d.GetValue(ItemsProperty);
        public static void SetItems(DependencyObject d, IList value) => d.SetValue(ItemsProperty, value);

        private static void OnItemsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not ListBox listBox) return;
            listBox.SelectionChanged -= ListBox_SelectionChanged;
            if (e.NewValue != null) listBox.SelectionChanged += ListBox_SelectionChanged;
        }

        private static void ListBox_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var items = GetItems((ListBox)sender);
            foreach (var item in e.RemovedItems) items.Remove(item);
            foreach (var item in e.AddedItems) items.Add(item);
            SelectionChanged?.Invoke(sender, e);
        }
    }
}
