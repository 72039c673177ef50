using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;
using Zentafen.Db.Common;
using NHibernate.Validator.Constraints;

namespace Zentafen.DbModel.Entities
{
	[System.CodeDom.Compiler.GeneratedCode("NHibernateModelGenerator", "1.0.0.0")]
	public class Attribute : IAttribute
	{
		public virtual IList<BinaryAttributeValue> BinaryAttributeValues { get; set; } = new List<BinaryAttributeValue>();
		public virtual IList<FreeText> FreeTexts { get; set; } = new List<FreeText>();
		public virtual IList<AttributeValue> AttributeValues { get; set; } = new List<AttributeValue>();
		public virtual bool HasValue
		{
			get
			{
				switch( AttributeDef.ZentafenDataType )
				{
					case ZentafenDataType.BLOB:
						return BinaryAttributeValues.Any() && BinaryAttributeValues[0].HasValue;
					case ZentafenDataType.Text:
						return FreeTexts.Any() && !string.IsNullOrEmpty( FreeTexts[0].Text );
					case ZentafenDataType.Alternative:
					case ZentafenDataType.Boolean:
					case ZentafenDataType.Date:
					case ZentafenDataType.List:
					case ZentafenDataType.Decimal:
					case ZentafenDataType.Picture:
					case ZentafenDataType.WritingSystem:
						return AttributeValues.Any() && !string.IsNullOrEmpty( AttributeValues[0].Value );
					default:
						return false;
				}
			}
		}

		public virtual bool IsValueSetToAlternative( IAlternativeDef alternativeDef )
		{
			foreach( var o in AttributeValues )
			{
				if( String.CompareOrdinal( o.Value, alternativeDef.Value ) == 0 )
				{
					return true;
				}
			}
			return false;
		}

		public virtual bool IsEqual(IAttribute attr)
		{
			if( null == attr )
			{
				return false;
			}

			IAttribute curAttr = this;
			// start test the members in the class
			if( curAttr.AttributeId != attr.AttributeId )
			{
				return false;
			}
			if( curAttr.MetaId != attr.MetaId )
			{
				return false;
			}
			if( curAttr.Label != attr.Label )
			{
				return false;
			}
			if( curAttr.ObjectId != attr.ObjectId )
			{
				return false;
			}
			if( curAttr.AttributeValues.Count != attr.AttributeValues.Count )
			{
				return false;
			}
			// start check attribute values
			var curAttrValues = curAttr.AttributeValues.OrderBy( av => av.AttributeValueId ).ToList();
			var attrValues = attr.AttributeValues.OrderBy( av => av.AttributeValueId ).ToList();
			if( curAttrValues
				.Where( ( t, idx ) => !t.IsEqual( attrValues[idx] ) )
				.Any() )
			{
				return false;
			}
			// end of test attribute values
			if( curAttr.BinaryAttributeValues.Count != attr.BinaryAttributeValues.Count )
			{
				return false;
			}
			if( curAttr.FreeTexts.Count != attr.FreeTexts.Count )
			{
				return false;
			}
			// endtest the members in theclass
			return true;
		}

		public virtual bool Equals( object inAttr )
		{
			return IsEqual( (IAttribute)inAttr );
		}

		#region IAttribute implementation
		IAttributeDef IAttribute.AttributeDef => AttributeDef;
		IObject IAttribute.Object => Object;
		IList<IAttributeValue> IAttribute.AttributeValues => AttributeValues.Select( av => (IAttributeValue)av ).ToList();
		IList<IFreeText> IAttribute.FreeTexts => FreeTexts.Select( ft => (IFreeText)ft ).ToList();
		IList<IBinaryAttributeValue> IAttribute.BinaryAttributeValues => BinaryAttributeValues.Select( bav => (IBinaryAttributeValue)bav ).ToList();
		#endregion IAttribute implementation

		#region Basic Properties
		public virtual int AttributeId { get; set; }


