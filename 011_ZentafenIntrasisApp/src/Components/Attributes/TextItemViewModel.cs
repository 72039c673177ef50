/*
 * Shows a text attribute as an Edit button that opens a text-edit dialog for this object and
 * attribute definition. Editing happens in that dialog, so validation and CommitValue do nothing
 * here. After ShowDialog returns, Value is set from GetPersistedValue, which returns null here,
 * and the button text and value notifications are raised.
 */
using Zentafen.Db.Common;
using Zentafen.Translations;
using Zentafen.UIBase.Commands;
using Zentafen.UIBase.Dialogs.Service;
using Zentafen.UIComponents.Dialogs;
using System.Windows.Input;

namespace Zentafen.IntrasisApp.Components.Attributes
{
    public class TextItemViewModel : AttributeItemViewModel<string>
    {
        public TextItemViewModel(SessionBase session, IObject obj, IAttributeMember attributeMember, IAttribute attribute) : base(session, obj, attributeMember, attribute)
        {
            EditTextCommand = new RelayCommand(EditTextAction);
        }

        public static string ButtonValueProperty => "ButtonValue";

        public string ButtonValue => Strings.Edit;

        /// <summary>
        /// True when the object definition of the attribute member has a class definition.
        /// </summary>
        public bool IsClassAttribute => _attributeMember.ObjectDef.ClassDef != null;

        public ICommand EditTextCommand { get; }

        void EditTextAction(object o)
        {
            var textVm = new TextEditDialogViewModel(_session, _object, _attributeDef, canEdit: true);
            DialogService.Instance.ShowDialog<TextEditDialog>(this, textVm);

            Value = GetPersistedValue();
            OnPropertyChanged(ButtonValueProperty);
            OnPropertyChanged(ValueProperty);
        }

        protected override string GetValidationErrorString()
        {
            return null;
        }

        public override bool CommitValue(string newValue)
        {
            return false;
        }

        protected override string GetPersistedValue()
        {
            return null;
        }
    }
}
