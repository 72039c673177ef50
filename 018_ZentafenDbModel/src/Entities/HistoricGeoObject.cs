using Zentafen.Db.Common;
using NetTopologySuite.Geometries;
using NHibernate.Validator.Constraints;
using System.CodeDom.Compiler;
using System.Linq;
using System.Xml.Linq;

namespace Zentafen.DbModel.Entities;
using Geometry = NetTopologySuite.Geometries.Geometry;

[GeneratedCode("NHibernateModelGenerator", "1.0.0.0")]
public class HistoricGeoObject : PersistentBase, IHistoricGeoObject
{
	#region Interface IHistoricGeoObject

	IEvent IHistoricGeoObject.Event { get => Event; set => Event = value as Event; }

	#endregion

	public virtual int Id { get; set; }


	/// <summary>
	/// Virtual existence of GeoObject: null if no geometry or raster
	/// Note that only ObjectId can be set from here.
	/// </summary>
	public virtual int? ObjectId { get; set; }

	/// <summary>FK.  See database documentation for more information.</summary>

	public virtual int EventId { get; set; }

	/// <summary>FK.  See database documentation for more information.</summary>

	public virtual int MetaId { get; set; }

	/// <summary>FK.  See database documentation for more information.</summary>

	[NotNull]
	public virtual int? SymbolId { get; set; }


	public virtual NetTopologySuite.Geometries.Geometry Geometry { get; set; }


	public virtual Raster Raster { get; set; }


	public virtual Event Event { get; set; }

	#region Nhibernate mapping document

	private static void CustomizeMappingDocument(XDocument mappingDocument)
	{
		var eventIdElement = mappingDocument.Descendants(MappingXmlns + "property").First(e => (string?)e.Attribute("name") == "EventId");
		eventIdElement.SetAttributeValue("insert", "false");
		eventIdElement.SetAttributeValue("update", "false");
	}

	#endregion

	internal static XDocument MappingXml
	{
		get
		{
			var xdoc = XDocument.Parse(
				"<?xml version='1.0' encoding='utf-8' ?>\r\n" +
				"<hibernate-mapping xmlns='urn:nhibernate-mapping-2.2'\r\n" +
				"                   assembly='" + typeof(HistoricGeoObject).Assembly.GetName().Name + "'\r\n" +
				"                   namespace='Zentafen.DbModel.Entities'\r\n" +
				"                   >\r\n" +
				"  <class name='HistoricGeoObject'\r\n" +
				"         table='`HistoricGeoObject`'\r\n" +
				"         >\r\n" +
				"    <id name='Id'\r\n" +
				"        column='`Id`'\r\n" +
				"        >\r\n" +
				"      <generator class='sequence'>\r\n" +
				"        <param name='sequence'>historicgeoobject_id_seq</param>\r\n" +
				"      </generator>\r\n" +
				"    </id>\r\n" +
				"    <property name='ObjectId'\r\n" +
				"              column='`ObjectId`'\r\n" +
				"              />\r\n" +
				"    <property name='EventId'\r\n" +
				"              column='`EventId`'\r\n" +
				"              />\r\n" +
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
				"    <many-to-one name='Event' class='Event' column='`EventId`' />\r\n" +
				"  </class>\r\n" +
				"</hibernate-mapping>");

			CustomizeMappingDocument(xdoc);

			return xdoc;
		}
	}
}
