/*
 * View model for text, integer and decimal attributes that are edited as strings. The data type
 * chooses the text box mask, how the stored value is read back as text, and how CommitValue
 * converts the text before writing it inside an attribute transaction. After a commit the cached
 * attribute is reloaded, and the control-changed event fires when the value moves between empty
 * and filled. Derived alternative view models reuse the mask, length and commit logic.
 */
using System;

using Zentafen.Translations;
using Zentafen.DataAccess.Entities;
using Zentafen.Db.Common;
using Zentafen.UIBase;
using Zentafen.UIComponents;
using Zentafen.SystemUtils;


namespace Zentafen.IntrasisApp.Components.Attributes
{
  /// <summary>
  /// ViewModel for a string Attribute (if its not alternative)
  /// </summary>
  public class StringAttributeItemViewModel : CloneableCommonAttribute<string>
  {
    public StringAttributeItemViewModel(SessionBase session, IObject obj,
      IAttributeMember attributeMember, IAttribute attribute)
      : base(session, obj, attributeMember, attribute)
    {

      // This throws NotSupportedException for any data type other than the text, integer and
      // decimal kinds it lists.
      this.SetTextBoxMaskType(_attributeDef);
      this.MaxLength = _attributeDef.Length ?? 0;
      // These steps run before any derived constructor body, so derived classes that call
      // UpdateAlternatives already see the mask type and MaxLength.
      this.Value = this.GetPersistedValue();
    }

    #region Public properties
    /// <summary>
    /// Name of the Value-Property
    /// </summary>
    public static string ValueWithUnitProperty
    {
      get { return "ValueWithUnit"; }
    }


    /// <summary>
    /// Correct Masking for TextBoxes
    /// </summary>
    public TextBoxMaskType TextBoxMaskType { get; protected set; }

    /// <summary>
    /// Max length of the string. No restriction if 0
    /// </summary>
    public int MaxLength { get; protected set; }

    /// <summary>
    /// The unit from the definition is appended after a space, e.g. value 12 with unit mm gives "12
    /// mm". Blank values give an empty string, and when there is no unit the value is returned
    /// unchanged.
    /// </summary>
    public string ValueWithUnit
    {
      get
      {
        if (string.IsNullOrWhiteSpace(this.Value))
        {
          return string.Empty;
        }
        else if ((_attributeDef == null) || string.IsNullOrWhiteSpace(_attributeDef.Unit))
        {
          return this.Value;
        }
        else
        {
					//Interpretation of the units according to the DIN 1304
					return this.Value + @" " + _attributeDef.Unit; //This is the interpretation of the units according to the DIN 1304
				}
      }
    }

    public bool IsPassword
    {
      get { return (_attributeDef != null) && (_attributeDef.ZentafenDataType == Db.Common.ZentafenDataType.Password); }
    }
    #endregion

    #region Private methods

    private void SetTextBoxMaskType(IAttributeDef attributeDef)
    {
      if ((attributeDef.ZentafenDataType == ZentafenDataType.String) || (attributeDef.ZentafenDataType == ZentafenDataType.Text) ||
              (attributeDef.ZentafenDataType == ZentafenDataType.MultiLine) ||
              (attributeDef.ZentafenDataType == ZentafenDataType.StringList) ||
              (attributeDef.ZentafenDataType == ZentafenDataType.Path))
      {
        TextBoxMaskType = TextBoxMaskType.Text;
      }
      else if (attributeDef.ZentafenDataType == ZentafenDataType.Integer)
      {
        TextBoxMaskType = TextBoxMaskType.Number;
      }
      else if (attributeDef.ZentafenDataType == ZentafenDataType.Decimal)
      {
        TextBoxMaskType = TextBoxMaskType.Decimal;
      }
      else
      {
        // Any other data type makes construction fail, because the constructor calls this method.
        throw new NotSupportedException();
      }

    }
    #endregion

    #region Overriden methods

    /// <summary>
    /// Only presence and length are checked here; numeric text is not parsed, so conversion happens
    /// in CommitValue.
    /// </summary>
    protected override string GetValidationErrorString()
    {
      if (_attributeDef == null)
        return null;

      // Empty string
      if (string.IsNullOrEmpty(Value))
      {
        if (_attributeDef.NotNull == true)
          return Strings.MandatoryValueIsMissing;
        else
          return null;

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
        if (_attributeDef.ZentafenDataType == ZentafenDataType.Decimal)
        {
          var value = _attribute.GetDecimalValue(true);
          // Decimals are formatted with ToString, so the text follows the current culture, e.g.
          // 1.5 may read as "1,5". A missing decimal reads as an empty string.
          return value == null ? string.Empty : value.ToString();
        }
        else
        {
          return _attribute.GetStringValue(true);
        }
      }
      return null;
    }

