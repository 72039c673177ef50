using System.Collections.Generic;
using System.Linq;
using Zentafen.Db.Common;
using NHibernate.Validator.Constraints;
using System.CodeDom.Compiler;
using System.Xml.Linq;
namespace Zentafen.DbModel.Entities
{
  /// <summary>
  /// Relationsdefinition
  /// </summary>
  [GeneratedCode("NHibernateModelGenerator", "1.0.0.0")]
  public class RelationDef : DefinitionSubclassBase<RelationDef>, IRelationDef
	{
		/// <summary>
		/// Id for MetaData. Id för MetaData.
		/// <p>
		/// (mapped field
		///  for the RelationDef domain model class in the database)
		/// </p>
		/// </summary>
    public virtual int MetaId { get; set; }
		
		/// <summary>
		/// Represents the text for the child part of the relation. Beskriver vad länken "är" mellan parent och child.
		/// <p>
		/// <b>PropertyNullability:</b> You should set the value to a non-null value before saving otherwise you will get an exception.
		/// </p>
		/// <p>
		/// (mapped field
		///  for the RelationDef domain model class in the database)
		/// </p>
		/// </summary>
    [NotNull]
    [Length(Max = 30)]
    public virtual string ChildText { get; set; }
		
		/// <summary>
		/// 
		/// <p>
		/// (mapped field
		///  for the RelationDef domain model class in the database)
		/// </p>
		/// </summary>
    public virtual bool Equal { get; set; }
		
		/// <summary>
		/// Represents the text for the parent part of the relation. Beskriver vad länken "har" mellan parent och child.
		/// <p>
		/// <b>PropertyNullability:</b> You should set the value to a non-null value before saving otherwise you will get an exception.
		/// </p>
		/// <p>
		/// (mapped field
		///  for the RelationDef domain model class in the database)
		/// </p>
		/// </summary>
    [NotNull]
    [Length(Max = 30)]
    public virtual string ParentText { get; set; }
		
		public virtual Definition Definition { get; set; }
		public virtual RelationTypeDef RelationTypeDef { get; set; }
		new static void CustomizeMappingDocument(XDocument mappingDocument)
		{
      DefinitionSubclassBase<RelationDef>.CustomizeDefinitionProperty(mappingDocument);
		}
		
		internal static XDocument MappingXml
		{
			get
			{
				XDocument mappingDocument = XDocument.Parse(
					@"<?xml version='1.0' encoding='utf-8' ?>
<hibernate-mapping xmlns='urn:nhibernate-mapping-2.2'
                   assembly='" + typeof (RelationDef).Assembly.GetName().Name + @"'
                   namespace='Zentafen.DbModel.Entities'
                   >
  <class name='RelationDef'
         table='`RelationDef`'
         >
    <id name='MetaId'
        column='`MetaId`'
        >
      <generator class='foreign'>
        <param name='property'>Definition</param>
      </generator>
    </id>
    <property name='ChildText'
              column='`ChildText`'
              />
    <property name='Equal'
              column='`Equal`'
              />
    <property name='ParentText'
              column='`ParentText`'
              />
    <bag name='ObjectRels'
          inverse='true'
          >
      <key column='`MetaId`' />
      <one-to-many class='ObjectRel' />
    </bag>
    <bag name='RelationRules'
          inverse='true'
          cascade='all-delete-orphan'
          >
      <key column='`MetaId`' />
      <one-to-many class='RelationRule' />
    </bag>
    <many-to-one name='Definition' class='Definition' column='`MetaId`' />
    <many-to-one name='RelationTypeDef' class='RelationTypeDef' column='`RelationTypeDefId`' />
  </class>
</hibernate-mapping>");
				CustomizeMappingDocument(mappingDocument);
				return mappingDocument;
			}
		}
		
		#region Properties with default initializers that are mapped in to the RelationDef class
		/// <summary>
		/// (mapped bag field for the RelationDef domain model class in the database)
		/// </summary>
		public virtual IList<ObjectRel> ObjectRels { get; set; } = new List<ObjectRel>();
		
		/// <summary>
		/// (mapped bag field for the RelationDef domain model class in the database)
		/// </summary>
		public virtual IList<RelationRule> RelationRules { get; set; } = new List<RelationRule>();
		#endregion
		
		#region Constructors
		/// <summary>
		/// Constructor required by NH. 
		/// </summary>
		public RelationDef()
		{
		}
		
		public RelationDef(string parentText, string childText)
		{
			ParentText = parentText;
			ChildText = childText;
		}
		#endregion

    IDefinition IRelationDef.Definition { get { return Definition; } }

    IRelationTypeDef IRelationDef.RelationTypeDef { get { return RelationTypeDef; } }
    IList<IObjectRel> IRelationDef.ObjectRels { get { return ObjectRels.Select(or => (IObjectRel)or).ToList(); } }
		IList<IRelationRule> IRelationDef.RelationRules { get { return RelationRules.Select(rr => (IRelationRule)rr).ToList(); } }
	}
}
