/*
 * Chooses the data template for each row of the object-properties dialog from the row's property
 * kind and IsEnabled. Selectable kinds get the drop-down template only when enabled; ObjectId and
 * RelatedObjectId rows always get the text template, and other items use the base selection. The
 * choice is made when WPF asks for a template, so a later IsEnabled change alone does not swap it.
 */
using System.Windows;
using System.Windows.Controls;
using Zentafen.Db.Common;
using Zentafen.Translations;

namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    class EditObjectPropertiesTemplateSelector : DataTemplateSelector
    {
        public DataTemplate DropDownTemplate { get; set; }
        public DataTemplate TextTemplate { get; set; }

        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null) { return base.SelectTemplate(item, container); }

            var editObjPropViewModel = item as EditObjectPropertiesItemViewModel;
            if (editObjPropViewModel != null)
            {
                if (editObjPropViewModel.PropertyType == EditObjectProperty.GeoObjectType ||
                    editObjPropViewModel.PropertyType == EditObjectProperty.Class ||
                    editObjPropViewModel.PropertyType == EditObjectProperty.SubClass ||
                    editObjPropViewModel.PropertyType == EditObjectProperty.Relation ||
                    editObjPropViewModel.PropertyType == EditObjectProperty.Symbol)
                {
                    if (editObjPropViewModel.IsEnabled) return DropDownTemplate;
                    return TextTemplate;
                }
                else if (editObjPropViewModel.PropertyType == EditObjectProperty.ObjectId ||
                    editObjPropViewModel.PropertyType == EditObjectProperty.RelatedObjectId)
                {
                    return TextTemplate;
                }
            }

            return base.SelectTemplate(item, container);
        }
    }
}
