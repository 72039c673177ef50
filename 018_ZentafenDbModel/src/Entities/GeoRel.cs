using Zentafen.Db.Common;
using System.CodeDom.Compiler;
using System.Linq;
using System.Xml.Linq;

namespace Zentafen.DbModel.Entities;

[GeneratedCode("NHibernateModelGenerator", "1.0.0.0")]
public class GeoRel : PersistentBase, IGeoRel
{
	#region Constructors

	internal GeoRel(GeoObject geoObject, Object obj)
	{
		GeoObject = geoObject;
		GeoObjectId = geoObject.ObjectId;

		ObjectId = obj.ObjectId;
		Object = obj;
	}

	public GeoRel()
	{ }

	#endregion Constructors

	#region Interface IGeoRel

	IObject IGeoRel.Object => Object;

	IGeoObject IGeoRel.GeoObject => GeoObject;
	#endregion

	#region Properties

	public virtual int ObjectId { get; set; }

	public virtual int GeoObjectId { get; set; }

	public virtual GeoObject GeoObject { get; set; }

	public virtual Object Object { get; set; }

	public override bool Equals(object? obj)
	{
		if (obj == null || obj.GetType() != GetType())
			return false;

		var other = (GeoRel)obj;

		if (other.ObjectId != this.ObjectId) return false;
		if (other.GeoObjectId != this.GeoObjectId) return false;

		return true;
	}

	public override int GetHashCode()
	{
		var hc = 0;
		hc = (19 * hc) + ObjectId.GetHashCode();
		hc = (19 * hc) + GeoObjectId.GetHashCode();

		return hc;
	}

	#endregion Properties

	#region Nhibernate mapping document

	private static void CustomizeMappingDocument(XDocument mappingDocument)
	{
		// Extra column for ObjectId
		var objectProperty = mappingDocument.Descendants(MappingXmlns + "key-property").First(e => (string?)e.Attribute("name") == "ObjectId");
		objectProperty.RemoveAttributes();
		objectProperty.SetAttributeValue("name", "ObjectId");
		var element = new XElement(MappingXmlns + "column");
		element.SetAttributeValue("name", "`ObjectId`");
		element.SetAttributeValue("not-null", "true");
		objectProperty.Add(element);

		// Extra column for GeoObjectId
		var geoObjectProperty = mappingDocument.Descendants(MappingXmlns + "key-property").First(e => (string?)e.Attribute("name") == "GeoObjectId");
		geoObjectProperty.RemoveAttributes();
		geoObjectProperty.SetAttributeValue("name", "GeoObjectId");
		element = new XElement(MappingXmlns + "column");
		element.SetAttributeValue("name", "`GeoObjectId`");
		element.SetAttributeValue("not-null", "true");
		geoObjectProperty.Add(element);

		var geoObjectElement = mappingDocument.Descendants(MappingXmlns + "many-to-one").First(e => (string?)e.Attribute("name") == "GeoObject");
		geoObjectElement.SetAttributeValue("insert", "false");
		geoObjectElement.SetAttributeValue("update", "false");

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
				"                   assembly='" + typeof(GeoRel).Assembly.GetName().Name + "'\r\n" +
				"                   namespace='Zentafen.DbModel.Entities'\r\n" +
				"                   >\r\n" +
				"  <class name='GeoRel'\r\n" +
				"         table='`GeoRel`'\r\n" +
				"         dynamic-insert='true'\r\n" +
				"         >\r\n" +
				"    <composite-id>\r\n" +
				"      <key-property name='ObjectId'\r\n" +
				"                    column='`ObjectId`'\r\n" +
				"                    />\r\n" +
				"      <key-property name='GeoObjectId'\r\n" +
				"                    column='`GeoObjectId`'\r\n" +
				"                    />\r\n" +
				"    </composite-id>\r\n" +
				"    <many-to-one name='GeoObject' class='GeoObject' column='`GeoObjectId`' />\r\n" +
				"    <many-to-one name='Object' class='Object' column='`ObjectId`' />\r\n" +
				"  </class>\r\n" +
				"</hibernate-mapping>");

			CustomizeMappingDocument(xdoc);

			return xdoc;
		}
	}
}
