/*
 * Chooses the view template for each export wizard step by the type of the view model being shown.
 * Each of the four step view models is matched to its own template property, set from XAML.
 */
using Zentafen.IntrasisApp.Wizards.Export.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace Zentafen.IntrasisApp.Wizards.Export
{
    public class ExportTemplateSelector : DataTemplateSelector
    {
        public ExportTemplateSelector() {
        }

        public DataTemplate Step1Template { get; set; }

        public DataTemplate Step2Template { get; set; }

        public DataTemplate Step3Template { get; set; }

        public DataTemplate Step4Template { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container) {
            if (item is Step1ViewModel) {
                return Step1Template;
            }
            if (item is Step2ViewModel) {
                return Step2Template;
            }
            if (item is Step3ViewModel) {
                return Step3Template;
            }
            if (item is Step4ViewModel) {
                return Step4Template;
            }

            // Any other item, including null, falls through to the base DataTemplateSelector,
            // which returns null.
            return base.SelectTemplate(item, container);
        }
    }
}
