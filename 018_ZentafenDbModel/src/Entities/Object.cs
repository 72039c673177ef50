using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Xml.Linq;
using System;
using Zentafen.Db.Common;
using Zentafen.Db.Common.Interfaces;
using NHibernate.Validator.Constraints;

namespace Zentafen.DbModel.Entities {
  
  [GeneratedCode("NHibernateModelGenerator", "1.0.0.0")]
  public class Object : PersistentBase, IObject {
    internal static new XDocument MappingXml {
      get {
        var mappingDocument = XDocument.Parse($@"<?xml version='1.0' encoding='utf-8' ?>
<hibernate-mapping xmlns='urn:nhibernate-mapping-2.2'
                   assembly='{typeof(Object).Assembly.GetName().Name}'
                   namespace='Zentafen.DbModel.Entities'
                   >
  <class name='Object'
         table='`Object`'
         dynamic-insert='true'
         >
    <id name='ObjectId'
        column='`ObjectId`'
        >
      <generator class='sequence'>
        <param name='sequence'>object_objectid_seq</param>
      </generator>
    </id>
    <property name='ClassId'
              column='`ClassId`'
              />
    <property name='Name'
              column='`Name`'
              />
    <property name='Origin'
              column='`Origin`'
              />
    <property name='SiteId'
              column='`SiteId`'
              />
    <property name='SubClassId'
              column='`SubClassId`'
              />
    <property name='PublicId'
              column='`PublicId`'
              />
    <bag name='Attributes'
          inverse='true'
          cascade='save-update'
          >
      <key column='`ObjectId`' />
      <one-to-many class='Attribute' />
    </bag>
    <bag name='Events'
          inverse='true'
          >
      <key column='`ObjectId`' />
      <one-to-many class='Event' />
    </bag>
    <bag name='GeoObject'
          inverse='true'
          >
      <key column='`ObjectId`' />
      <one-to-many class='GeoObject' />
    </bag>
    <bag name='ObjectEventRels'
          inverse='true'
          cascade='all'
          >
      <key column='`ObjectId`' />
      <one-to-many class='ObjectEventRel' />
    </bag>
    <bag name='Children'
          inverse='true'
          >
      <key column='`ParentId`' />
      <one-to-many class='ObjectRel' />
    </bag>
    <bag name='Parent'
          inverse='true'
          >
      <key column='`ChildId`' />
      <one-to-many class='ObjectRel' />
    </bag>
    <bag name='HistoricGeoObjects'
          inverse='true'
          >
      <key column='`ObjectId`' />
      <one-to-many class='HistoricGeoObject' />
    </bag>
    <bag name='GeoRels'
          inverse='true'
          cascade='all'
          >
      <key column='`ObjectId`' />
      <one-to-many class='GeoRel' />
    </bag>
    <many-to-one name='Class' class='ClassDef' column='`ClassId`' />
    <many-to-one name='SubClass' class='SubClassDef' column='`SubClassId`' />
  </class>
</hibernate-mapping>");
        CustomizeMappingDocument(mappingDocument);
        return mappingDocument;
      }
    }

    private static void CustomizeMappingDocument(XDocument mappingDocument) {
      mappingDocument.Descendants(MappingXmlns + "bag")
        .First(e => (string)e.Attribute("name") == "Attributes")
        .SetAttributeValue("batch-size", "12");
      
      var classIdProperty = mappingDocument.Descendants(MappingXmlns + "property")
        .First(e => (string)e.Attribute("name") == "ClassId");
      classIdProperty.SetAttributeValue("insert", "false");
      classIdProperty.SetAttributeValue("update", "false");

      var subClassIdProperty = mappingDocument.Descendants(MappingXmlns + "property")
        .First(e => (string)e.Attribute("name") == "SubClassId");
      subClassIdProperty.SetAttributeValue("insert", "false");
      subClassIdProperty.SetAttributeValue("update", "false");

      var historicGeoObjectsElement = mappingDocument.Descendants(MappingXmlns + "bag")
        .First(e => (string)e.Attribute("name") == "HistoricGeoObjects");
      historicGeoObjectsElement.SetAttributeValue("lazy", "true");
      historicGeoObjectsElement.SetAttributeValue("batch-size", "10");
    }

    internal new static ISysDefs SysDefs;
    


    #region Entity Properties
    
    public virtual int ObjectId { get; set; }
    public virtual int ClassId { get; set; }
    [Length(Max=50)]
    public virtual string Name { get; set; }
    public virtual int? Origin { get; set; }
    public virtual int? SiteId { get; set; }
    public virtual int? SubClassId { get; set; }
    public virtual int PublicId { get; set; }
    public virtual ClassDef Class { get; set; }
    public virtual SubClassDef SubClass { get; set; }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public virtual StringAttributeValues StringAttributeValues { get; protected set; }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public virtual IntAttributeValues IntAttributeValues { get; protected set; }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public virtual BooleanAttributeValues BooleanAttributeValues { get; protected set; }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public virtual DecimalAttributeValues DecimalAttributeValues { get; protected set; }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public virtual DateTimeAttributeValues DateTimeAttributeValues { get; protected set; }
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    public virtual TextAttributeValues TextAttributeValues { get; }
    public virtual string ClassName => Class == null? string.Empty: Class.Name;
    public virtual string SubClassName => SubClass == null? string.Empty: SubClass.Name;
    public virtual int? SymbolCode {
      get {
        if (GeoRels.Count > 0 && GeoRels[0].GeoObject.Symbol.Code != null)
          return Convert.ToInt32(GeoRels[0].GeoObject.Symbol.Code.ToString());
        return null;
      } 
    }
    public virtual DateTime? Created => GetFirstEvent()?.Time;
    public virtual string CreatedBy => GetFirstEvent() is { } firstEvent ? firstEvent.Object.DisplayName() : string.Empty;
    public virtual DateTime? Edited => GetLastEditEvent()?.Time;
    public virtual string LastEditedBy => GetLastEditEvent() is { } lastEditEvent ? lastEditEvent.Object.DisplayName() : string.Empty;
    public virtual void ClearAttributeValues() {
      StringAttributeValues = null;
      IntAttributeValues = null;
      BooleanAttributeValues = null;
      DecimalAttributeValues = null;
      DateTimeAttributeValues = null;
    }
    #endregion

    #region Associations
    
    public virtual IList<Attribute> Attributes { get; set; } = new List<Attribute>();

    public virtual IList<Event> Events { get; set; } = new List<Event>();

    public virtual IList<GeoObject> GeoObject { get; set; } = new List<GeoObject>();

    public virtual IList<ObjectEventRel> ObjectEventRels { get; set; } = new List<ObjectEventRel>();

    public virtual IList<ObjectRel> Children { get; set; } = new List<ObjectRel>();

    public virtual IList<ObjectRel> Parent { get; set; } = new List<ObjectRel>();

    public virtual IList<HistoricGeoObject> HistoricGeoObjects { get; set; } = new List<HistoricGeoObject>();

    public virtual IList<GeoRel> GeoRels { get; set; } = new List<GeoRel>();
    
    #endregion

    public Object() {
      StringAttributeValues = new StringAttributeValues(this);
      IntAttributeValues = new IntAttributeValues(this);
      BooleanAttributeValues = new BooleanAttributeValues(this);
      DecimalAttributeValues = new DecimalAttributeValues(this);
      DateTimeAttributeValues = new DateTimeAttributeValues(this);
      TextAttributeValues = new TextAttributeValues(this);
    }

    public virtual IEvent GetFirstEvent() => ObjectEventRels.Count == 0 ? null : ObjectEventRels.MinBy(oer => oer.Event.Time)?.Event;

    public virtual IEvent GetLastEditEvent() => ObjectEventRels.Count == 0 ? null : ObjectEventRels.MaxBy(oer => oer.Event.Time)?.Event;

    public virtual Entities.Attribute GetAttribute(int attributeMetaId, AttributeHandling handling) {
      attributeMetaId = SysDefs.GetMetaId(attributeMetaId);
      var attribute = Attributes.FirstOrDefault(a => a.MetaId == attributeMetaId);
      if (attribute != null)
        return attribute;
      if (handling == AttributeHandling.Throw)
        throw new MissingAttributeException(attributeMetaId, ClassId, ObjectId, false);
      if (handling == AttributeHandling.ReturnNull)
        return null;
      if (handling != AttributeHandling.InstantiateInMemory)
        throw new ApplicationException("Unknown AttributeHandling!");
      //We will create a new attribute of correct type, but we must make sure
      //that there exists a definition or we will throw an exception.
      var am = Class.ObjectDef.AttributeMembers.SingleOrDefault(am => am.AttributeDef.MetaId == attributeMetaId);
      if (am == null && SubClass != null)
        am = SubClass.ObjectDef.AttributeMembers.SingleOrDefault(am => am.AttributeDef.MetaId == attributeMetaId);
      if (am == null)
        throw new MissingAttributeException(attributeMetaId, ClassId, ObjectId, true);
      attribute = new Entities.Attribute {
        Object = this,
        AttributeDef = am.AttributeDef,
        MetaId = am.AttributeDef.MetaId,
        Label = am.AttributeDef.Label
      };
      switch (am.AttributeDef.ZentafenDataType) {
        case ZentafenDataType.BLOB: {
          var value = new BinaryAttributeValue();
          value.Attribute = attribute;
          //Make sure that only one value is added
          //since an attribute only supports one value
          if (attribute.BinaryAttributeValues.Count == 0)
            attribute.BinaryAttributeValues.Add(value);
          else
            attribute.BinaryAttributeValues[0] = value;
          break;
        }
        case ZentafenDataType.Text: {
          var value = new FreeText();
          value.Attribute = attribute;
          //Make sure that only one value is added
          //since an attribute only supports one value
          if (attribute.FreeTexts.Count == 0)
            attribute.FreeTexts.Add(value);
          else
            attribute.FreeTexts[0] = value;
          break;
        }
        default: {
          var value = new AttributeValue();
          value.Attribute = attribute;
          //Make sure that only one value is added
          //since an attribute only supports one value
          if (attribute.AttributeValues.Count == 0)
            attribute.AttributeValues.Add(value);
          else
            attribute.AttributeValues[0] = value;
          break;
        }
      }
      Attributes.Add(attribute);
      return attribute;
    }

    /// <summary>
    /// Returns a string containing object code and public ID and an object info from:
    /// 
    /// • Value of showAsObjectInfo attribute (if exists). The showAsObjectInfo attribute is defined when a class hierarchy is set up and is an optional attribute
    /// that points to how an object is to be identified in the user interface. 
    /// The attribute could specify if the name attribute or some special attribute should be included in the object info.
    /// 
    /// • Name attribute
    /// </summary>
    public virtual string DisplayName() {
      var objectInfo = ObjectInfo();
      if (!string.IsNullOrWhiteSpace(objectInfo))
        return $"{Class.ObjectDef.Code}{PublicId} ({objectInfo})";
      return $"{Class.ObjectDef.Code}{PublicId}";
    }

    public virtual string ObjectInfo() {
      if (Class.ShowAsObjectInfo != null) {
        var objInfoAttr = GetAttribute(Class.ShowAsObjectInfo.MetaId, AttributeHandling.ReturnNull);
        if (objInfoAttr != null) {
          if (objInfoAttr.AttributeValues.Count > 0) {
            var info = objInfoAttr.AttributeValues[0].Value;
            if (!string.IsNullOrWhiteSpace(info))
              return info;
          }
        }
      }
      return Name;
    }

    public virtual string ToString(bool fullInfo) {
      if (fullInfo) {
        if (SubClass == null)
          return $"{ClassName} #{PublicId}";
        return $"{ClassName} / {SubClassName} #{PublicId}";
      }
      return $"{ClassName} #{PublicId}";
    }
    
    /// <summary>
    /// This method will return true if two objects are "the same".
    /// The definition of "same" is that the object class, subclass (Not any objects it is connected to)
    /// and all attribute values are the same.
    /// </summary>
    public virtual bool IsEqual(IObject obj) {
      if (obj == null)
        return false;
      IObject mosThis = this;
      if (ObjectId != obj.ObjectId)
        return false;
      if (ClassId != obj.ClassId)
        return false;
      if (SubClassId != obj.SubClassId)
        return false;
      if (PublicId != obj.PublicId)
        return false;
      if (Name != obj.Name)
        return false;
      if (SiteId != obj.SiteId)
        return false;
      if (Origin != obj.Origin)
        return false;
      //Attributes
      if (Attributes.Count != obj.Attributes.Count)
        return false;
      //Attributes can be returned in a different order, so we need to order the lists to be able to compare the objects.
      var thisAttributes =
        mosThis.Attributes.OrderBy(a => a.AttributeId)
          .ToList();
      var objObjAttributes = obj.Attributes.OrderBy(a => a.AttributeId)
        .ToList();
      for (var i = 0; i < thisAttributes.Count; i++) {
        if (!thisAttributes[i].IsEqual(objObjAttributes[i]))
          return false;
      }
      //Object relations
      if (Parent.Count != obj.Parent.Count)
        return false;
      if (Children.Count != obj.Children.Count)
        return false;
      //GeoRels
      if (GeoRels.Count != obj.GeoRels.Count)
        return false;
      return true;
    }
    
    public new virtual bool Equals(object inObj) => IsEqual(inObj as IObject);

    IList<IAttribute> IObject.Attributes => Attributes.Select(attr => (IAttribute)attr).ToList();

    IClassDef IObject.Class => Class;

    ISubClassDef IObject.SubClass { 
      get => SubClass;
      set => SubClass = value as SubClassDef;
    }

    IList<IObjectRel> IObject.Children => Children.Select(or => (IObjectRel)or).ToList();

    IList<IObjectRel> IObject.Parent => Parent.Select(or => (IObjectRel)or).ToList();

    IList<IGeoRel> IObject.GeoRels => GeoRels.Select(gr => (IGeoRel)gr).ToList();

    IList<IGeoObject> IObject.GeoObject => GeoObject.Select(go => (IGeoObject)go).ToList();

    IList<IEvent> IObject.Events => Events.Select(e => (IEvent)e).ToList();

    IList<IObjectEventRel> IObject.ObjectEventRels => ObjectEventRels.Select(oer => (IObjectEventRel)oer).ToList();
    
    IList<IHistoricGeoObject> IObject.HistoricGeoObjects => HistoricGeoObjects.Select(hgo => (IHistoricGeoObject)hgo).ToList();
    
    IAttribute IObject.GetAttribute(int attributeMetaId, AttributeHandling handling) => GetAttribute(attributeMetaId, handling);
    
}
}
