/*
 * Pairs a named target with the list of source fields it can be connected to during import, and
 * validates the choice through IDataErrorInfo. The attribute subclass takes its name and mandatory
 * flag from the attribute definition.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Zentafen.Db.Common;
using Zentafen.UIBase;
using Strings = Zentafen.Translations.Strings;

namespace Zentafen.IntrasisApp.Wizards.Import.ViewModels
{
    public class ConnectionItemViewModel : BaseViewModel, IDataErrorInfo
    {
        public static string SelectedFieldProperty => nameof(SelectedField);

        private readonly bool _isMandatory;
        private Field _selectedField;

        public ConnectionItemViewModel(string name, IList<Field> fields, bool isMandatory = false)
        {
            _isMandatory = isMandatory;
            Name = name;
            Fields = fields;
        }

        public string Name { get; }

        public IList<Field> Fields { get; protected set; }

        public Field SelectedField
        {
            get => _selectedField;
            set
            {
                _selectedField = value;
                // Raising the change notification makes WPF query the indexer again, so the error
                // display updates.
                OnPropertyChanged(SelectedFieldProperty);
            }
        }

        /// <summary>
        /// WPF calls this with a property name when that binding has validation on data errors;
        /// null means no error.
        /// </summary>
        public string this[string columnName]
        {
            get
            {
                // Validate self

                if (columnName == SelectedFieldProperty && _isMandatory)
                {
                    // Fails when no field is selected or the selected field's ValueName is null,
                    // but only for mandatory items.
                    return _selectedField?.ValueName != null ? null : Strings.MandatoryValueIsMissing;
                }

                return null;
            }
        }

        public string Error { get; private set; }
    }

    public class AttributeConnectionItemViewModel : ConnectionItemViewModel
    {
        public IAttributeMember AttributeMember { get; }

        public bool IsClassAttribute { get; }

        public AttributeConnectionItemViewModel(IAttributeMember attributeMember, IList<Field> fields, bool isClassAttribute = false)
            : base(attributeMember.AttributeDef.Label, fields, attributeMember.AttributeDef.NotNull)
        {
            IsClassAttribute = isClassAttribute;
            AttributeMember = attributeMember;
        }
    }
}
