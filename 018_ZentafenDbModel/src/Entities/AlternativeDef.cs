using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Zentafen.Db.Common;
using NHibernate.Validator.Constraints;

namespace Zentafen.DbModel.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("NHibernateModelGenerator", "1.0.0.0")]
	public class AlternativeDef : DefinitionSubclassBase, IAlternativeDef
	{
		public virtual IList<AlternativeMember> AlternativeMembersBySelection { get; set; } = new List<AlternativeMember>();
		public virtual IList<AlternativeMember> AlternativeMembersByAlternativeDef { get; set; } = new List<AlternativeMember>();

		#region Constructors
		public AlternativeDef() : base()
		{
		}

		public AlternativeDef(string value) : base()
		{
			this.Value = value;
		}
		#endregion Constructors

		#region IAlternativeDef implementations
		IList<IAlternativeMember> IAlternativeDef.AlternativeMembersBySelection => AlternativeMembersBySelection.Select(am => (IAlternativeMember)am).ToList();
		IList<IAlternativeMember> IAlternativeDef.AlternativeMembersByAlternativeDef => AlternativeMembersByAlternativeDef.Select(am => (IAlternativeMember)am).ToList();
		IAttributeDef IAlternativeDef.AttributeDef => AttributeDef;
		IDefinition IAlternativeDef.Definition => Definition;
		#endregion IAlternativeDef implementations
		public virtual bool IsEqual(IAlternativeDef altDef)
		{
			if( null == altDef )
			{
				return false;
			}

			// start test the members in the class
			if( MetaId != altDef.MetaId )
			{
				return false;
			}
			if( null == this.AttributeDef || null == altDef.AttributeDef )
			{
				return false;
			}
			if( this.AttributeDef.MetaId != altDef.AttributeDef.MetaId )
			{
				return false;
			}
			// end test the members in the class
			if( this.Value != altDef.Value )
			{
				return false;
			}
			return true;
		}

		#region Basic Properties
		public virtual int MetaId { get; set; }


		[NotNull]
		[Length(Max = 250)]
		public virtual string Value { get; set; }


		#endregion Basic Properties

		#region Relationships
		public virtual AttributeDef AttributeDef { get; set; }

		public virtual Definition Definition { get; set; }

		#endregion Relationships

		#region Mapping to nhibernate
		private static void CustomizeMappingDocument(XDocument mappingDocument)
		{
			mappingDocument.Descendants(DefinitionSubclassBase.MappingXmlns + "class")
				.First(e => (string)e.Attribute("name") == "AlternativeDef")
				.SetAttributeValue("batch-size", "30");
			CustomizeDefinitionProperty(mappingDocument);
		}


		internal static XDocument MappingXml
		{
			get
			{
				XDocument mappingDocument = XDocument.Parse(
					@"<?xml version='1.0' encoding='utf-8' ?>
<hibernate-mapping xmlns='urn:nhibernate-mapping-2.2'
                   assembly='" + typeof(AlternativeDef).Assembly.GetName().Name + @"'
                   namespace='Zentafen.DbModel.Entities'
                   >
  <class name='AlternativeDef'
         table='`AlternativeDef`'
         >
    <id name='MetaId'
        column='`MetaId`'
        >
      <generator class='foreign'>
        <param name='property'>Definition</param>
      </generator>
    </id>
    <property name='Value'
              column='`Value`'
              />
    <bag name='AlternativeMembersBySelection'
          inverse='false'
          >
      <key column='`SelectionId`' />
      <one-to-many class='AlternativeMember' />
    </bag>
    <bag name='AlternativeMembersByAlternativeDef'
          inverse='true'
          cascade='all-delete-orphan'
          >
      <key column='`AlternativeDefId`' />
      <one-to-many class='AlternativeMember' />
    </bag>
    <many-to-one name='AttributeDef' class='AttributeDef' column='`AttributeDefId`' />
    <many-to-one name='Definition' class='Definition' column='`MetaId`' />
  </class>
</hibernate-mapping>");
				AlternativeDef.CustomizeMappingDocument(mappingDocument);
				return mappingDocument;
			}
		}
		#endregion Mapping to nhibernate
	}
}
