using Zentafen.Db.Common;
using NetTopologySuite.Geometries;
using System.CodeDom.Compiler;
using System.Linq;
using System.Xml.Linq;

namespace Zentafen.DbModel.Entities;
using Geometry = NetTopologySuite.Geometries.Geometry;

[GeneratedCode("NHibernateModelGenerator", "1.0.0.0")]
public class GeoObject : IGeoObject
{
	#region Auto-Properties

	public virtual System.Collections.Generic.IList<GeoRel> GeoRels { get; set; } = new System.Collections.Generic.List<GeoRel>();

	#endregion Auto-Properties

	#region Constructors

	// <summary>Default constructor required by NHibernate.</summary>
	[System.Obsolete("Should not be used publicly", false)]
	public GeoObject()
	{ }

	internal GeoObject(Object obj, GeoObjectDef geoObjectDef, ISymbolDef symbolDef)
	{
		Object = obj;
		obj.GeoObject.Add(this);

		Meta = geoObjectDef;
		MetaId = geoObjectDef.MetaId;
		geoObjectDef.GeoObjects.Add(this);

		SetSymbol(symbolDef);
	}

	#endregion Constructors

	#region Properties

	public virtual int GeoObjectParentPublicId => GeoRels.Count == 0 ? -1 : GeoRels[0].Object.PublicId;

	// @hidden-ignore
	public virtual void SetSymbol(ISymbolDef symbolDef)
	{
		if (symbolDef != null && Meta != null && symbolDef.GeoDef.MetaId != MetaId)
		{
			return;
		}

		Symbol = symbolDef as SymbolDef;
	}

	/// <summary>Strongly typed collection of GeoRels</summary>
	// @hidden-ignore
	System.Collections.Generic.IList<IGeoRel> IGeoObject.GeoRels => [.. GeoRels.Select(gr => (IGeoRel)gr)];

	// @hidden-ignore
	IGeoObjectDef IGeoObject.Meta => Meta;

	// @hidden-ignore
	IObject IGeoObject.Object => Object;

	// @hidden-ignore
	ISymbolDef IGeoObject.Symbol { get => Symbol; set => Symbol = value as SymbolDef; }

	/// <summary>
	/// Virtual existence of GeoObject: null if no geometry or raster
	/// Note that only ObjectId can be set from here.
	/// </summary>
	public virtual int ObjectId { get; set; }

	/// <summary>FK.  See database documentation for more information.</summary>
	public virtual int MetaId { get; set; }

	/// <summary>FK.  See database documentation for more information.</summary>
	public virtual int? SymbolId { get; set; }

	public virtual NetTopologySuite.Geometries.Geometry Geometry { get; set; }

	public virtual Raster Raster { get; set; }

	public virtual GeoObjectDef Meta { get; set; }

	public virtual Object Object { get; set; }

	public virtual SymbolDef Symbol { get; set; }

	#endregion Properties

	#region Nhibernate mapping document

	private static readonly XNamespace MappingXmlns =
		XNamespace.Get("urn:nhibernate-mapping-2.2");

	private static void CustomizeMappingDocument(XDocument mappingDocument)
	{
		var metaIdElement = mappingDocument.Descendants(MappingXmlns + "property").First(e => (string?)e.Attribute("name") == "MetaId");
		metaIdElement.SetAttributeValue("insert", "false");
		metaIdElement.SetAttributeValue("update", "false");

		var symbolIdElement = mappingDocument.Descendants(MappingXmlns + "property").First(e => (string?)e.Attribute("name") == "SymbolId");
		symbolIdElement.SetAttributeValue("insert", "false");
		symbolIdElement.SetAttributeValue("update", "false");

		var objectElement = mappingDocument.Descendants(MappingXmlns + "many-to-one").First(e => (string?)e.Attribute("name") == "Object");
		objectElement.SetAttributeValue("insert", "false");
		objectElement.SetAttributeValue("update", "false");
	}

	#endregion

	internal static XDocument MappingXml
	{
		get
		{
			var xdoc = XDocument.Parse(
				"<?xml version='1.0' encoding='utf-8' ?>\r\n" +
				"<hibernate-mapping xmlns='urn:nhibernate-mapping-2.2'\r\n" +
				"                   assembly='" + typeof(GeoObject).Assembly.GetName().Name + "'\r\n" +
				"                   namespace='Zentafen.DbModel.Entities'\r\n" +
				"                   >\r\n" +
				"  <class name='GeoObject'\r\n" +
				"         table='`GeoObject`'\r\n" +
				"         dynamic-insert='true'\r\n" +
				"         >\r\n" +
				"    <id name='ObjectId'\r\n" +
				"        column='`ObjectId`'\r\n" +
				"        >\r\n" +
				"      <generator class='foreign'>\r\n" +
				"        <param name='property'>Object</param>\r\n" +
				"      </generator>\r\n" +
				"    </id>\r\n" +
				"    <property name='MetaId'\r\n" +
				"              column='`MetaId`'\r\n" +
				"              />\r\n" +
				"    <property name='SymbolId'\r\n" +
				"              column='`SymbolId`'\r\n" +
				"              />\r\n" +
				"    <property name='Geometry'\r\n" +
				"              column='`the_geom`'\r\n" +
				"              type='Zentafen.DbModel.GeometryType,Zentafen.Library'\r\n" +
				"              />\r\n" +
				"    <property name='Raster'\r\n" +
				"              column='`the_raster`'\r\n" +
				"              type='Zentafen.DbModel.RasterType,Zentafen.Library'\r\n" +
				"              />\r\n" +
				"\r\n" +
				"    <bag name='GeoRels'\r\n" +
				"          inverse='true'\r\n" +
				"          cascade='all'\r\n" +
				"          >\r\n" +
				"      <key column='`GeoObjectId`' />\r\n" +
				"      <one-to-many class='GeoRel' />\r\n" +
				"    </bag>\r\n" +
				"    <many-to-one name='Meta' class='GeoObjectDef' column='`MetaId`' />\r\n" +
				"    <many-to-one name='Object' class='Object' column='`ObjectId`' />\r\n" +
				"    <many-to-one name='Symbol' class='SymbolDef' column='`SymbolId`' />\r\n" +
				"  </class>\r\n" +
				"</hibernate-mapping>");

			CustomizeMappingDocument(xdoc);

			return xdoc;
		}
	}
}
