/*
 * View model for a boolean attribute that reads its value from the stored attribute and writes
 * changes inside an attribute transaction. After a successful commit it refreshes the cached
 * IAttribute and signals listeners.
 */
using System;

using Zentafen.Db.Common;
using Zentafen.UIComponents;

namespace Zentafen.IntrasisApp.Components.Attributes
{
  /// <summary>
  /// ViewModel for a bool Attribute
  /// </summary>
  public sealed class BooleanAttributeItemViewModel : CloneableCommonAttribute<bool>
  {
    #region Constructors
    public BooleanAttributeItemViewModel(SessionBase session, IObject obj,
        IAttributeMember attributeMember, IAttribute attribute)
        : base(session, obj, attributeMember, attribute)
    {
      Value = GetPersistedValue();
    }
    #endregion

    #region Overwritten methods
    protected override string GetValidationErrorString()
    {
      return null;
    }

    protected override bool GetPersistedValue()
    {
      // A missing stored attribute reads as false, so setting false on an attribute that has none
      // is treated as unchanged.
      return _attribute?.GetBoolValue(true) ?? false;
    }

    public override bool CommitValue(bool newValue)
    {
      var originalValue = GetPersistedValue();

      // Check for nothing to save
      if (!IsEnabled || !IsValid || newValue == originalValue)
      {
        return false;
      }

      // The transaction may be null, in which case commit and rollback are skipped.
      var trans = _session.DbFacade.BeginAttributeTransaction();
      // Set the attribute value
      try
      {
        _session.DbFacade.DataDAO.SetAttributeValue(
            _object, _attributeDef.MetaId, newValue, AttributeHandling.Attribute);

        trans?.Commit();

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
        // The exception is rethrown after rollback and handling, so the caller still sees the
        // failure.
        throw;
      }

      if (this._attribute == null)
        _attribute = _object.GetAttribute(_attributeDef.MetaId, AttributeHandling.Cached);
      
      // This always passes true, unlike the string and date view models, which pass whether a
      // value is now present.
      TriggerControlAttributeChangedEvent(true);

      return true;
    }
    #endregion
  }
}
