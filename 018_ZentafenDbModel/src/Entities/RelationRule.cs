using System;
using System.Xml.Linq;
using System.Linq;
using Zentafen.Db.Common;
using NHibernate.Validator.Constraints;

namespace Zentafen.DbModel.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("NHibernateModelGenerator", "1.0.0.0")]
    public class RelationRule : PersistentBase, IRelationRule
    {
        public virtual int ChildId { get; set; }
        public virtual int MetaId { get; set; }
        public virtual int ParentId { get; set; }
        [Length(Max=10)]
        public virtual string RelCode { get; set; }
        public virtual bool IsVisible { get; set; }
        public virtual ClassDef Parent { get; set; }
        public virtual ClassDef Child { get; set; }
        public virtual RelationDef RelationDef { get; set; }

        public override int GetHashCode()
        {
            int hashCode = 0;
            hashCode = (19 * hashCode) + ChildId.GetHashCode();
            hashCode = (19 * hashCode) + MetaId.GetHashCode();
            hashCode = (19 * hashCode) + ParentId.GetHashCode();
            return hashCode;
        }
        static void CustomizeMappingDocument(XDocument mappingDocument)
        {
            XElement relationDefManytoOneElement = mappingDocument.Descendants(MappingXmlns + "many-to-one").First(e => (string)e.Attribute("name") == "RelationDef");
            relationDefManytoOneElement.SetAttributeValue("insert", "false");
            relationDefManytoOneElement.SetAttributeValue("update", "false");

            XElement parentManytoOneElement = mappingDocument.Descendants(MappingXmlns + "many-to-one").First(e => (string)e.Attribute("name") == "Parent");
            parentManytoOneElement.SetAttributeValue("insert", "false");
            parentManytoOneElement.SetAttributeValue("update", "false");
            
            XElement childElement = mappingDocument.Descendants(MappingXmlns + "many-to-one").First(e => (string)e.Attribute("name") == "Child");
            childElement.SetAttributeValue("insert", "false");
            childElement.SetAttributeValue("update", "false");
        }

        internal static XDocument MappingXml
        {
            get
            {
                var mappingXml = XDocument.Parse(
@"<?xml version='1.0' encoding='utf-8' ?>
<hibernate-mapping xmlns='urn:nhibernate-mapping-2.2'
                   assembly='" + typeof(RelationRule).Assembly.GetName().Name + @"'
                   namespace='Zentafen.DbModel.Entities'
                   >
  <class name='RelationRule'
         table='`RelationRule`'
         >
    <composite-id>
      <key-property name='ChildId'
                    column='`ChildId`'
                    />
      <key-property name='MetaId'
                    column='`MetaId`'
                    />
      <key-property name='ParentId'
                    column='`ParentId`'
                    />
    </composite-id>
    <property name='RelCode'
              column='`RelCode`'
              />
    <property name='IsVisible'
              column='`IsVisible`'
              />
    <many-to-one name='Parent' class='ClassDef' column='`ParentId`' />
    <many-to-one name='Child' class='ClassDef' column='`ChildId`' />
    <many-to-one name='RelationDef' class='RelationDef' column='`MetaId`' />
  </class>
</hibernate-mapping>");
                CustomizeMappingDocument(mappingXml);
                return mappingXml;
            }
        }
        #region Properties: None

        #endregion
        #region Methods: None
        [Obsolete("Use RelationDef CreateRelationRule")]
        public RelationRule()
        {
            this.IsVisible = true;
        }
        internal RelationRule(ClassDef parent, ClassDef child)
        {
            this.Parent = parent;
            this.Child = child;
            this.IsVisible = true;
        }

        #region Boolean 
        public virtual bool IsEqual(IRelationRule rr)
        {
            if (rr == null)
                return false;
            if (this.MetaId != rr.MetaId)
            {
                return false;
            }
            if (this.ParentId != rr.ParentId)
            {
                return false;
            }
            if (this.ChildId != rr.ChildId)
            {
                return false;
            }
            if (this.IsVisible != rr.IsVisible)
            {
                return false;
            }
            if (this.RelCode != rr.RelCode)
            {
                return false;
            }

            return true;
        }
        public override bool Equals(object inRelRule)
        {
            return this.IsEqual((IRelationRule)inRelRule);
        }
        #endregion
        #endregion

        public virtual string Key
        {
            get { return $"{MetaId}_{ParentId}_{ChildId}"; }
        }
        #region IRelationRule Members

        IClassDef IRelationRule.Parent
        {
            get { return Parent; }
        }

        IClassDef IRelationRule.Child
        {
            get { return Child; }
        }

        IRelationDef IRelationRule.RelationDef
        {
            get { return RelationDef; }
        }

        string IRelationRule.Key
        {
            get { return Key; }
        }
        #endregion
    }
}
