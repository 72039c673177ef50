using Zentafen.Db.Common;

using System;
using System.CodeDom.Compiler;
using System.Xml.Linq;

namespace Zentafen.DbModel.Entities {
  [GeneratedCode("NHibernateModelGenerator", "1.0.0.0")]
  public class BinaryAttributeValue : IBinaryAttributeValue {
    #region explicit members
    Zentafen.Db.Common.IAttribute IBinaryAttributeValue.Attribute {
      get => this.Attribute;
      set => this.Attribute = value as Entities.Attribute;
    }
    #endregion

    public virtual bool IsEqual(IBinaryAttributeValue bav) {
      if (bav == null) {
        return false;
      }
      if (AttributeId != bav.AttributeId) {
        return false;
      }
      if (Reference != bav.Reference) {
        return false;
      }
      if (MimeType != bav.MimeType) {
        return false;
      }
      return true;
    }

    #region Property members

    public virtual int AttributeId { get; set; }
    
    [NHibernate.Validator.Constraints.Length(Max = 100)]
    public virtual string MimeType { get; set; }
    
    [NHibernate.Validator.Constraints.Length(Max = 250)]
    public virtual string Reference { get; set; }
    
    public virtual bool HasValue { get; set; }
    #endregion
    
    #region Many-to-one members

    public virtual Attribute Attribute { get; set; }
    #endregion

    private static void CustomizeMappingDocument(XDocument mappingDocument) {
      XElement clazzEl = mappingDocument.Root?.Element(MappingXmlns + "class");
      if (clazzEl != null) {
        for (XElement childNode = clazzEl.FirstNode as XElement; childNode != null; childNode = childNode.NextNode as XElement) {
          if (childNode.FirstAttribute != null) {
            if (childNode.FirstAttribute.Value == "Attribute") {
              childNode.SetAttributeValue("insert", "false");
              childNode.SetAttributeValue("update", "false");
            }
          }
        }
      }
    }

    private static readonly XNamespace MappingXmlns = XNamespace.Get("urn:nhibernate-mapping-2.2");
    internal static XDocument MappingXml {
      get {
        XDocument mapping = XDocument.Parse(@"<?xml version='1.0' encoding='utf-8' ?>
<hibernate-mapping xmlns='urn:nhibernate-mapping-2.2'
                   assembly='" + typeof(BinaryAttributeValue).Assembly.GetName().Name + @"'
                   namespace='Zentafen.DbModel.Entities'
                   >
  <class name='BinaryAttributeValue'
         table='`BinaryAttributeValue`'
         >
    <id name='AttributeId'
        column='`AttributeId`'
        >
      <generator class='foreign'>
        <param name='property'>Attribute</param>
      </generator>
    </id>
    <property name='MimeType'
              column='`MimeType`'
              />
    <property name='Reference'
              column='`Reference`'
              />
    <property name='HasValue'
              formula='`Value` IS NOT NULL'
              />
    <many-to-one name='Attribute' class='Attribute' column='`AttributeId`' />
  </class>
</hibernate-mapping>");
        CustomizeMappingDocument(mapping);
        return mapping;
      }
    }
  }
}
