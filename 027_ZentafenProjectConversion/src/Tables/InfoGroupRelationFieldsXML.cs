/*
 * Serializable snapshot of an InfoGroupRelationTableFields that keeps only the key and the
 * visibility of its Id, Class and Subclass fields.
 */
namespace Zentafen.ProjectConversion.Tables;

[Serializable]
public class InfoGroupRelationFieldsXML
{
  internal InfoGroupRelationFieldsXML()
  {
  }

  internal InfoGroupRelationFieldsXML(InfoGroupRelationTableFields infoRelationTableFields) : this()
  {
    Key = infoRelationTableFields.Key;
    Id = infoRelationTableFields.Id.IsVisible;
    Class = infoRelationTableFields.Class.IsVisible;
    Subclass = infoRelationTableFields.SubClass.IsVisible;
  }

  public string Key { get; set; }
  public bool Id { get; set; }
  public bool Class { get; set; }
  public bool Subclass { get; set; }
}
