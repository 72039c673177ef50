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
  public class Definition : PersistentBase, IDefinition
  {
    public Definition()
    {
    }
    
    public Definition(System.String name, IVersionReference versionReference)
    {
      Name = name;
      ChangeVersionReference(versionReference);
    }
    
    public virtual int MetaId { get; set; }
    
    [LengthAttribute(Max = 100)]
    public virtual System.String Description { get; set; }
    
    public virtual System.Nullable<System.Int32> ExternalId { get; set; }
    
    public virtual System.String Help { get; set; }
    
    public virtual System.Boolean IsSystemDefinition { get; set; }
    
    [LengthAttribute(Max = 50)]
    [NotNullAttribute]
    public virtual System.String Name { get; set; }
    
    [LengthAttribute(Max = 50)]
    public virtual System.String ToolTip { get; set; }
    
    public virtual IList<DefinitionEventRel> DefinitionEventRels { get; set; } = new List<DefinitionEventRel>();
    
    public virtual IList<AlternativeDef> AlternativeDefs { get; set; } = new List<AlternativeDef>();
    
    public virtual IList<AttributeDef> AttributeDefs { get; set; } = new List<AttributeDef>();
    
    public virtual IList<GeoObjectDef> GeoObjectDefs { get; set; } = new List<GeoObjectDef>();
    
    public virtual IList<InfoGroupDef> InfoGroupDefs { get; set; } = new List<InfoGroupDef>();
    
    public virtual IList<ObjectDef> ObjectDefs { get; set; } = new List<ObjectDef>();
    
    public virtual IList<RelationDef> RelationDefs { get; set; } = new List<RelationDef>();
    
    public virtual IList<RelationTypeDef> RelationTypeDefs { get; set; } = new List<RelationTypeDef>();
    
    public virtual IList<SymbolDef> SymbolDefs { get; set; } = new List<SymbolDef>();
    
    public virtual IList<ClassDef> ClassDefs { get; set; } = new List<ClassDef>();
    
    public virtual VersionReference VersionReference { get; set; }
    
    public virtual void CopyFrom(IDefinition source)
    {
      Description = source.Description;
      ExternalId = source.ExternalId;
      Help = source.Help;
      IsSystemDefinition = false;
      ToolTip = source.ToolTip;
    }
    
    public virtual void ChangeVersionReference(IVersionReference versionRef)
    {
      if ((VersionReference == versionRef)) 
      {
        return;
      }
      VersionReference = ((VersionReference)(versionRef));
    }
    
    public virtual System.String GetTypeName()
    {
      if ((AlternativeDefs.Count > 0)) 
      {
        return Zentafen.Translations.Strings.Alternative;
      }
      if ((AttributeDefs.Count > 0)) 
      {
        return Zentafen.Translations.Strings.Attribute;
      }
      if ((GeoObjectDefs.Count > 0)) 
      {
        return Zentafen.Translations.Strings.GeoObject;
      }
      if ((InfoGroupDefs.Count > 0)) 
      {
        return Zentafen.Translations.Strings.InfoGroup;
      }
      if ((ObjectDefs.Count > 0)) 
      {
        if ((ObjectDefs[0].ClassDefs.Count > 0)) 
        {
          return Zentafen.Translations.Strings.Class;
        }
        return Zentafen.Translations.Strings.Subclass;
      }
      if ((RelationDefs.Count > 0)) 
      {
        return Zentafen.Translations.Strings.Relation;
      }
      if ((RelationTypeDefs.Count > 0)) 
      {
        return Zentafen.Translations.Strings.RelationType;
      }
      if ((SymbolDefs.Count > 0)) 
      {
        return Zentafen.Translations.Strings.Symbol;
      }
      if ((ClassDefs.Count > 0)) 
      {
        return Zentafen.Translations.Strings.SubclassDesignator;
      }
      return Zentafen.Translations.Strings.Definition;
    }

    IAttributeDef IDefinition.AttributeDef => (((AttributeDefs != null) && (AttributeDefs.Count > 0)) ? AttributeDefs[0] : null);

    IObjectDef IDefinition.ObjectDef => (((ObjectDefs != null) && (ObjectDefs.Count > 0)) ? ObjectDefs[0] : null);

    IRelationDef IDefinition.RelationDef => (((RelationDefs != null) && (RelationDefs.Count > 0)) ? RelationDefs[0] : null);

    IRelationTypeDef IDefinition.RelationTypeDef => (((RelationTypeDefs != null) && (RelationTypeDefs.Count > 0)) ? RelationTypeDefs[0] : null);

    IAlternativeDef IDefinition.AlternativeDef => (((AlternativeDefs != null) && (AlternativeDefs.Count > 0)) ? AlternativeDefs[0] : null);

    IVersionReference IDefinition.VersionReference => VersionReference;
		
		IList<IAttributeDef> IDefinition.AttributeDefs => AttributeDefs.Select<AttributeDef, IAttributeDef>(ad => ad).ToList();

		IList<IDefinitionEventRel> IDefinition.DefinitionEventRels => DefinitionEventRels.Select<DefinitionEventRel, IDefinitionEventRel>(der => der).ToList();

		public virtual bool IsEqual(IDefinition def)
    {
      if (def == null) 
      {
        return false;
      }
      if ((MetaId != def.MetaId)) 
      {
        return false;
      }
      if ((VersionReference?.VersionReferenceId != def.VersionReference?.VersionReferenceId)) 
      {
        return false;
      }
      if ((Name != def.Name)) 
      {
        return false;
      }
      if ((Description != def.Description)) 
      {
        return false;
      }
      if ((ToolTip != def.ToolTip)) 
      {
        return false;
      }
      if ((Help != def.Help)) 
      {
        return false;
      }
      int? externalId = ExternalId;
      int? otherExternalId = def.ExternalId;
      if ((externalId.GetValueOrDefault() != otherExternalId.GetValueOrDefault() | externalId.HasValue != otherExternalId.HasValue)) 
      {
        return false;
      }
      if ((IsSystemDefinition != def.IsSystemDefinition)) 
      {
        return false;
      }
      return true;
    }
    
    public virtual bool Equals(object definition)
    {
      return IsEqual(((IDefinition)(definition)));
    }
    
    private static void CustomizeMappingDocument(XDocument mappingDocument)
    {
      mappingDocument.Descendants((MappingXmlns + "class")).First((e) => ((string)(e.Attribute("name")) == "Definition")).SetAttributeValue("batch-size", "100");
    }
    
    internal static XDocument MappingXml
    {
      get
      {
        XDocument mapping = XDocument.Parse("<?xml version=\'1.0\' encoding=\'utf-8\' ?>\r\n<hibernate-mapping xmlns=\'urn:nhibernate-mappi" +
            "ng-2.2\'\r\n                   assembly=\'" + typeof(Definition).Assembly.GetName().Name + "\'\r\n                   namespace=\'Zentafen.DbModel.Entities\'\r\n       " +
            "            >\r\n  <class name=\'Definition\'\r\n         table=\'`Definition`\'\r\n         >\r\n   " +
            " <id name=\'MetaId\'\r\n        column=\'`MetaId`\'\r\n        >\r\n      <generator class=\'seque" +
            "nce\'>\r\n        <param name=\'sequence\'>definition_metaid_seq</param>\r\n      </generator>" +
            "\r\n    </id>\r\n    <property name=\'Description\'\r\n              column=\'`Description`\'\r\n  " +
            "            />\r\n    <property name=\'ExternalId\'\r\n              column=\'`ExternalId`\'\r\n  " +
            "            />\r\n    <property name=\'Help\'\r\n              column=\'`Help`\'\r\n              />\r" +
            "\n    <property name=\'IsSystemDefinition\'\r\n              column=\'`IsSystemDefinition`\'\r\n  " +
            "            />\r\n    <property name=\'Name\'\r\n              column=\'`Name`\'\r\n              />" +
            "\r\n    <property name=\'ToolTip\'\r\n              column=\'`ToolTip`\'\r\n              />\r\n    " +
            "<bag name=\'DefinitionEventRels\'\r\n          inverse=\'true\'\r\n          >\r\n      <key column" +
            "=\'`DefinitionId`\' />\r\n      <one-to-many class=\'DefinitionEventRel\' />\r\n    </bag>\r\n    <b" +
            "ag name=\'AlternativeDefs\'\r\n          inverse=\'true\'\r\n          cascade=\'all-delete-orphan\'\r\n" +
            "          >\r\n      <key column=\'`MetaId`\' />\r\n      <one-to-many class=\'AlternativeDef\' />\r" +
            "\n    </bag>\r\n    <bag name=\'AttributeDefs\'\r\n          inverse=\'true\'\r\n          cascade=\'all-de" +
            "lete-orphan\'\r\n          >\r\n      <key column=\'`MetaId`\' />\r\n      <one-to-many class=\'Attribu" +
            "teDef\' />\r\n    </bag>\r\n    <bag name=\'GeoObjectDefs\'\r\n          inverse=\'true\'\r\n          c" +
            "ascade=\'all-delete-orphan\'\r\n          >\r\n      <key column=\'`MetaId`\' />\r\n      <one-to-many" +
            " class=\'GeoObjectDef\' />\r\n    </bag>\r\n    <bag name=\'InfoGroupDefs\'\r\n          inverse=\'true" +
            "\'\r\n          cascade=\'all-delete-orphan\'\r\n          >\r\n      <key column=\'`MetaId`\' />\r\n    " +
            "  <one-to-many class=\'InfoGroupDef\' />\r\n    </bag>\r\n    <bag name=\'ObjectDefs\'\r\n          in" +
            "verse=\'true\'\r\n          cascade=\'all-delete-orphan\'\r\n          >\r\n      <key column=\'`Meta" +
            "Id`\' />\r\n      <one-to-many class=\'ObjectDef\' />\r\n    </bag>\r\n    <bag name=\'RelationDefs\'\r\n  " +
            "        inverse=\'true\'\r\n          cascade=\'all-delete-orphan\'\r\n          >\r\n      <key colu" +
            "mn=\'`MetaId`\' />\r\n      <one-to-many class=\'RelationDef\' />\r\n    </bag>\r\n    <bag name=\'Relat" +
            "ionTypeDefs\'\r\n          inverse=\'true\'\r\n          cascade=\'all-delete-orphan\'\r\n          >\r" +
            "\n      <key column=\'`MetaId`\' />\r\n      <one-to-many class=\'RelationTypeDef\' />\r\n    </bag>" +
            "\r\n    <bag name=\'SymbolDefs\'\r\n          inverse=\'true\'\r\n          cascade=\'all-delete-orphan" +
            "\'\r\n          >\r\n      <key column=\'`MetaId`\' />\r\n      <one-to-many class=\'SymbolDef\' />\r\n  " +
            "  </bag>\r\n    <bag name=\'ClassDefs\'\r\n          inverse=\'false\'\r\n          >\r\n      <key colu" +
            "mn=\'`SubClassDesignatorId`\' />\r\n      <one-to-many class=\'ClassDef\' />\r\n    </bag>\r\n    <many" +
            "-to-one name=\'VersionReference\' class=\'VersionReference\' column=\'`VersionReferenceId`\' />" +
            "\r\n  </class>\r\n</hibernate-mapping>");
        CustomizeMappingDocument(mapping);
        return mapping;
      }
    }
  }
}
