/*
 * Edits an object's public numeric id directly on the object rather than through an attribute.
 * Value reads and writes _object.PublicId, where 0 or less means no id, and the row is editable
 * only while the object is unsaved (ObjectId <= 0). Validation asks the data layer to check the
 * typed id and also flags an id that TryReservePublicId failed to reserve earlier. CommitValue
 * does nothing and returns false, and EndEdit and CancelEdit only clear the edit flag, because the
 * value already sits on the object.
 */
using System;
using System.Globalization;
using System.Windows.Media;
using Zentafen.Db.Common;
using Zentafen.Translations;
using Zentafen.UIBase;
using Zentafen.UIComponents;

namespace Zentafen.IntrasisApp.Components.Attributes
{
    public class PublicIdItemViewModel : AttributeItemViewModel<string>
    {
        /// <summary>
        /// Last id whose reservation failed. Validation compares against it, so that id keeps
        /// showing IdIsNotAvailable while it is the typed value.
        /// </summary>
        private int? _notAvailablePublicId;

        public PublicIdItemViewModel(SessionBase session, IObject obj) : base(session, obj)
        {
            Name = Strings.Id;
            IsRootAttribute = true;
            IsCloneable = false;
            TextBoxMaskType = TextBoxMaskType.OnlyNumbers;
        }

        public static string ValueWithUnitProperty => "ValueWithUnit";

        /// <summary>
        /// Replaces the object without SetAttributeObject; only a Value change is raised.
        /// </summary>
        public new IObject Object
        {
            get { return _object; }
            set
            {
                if (_object == value)
                    return;

                _object = value;
                OnPropertyChanged(ValueProperty);
            }
        }

        public TextBoxMaskType TextBoxMaskType { get; protected set; }

        public int? PublicId
        {
            get
            {
                // Value is built from PublicId, so it is either digits or empty; Convert.ToInt32
                // would throw on any other text.
                if (!string.IsNullOrWhiteSpace(Value))
                    return Convert.ToInt32(Value);

                return null;
            }
        }

        public new string Value
        {
            get
            {
                return _object.PublicId > 0 ? _object.PublicId.ToString(CultureInfo.InvariantCulture) : string.Empty;
            }
            set
            {
                // For example, "42" sets 42 and "" resets to 0. Whitespace-only text leaves
                // PublicId unchanged, and non-numeric text throws a FormatException.
                if (!string.IsNullOrWhiteSpace(value))
                    _object.PublicId = Convert.ToInt32(value);
                else if (value == string.Empty)
                    _object.PublicId = 0;

                ValidationError = GetValidationErrorString();
                OnPropertyChanged(TextColorProperty);
            }
        }

        /// <summary>
        /// Read-only display text: an unset id shows the bracketed generated-by-system text.
        /// </summary>
        public string ValueWithUnit => _object?.PublicId > 0 ? _object.PublicId.ToString(CultureInfo.InvariantCulture) : Strings.GeneratedBySystem_Bracketed;

        /// <summary>
        /// Gray when no id is entered or the row is not editable.
        /// </summary>
        public override Brush TextColor => PublicId.HasValue && IsEnabled ? Brushes.Black : Brushes.Gray;

        public int MaxLength => 0;

        /// <summary>
        /// Once the object is saved (ObjectId &gt; 0), the id is read-only whatever _isEnabled
        /// says.
        /// </summary>
        public override bool IsEnabled => _isEnabled && _object.ObjectId <= 0;

        public override void SetAttributeObject(IObject newObject, bool applyValue)
        {
            base.SetAttributeObject(newObject, false);

            OnPropertyChanged(ValueProperty);
            OnPropertyChanged(ValueWithUnitProperty);
        }

        public override void CancelEdit()
        {
            if (!_inTransaction)
                return;

            _inTransaction = false;
        }

        public override void EndEdit()
        {
            // Nothing is written here, since the setter already stored the id on the object.
            if (!_inTransaction || !_isEnabled || !IsValid)
                return;

            _inTransaction = false;
            return;
        }

        public override bool CommitValue(string newValue)
        {
            return false;
        }

        protected override string GetPersistedValue()
        {
            return null;
        }

        protected override string GetValidationErrorString()
        {
            // Checks run only for an unsaved, editable object that has an id typed in.
            if (_object != null && _object.ObjectId <= 0 && IsEnabled && PublicId.HasValue)
            {
                // validate public id value from user input
                if (!_session.DbFacade.DataDAO.ValidateObjectPublicIdFromUserInput(PublicId.Value, out var errorMessage))
                    return errorMessage;

                // check if public id is not available anymore (unexpected situation)
                if (_notAvailablePublicId.HasValue)
                {
                    if (PublicId.Value == _notAvailablePublicId.Value)
                        return Strings.IdIsNotAvailable;
                }
            }

            return null;
        }

        /// <summary>
        /// Tries to reserve a public id which is set from the user. Stores a marker if
        /// the reservation failed (_notAvailablePublicId is set the working value).
        /// </summary>
        internal bool TryReservePublicId(IDbSession dbSession)
        {
            // Without a typed id there is nothing to reserve, so this returns false.
            if (!PublicId.HasValue)
                return false;

            var locked = dbSession.DbFacade.DataDAO.PublicIdManager.TryReservePublicId(PublicId.Value);
            if (!locked)
            {
                // Remembering the failed id lets GetValidationErrorString report it as
                // unavailable.
                _notAvailablePublicId = PublicId.Value;
            }

            return locked;
        }
    }
}
