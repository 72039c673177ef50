namespace Zentafen.DbModel.Entities
{
  using System;
  using System.Collections.Generic;
  using System.CodeDom.Compiler;
  using Zentafen.Db.Common;
  using System.Xml.Linq;
  using System.Linq;
  using NHibernate.Validator.Constraints;
  
  [GeneratedCodeAttribute("NHibernateModelGenerator", "1.0.0.0")]
  public class Event : IEvent
  {
    public delegate void EventNotificationHandler(Event e, EventType eventType);

    public static event EventNotificationHandler OnEventNotification;

    public Event()
    {
    }

    public Event(bool createEvent, EventType eventType)
    {
      if (createEvent) 
      {
        if (OnEventNotification != null) 
        {
          OnEventNotification(this, eventType);
        }
      }
    }
    
    public virtual int EventId { get; set; }
    
    [LengthAttribute(Max = 250)]
    public virtual System.String Description { get; set; }
    
    public virtual int ObjectId { get; set; }
    
    public virtual System.DateTime Time { get; set; }
    
    public virtual IList<ObjectEventRel> ObjectEventRels { get; set; } = new List<ObjectEventRel>();
    
    public virtual IList<DefinitionEventRel> DefinitionEventRels { get; set; } = new List<DefinitionEventRel>();
    
    public virtual IList<DeletedMetaObject> DeletedMetaObjects { get; set; } = new List<DeletedMetaObject>();
    
    public virtual IList<DeletedObject> DeletedObjects { get; set; } = new List<DeletedObject>();
    
    public virtual IList<HistoricGeoObject> HistoricGeoObjects { get; set; } = new List<HistoricGeoObject>();
    
    public virtual Object Object { get; set; }
    
    IObject IEvent.Object => Object;
		
    IList<IObjectEventRel> IEvent.ObjectEventRels => ObjectEventRels.Select<ObjectEventRel, IObjectEventRel>(oer => oer).ToList();

    IList<IDeletedObject> IEvent.DeletedObjects => DeletedObjects.Select<DeletedObject, IDeletedObject>(dObj => dObj).ToList();
		
		IList<IHistoricGeoObject> IEvent.HistoricGeoObjects => HistoricGeoObjects.Select<HistoricGeoObject, IHistoricGeoObject>(dObj => dObj).ToList();

		IList<IDefinitionEventRel> IEvent.DefinitionEventRels => DefinitionEventRels.Select<DefinitionEventRel, IDefinitionEventRel>(der => der).ToList();

		private static readonly XNamespace MappingXmlns = XNamespace.Get("urn:nhibernate-mapping-2.2");

    private static void CustomizeMappingDocument(XDocument mappingDocument)
    {
      XElement cel = mappingDocument?.Root?.Element(MappingXmlns + "class");
      if(cel != null)
      {
        XElement el = cel.FirstNode as XElement;
        while(el != null)
        {
          if(el.FirstAttribute?.Value == "Time")
          {
            el.ReplaceAttributes();
            el.SetAttributeValue("name", "Time");
            el.SetAttributeValue("column", "`Time`");
            el.SetAttributeValue("type", "NHibernate.Type.TimestampType");
          }
          else if(el.FirstAttribute?.Value == "ObjectId")
          {
                      el.ReplaceAttributes();
                      el.SetAttributeValue("name", "ObjectId");
                      el.SetAttributeValue(
                         "formula", "`ObjectId` * 1");
                  }
          el = el.NextNode as XElement;
        }
      }
    }
    
    internal static XDocument MappingXml
    {
      get
      {
        XDocument mapping = XDocument.Parse("<?xml version='1.0' encoding='utf-8' ?>\r\n<hibernate-mapping xmlns='urn:nhibernate-mapping-2" +
            ".2'\r\n                   assembly='" + typeof(Event).Assembly.GetName().Name + "'\r\n                   namespace='Zentafen.DbModel.Entities'\r\n           " +
            "        >\r\n  <class name='Event'\r\n         table='`Event`'\r\n         dynamic-insert='true'\r\n " +
            "        >\r\n    <id name='EventId'\r\n        column='`EventId`'\r\n        >\r\n      <generator cl" +
            "ass='sequence'>\r\n        <param name='sequence'>event_eventid_seq</param>\r\n      </generator>" +
            "\r\n    </id>\r\n    <property name='Description'\r\n              column='`Description`'\r\n      " +
            "        />\r\n    <property name='ObjectId'\r\n              column='`ObjectId`'\r\n              />" +
            "\r\n    <property name='Time'\r\n              column='`Time`'\r\n              />\r\n    <bag name=" +
            "'ObjectEventRels'\r\n          inverse='true'\r\n          cascade='all'\r\n          >\r\n      <key c" +
            "olumn='`EventId`' />\r\n      <one-to-many class='ObjectEventRel' />\r\n    </bag>\r\n    <bag name=" +
            "'DefinitionEventRels'\r\n          inverse='true'\r\n          cascade='all'\r\n          >\r\n      <k" +
            "ey column='`EventId`' />\r\n      <one-to-many class='DefinitionEventRel' />\r\n    </bag>\r\n    <ba" +
            "g name='DeletedMetaObjects'\r\n          inverse='false'\r\n          >\r\n      <key column='`EventI" +
            "d`' />\r\n      <one-to-many class='DeletedMetaObject' />\r\n    </bag>\r\n    <bag name='DeletedObject" +
            "s'\r\n          inverse='false'\r\n          >\r\n      <key column='`EventId`' />\r\n      <one-to-m" +
            "any class='DeletedObject' />\r\n    </bag>\r\n    <bag name='HistoricGeoObjects'\r\n          " +
            "inverse='true'\r\n          cascade='save-update'\r\n          >\r\n      <key column='`EventId`' />\r" +
            "\n      <one-to-many class='HistoricGeoObject' />\r\n    </bag>\r\n    <many-to-one name='Object' c" +
            "lass='Object' column='`ObjectId`' />\r\n  </class>\r\n</hibernate-mapping>");
        CustomizeMappingDocument(mapping);
        return mapping;
      }
    }
  }
}
