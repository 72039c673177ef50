/*
 * Picks the DataTemplate for each of the nine summation wizard steps by the type of the step's
 * view model, using template properties that are assigned from outside.
 */
using System.Windows;
using System.Windows.Controls;
using Zentafen.IntrasisApp.Wizards.Summation.ViewModels;

namespace Zentafen.IntrasisApp.Wizards.Summation
{
    public class SummationTemplateSelector : DataTemplateSelector
    {
        public SummationTemplateSelector()
        {
        }

        public DataTemplate Step1Template { get; set; }
        public DataTemplate Step2Template { get; set; }
        public DataTemplate Step3Template { get; set; }
        public DataTemplate Step4Template { get; set; }
        public DataTemplate Step5Template { get; set; }
        public DataTemplate Step6Template { get; set; }
        public DataTemplate Step7Template { get; set; }
        public DataTemplate Step8Template { get; set; }
        public DataTemplate Step9Template { get; set; }

        /// <summary>
        /// The type tests run in order and also match subclasses, so the first matching test wins;
        /// a template property that was never set returns null.
        /// </summary>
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
            else if (item is Step5ViewModel)
            {
                return Step5Template;
            }
            else if (item is Step6ViewModel)
            {
                return Step6Template;
            }
            else if (item is Step7ViewModel)
            {
                return Step7Template;
            }
            else if (item is Step8ViewModel)
            {
                return Step8Template;
            }
            else if (item is Step9ViewModel)
            {
                return Step9Template;
            }

            // Any other item falls back to the base DataTemplateSelector, which returns null.
            return base.SelectTemplate(item, container);
        }
    }
}