    /// <summary>
    /// Sets the value to the correct place depending of the meta attribute type.
    /// </summary>
    /// <param name="newValue"></param>
    public override bool CommitValue(string newValue)
    {

      // This flag is set only after rollback and HandleDbTransactionException have run, so the
      // outer catch rethrows those failures. Any other exception, such as one thrown while reading
      // the original value, is logged and yields false.
      var transOpen = false;
      try
      {
        var originalValue = GetPersistedValue();

        // Check for nothing to save
        if (!IsEnabled ||
          !IsValid ||
          string.CompareOrdinal(newValue, originalValue) == 0 ||
          (string.IsNullOrEmpty(originalValue) && string.IsNullOrEmpty(newValue)))
        {
          // Null and empty are equal here, and decimal text is compared with the culture-formatted
          // stored value, so retyping the same number in the same format does nothing.
          return false;
        }

        // Set the attribute value
        var transaction = _session.DbFacade.BeginAttributeTransaction();
        try
        {
					if (_attributeDef.ZentafenDataType == Db.Common.ZentafenDataType.String || _attributeDef.ZentafenDataType == Db.Common.ZentafenDataType.Text ||
            _attributeDef.ZentafenDataType == Db.Common.ZentafenDataType.MultiLine ||
            _attributeDef.ZentafenDataType == Db.Common.ZentafenDataType.StringList ||
            _attributeDef.ZentafenDataType == Db.Common.ZentafenDataType.Path)
					{
              _session.DbFacade.DataDAO.SetAttributeValue(
                  _object, _attributeDef.MetaId, newValue, AttributeHandling.Attribute);
            }
            else if (_attributeDef.ZentafenDataType == Db.Common.ZentafenDataType.Integer)
            {
              // Text that converts to null is written as null unless the attribute is mandatory.
              var intValue = newValue.StringToInt();
              // Cancel saving if null is not allowed.
              if (intValue == null && _attributeDef.NotNull == true)
                {
                  // The transaction is rolled back before this early return, which leaves both try
                  // blocks without an exception.
                  transaction?.Rollback();
                  return false;
                }

              _session.DbFacade.DataDAO.SetAttributeValue(
                    _object, _attributeDef.MetaId, intValue, AttributeHandling.Attribute);
            }
            else if (_attributeDef.ZentafenDataType == Db.Common.ZentafenDataType.Decimal)
            {
              var doubleValue = newValue.StringToDecimal();

              // Cancel saving if null is not allowed.
              if (doubleValue == null && _attributeDef.NotNull)
              {
                transaction?.Rollback();
                return false;
              }

              _session.DbFacade.DataDAO.SetAttributeValue(
                  _object, _attributeDef.MetaId, doubleValue, AttributeHandling.Attribute);
            }

          // The commit runs after whichever branch wrote the converted value.
          transaction?.Commit();

          // Reloading the cached attribute keeps GetPersistedValue in step with what was just
          // written.
          var newAttribute = _object.GetAttribute(_attributeDef.MetaId, AttributeHandling.Cached);
          // Save the new IAttribute Object
          if (newAttribute != null)
            this._attribute = newAttribute;

          SignalOnValueCommitted();

        }
        catch (Exception ex)
        {
          transaction?.Rollback();
          this.HandleDbTransactionException(ex, _session);
          transOpen = true;
          throw;
        }


        if (this._attribute == null)
          _attribute = _object.GetAttribute(_attributeDef.MetaId, AttributeHandling.Cached);

        // Empty, null and the placeholder all count as empty, so the event fires only on a change
        // from empty to filled or back. For example, "" to "abc" passes true and "abc" to ""
        // passes false.
        if ((string.IsNullOrEmpty(originalValue) || string.CompareOrdinal(originalValue, Strings.None_Bracketed) == 0)
          != (string.IsNullOrEmpty(newValue) || string.CompareOrdinal(newValue, Strings.None_Bracketed) == 0))
        {
          TriggerControlAttributeChangedEvent(!string.IsNullOrEmpty(newValue));
        }

        return true;
      }
      catch (Exception ex)
      {
        if (transOpen)
        {
          throw;
        }
        // Failures outside the transaction are only logged through Kernel32.DebugLog and reported
        // as an unsaved value.
        Kernel32.DebugLog(ex.ToString());
        return false;
      }
    }

    /// <summary>
    /// This refreshes the unit-formatted display after the cloned value has been set and committed.
    /// </summary>
    protected override void ApplyClonedValue(AttributeBaseItemViewModel originalItem)
    {
      base.ApplyClonedValue(originalItem);
      OnPropertyChanged(ValueWithUnitProperty);
    }
    #endregion


  }
}
