/*
 * Builds the three displayable fields of an info group relation, with localized labels. Visibility
 * comes from a stored XML snapshot. A null snapshot, or a false flag, leaves a field hidden
 * because of the "?.== true" test.
 */
using Zentafen.Translations;

namespace Zentafen.ProjectConversion.Tables;
public class InfoGroupRelationTableFields
{
  public InfoGroupRelationTableFields(string key, InfoGroupRelationFieldsXML infogroupRelationTableFields)
  {
    Key = key;
    Id = new TableField(Strings.ParentIdS, infogroupRelationTableFields?.Id == true);
    Class = new TableField(Strings.Class, infogroupRelationTableFields?.Class == true);
    SubClass = new TableField(Strings.Subclass, infogroupRelationTableFields?.Subclass == true);
  }

  public string Key { get; private set; }

  public TableField Id { get; private set; }

  public TableField Class { get; private set; }

  public TableField SubClass { get; private set; }

  public bool HasVisibleAttributes()
  {
    return Id.IsVisible || Class.IsVisible || SubClass.IsVisible;
  }
}
