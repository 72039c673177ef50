/*
 * Chooses the display template for cell content: ColorTemplate for Color values, PathTemplate for
 * attribute view models with a path editor, and DefaultTemplate for anything else non-null.
 * PropertyDescriptorBoundColumn.GenerateElement finds it by resource key, and null content gets
 * the base selector's result.
 */
using System.Windows;
using System.Windows.Controls;

namespace Zentafen.UIComponents.Components.DynamicDataGrid
{
    public class DynamicDataGridCellTemplateSelector : DataTemplateSelector
    {
        public DataTemplate ColorTemplate { get; set; }
        public DataTemplate PathTemplate { get; set; }
        public DataTemplate DefaultTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null)
            {
                return base.SelectTemplate(item, container);
            }

            if (item is System.Windows.Media.Color)
            {
                return ColorTemplate;
            }

            var dynAttributeViewModel = item as DynamicAttributeViewModel;
            if (dynAttributeViewModel?.EditingViewModel is PathAttributeViewModel)
            {
                return PathTemplate;
            }

            return DefaultTemplate;
        }
    }
}
