using Zentafen.Db.Common;

using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Xml.Linq;

namespace Zentafen.DbModel.Entities {
  [GeneratedCode("NHibernateModelGenerator", "1.0.0.0")]
  public class AttributeValue : IAttributeValue {
    public virtual string ValueWithUnit => Value + " " + Unit;

    public virtual bool IsEqual(IAttributeValue av) {
      if (av == null) {
        return false;
      }
      if (AttributeValueId != av.AttributeValueId) {
        return false;
      }
      if (AttributeId != av.AttributeId) {
        return false;
      }
      if (Value != av.Value) {
        return false;
      }
      if (Unit != av.Unit) {
        return false;
      }
      return true;
    }

    public virtual bool Equals(object inAttrValue) {
      return IsEqual((IAttributeValue)inAttrValue);
    }

    #region explicit members
    Zentafen.Db.Common.IAttribute IAttributeValue.Attribute {
      get => this.Attribute;
      set => this.Attribute = value as Entities.Attribute;
    }
    #endregion

    #region Property members

    public virtual int AttributeValueId { get; set; }
    
    [NHibernate.Validator.Constraints.Length(Max = 30)]
    public virtual string Unit { get; set; }
    
    [NHibernate.Validator.Constraints.Length(Max = 260)]
    public virtual string Value { get; set; }
    
    public virtual int AttributeId { get; set; }
    #endregion
    
    #region Many-to-one members

    public virtual Attribute Attribute { get; set; }
    #endregion

    private static void CustomizeMappingDocument(XDocument mappingDocument) {
      XNamespace nspace = MappingXmlns;
      XElement els = mappingDocument.Descendants(nspace + "class").First(e => (string)e.Attribute("name") == "AttributeValue");
      els.SetAttributeValue("batch-size", "10");
      
      XElement atts = mappingDocument.Descendants(nspace + "property").First(e => (string)e.Attribute("name") == "AttributeId");
      atts.SetAttributeValue("insert", "false");
      atts.SetAttributeValue("update", "false");
    }

    private static readonly XNamespace MappingXmlns = XNamespace.Get("urn:nhibernate-mapping-2.2");
    internal static XDocument MappingXml {
      get {
        XDocument mapping = XDocument.Parse(@"<?xml version='1.0' encoding='utf-8' ?>
<hibernate-mapping xmlns='urn:nhibernate-mapping-2.2'
                   assembly='" + typeof(AttributeValue).Assembly.GetName().Name + @"'
                   namespace='Zentafen.DbModel.Entities'
                   >
  <class name='AttributeValue'
         table='`AttributeValue`'
         >
    <id name='AttributeValueId'
        column='`AttributeValueId`'
        >
      <generator class='sequence'>
        <param name='sequence'>attributevalue_attributevalueid_seq</param>
      </generator>
    </id>
    <property name='Unit'
              column='`Unit`'
              />
    <property name='Value'
              column='`Value`'
              />
    <property name='AttributeId'
              column='`AttributeId`'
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
