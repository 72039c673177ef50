/*
 * View model for a nullable date attribute. It validates only the mandatory rule and commits
 * changes through an attribute transaction before refreshing the cached attribute.
 */
using System;

using Zentafen.Translations;
using Zentafen.Db.Common;
using Zentafen.UIBase;
using Zentafen.UIComponents;

namespace Zentafen.IntrasisApp.Components.Attributes
{
  /// <summary>
  /// ViewModel for a DateTime? Attribute
  /// </summary>
  public sealed class DateAttributeItemViewModel : CloneableCommonAttribute<DateTime?>
  {
    #region Constructors

    public DateAttributeItemViewModel(SessionBase session, IObject obj,
      IAttributeMember attributeMember, IAttribute attribute)
      : base(session, obj, attributeMember, attribute)
    {
      Value = GetPersistedValue();

      // This constant flag is true for every instance, so the view can bind to it.
      IsDate = true;
    }
    #endregion

    #region Public properties
    public bool IsDate { get; }
    #endregion

    #region Overwritten methods


    /// <summary>
    /// Any non-null date is valid; null fails only when the definition is NotNull.
    /// </summary>
    protected override string GetValidationErrorString()
    {
      if (_attributeDef == null)
        return null;

      // Empty value
      if (_attributeDef.NotNull == true)
      {
        if (Value == null)
          return Strings.MandatoryValueIsMissing;
      }
      return null;
    }


    protected override DateTime? GetPersistedValue()
    {
      // The result is null when no attribute is stored yet.
      return _attribute?.GetDateTimeValue(true);
    }

    /// <summary>
    /// Set a new date value.
    /// </summary>
    /// <param name="newValue"></param>
    /// <returns>false = No save base processing</returns>
    public override bool CommitValue(DateTime? newValue)
    {

      var originalValue = GetPersistedValue();

      // Check for nothing to save
      if (!IsEnabled || !IsValid || newValue == originalValue)
      {
        // Nullable equality means null against null counts as unchanged, as does an identical date
        // and time.
        return false;
      }

      var trans = _session.DbFacade.BeginAttributeTransaction();
      // Set the attribute value
      try
      {

        _session.DbFacade.DataDAO.SetAttributeValue(
            _object, _attributeDef.MetaId, newValue, AttributeHandling.Attribute);

        trans?.Commit();

        // The cached attribute is re-read so that later GetPersistedValue calls see the committed
        // value.
        var newAttribute = _object.GetAttribute(_attributeDef.MetaId, AttributeHandling.Cached);
        // Save the new IAttribute Object
        if (newAttribute != null)
          this._attribute = newAttribute;

        SignalOnValueCommitted();

      }
      catch (Exception ex)
      {
        trans?.Rollback();
        this.HandleDbTransactionException(ex, _session);
        throw;
      }

      if (this._attribute == null)
      {
        _attribute = _object.GetAttribute(_attributeDef.MetaId, AttributeHandling.Cached);
      }

      // The control-changed event fires only when the value moves between empty and set. For
      // example, null to a date passes true and a date to null passes false, while changing one
      // date to another fires nothing.
      if (originalValue.HasValue != newValue.HasValue)
      {
        TriggerControlAttributeChangedEvent(newValue.HasValue);
      }

      return true;
    }
    #endregion
  }
}
