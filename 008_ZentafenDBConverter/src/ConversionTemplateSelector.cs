/*
 * Picks the WPF data template for each wizard page by the runtime type of its view model, so one
 * content presenter can show every step and the progress page. Each of the six template properties
 * is meant to be set from markup; a property left unset yields null for its view model.
 */
namespace Zentafen.DBConverter
{
    using System.Windows;
    using System.Windows.Controls;
    using Zentafen.DBConverter.ViewModels;

    public class ConversionTemplateSelector : DataTemplateSelector
    {
        #region Constructor

        public ConversionTemplateSelector()
        {
        }

        #endregion constructor

        #region Properties

        public DataTemplate Step1Template { get; set; }
        public DataTemplate Step2Template { get; set; }
        public DataTemplate Step3Template { get; set; }
        public DataTemplate Step4Template { get; set; }
        public DataTemplate Step5Template { get; set; }
        public DataTemplate ProgressTemplate { get; set; }

        #endregion properties

        #region Methods

        /// <summary>
        /// Type tests run in order and the first match wins. An item of none of the six types falls
        /// to the base selector, which returns null.
        /// </summary>
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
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

            if (item is Step5ViewModel)
            {
                return Step5Template;
            }

            if (item is ProgressViewModel)
            {
                return ProgressTemplate;
            }

            return base.SelectTemplate(item, container);
        }

        #endregion methods
    }
}
