/*
 * Lets the user tick several string alternatives for one attribute and stores the ticked values as
 * a list of strings. UpdateAlternatives rebuilds the alternatives, ticks those already stored, and
 * rewires IsChecked notifications so each tick refreshes Value and the mandatory-value check.
 * CommitValue compares the ticked set with the stored strings and, if they differ, writes all
 * ticked values in one attribute transaction, then raises the change and selection events. There
 * is no single persisted string, so GetPersistedValue returns null.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Linq;
using Zentafen.Db.Common;
using Zentafen.Translations;
using Zentafen.UIComponents;

namespace Zentafen.IntrasisApp.Components.Attributes
{
    public class MultiAlternativeStringAttributeItemViewModel : AlternativeAttributeItemViewModel
    {
        public MultiAlternativeStringAttributeItemViewModel(SessionBase session, IObject obj, IAttributeMember attributeMember, IAttribute attribute) : base(session, obj, attributeMember, attribute)
        {
            AllowUserValues = false;
        }

        public override void UpdateAlternatives()
        {
            var alternativeValues = GetAlternatives();
            if (_attribute != null)
            {
                var attributeValues = _attribute.GetStringValues().ToArray();
                // Matching is ordinal on the value text. A stored string that matches no
                // alternative stays unticked and is not among the values a later commit writes.
                var selectedValues = alternativeValues.Where(alt => attributeValues.Any(s => string.CompareOrdinal(alt.Value, s) == 0));
                foreach (var avm in selectedValues)
                {
                    avm.IsChecked = true;
                }
            }

            // Unhooks the previous alternatives before replacing them, so discarded view models no
            // longer drive this item's Value and validation.
            if (AlternativeValues != null)
            {
                foreach (var avm in AlternativeValues)
                {
                    avm.PropertyChanged -= AlternativeViewModelOnPropertyChanged;
                }
            }

            foreach(var avm in alternativeValues)
            {
                avm.PropertyChanged += AlternativeViewModelOnPropertyChanged;
            }

            AlternativeValues = alternativeValues;
            OnPropertyChanged(AlternativeValuesProperty);
            // The ticked set may have changed, so Value and the validation error are recomputed.
            OnPropertyChanged(ValueProperty);
            ValidationError = GetValidationErrorString();
        }

        private void AlternativeViewModelOnPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Only tick changes matter; any other property change on an alternative is ignored.
            if (e.PropertyName != AlternativeViewModel.IsCheckedProperty)
                return;

            OnPropertyChanged(ValueProperty);
            ValidationError = GetValidationErrorString();
        }

        public IEnumerable<string> GetStringValues()
        {
            return _attribute == null ? new List<string>() : _attribute.GetStringValues();
        }

        protected override string GetValidationErrorString()
        {
            if (_attributeDef == null)
                return null;

            // check for null
            if (_attributeDef.NotNull && (AlternativeValues == null || !AlternativeValues.Any(av => av.IsChecked)))
                return Strings.MandatoryValueIsMissing;

            return null;
        }

        protected override string GetPersistedValue()
        {
            return null;
        }
        
        public override bool CommitValue(string newValue)
        {
            // For example, stored {A,B} against ticked {B,C}: the counts match, but C is missing,
            // so the value changed. Stored {A} against ticked {A,B}: the counts differ. Blank
            // stored strings are ignored, and with no attribute at all the value counts as changed
            // even when nothing is ticked.
            var valueChanged = false;
            if (_attribute != null)
            {
                var attributeValues = _attribute.GetStringValues().Where(s => !string.IsNullOrWhiteSpace(s)).ToList();
                var selectedValues = AlternativeValues.Where(av => av.IsChecked).ToArray();

                if(attributeValues.Count == selectedValues.Length)
                {
                    var containsDifferentValue = selectedValues.Any(selectedValue => !attributeValues.Contains(selectedValue.Value));
                    if (containsDifferentValue)
                        valueChanged = true;
                }
                else
                {
                    valueChanged = true;
                }
            }else
            {
                valueChanged = true;
            }

            if (!IsEnabled || !IsValid || !valueChanged)
                return false;

            IList<string> keys;
            var tx = _session.DbFacade.BeginAttributeTransaction(IsolationLevel.ReadCommitted);
            try
            {
                // Keys follow the order of the alternatives, not the order of ticking.
                keys = AlternativeValues
                    .Where(avm => avm.IsChecked)
                    .Select(avm => avm.Value).ToList();

                _session.DbFacade.DataDAO.SetAttributeValues(_object, _attributeDef.MetaId, keys, AttributeHandling.CreateIfNotExisting);
                if (tx != null)
                    tx.Commit();

                var attribute = _object.GetAttribute(_attributeDef.MetaId, AttributeHandling.ReturnNull);
                if (attribute != null)
                    _attribute = attribute;
                SignalOnValueCommitted();
                // The attribute is fetched again after the committed signal, so _attribute
                // reflects the object's attribute as it stands after that signal.
                var tmpAttribute  = _object.GetAttribute(_attributeDef.MetaId, AttributeHandling.ReturnNull);
                if (tmpAttribute != null)
                    _attribute = tmpAttribute;
            }
            catch (Exception ex)
            {
                tx?.Rollback();
                this.HandleDbTransactionException(ex, _session);
                throw;
            }

            if (_attribute == null)
                _attribute = _object.GetAttribute(_attributeDef.MetaId, AttributeHandling.ReturnNull);

            // valueChanged is always true at this point, so the flag is true exactly when at least
            // one non-blank value was written.
            TriggerControlAttributeChangedEvent(valueChanged && keys.Count > 0 && keys.Any(v => !string.IsNullOrWhiteSpace(v)));
            HandleAlternativeSelectionId();
            return false;
        }

        /// <summary>
        /// Raises the selection-change event only if at least one alternative's definition has
        /// AlternativeMembersBySelection; an alternative without an AlternativeMember counts as
        /// having none.
        /// </summary>
        protected override void HandleAlternativeSelectionId()
        {
            if (AlternativeValues.All(av => av.AlternativeMember?.AlternativeDef.AlternativeMembersBySelection == null))
                return;

            TriggerAlternativeSelectionChanged();
        }
    }
}
