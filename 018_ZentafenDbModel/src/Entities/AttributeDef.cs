using System.Xml.Linq;
using Zentafen.Db.Common;

namespace Zentafen.DbModel.Entities;

[System.CodeDom.Compiler.GeneratedCode("NHibernateModelGenerator", "1.0.0.0")]
public class AttributeDef : DefinitionSubclassBase, IAttributeDef
{
  public AttributeDef()
  {
    NotNull = true;
    DataType = ZentafenDataType.ZentafenSelection.ToString();
    this.AlternativeDefs = new List<AlternativeDef>();
    this.ClassDefs = new List<ClassDef>();
    this.AttributeMembers = new List<AttributeMember>();
    this.ControlAttributeMembers = new List<AttributeMember>();
  }

  public AttributeDef(string label) : this()
  {
    Label = label;
  }

  [NHibernate.Validator.Constraints.Length(Max = 35)]
  [NHibernate.Validator.Constraints.NotNull]
  string _dataType;
  public virtual ZentafenDataType ZentafenDataType
  {
    get
    {
      return (ZentafenDataType)Enum.Parse(typeof(ZentafenDataType), DataType);
    }
    set { DataType = value.ToString(); }
  }
  public virtual string DataType
  {
    get { return _dataType; }
    set { _dataType = value; }
  }
  public virtual IList<AlternativeDef> AlternativeDefs { get; set; }
  public virtual IList<ClassDef> ClassDefs { get; set; }
  public virtual IList<AttributeMember> AttributeMembers { get; set; }
  public virtual IList<AttributeMember> ControlAttributeMembers { get; set; }

  public virtual string PublicNameDataType
  {
    get
    {
      return IntrasisDataTypeExtensions.PublicName(Enum.Parse<ZentafenDataType>(_dataType, true));
    }
    set
    {
      ZentafenDataType enumValue = IntrasisDataTypeExtensions.IntrasisDataTypeFromPublicName(value, true);
      ZentafenDataType = enumValue;
    }
  }

  /// <summary> 
  /// Compares two IAttributeDefs without checking collections 
  /// AlternativeDefs, ClassDefs, AttributeMembers, ControlAttributeMembers.
  /// </summary> 
  public virtual bool IsEqual(IAttributeDef? aDef)
  {
    if (aDef == null)
    {
      return false;
    }

    // objects have the same identity if MetaId and Label are equal
    if (MetaId != aDef.MetaId) { return false; }
    if (Label != aDef.Label) { return false; }

    if (MultipleAllowed != aDef.MultipleAllowed) { return false; }
    if (FreeValueAllowed != aDef.FreeValueAllowed) { return false; }
    if (NotNull != aDef.NotNull) { return false; }
    if (DataType != aDef.DataType) { return false; }
    if (Unit != aDef.Unit) { return false; }
    int? thisLen = Length == null ? default(int?) : (int)(Length ?? 0);
    int? objLen = aDef.Length == null ? default(int?) : (int)(aDef.Length ?? 0);
    if (thisLen != objLen) { return false; }

    return true;
  }

  IDefinition IAttributeDef.Definition { get => this.Definition; }

  IList<IAttributeMember> IAttributeDef.AttributeMembers => AttributeMembers.Select(am => (IAttributeMember)am).ToList();
  IList<IAlternativeDef> IAttributeDef.AlternativeDefs => AlternativeDefs.Select(altDef => (IAlternativeDef)altDef).ToList();

  IList<IAttributeMember> IAttributeDef.ControlAttributeMembers => ControlAttributeMembers.Select(cam => (IAttributeMember)cam).ToList();

  public virtual int MetaId { get; set; }

  public virtual bool FreeValueAllowed { get; set; }

  [NHibernate.Validator.Constraints.Length(Max = 30)]
  [NHibernate.Validator.Constraints.NotNull]
  public virtual string Label { get; set; }

  public virtual short? Length { get; set; }

  public virtual bool MultipleAllowed { get; set; }

  public virtual bool NotNull { get; set; }

  [NHibernate.Validator.Constraints.Length(Max = 20)]
  public virtual string Unit { get; set; }

  public virtual Definition Definition { get; set; }

  static private void CustomizeMappingDocument(XDocument mappingDocument)
  {
    XElement classNode = mappingDocument.Descendants(MappingXmlns + "class").First(e => (string)e.Attribute("name") == "AttributeDef");
    classNode.SetAttributeValue("batch-size", "20");
    DefinitionSubclassBase.CustomizeDefinitionProperty(mappingDocument);
  }

  internal static XDocument MappingXml
  {
    get
    {
      XDocument doc = XDocument.Parse(
@"<?xml version='1.0' encoding='utf-8' ?>
<hibernate-mapping xmlns='urn:nhibernate-mapping-2.2'
                   assembly='" + typeof(AttributeDef).Assembly.GetName().Name + @"'
                   namespace='Zentafen.DbModel.Entities'
                   >
  <class name='AttributeDef'
         table='`AttributeDef`'
         >
    <id name='MetaId'
        column='`MetaId`'
        >
      <generator class='foreign'>
        <param name='property'>Definition</param>
      </generator>
    </id>
    <property name='DataType'
              column='`DataType`'
              />
    <property name='FreeValueAllowed'
              column='`FreeValueAllowed`'
              />
    <property name='Label'
              column='`Label`'
              />
    <property name='Length'
              column='`Length`'
              />
    <property name='MultipleAllowed'
              column='`MultipleAllowed`'
              />
    <property name='NotNull'
              column='`NotNull`'
              />
    <property name='Unit'
              column='`Unit`'
              />
    <bag name='AlternativeDefs'
          inverse='true'
          cascade='all-delete-orphan'
          >
      <key column='`AttributeDefId`' />
      <one-to-many class='AlternativeDef' />
    </bag>
    <bag name='ClassDefs'
          inverse='false'
          >
      <key column='`ShowAsObjectInfo`' />
      <one-to-many class='ClassDef' />
    </bag>
    <bag name='AttributeMembers'
          inverse='true'
          cascade='all-delete-orphan'
          >
      <key column='`AttributeDefId`' />
      <one-to-many class='AttributeMember' />
    </bag>
    <bag name='ControlAttributeMembers'
          inverse='false'
          >
      <key column='`ControlAttributeId`' />
      <one-to-many class='AttributeMember' />
    </bag>
    <many-to-one name='Definition' class='Definition' column='`MetaId`' />
  </class>
</hibernate-mapping>");

      CustomizeMappingDocument(doc);
      return doc;
    }
  }
}
