using Zentafen.Db.Common;
using NHibernate.Validator.Constraints;
using NHibernate.Validator.Engine;
using System;
using System.CodeDom.Compiler;
using System.Linq;
using System.Xml.Linq;

namespace Zentafen.DbModel.Entities;

[GeneratedCode("NHibernateModelGenerator", "1.0.0.0")]
public class GeoObjectDef : DefinitionSubclassBase, IGeoObjectDef
{
	#region Auto-Properties

	public virtual System.Collections.Generic.IList<GeoObject> GeoObjects { get; set; } = new System.Collections.Generic.List<GeoObject>();

	public virtual System.Collections.Generic.IList<SymbolDef> SymbolDefs { get; set; } = new System.Collections.Generic.List<SymbolDef>();

	public virtual System.Collections.Generic.IList<ObjectDef> ObjectDefs { get; set; } = new System.Collections.Generic.List<ObjectDef>();

	#endregion Auto-Properties

	#region Constructors

	public GeoObjectDef()
	{
		IsVisible = true;
	}

	public GeoObjectDef(string code, string type)
	{
		Code = code;
		Type = type;
		IsVisible = true;
	}

	#endregion Constructors

	#region Interface IGeoObjectDef

	IDefinition IGeoObjectDef.Definition => Definition;

	public virtual GeoObjectType GeoObjectType => (GeoObjectType)Enum.Parse(typeof(GeoObjectType), Type);

	/// <summary>Strongly typed collection of SymbolDef objects</summary>
	System.Collections.Generic.IList<ISymbolDef> IGeoObjectDef.SymbolDefs =>
		[.. SymbolDefs.Select(sd => (ISymbolDef)sd)];

	/// <summary>Strongly typed collection of ObjectDef objects.</summary>
	System.Collections.Generic.IList<IObjectDef> IGeoObjectDef.ObjectDefs =>
		[.. ObjectDefs.Select(od => (IObjectDef)od)];

	/// <summary>Strongly typed collection of GeoObject objects.</summary>
	System.Collections.Generic.IList<IGeoObject> IGeoObjectDef.GeoObjects =>
		[.. GeoObjects.Select(go => (IGeoObject)go)];

	public virtual bool IsEqual(IGeoObjectDef geoObjectDef)
	{
		if (geoObjectDef == null)
			return false;
		if (MetaId != geoObjectDef.MetaId)
			return false;
		if (Code != geoObjectDef.Code)
			return false;
		if (Type != geoObjectDef.Type)
			return false;
		if (IsVisible != geoObjectDef.IsVisible)
			return false;

		return true;
	}
	#endregion

	#region Properties

	public virtual int MetaId { get; set; }

	[NotNull, Length(Max = 2)]
	public virtual string Code { get; set; }

	public virtual bool IsVisible { get; set; } // Yes, the 'virtual' really seems to be needed on simple properties.

	[NotNull, Length(Max = 20)]
	public virtual string Type { get; set; }

	public virtual Definition Definition { get; set; }

	#endregion Properties

	#region Nhibernate mapping document

	private static void CustomizeMappingDocument(XDocument mappingDocument)
	{
		CustomizeDefinitionProperty(mappingDocument);
	}

	#endregion

	internal static XDocument MappingXml
	{
		get
		{
			var xdoc = XDocument.Parse(
				"<?xml version='1.0' encoding='utf-8' ?>\r\n" +
				"<hibernate-mapping xmlns='urn:nhibernate-mapping-2.2'\r\n" +
				"                   assembly='" + typeof(GeoObjectDef).Assembly.GetName().Name + "'\r\n" +
				"                   namespace='Zentafen.DbModel.Entities'\r\n" +
				"                   >\r\n" +
				"  <class name='GeoObjectDef'\r\n" +
				"         table='`GeoObjectDef`'\r\n" +
				"         >\r\n" +
				"    <id name='MetaId'\r\n" +
				"        column='`MetaId`'\r\n" +
				"        >\r\n" +
				"      <generator class='foreign'>\r\n" +
				"        <param name='property'>Definition</param>\r\n" +
				"      </generator>\r\n" +
				"    </id>\r\n" +
				"    <property name='Code'\r\n" +
				"              column='`Code`'\r\n" +
				"              />\r\n" +
				"    <property name='IsVisible'\r\n" +
				"              column='`IsVisible`'\r\n" +
				"              />\r\n" +
				"    <property name='Type'\r\n" +
				"              column='`Type`'\r\n" +
				"              />\r\n" +
				"    <bag name='GeoObjects'\r\n" +
				"          inverse='true'\r\n" +
				"          >\r\n" +
				"      <key column='`MetaId`' />\r\n" +
				"      <one-to-many class='GeoObject' />\r\n" +
				"    </bag>\r\n" +
				"    <bag name='SymbolDefs'\r\n" +
				"          inverse='true'\r\n" +
				"          cascade='all-delete-orphan'\r\n" +
				"          >\r\n" +
				"      <key column='`GeoDefId`' />\r\n" +
				"      <one-to-many class='SymbolDef' />\r\n" +
				"    </bag>\r\n" +
				"    <many-to-one name='Definition' class='Definition' column='`MetaId`' />\r\n" +
				"    <bag name='ObjectDefs'\r\n" +
				"          table='`GeoObjectRule`'\r\n" +
				"                     >\r\n" +
				"      <key column='`GeoObjDefId`' />\r\n" +
				"      <many-to-many column='`ObjectDefId`' class='ObjectDef' />\r\n" +
				"    </bag>\r\n" +
				"  </class>\r\n" +
				"</hibernate-mapping>");

			CustomizeMappingDocument(xdoc);

			return xdoc;
		}
	}
}
