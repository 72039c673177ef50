/*
 * Generic base that lets an attribute view model copy and commit the value of another item with
 * the same value type, when cloning is enabled on both sides.
 */
namespace Zentafen.IntrasisApp.Components.Attributes
{
    public abstract class CloneableCommonAttribute<T> : AttributeItemViewModel<T>, ICloneableCommonAttribute
  {
    #region Ctor
    protected CloneableCommonAttribute(Db.Common.SessionBase session, Db.Common.IObject obj)
      : base(session, obj) { }

    protected CloneableCommonAttribute(Db.Common.SessionBase session, Db.Common.IObject obj,
          Db.Common.IAttributeMember attributeMember, Db.Common.IAttribute attribute)
      : base(session, obj, attributeMember, attribute)
    {  }
    #endregion

    #region ICloningAttribute

    public void CloneItem(AttributeBaseItemViewModel originalItem)
    {
      // Cloning requires this item to be cloneable and the source item to be flagged for cloning.
      if (!IsCloneable || originalItem == null || !originalItem.Clone)
      {
        return;
      }

      ApplyClonedValue(originalItem);
    }
    #endregion

    #region Virtual methods

    protected virtual void ApplyClonedValue(AttributeBaseItemViewModel originalItem)
    {
      // MultiAlternative attributes are not cloned here.
      if (originalItem is MultiAlternativeStringAttributeItemViewModel)
      {
        return;
      }
      // The cast requires the source to have the same value type T; otherwise an
      // InvalidCastException is thrown.
      Value = ((AttributeItemViewModel<T>)originalItem).Value;
      CommitValue(Value);
      OnPropertyChanged(ValueProperty);
    }
    #endregion
  }
}
