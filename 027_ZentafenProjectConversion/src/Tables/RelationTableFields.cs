/*
 * Live field selection for one relation: an Id field, a Subclass field, class attributes keyed by
 * int, and a two-level map of subclass attributes. The visibility checks test whether any of these
 * would show.
 */
namespace Zentafen.ProjectConversion.Tables;

public class RelationTableFields
{
  public string Key { get; private set; }

  public int ClassDefId { get; private set; }

  public TableField Id { get; private set; }

  public TableField Subclass { get; private set; }

  public Dictionary<int, TableField> ClassAttributes { get; private set; }

  public Dictionary<int, Dictionary<int, TableField>> SubclassAttributesList { get; private set; }
  public bool HasVisibleAttributes()
  {
    // Tests Id, the class attributes and the subclass attributes. The Subclass field is not part
    // of this check.
    return Id.IsVisible || HasVisibleClassAttributes() || HasVisibleSubClassAttributes();
  }

  public bool HasVisibleClassAttributes()
  {
    return ClassAttributes.Values.Any(r => r.IsVisible);
  }

  public bool HasVisibleSubClassAttributes()
  {
    return SubclassAttributesList.Values.Any(r => r.Values.Any(p => p.IsVisible));
  }
}
