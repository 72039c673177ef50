using System;
using System.Xml.Linq;
using System.Linq;
using Zentafen.Db.Common;

namespace Zentafen.DbModel.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("NHibernateModelGenerator", "1.0.0.0")]
    public class SubClassDef : PersistentBase, ISubClassDef
    {
        public virtual int MetaId { get; set; }
        public virtual ClassDef Class { get; set; }
        public virtual ObjectDef ObjectDef { get; set; }
        static void CustomizeMappingDocument(XDocument mappingDocument)
        {
            XElement classElement = mappingDocument.Descendants(MappingXmlns + "class").First(e => (string)e.Attribute("name") == "SubClassDef");
            classElement.SetAttributeValue("batch-size", "10");

            XElement objectDefManytoOneElement = mappingDocument.Descendants(MappingXmlns + "many-to-one").First(e => (string)e.Attribute("name") == "ObjectDef");
            objectDefManytoOneElement.SetAttributeValue("insert", "false");
            objectDefManytoOneElement.SetAttributeValue("update", "false");
        }

        internal static XDocument MappingXml
        {
            get
            {
                var mappingXml = XDocument.Parse(
@"<?xml version='1.0' encoding='utf-8' ?>
<hibernate-mapping xmlns='urn:nhibernate-mapping-2.2'
                   assembly='" + typeof(SubClassDef).Assembly.GetName().Name + @"'
                   namespace='Zentafen.DbModel.Entities'
                   >
  <class name='SubClassDef'
         table='`SubClassDef`'
         >
    <id name='MetaId'
        column='`MetaId`'
        >
      <generator class='foreign'>
        <param name='property'>ObjectDef</param>
      </generator>
    </id>
    <many-to-one name='Class' class='ClassDef' column='`ClassId`' />
    <many-to-one name='ObjectDef' class='ObjectDef' column='`MetaId`' />
  </class>
</hibernate-mapping>");
                CustomizeMappingDocument(mappingXml);
                return mappingXml;
            }
        }
        #region Properties: None

        #endregion
        #region Methods: None

        public SubClassDef()
        {
        }
        public virtual void CopyFrom(SubClassDef source)
        {
            this.ObjectDef.CopyFrom(source.ObjectDef);
        }

        #region Boolean 
        public virtual string Name
        {
            get { return this.ObjectDef.Definition.Name; }
        }

        public virtual bool IsEqual(ISubClassDef scd)
        {
            if (scd == null)
                return false;
            if (this.MetaId != scd.MetaId)
            {
                return false;
            }
            if (this.Name != scd.Name)
            {
                return false;
            }
            if (this.Class == null || scd.Class == null)
            {
                return false;
            }
            if (this.Class.MetaId != scd.Class.MetaId)
            {
                return false;
            }
            if (this.ObjectDef == null || scd.ObjectDef == null)
            {
                return false;
            }
            if (this.ObjectDef.MetaId != scd.ObjectDef.MetaId)
            {
                return false;
            }
            return true;
        }
        public virtual bool Equals(Object inScd)
        {
            return this.IsEqual((ISubClassDef)inScd);
        }
        #endregion
        #endregion
        #region ISubClassDef Members

        IClassDef ISubClassDef.Class
        {
            get { return Class; }
        }

        IObjectDef ISubClassDef.ObjectDef
        {
            get { return ObjectDef; }
        }

        #endregion
    }
}
