using Zentafen.Db.Common;
using NHibernate.Validator.Constraints;
using NHibernate.Validator.Engine;
using System.CodeDom.Compiler;
using System.Xml.Linq;

namespace Zentafen.DbModel.Entities;

[GeneratedCode("NHibernateModelGenerator", "1.0.0.0")]
public class FreeText : IFreeText
{
	#region Constructor

	public FreeText() { Text = string.Empty; }

	#endregion Constructor

	#region Properties

	IAttribute IFreeText.Attribute { get => Attribute; set => Attribute = value as Attribute; }

	public virtual int AttributeId { get; set; }

	[NotNull]
	public virtual string Text { get; set; }

	public virtual Attribute Attribute { get; set; }

	#endregion Properties

	#region Nhibernate mapping document

	private static readonly XNamespace MappingXmlns =
		XNamespace.Get("urn:nhibernate-mapping-2.2");

	private static void CustomizeMappingDocument(XDocument mappingDocument)
	{
		var classElement = mappingDocument?.Root?.Element(MappingXmlns + "class");
		if (classElement == null)
		{
			return;
		}

		for (
			var propertyElement = classElement.FirstNode as XElement;
			propertyElement != null;
			propertyElement = propertyElement.NextNode as XElement)
		{
			// Make Attribute read-only

			if (
				propertyElement.FirstAttribute != null
				&& propertyElement.FirstAttribute.Value == "Attribute")
			{
				propertyElement.SetAttributeValue("insert", "false");
				propertyElement.SetAttributeValue("update", "false");
			}
		}
	}

	#endregion

	internal static XDocument MappingXml
	{
		get
		{
			var xdoc = XDocument.Parse(
				"<?xml version='1.0' encoding='utf-8' ?>\r\n" +
				"<hibernate-mapping xmlns='urn:nhibernate-mapping-2.2'\r\n" +
				"                   assembly='" + typeof(FreeText).Assembly.GetName().Name + "'\r\n" +
				"                   namespace='Zentafen.DbModel.Entities'\r\n" +
				"                   >\r\n" +
				"  <class name='FreeText'\r\n" +
				"         table='`FreeText`'\r\n" +
				"         >\r\n" +
				"    <id name='AttributeId'\r\n" +
				"        column='`AttributeId`'\r\n" +
				"        >\r\n" +
				"      <generator class='foreign'>\r\n" +
				"        <param name='property'>Attribute</param>\r\n" +
				"      </generator>\r\n" +
				"    </id>\r\n" +
				"    <property name='Text'\r\n" +
				"              column='`Text`'\r\n" +
				"              />\r\n" +
				"    <many-to-one name='Attribute' class='Attribute' column='`AttributeId`' />\r\n" +
				"  </class>\r\n" +
				"</hibernate-mapping>");

			CustomizeMappingDocument(xdoc);

			return xdoc;
		}
	}
}
