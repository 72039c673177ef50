/*
 * Renders a column of dynamic properties. Cells whose property type is DynamicAttributeViewModel
 * or Color are shown through a ContentControl whose template selector chooses a display or editing
 * template; other properties are shown as a plain TextBlock. The column writes its DisplayIndex
 * onto the descriptor when it is created and whenever it moves, so the descriptor follows the
 * on-screen column order.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Media;
using Zentafen.Db.Common;
using Zentafen.Db.Common.DynamicCollection;

namespace Zentafen.UIComponents.Components.DynamicDataGrid
{
    public class PropertyDescriptorBoundColumn : DataGridBoundColumn
    {
        private readonly DynamicPropertyDescriptor _propertyDescriptor;

        public PropertyDescriptorBoundColumn(DynamicPropertyDescriptor propertyDescriptor)
        {
            _propertyDescriptor = propertyDescriptor;
            // At construction DisplayIndex still has the default of -1; the index the grid assigns
            // later arrives through OnPropertyChanged.
            _propertyDescriptor.DisplayIndex = DisplayIndex;
        }

        protected override void OnPropertyChanged(DependencyPropertyChangedEventArgs e)
        {
            if (e.Property == DataGridColumn.DisplayIndexProperty)
            {
                _propertyDescriptor.DisplayIndex = DisplayIndex;
            }
            
            base.OnPropertyChanged(e);
        }

        public PropertyDescriptor PropertyDescriptor => _propertyDescriptor;

        protected override System.Windows.FrameworkElement GenerateEditingElement(DataGridCell cell, object dataItem)
        {
            if (typeof(DynamicAttributeViewModel).IsAssignableFrom(_propertyDescriptor.PropertyType))
            {
                // In a read-only grid, a text-attribute cell gets its normal display element
                // instead of an editor.
                if (DataGridOwner.DataContext is IDynamicDataGridModel model && model.IsReadOnly)
                {
                    if (cell.Content is ContentControl { Content: IDynamicAttributeViewModel { IsTextAttribute: true } })
                    {
                        return GenerateElement(cell, dataItem);
                    }
                }
                
                // A new binding with the column's path and the row as explicit source, so the
                // content is the row's DynamicAttributeViewModel whatever the cell's DataContext
                // is.
                var binding = new Binding(((Binding)Binding).Path.Path);
                binding.Source = dataItem;
                
                var ccEditor = new ContentControl();
                // FindResource throws if the key is absent, so this relies on the grid having
                // merged DynamicDataGridResources.
                ccEditor.ContentTemplateSelector = (DynamicDataGridEditingCellTemplateSelector)cell.FindResource("DynamicDataGridEditingCellTemplateSelector");
                ccEditor.SetBinding(ContentControl.ContentProperty, binding);
                return ccEditor;
            }
            return GenerateElement(cell, dataItem);
        }

        protected override System.Windows.FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            if (typeof(DynamicAttributeViewModel).IsAssignableFrom(_propertyDescriptor.PropertyType) ||
                typeof(Color).IsAssignableFrom(_propertyDescriptor.PropertyType))
            {
                var binding = new Binding(((Binding)Binding).Path.Path);
                binding.Source = dataItem;
                var propDesc = _propertyDescriptor;
                if (propDesc?.StringFormat != null)
                {
                    binding.StringFormat = propDesc.StringFormat;
                }
                var cc = new ContentControl();
                cc.ContentTemplateSelector = 
                    (DynamicDataGridCellTemplateSelector)cell.FindResource("DynamicDataGridCellTemplateSelector");
                cc.SetBinding(ContentControl.ContentProperty, binding);
                return cc;
            }

            var tb = new TextBlock(); 
            // The one column Binding is shared by every row's TextBlock, and WPF forbids changing
            // a binding once it is in use; the converter check limits the change to the first
            // cell, before the binding is applied. Example: a MaxDisplayLength of 20 becomes the
            // converter parameter.
            if (_propertyDescriptor.MaxDisplayLength > 0 && ((Binding)Binding).Converter != StringLimitConverter.Instance)
            {
                ((Binding)Binding).Converter = StringLimitConverter.Instance;
                ((Binding)Binding).ConverterParameter = _propertyDescriptor.MaxDisplayLength;
            }
            BindingOperations.SetBinding(tb, TextBlock.TextProperty, Binding);
            return tb;
        }
    }
}
