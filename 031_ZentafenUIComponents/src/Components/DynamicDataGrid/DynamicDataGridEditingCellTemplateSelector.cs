/*
 * Chooses a cell's editing template from the type of its DynamicAttributeViewModel's
 * EditingViewModel; PropertyDescriptorBoundColumn.GenerateEditingElement finds this selector by
 * resource key. Content that is not such a view model gets the base selector's result.
 */
using System.Windows;
using System.Windows.Controls;
using Zentafen.SystemUtils;

namespace Zentafen.UIComponents.Components.DynamicDataGrid
{
    public class DynamicDataGridEditingCellTemplateSelector : DataTemplateSelector
    {
        public DataTemplate StringTemplate { get; set; }
        public DataTemplate PwdTemplate { get; set; }
        public DataTemplate BooleanTemplate { get; set; }
        public DataTemplate DateTemplate { get; set; }
        public DataTemplate AlternativeTemplate { get; set; }
        public DataTemplate MultiAlternativeTemplate { get; set; }
        public DataTemplate TextTemplate { get; set; }
        public DataTemplate PathTemplate { get; set; }
        public DataTemplate DefaultTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            var dynAttributeViewModel = item as DynamicAttributeViewModel;
            if (dynAttributeViewModel == null)
            {
                return base.SelectTemplate(item, container);
            }

            var attrViewModel = ((DynamicAttributeViewModel)item).EditingViewModel;
            
            if (attrViewModel is BooleanAttributeViewModel)
            {
                return BooleanTemplate;
            } 
            
            if (attrViewModel is DateAttributeViewModel)
            {
                return DateTemplate;
            }  
            
            // The first matching check wins, so the order matters: multi-alternative is tested
            // before alternative, and text before string.
            if (attrViewModel is MultiAlternativeAttributeViewModel)
            {
                return MultiAlternativeTemplate;
            }
            
            if (attrViewModel is AlternativeAttributeViewModel)
            {
                return AlternativeTemplate;
            }
            
            if (attrViewModel is TextAttributeViewModel)
            {
                return TextTemplate;
            }
            
            if (attrViewModel is StringAttributeViewModel vm)
            {
                // String editors choose between masked and plain input by IsPassword.
                return vm.IsPassword ? PwdTemplate : StringTemplate;
            }
            
            if (attrViewModel is PathAttributeViewModel)
            {
                return PathTemplate;
            }

            // An editor that matches none of the checks, including a null EditingViewModel, gets
            // DefaultTemplate.
            return DefaultTemplate;
        }
    }
}
