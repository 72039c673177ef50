using System;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace Zentafen.UIComponents
{
    /// <summary>
    /// A text column for texts shown as they are translated (the bound text is the translation).
    /// </summary>
    public class LocalizeTextColumn : DataGridTextColumn
    {
    }

    /// <summary>
    /// A text column showing the bound translation, or the default text where it is empty.
    /// </summary>
    public class TranslatableDataGridTextColumn : DataGridTextColumn
    {
        public BindingBase Translation { get => Binding; set => Binding = value; }

        public BindingBase DefaultText { get; set; }

        protected override FrameworkElement GenerateElement(DataGridCell cell, object dataItem)
        {
            var element = base.GenerateElement(cell, dataItem);
            if (DefaultText != null && Binding != null)
            {
                var text = new MultiBinding { Converter = FirstNonEmpty.Instance };
                text.Bindings.Add(Binding);
                text.Bindings.Add(DefaultText);
                element.SetBinding(TextBlock.TextProperty, text);
            }
            return element;
        }

        private class FirstNonEmpty : IMultiValueConverter
        {
            public static readonly FirstNonEmpty Instance = new();

            public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture) =>
                values[0] is string s && s.Length > 0 ? s : values[1] as string;

            public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) => throw new NotSupportedException();
        }
    }

    /// <summary>
    /// A text column for a whole number; an empty cell is null where CanBeEmpty is set, any other
    /// text that is no whole number is not committed.
    /// </summary>
    public class IntegerNullableDataGridTextColumn : DataGridTextColumn
    {
        public bool CanBeEmpty { get; set; }

        protected override bool CommitCellEdit(FrameworkElement editingElement)
        {
            var text = ((TextBox)editingElement).Text.Trim();
            if (text.Length == 0 ? !CanBeEmpty : !int.TryParse(text, NumberStyles.Integer, CultureInfo.CurrentCulture, out _))
            {
                return false;
            }
            return base.CommitCellEdit(editingElement);
        }
    }
}
