namespace Zentafen.DbModel.Entities
{
  using System;
  using System.CodeDom.Compiler;
  using Zentafen.Db.Common;
  using System.Xml.Linq;
  using System.Linq;
  using NHibernate.Validator.Constraints;
  
  [GeneratedCodeAttribute("NHibernateModelGenerator", "1.0.0.0")]
  public class DeletedObject : IDeletedObject
  {
    public DeletedObject()
    {
    }
    
    public virtual int EventId { get; set; }
    
    [NotNullAttribute]
    [LengthAttribute(Max = 50)]
    public virtual System.String Class { get; set; }
    
    [LengthAttribute(Max = 50)]
    public virtual System.String SubClass { get; set; }
    
    public virtual int ObjectId { get; set; }
    
    public virtual int PublicId { get; set; }
    
    
    public virtual Event Event { get; set; }

		IEvent IDeletedObject.Event
		{
			get { return Event; }
			set { Event = value as Event; }
		}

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
            "ng-2.2\'\r\n                   assembly=\'" + typeof(DeletedObject).Assembly.GetName().Name + "\'\r\n                   namespace=\'Zentafen.DbModel.Entities\'\r\n       " +
            "            >\r\n  <class name=\'DeletedObject\'\r\n         table=\'`DeletedObject`\'\r\n         >\r\n   " +
            " <id name=\'EventId\'\r\n        column=\'`EventId`\'\r\n        >\r\n      <generator class=\'forei" +
            "gn\'>\r\n        <param name=\'property\'>Event</param>\r\n      </generator>\r\n    </id>\r\n    <p" +
            "roperty name=\'Class\'\r\n              column=\'`Class`\'\r\n              />\r\n    <property name=\'S" +
            "ubClass\'\r\n              column=\'`SubClass`\'\r\n              />\r\n    <property name=\'ObjectId\'\r\n    " +
            "          column=\'`ObjectId`\'\r\n              />\r\n    <property name=\'PublicId\'\r\n              colu" +
            "mn=\'`PublicId`\'\r\n              />\r\n    <many-to-one name=\'Event\' class=\'Event\' column=\'`EventId`\'" +
            " />\r\n  </class>\r\n</hibernate-mapping>");
        CustomizeMappingDocument(mapping);
        return mapping;
      }
    }
  }
}
