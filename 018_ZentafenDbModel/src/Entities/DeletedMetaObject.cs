namespace Zentafen.DbModel.Entities
{
  using System;
  using System.CodeDom.Compiler;
  using Zentafen.Db.Common;
  using System.Xml.Linq;
  using System.Linq;
  using NHibernate.Validator.Constraints;
  
  [GeneratedCodeAttribute("NHibernateModelGenerator", "1.0.0.0")]
  #pragma warning disable 1591
  public class DeletedMetaObject
  #pragma warning restore 1591
  {
    public DeletedMetaObject()
    {
    }
    
    #pragma warning disable 1591
    public virtual int EventId { get; set; }
    #pragma warning restore 1591
    
    #pragma warning disable 1591
    public virtual int MetaId { get; set; }
    #pragma warning restore 1591
    
    [NotNullAttribute]
    [LengthAttribute(Max = 50)]
    #pragma warning disable 1591
    public virtual System.String MetaObjectType { get; set; }
    #pragma warning restore 1591
    
    [NotNullAttribute]
    [LengthAttribute(Max = 50)]
    #pragma warning disable 1591
    public virtual System.String Name { get; set; }
    #pragma warning restore 1591
    
    #pragma warning disable 1591
    public virtual Event Event { get; set; }
    #pragma warning restore 1591
    
    private static readonly XNamespace MappingXmlns = XNamespace.Get("urn:nhibernate-mapping-2.2");
    
    private static void CustomizeMappingDocument(XDocument mappingDocument)
    {
      mappingDocument.Descendants((MappingXmlns + "many-to-one")).Where((e) => ((string)(e.Attribute("name")) == "Event")).First().SetAttributeValue("insert", "false");
      mappingDocument.Descendants((MappingXmlns + "many-to-one")).Where((e) => ((string)(e.Attribute("name")) == "Event")).First().SetAttributeValue("update", "false");
    }
    
    internal static XDocument MappingXml
    {
      get
      {
        XDocument mapping = XDocument.Parse("<?xml version=\'1.0\' encoding=\'utf-8\' ?>\r\n<hibernate-mapping xmlns=\'urn:nhibernate-mappi" +
            "ng-2.2\'\r\n                   assembly=\'" + typeof(DeletedMetaObject).Assembly.GetName().Name + "\'\r\n                   namespace=\'Zentafen.DbModel.Entities\'\r\n       " +
            "            >\r\n  <class name=\'DeletedMetaObject\'\r\n         table=\'`DeletedMetaObject`\'\r\n         " +
            ">\r\n    <id name=\'EventId\'\r\n        column=\'`EventId`\'\r\n        >\r\n      <generator class=" +
            "\'foreign\'>\r\n        <param name=\'property\'>Event</param>\r\n      </generator>\r\n    </id>\r" +
            "\n    <property name=\'MetaId\'\r\n              column=\'`MetaId`\'\r\n              />\r\n    <proper" +
            "ty name=\'MetaObjectType\'\r\n              column=\'`MetaObjectType`\'\r\n              />\r\n    <" +
            "property name=\'Name\'\r\n              column=\'`Name`\'\r\n              />\r\n    <many-to-one name=" +
            "\'Event\' class=\'Event\' column=\'`EventId`\' />\r\n  </class>\r\n</hibernate-mapping>");
        CustomizeMappingDocument(mapping);
        return mapping;
      }
    }
  }
}
