using System.Xml.Linq;
using System.Linq;
using System.Collections.Generic;
using Zentafen.Db.Common;
using NHibernate.Validator.Constraints;

namespace Zentafen.DbModel.Entities
{
    [System.CodeDom.Compiler.GeneratedCodeAttribute("NHibernateModelGenerator", "1.0.0.0")]
    public class RelationTypeDef : DefinitionSubclassBase, IRelationTypeDef
    {
        public virtual int MetaId { get; set; }
        [NotNull]
        [Length(Max=30)]
        public virtual string Label { get; set; }
        public virtual Definition Definition { get; set; }
        public virtual IList<RelationDef> RelationDefs { get; set; } = new List<RelationDef>();
        static void CustomizeMappingDocument(XDocument mappingDocument)
        {
            CustomizeDefinitionProperty(mappingDocument);

        }

        internal static XDocument MappingXml
        {
            get
            {
                var mappingXml = XDocument.Parse(
@"<?xml version='1.0' encoding='utf-8' ?>
<hibernate-mapping xmlns='urn:nhibernate-mapping-2.2'
                   assembly='" + typeof(RelationTypeDef).Assembly.GetName().Name + @"'
                   namespace='Zentafen.DbModel.Entities'
                   >
  <class name='RelationTypeDef'
         table='`RelationTypeDef`'
         >
    <id name='MetaId'
        column='`MetaId`'
        >
      <generator class='foreign'>
        <param name='property'>Definition</param>
      </generator>
    </id>
    <property name='Label'
              column='`Label`'
              />
    <bag name='RelationDefs'
          inverse='false'
          >
      <key column='`RelationTypeDefId`' />
      <one-to-many class='RelationDef' />
    </bag>
    <many-to-one name='Definition' class='Definition' column='`MetaId`' />
  </class>
</hibernate-mapping>");
                CustomizeMappingDocument(mappingXml);
                return mappingXml;
            }
        }
        #region Properties: None

        #endregion
        #region Methods: None

        public RelationTypeDef()
        {
        }
        public RelationTypeDef(string label)
        {
            this.Label = label;
        }
        #endregion

        #region IRelationTypeDef Members

        IList<IRelationDef> IRelationTypeDef.RelationDefs
        {
            get { return this.RelationDefs.Select(rd => (IRelationDef)rd).ToList(); }
        }

        IDefinition IRelationTypeDef.Definition
        {
            get { return Definition; }
        }

        #endregion
    }
}
