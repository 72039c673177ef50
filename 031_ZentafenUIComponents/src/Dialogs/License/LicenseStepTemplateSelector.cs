/*
 * Picks the template for the license dialog's current step by view model type: step one gets
 * Step1Template, step two gets Step2Template.
 */
using System.Windows;
using System.Windows.Controls;
using Zentafen.UIComponents.Dialogs.License.ViewModels;

namespace Zentafen.UIComponents.Dialogs.License
{
   public class LicenseStepTemplateSelector : DataTemplateSelector
   {
      #region Public Properties

      public DataTemplate Step1Template { get; set; }

      public DataTemplate Step2Template { get; set; }

      #endregion

      #region Public Methods

      public override DataTemplate SelectTemplate(object item, DependencyObject container)
      {
         if (item is LicenseStep1ViewModel)
         {
            return Step1Template;
         }

         if (item is LicenseStep2ViewModel)
         {
            return Step2Template;
         }

         // Any other item falls back to DataTemplateSelector's default choice.
         return base.SelectTemplate(item, container);
      }

      #endregion
   }
}
