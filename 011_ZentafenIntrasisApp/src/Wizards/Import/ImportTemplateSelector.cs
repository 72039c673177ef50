/*
 * Picks the data template for the view model shown as the current import wizard step. Each step's
 * template is set as a property, usually from XAML, and SelectTemplate matches the item's runtime
 * type against the step view models.
 */
using System.Windows;
using System.Windows.Controls;
using Zentafen.IntrasisApp.Wizards.Import.ViewModels;

namespace Zentafen.IntrasisApp.Wizards.Import
{
    public class ImportTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Step1Template { get; set; }

        public DataTemplate Step2Template { get; set; }

        public DataTemplate Step3Template { get; set; }

        public DataTemplate Step4Template { get; set; }

        public DataTemplate Step4ObjectTemplate { get; set; }

        public DataTemplate Step5Template { get; set; }

        public DataTemplate Step6Template { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            // The checks run in order and the first match wins, so an item that is an instance of
            // more than one listed type gets the earlier template.
            if (item is Step1ViewModel)
            {
                return Step1Template;
            }

            if (item is Step2ViewModel)
            {
                return Step2Template;
            }

            if (item is Step3ViewModel)
            {
                return Step3Template;
            }

            if (item is Step4ViewModel)
            {
                return Step4Template;
            }

            if (item is Step4ObjectViewModel)
            {
                return Step4ObjectTemplate;
            }

            if (item is Step5ViewModel)
            {
                return Step5Template;
            }

            // For any other item, WPF's base selector returns null, so no template is applied.
            return base.SelectTemplate(item, container);
        }
    }
}
