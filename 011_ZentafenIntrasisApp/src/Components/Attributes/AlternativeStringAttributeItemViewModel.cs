/*
 * Concrete alternative-backed string attribute view model that maps between an empty stored value
 * and the placeholder Strings.None_Bracketed shown in the UI. UpdateAlternatives rebuilds the
 * list, prepends a placeholder entry for nullable attributes and auto-selects a lone alternative.
 * Validation checks the mandatory rule, list membership and length. CommitValue turns the
 * placeholder back into an empty string before writing, and then HandleAlternativeSelectionId
 * raises the selection event.
 */
using System;
using System.Linq;

using Zentafen.Db.Common;
using Zentafen.Translations;
using Zentafen.SystemUtils;


namespace Zentafen.IntrasisApp.Components.Attributes
{
  /// <summary>
  /// ViewModel for a string Attribute (if it has alternatives)
  /// </summary>
  public sealed class AlternativeStringAttributeItemViewModel : AlternativeAttributeItemViewModel
  {

    public AlternativeStringAttributeItemViewModel(SessionBase session, IObject obj,
        IAttributeMember attributeMember, IAttribute attribute)
        : base(session, obj, attributeMember, attribute)
    {
      // This is set only after the base constructor has already run UpdateAlternatives, so that
      // first validation pass saw AllowUserValues as false.
      AllowUserValues = _attributeDef.FreeValueAllowed;
      Value = GetPersistedValue();
    }

    #region Overwritten methods
    public override void UpdateAlternatives()
    {
      var alternatives = GetAlternatives();

      // The lone item is captured before the placeholder is inserted, so a nullable attribute with
      // exactly one real alternative still auto-selects it.
      AlternativeViewModel uniqueItem = null;
      if (alternatives.Count == 1)
      {
        uniqueItem = alternatives[0];
      }

      if (!_attributeDef.NotNull)
      {
        // A null member makes AlternativeViewModel report Strings.None_Bracketed as its Value,
        // which gives the list an empty choice at index 0.
        alternatives.Insert(0, new AlternativeViewModel(null));
      }

      AlternativeValues = alternatives;
      OnPropertyChanged(AlternativeAttributeItemViewModel.AlternativeValuesProperty);
      OnPropertyChanged(ValueProperty);

      // Update the validity state of the current value
      ValidationError = GetValidationErrorString();

      if (uniqueItem != null)
      {
        Value = uniqueItem.Value;
      }
    }

    public override string Value
    {
      get { return base.Value; }
      // Null or empty becomes the placeholder, e.g. setting "" stores Strings.None_Bracketed, so
      // the view shows the placeholder instead of a blank.
      set { base.Value = string.IsNullOrEmpty(value) ? Strings.None_Bracketed : value; }
    }

    protected override string GetValidationErrorString()
    {
      if (_attributeDef == null)
        return null;

      // Empty string
      if (string.IsNullOrEmpty(Value) || string.CompareOrdinal(Strings.None_Bracketed, Value) == 0)
      {
        if (_attributeDef.NotNull)
        {
          return Strings.MandatoryValueIsMissing;
        }
        else
        {
          return null;
        }
      }

      // Membership is an ordinal match against the list, which holds the placeholder entry only
      // for nullable attributes; when free values are allowed this check is skipped.
      if (AllowUserValues == false && AlternativeValues != null)
      {
        var found = AlternativeValues
          .FirstOrDefault(avm => String.CompareOrdinal(avm.Value, Value) == 0);
        if (found == null)
        {
          return Strings.SelectedValueIsNotAlternative;
        }
      }

      // String to long
      if (MaxLength != 0
          && Value.Length > MaxLength)
        return Strings.ValueIsTooLong;


      return null;
    }

    protected override string GetPersistedValue()
    {
      if (_attribute != null)
      {
        var value = _attribute.GetStringValue(true);
        // Empty stored values on nullable attributes read back as the placeholder, which matches
        // what the Value setter produces.
        if (!_attributeDef.NotNull && string.IsNullOrEmpty(value))
        {
          return Strings.None_Bracketed;
        }

        return value;
      }
      return null;
    }

    public override bool CommitValue(string newValue)
    {
      var originalValue = GetPersistedValue();
      // The placeholder and empty count as the same value, so clearing an already-empty attribute
      // returns false without touching the database.
      if (String.CompareOrdinal(Strings.None_Bracketed, newValue) == 0
        || string.IsNullOrEmpty(newValue))
      {
        if (String.CompareOrdinal(Strings.None_Bracketed, originalValue) == 0
          || string.IsNullOrEmpty(originalValue))
        {
          return false;
        }
      }
      // The placeholder is never persisted; it is written as String.Empty.
      var writeValue = String.CompareOrdinal(Strings.None_Bracketed, newValue) == 0 ? String.Empty : newValue;

      if (base.CommitValue(writeValue))
      {
        HandleAlternativeSelectionId();
        return true;
      }

      return false;

    }

    protected override void HandleAlternativeSelectionId()
    {
      var selectedAlt = this.AlternativeValues
        .FirstOrDefault(avm => string.CompareOrdinal(avm.Value, Value) == 0);

      // For a real alternative, the event fires only when its definition has
      // AlternativeMembersBySelection. For the placeholder entry it fires unconditionally, and a
      // value not found in the list fires nothing.
      if (selectedAlt?.AlternativeMember != null)
      {
        // Sets the presentation for the currently selected value of the alternative setting
        if (selectedAlt.AlternativeMember.AlternativeDef.AlternativeMembersBySelection == null)
          return;

        TriggerAlternativeSelectionChanged();
      }
      else if (selectedAlt != null && Value == Strings.None_Bracketed)
      {
        TriggerAlternativeSelectionChanged();
      }
    }
    #endregion
  }

}