		[NotNull]
		[Length(Max = 50)]
		public virtual string Label { get; set; }


		public virtual int? MetaId { get; set; }


		public virtual int ObjectId { get; set; }


		#endregion Basic Properties

		#region Relationships
		public virtual AttributeDef AttributeDef { get; set; }

		public virtual Object Object { get; set; }
		#endregion Relationships

		#region Mapping to nhibernate
		private static readonly XNamespace MappingXmlns = XNamespace.Get("urn:nhibernate-mapping-2.2");
		private static void CustomizeMappingDocument(XDocument mappingDocument)
		{
			mappingDocument.Descendants( MappingXmlns + "class" )
				.First( e => (string)e.Attribute( "name" ) == "Attribute" )
				.SetAttributeValue( "batch-size", "20" );
			XElement metaIdElement = mappingDocument.Descendants( MappingXmlns + "property" )
				.First( e => (string)e.Attribute( "name" ) == "MetaId" );
			metaIdElement.SetAttributeValue( "insert", "false" );
			metaIdElement.SetAttributeValue( "update", "false" );

			XElement objectIdElement = mappingDocument.Descendants( MappingXmlns + "property" )
				.First( e => (string)e.Attribute( "name" ) == "ObjectId" );
			objectIdElement.SetAttributeValue( "insert", "false" );
			objectIdElement.SetAttributeValue( "update", "false" );

			XElement attributeValues = mappingDocument.Descendants( MappingXmlns + "bag" )
				.First( e => (string)e.Attribute( "name" ) == "AttributeValues" );
			attributeValues.SetAttributeValue( "lazy", "true" );
			attributeValues.SetAttributeValue( "batch-size", "30" );
			XElement freeTexts = mappingDocument.Descendants( MappingXmlns + "bag" )
				.First( e => (string)e.Attribute( "name" ) == "FreeTexts" );
			freeTexts.SetAttributeValue( "lazy", "true" );
			freeTexts.SetAttributeValue( "batch-size", "15" );
			mappingDocument.Descendants( MappingXmlns + "bag" )
				.First( e => (string)e.Attribute( "name" ) == "BinaryAttributeValues" )
				.SetAttributeValue( "lazy", "true" );
		}


		internal static XDocument MappingXml
		{
			get
			{
				XDocument mappingDocument = XDocument.Parse(
					@"<?xml version='1.0' encoding='utf-8' ?>
<hibernate-mapping xmlns='urn:nhibernate-mapping-2.2'
                   assembly='" + typeof(Attribute).Assembly.GetName().Name + @"'
                   namespace='Zentafen.DbModel.Entities'
                   >
  <class name='Attribute'
         table='`Attribute`'
         >
    <id name='AttributeId'
        column='`AttributeId`'
        >
      <generator class='sequence'>
        <param name='sequence'>attribute_attributeid_seq</param>
      </generator>
    </id>
    <property name='Label'
              column='`Label`'
              />
    <property name='MetaId'
              column='`MetaId`'
              />
    <property name='ObjectId'
              column='`ObjectId`'
              />
    <bag name='BinaryAttributeValues'
          inverse='true'
          cascade='save-update'
          >
      <key column='`AttributeId`' />
      <one-to-many class='BinaryAttributeValue' />
    </bag>
    <bag name='FreeTexts'
          inverse='true'
          cascade='save-update'
          >
      <key column='`AttributeId`' />
      <one-to-many class='FreeText' />
    </bag>
    <bag name='AttributeValues'
          inverse='true'
          cascade='save-update'
          >
      <key column='`AttributeId`' />
      <one-to-many class='AttributeValue' />
    </bag>
    <many-to-one name='AttributeDef' class='AttributeDef' column='`MetaId`' />
    <many-to-one name='Object' class='Object' column='`ObjectId`' />
  </class>
</hibernate-mapping>");
				Attribute.CustomizeMappingDocument(mappingDocument);
				return mappingDocument;
			}
		}
		#endregion Mapping to nhibernate
	}
}
