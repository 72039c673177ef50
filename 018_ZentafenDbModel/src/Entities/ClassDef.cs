using Zentafen.Db.Common;

using System;
using System.CodeDom.Compiler;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Zentafen.DbModel.Entities {
  [GeneratedCode("NHibernateModelGenerator", "1.0.0.0")]
  public class ClassDef : PersistentBase, IClassDef, IComparable {
    public ClassDef() {
      CanAddSubclass = true;
      IsUserEditable = true;
    }

    public virtual IList<SubClassDef> SubClassDefs { get; set; } = new List<SubClassDef>();
    public virtual IList<RelationRule> RelationRulesByParent { get; set; } = new List<RelationRule>();
    public virtual IList<RelationRule> RelationRulesByChild { get; set; } = new List<RelationRule>();
    public virtual IList<SymbolDef> SymbolDefs { get; set; } = new List<SymbolDef>();

    public virtual IEnumerable<SymbolDef> DefaultSymbolDefs {
      get {
        IEnumerable<SymbolDef> symbolDefs = SymbolDefs
          .Where(sd => !(sd.Code.HasValue) || String.IsNullOrWhiteSpace(sd.Code.ToString()));

        return symbolDefs;
      }
    }

    public virtual bool CanSaveBlobs {
      get {
        AttributeMember aM = ObjectDef.AttributeMembers.FirstOrDefault(am => am.AttributeDef.ZentafenDataType == ZentafenDataType.BLOB);
        return aM != null;
      }
    }

    public virtual string Name {
      get {
        return ObjectDef.Definition.Name;
      }
    }

    public virtual bool IsEqual(IClassDef cd) {
      if (cd == null) {
        return false;
      }
      var me = (IClassDef)this;
      if (MetaId != cd.MetaId) {
        return false;
      }
      if (CanAddSubclass != cd.CanAddSubclass) {
        return false;
      }
      if (SpecialRegIsActive != cd.SpecialRegIsActive) {
        return false;
      }
      if((InfoGroupDef?.MetaId ?? -1) != cd.InfoGroupDefId) {
        return false;
      }
      if (IsUserEditable != cd.IsUserEditable) {
        return false;
      }
      if (GetHighId != cd.GetHighId) {
        return false;
      }
      if (SubClassDefs.Count != cd.SubClassDefs.Count) {
        return false;
      }
      List<ISubClassDef> scdsMe = me.SubClassDefs.OrderBy(scd => scd.MetaId).ToList();
      List<ISubClassDef> scdsOther = cd.SubClassDefs.OrderBy(scd => scd.MetaId).ToList();
      for (int i = 0; i < scdsMe.Count; i++) {
        if (!scdsMe[i].IsEqual(scdsOther[i])) {
          return false;
        }
      }
      if (SymbolDefs.Count != cd.SymbolDefs.Count) {
        return false;
      }
      List<ISymbolDef> symDefs = me.SymbolDefs.OrderBy(sd => sd.SymbolId).ToList();
      List<ISymbolDef> symDefs2 = cd.SymbolDefs.OrderBy(sd => sd.SymbolId).ToList();
      if (symDefs.Where((t, idx) => !t.IsEqual(symDefs2[idx])).Any()) {
        return false;
      }
      if (RelationRulesByChild.Count != cd.RelationRulesByChild.Count) {
        return false;
      }
      List<IRelationRule> rrByChild = me.RelationRulesByChild.OrderBy(rr => rr.Key).ToList();
      List<IRelationRule> rrByChild2 = cd.RelationRulesByChild.OrderBy(rr => rr.Key).ToList();
      if (rrByChild.Where((t, idx) => !t.IsEqual(rrByChild2[idx])).Any()) {
        return false;
      }
      if (RelationRulesByParent.Count != cd.RelationRulesByParent.Count) {
        return false;
      }
      List<IRelationRule> rrByParent = me.RelationRulesByParent.OrderBy(rr => rr.Key).ToList();
      rrByChild2 = cd.RelationRulesByParent.OrderBy(rr => rr.Key).ToList();
      if (rrByParent.Where((t, idx) => !t.IsEqual(rrByChild2[idx])).Any()) {
        return false;
      }
      return true;
    }

    public virtual bool Equals(object inClassDef) {
      return IsEqual((IClassDef)inClassDef);
    }

    #region explicit members
    int IClassDef.InfoGroupDefId => InfoGroupDef?.MetaId ?? -1;
    IInfoGroupDef IClassDef.InfoGroupDef => this.InfoGroupDef;
    IObjectDef IClassDef.ObjectDef => this.ObjectDef;
    IDefinition IClassDef.SubClassDesignator {
      get => SubClassDesignator;
      set => SubClassDesignator = value as Entities.Definition;
    }
    IAttributeDef IClassDef.ShowAsObjectInfo {
      get => ShowAsObjectInfo;
    }
    IList<ISubClassDef> IClassDef.SubClassDefs {
      get => SubClassDefs.Select(scd => scd).ToList<ISubClassDef>();
    }
    IList<ISymbolDef> IClassDef.SymbolDefs {
      get => SymbolDefs.Select(sd => sd).ToList<ISymbolDef>();
    }
    IEnumerable<ISymbolDef> IClassDef.DefaultSymbolDefs {
      get => DefaultSymbolDefs.Select(symDef => symDef);
    }
    IList<IRelationRule> IClassDef.RelationRulesByParent {
      get => RelationRulesByParent.Select(rr => rr).ToList<IRelationRule>();
    }
    IList<IRelationRule> IClassDef.RelationRulesByChild {
      get => RelationRulesByChild.Select(rr => rr).ToList<IRelationRule>();
    }
    #endregion
    
    public virtual int CompareTo(object obj) {
      ClassDef cd = obj as ClassDef;
      if(cd == null) {
        return -1;
      }
      return this.MetaId.CompareTo(cd.MetaId);
    }

    #region Property members

    public virtual int MetaId { get; set; }
    public virtual bool CanAddSubclass { get; set; }
    
    [NHibernate.Validator.Constraints.NotNull]
    public virtual short ClassOrder { get; set; }
    public virtual bool GetHighId { get; set; }
    public virtual bool IsUserEditable { get; set; }
    public virtual bool SpecialRegIsActive { get; set; }
    #endregion
    
    #region Many-to-one members

    public virtual AttributeDef ShowAsObjectInfo { get; set; }
    public virtual Definition SubClassDesignator { get; set; }

    public virtual InfoGroupDef InfoGroupDef { get; set; }

    public virtual ObjectDef ObjectDef { get; set; }
    #endregion

    private static void CustomizeMappingDocument(XDocument mappingDocument) {
      XElement objDefEls = mappingDocument.Descendants(MappingXmlns + "many-to-one").First(e => (string)e.Attribute("name") == "ObjectDef");
      objDefEls.SetAttributeValue("insert", "false");
      objDefEls.SetAttributeValue("update", "false");

      XElement scdEls = mappingDocument.Descendants(MappingXmlns + "bag").First(e => (string)e.Attribute("name") == "SubClassDefs");
      scdEls.SetAttributeValue("batch-size", "20");
      XElement rrByChildEls = mappingDocument.Descendants(MappingXmlns + "bag").First(e => (string)e.Attribute("name") == "RelationRulesByChild");
      rrByChildEls.SetAttributeValue("inverse", "true");
      XElement rrByParentEls = mappingDocument.Descendants(MappingXmlns + "bag").First(e => (string)e.Attribute("name") == "RelationRulesByParent");
      rrByParentEls.SetAttributeValue("inverse", "true");
    }
    internal static XDocument MappingXml {
      get {
        XDocument mapping = XDocument.Parse(@"<?xml version='1.0' encoding='utf-8' ?>
<hibernate-mapping xmlns='urn:nhibernate-mapping-2.2'
                   assembly='" + typeof(ClassDef).Assembly.GetName().Name + @"'
                   namespace='Zentafen.DbModel.Entities'
                   >
  <class name='ClassDef'
         table='`ClassDef`'
         >
    <id name='MetaId'
        column='`MetaId`'
        >
      <generator class='foreign'>
        <param name='property'>ObjectDef</param>
      </generator>
    </id>
    <property name='CanAddSubclass'
              column='`CanAddSubclass`'
              />
    <property name='ClassOrder'
              column='`ClassOrder`'
              />
    <property name='GetHighId'
              column='`GetHighId`'
              />
    <property name='IsUserEditable'
              column='`IsUserEditable`'
              />
    <property name='SpecialRegIsActive'
              column='`SpecialRegIsActive`'
              />
    <bag name='SubClassDefs'
          inverse='true'
          cascade='all-delete-orphan'
          >
      <key column='`ClassId`' />
      <one-to-many class='SubClassDef' />
    </bag>
    <bag name='RelationRulesByParent'
          inverse='true'
          >
      <key column='`ParentId`' />
      <one-to-many class='RelationRule' />
    </bag>
    <bag name='RelationRulesByChild'
          inverse='false'
          >
      <key column='`ChildId`' />
      <one-to-many class='RelationRule' />
    </bag>
    <bag name='SymbolDefs'
          inverse='true'
          cascade='all-delete-orphan'
          >
      <key column='`ClassId`' />
      <one-to-many class='SymbolDef' />
    </bag>
    <many-to-one name='ShowAsObjectInfo' class='AttributeDef' column='`ShowAsObjectInfo`' />
    <many-to-one name='SubClassDesignator' class='Definition' column='`SubClassDesignatorId`' />
    <many-to-one name='InfoGroupDef' class='InfoGroupDef' column='`InfoGroupDefId`' />
    <many-to-one name='ObjectDef' class='ObjectDef' column='`MetaId`' />
  </class>
</hibernate-mapping>");
        CustomizeMappingDocument(mapping);
        return mapping;
      }
    }
  }
}
