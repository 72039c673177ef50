/*
 * Turns a RelationTableFields into an XML-serializable form. For Id and Subclass it stores their
 * visibility flags; for attributes it stores only the keys of visible ones. SerializableDictionary
 * stands in for Dictionary because XmlSerializer cannot write a Dictionary.
 */
using Zentafen.Common.Utils;
using Zentafen.SystemUtils;

namespace Zentafen.ProjectConversion.Tables;

[Serializable]
public class RelationTableFieldsXML
{
  public RelationTableFieldsXML()
  {
    ClassAttributes = [];
    SubclassAttributesList = [];
  }

  internal RelationTableFieldsXML(RelationTableFields relationTableFields) : this()
  {
    Key = relationTableFields.Key;
    Id = relationTableFields.Id.IsVisible;
    Subclass = relationTableFields.Subclass.IsVisible;

    // For example, class attributes {5: visible, 7: hidden} become [5].
    foreach (var entry in relationTableFields.ClassAttributes)
    {
      if (entry.Value.IsVisible)
      {
        ClassAttributes.Add(entry.Key);
      }
    }

    foreach (var scAttributesSet in relationTableFields.SubclassAttributesList)
    {
      var scList = new List<int>();
      // The list is added before it is filled, so every outer key appears, even with an empty list
      // when none of its attributes is visible.
      SubclassAttributesList.Add(scAttributesSet.Key, scList);

      foreach (var field in scAttributesSet.Value.Where(f => f.Value.IsVisible))
      {
        scList.Add(field.Key);
      }
    }
  }

  public string Key { get; set; }
  public bool Id { get; set; }
  public bool Subclass { get; set; }
  public List<int> ClassAttributes { get; set; }
  public SerializableDictionary<int, List<int>> SubclassAttributesList { get; set; }
}
