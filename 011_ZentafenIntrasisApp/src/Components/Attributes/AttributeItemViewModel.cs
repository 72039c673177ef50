/*
 * Generic editor model for one attribute of an object: it holds a working value, revalidates it on
 * every assignment, and lets subclasses supply the validation message, the commit, and the stored
 * value. BeginEdit opens an edit. EndEdit commits the working value and restores the stored one if
 * the commit fails. CancelEdit restores the stored value. The tooltip shows the validation error
 * while the value is invalid, otherwise the attribute definition's tooltip.
 */
using System.Diagnostics;
using Zentafen.Db.Common;

namespace Zentafen.IntrasisApp.Components.Attributes
{
    public abstract class AttributeItemViewModel<T> : AttributeBaseItemViewModel
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private T _value;
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string _validationError;
        protected abstract string GetValidationErrorString();
        public abstract bool CommitValue(T newValue);
        protected abstract T GetPersistedValue();

        protected AttributeItemViewModel(SessionBase session, IObject obj) : base(session, obj)
        {
        }

        protected AttributeItemViewModel(SessionBase session, IObject obj, IAttributeMember attributeMember, IAttribute attribute)
            : base(session, obj, attributeMember, attribute)
        {
        }

        public static string ValueProperty => "Value";

        public virtual T Value
        {
            get => _value;
            set
            {
                _value = value;
                // Validation runs before the Value notification, so listeners reacting to Value
                // already see the updated error state.
                ValidationError = GetValidationErrorString();
                OnPropertyChanged(ValueProperty);
            }
        }

        /// <summary>
        /// A null or empty message counts as valid.
        /// </summary>
        public override bool IsValid => string.IsNullOrEmpty(_validationError);

        public string AttributeToolTipText
        {
            get
            {
                if (_attribute is not null && !string.IsNullOrWhiteSpace(_attribute.AttributeDef.Definition.ToolTip))
                    return _attribute.AttributeDef.Definition.ToolTip;
                return null;
            }
        }

        public string ToolTipText
        {
            get
            {
                if (!IsValid)
                    return ValidationError;
                return AttributeToolTipText;
            }
        }

        public string ValidationError
        {
            get => _validationError;
            set
            {
                // Ordinal equality suppresses notifications when the message is unchanged; null
                // and "" still count as different, so that change notifies although IsValid stays
                // true.
                if (string.CompareOrdinal(_validationError, value) == 0) return;
                _validationError = value;
                OnPropertyChanged(IsValidProperty);
                OnPropertyChanged(ValidationErrorProperty);
            }
        }

        public override void SetAttributeObject(IObject newObject, bool applyValue)
        {
            base.SetAttributeObject(newObject, applyValue);
            // The commit result is ignored here, unlike in EndEdit.
            if (applyValue)
                CommitValue(Value);
        }

        public override void BeginEdit()
        {
            _inTransaction = true;
        }

        public override void CancelEdit()
        {
            // Without UseTransaction, cancelling reverts even when BeginEdit was never called.
            if (_inTransaction || !UseTransaction)
            {
                _inTransaction = false;
                Value = GetPersistedValue();
            }
        }

        public override void EndEdit()
        {
            if (_inTransaction || !UseTransaction)
            {
                _inTransaction = false;
                // A rejected commit reloads the stored value, which also revalidates it through
                // the Value setter.
                if (!CommitValue(Value))
                    Value = GetPersistedValue();
            }
        }
    }
}
