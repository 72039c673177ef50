/*
 * Picks the view template for each step of a wizard from the runtime type of the item. The four
 * step view model types map to the four template properties and are checked in order. Any other
 * item falls through to the base DataTemplateSelector. A template property left unassigned yields
 * null for its step.
 */
using System.Windows;
using System.Windows.Controls;
using Zentafen.IntrasisApp.Wizards.ChildRelations.ViewModels;

namespace Zentafen.IntrasisApp.Wizards.ChildRelations
{
    public class ChildRelationsTemplateSelector : DataTemplateSelector
    {
        public DataTemplate Step1Template { get; set; }
        public DataTemplate Step2Template { get; set; }
        public DataTemplate Step3Template { get; set; }
        public DataTemplate Step4Template { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item is Step1ViewModel)
            {
                return Step1Template;
            }
            else if (item is Step2ViewModel)
            {
                return Step2Template;
            }
            else if (item is Step3ViewModel)
            {
                return Step3Template;
            }
            else if (item is Step4ViewModel)
            {
                return Step4Template;
            }

            else return base.SelectTemplate(item, container);
        }
    }
}
