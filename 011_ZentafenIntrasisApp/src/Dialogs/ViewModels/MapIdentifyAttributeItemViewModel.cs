/*
 * Holds one row of the identify dialog's attribute grid: a field's name, alias, type, width,
 * precision and its value as text. One constructor builds the row from a bare name and field type,
 * taking width and precision from extension methods on the type. The other constructor copies all
 * of these from an IField. DataType turns the field type into a readable label for display.
 */
using Zentafen.UIBase;
using MapWinGIS;
using System;




namespace Zentafen.IntrasisApp.Dialogs.ViewModels
{
    public class MapIdentifyAttributeItemViewModel : BaseViewModel
    {
        /// <summary>
        /// Alias is set equal to the name because a bare field name has no separate alias. The
        /// identify dialog uses this constructor for its synthetic FID row.
        /// </summary>
        public MapIdentifyAttributeItemViewModel(string field, FieldType fieldType, string value)
        {
            Name = field;
            Alias = field;
            FieldType = fieldType;
            Width = fieldType.ToWidth();
            Precision = fieldType.ToPrecision();
            Value = value;
        }

        public MapIdentifyAttributeItemViewModel(IField field, string value)
        {
            Name = field.Name;
            Alias = field.Alias;
            FieldType = field.Type;
            Width = field.Width;
            Precision = field.Precision;
            Value = value;
        }

        public string Name { get; }
        public string Alias { get; }
        public FieldType FieldType { get; }
        public string Value { get; }
        public int Width { get; }

        public int Precision { get; }

        public string DataType
        {
            get
            {
                string type;
                switch (FieldType)
                {
                    case FieldType.INTEGER_FIELD:
                        type = "Integer";
                        break;
                    case FieldType.DOUBLE_FIELD:
                        type = "Double";
                        break;
                    case FieldType.STRING_FIELD:
                        type = "String";
                        break;
                    case FieldType.BOOLEAN_FIELD:
                        type = "Boolean";
                        break;
                    case FieldType.DATE_FIELD:
                        type = "Date";
                        break;
                    // Any FieldType outside these five shows as Unknown rather than throwing.
                    default:
                        type = "Unknown";
                        break;
                }

                return type;
            }
        }
    }
}
