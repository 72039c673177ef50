/*
 * Shows either an object's name or a fixed label and value as a text row. The object-bound
 * constructor ties Value to the object's Name with a 50-character limit. CommitValue validates the
 * new name and then handles two cases. An unsaved object (ObjectId 0) only has its name set in
 * memory. A stored object gets an edit event recording the old name, the new name and a forced
 * dispatch, all in one attribute transaction. SetAttributeObject either pushes the edited value
 * into the new object or reloads Value from it.
 */
using System;
using System.Data;
using Zentafen.Db.Common;
using Zentafen.DataAccess;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIComponents;

namespace Zentafen.IntrasisApp.Components.Attributes
{
    public sealed class ObjectAttributeItemViewModel : AttributeItemViewModel<string>
    {
        /// <summary>
        /// Row not tied to an object: with _object null, validation reports nothing and CommitValue
        /// returns false.
        /// </summary>
        public ObjectAttributeItemViewModel(SessionBase session, string name, string value, string toolTipText = null) : base(session, null)
        {
            Name = name;
            Value = value;
            IsRootAttribute = true;
            TextBoxMaskType = TextBoxMaskType.Standard;
            ToolTipText = toolTipText;
        }

        public ObjectAttributeItemViewModel(SessionBase session, IObject obj, string toolTipText = null) : base(session, obj)
        {
            Name = Strings.Name;
            IsRootAttribute = false;
            TextBoxMaskType = TextBoxMaskType.Standard;
            // The limit is enforced only through GetValidationErrorString, which makes IsValid
            // false and blocks the commit.
            MaxLength = 50;
            Value = _object.Name;
            ToolTipText = toolTipText;
        }

        public TextBoxMaskType TextBoxMaskType { get; }

        public int MaxLength { get; }

        public string ToolTipText { get; }

        protected override string GetValidationErrorString()
        {
            if (_object == null)
                return null;

            if (string.IsNullOrEmpty(Value))
                return null; // empty name is allowed

            // A MaxLength of 0 disables the check; with the limit of 50, a 51-character name gives
            // ValueIsTooLong.
            if (MaxLength != 0 && (Value.Length is var n && n > MaxLength))
                return Strings.ValueIsTooLong;

            return null;
        }

        public override void SetAttributeObject(IObject newObject, bool applyValue)
        {
            // The base receives false because this override moves the value itself, as the two
            // branches below show.
            base.SetAttributeObject(newObject, false);

            if (applyValue)
            {
                // An empty edited value is stored as a null name.
                _object.Name = string.IsNullOrEmpty(Value) ? null : Value;
                return;
            }

            Value = _object.Name;
            OnPropertyChanged(ValueProperty);
        }

        protected override string GetPersistedValue()
        {
            return _object?.Name;
        }

        public override bool CommitValue(string newValue)
        {
            if (_object == null)
                return false;

            var editedValue = GetPersistedValue();
            if (!IsEnabled
                || !IsValid
                || string.CompareOrdinal(newValue, editedValue) == 0
                || string.IsNullOrEmpty(editedValue) && string.IsNullOrEmpty(newValue))
                return false;

            // An unsaved object only gets its name set in memory, with no transaction and no edit
            // event.
            if (_object.ObjectId == 0)
            {
                _object.Name = newValue;
                return true;
            }

            var tx = _session.DbFacade.BeginAttributeTransaction(IsolationLevel.ReadCommitted);
            try
            {
                if (string.CompareOrdinal(editedValue, newValue) != 0 && _object.ObjectId > 0)
                {
                    // The event text names the edited field and the old name, or the no-old-value
                    // text when the previous name was blank.
                    var oldValueText = string.IsNullOrWhiteSpace(editedValue) ? Strings.NoOldValue : string.Format(Strings.OldValue_0, editedValue);
                    var desc = string.Format(Strings._0_Edited, Strings.Name) + " " + oldValueText;
                    _session.DbFacade.DataDAO.CreateEditObjectEvent(desc, _object);
                }

                _object.Name = newValue;
                DbEventDispatcher.Force(_object);
                if (tx != null)
                    tx.Commit();

                SignalOnValueCommitted();
            }
            catch (Exception ex)
            {
                tx?.Rollback();
                this.HandleDbTransactionException(ex, _session);
                throw;
            }

            return true;
        }
    }
}
