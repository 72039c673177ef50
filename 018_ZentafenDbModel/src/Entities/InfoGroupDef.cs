using Zentafen.Db.Common;
using NHibernate.Validator.Constraints;
using NHibernate.Validator.Engine;
using System.CodeDom.Compiler;
using System.Linq;
using System.Xml.Linq;

namespace Zentafen.DbModel.Entities;

[GeneratedCode("NHibernateModelGenerator", "1.0.0.0")]
public class InfoGroupDef : DefinitionSubclassBase, IInfoGroupDef
{

	#region Auto-Properties

	public virtual System.Collections.Generic.IList<ClassDef> ClassDefs { get; set; } = new System.Collections.Generic.List<ClassDef>();


	#endregion Auto-Properties

	#region Constructors

	public InfoGroupDef()
	{
		IsVisible = true;
	}

	#endregion Constructors

	#region Interface IInfoGroupDef

	public virtual string Name
	{
		get { return Definition.Name; }
	}

	IDefinition IInfoGroupDef.Definition => Definition;

	System.Collections.Generic.IList<IClassDef> IInfoGroupDef.ClassDefs =>
		[.. ClassDefs.Select(cd => (IClassDef)cd)];

	#endregion

	public virtual int MetaId { get; set; }

	[NotNull]
	public virtual short InfoGroupOrder { get; set; }

	public virtual bool IsVisible { get; set; }  // Yes, the 'virtual' really seems to be needed on simple properties.

	public virtual Definition Definition { get; set; }

	#region Nhibernate mapping document

	private static void CustomizeMappingDocument(XDocument mappingDocument)
	{
		CustomizeDefinitionProperty(mappingDocument);

		var classDefsElement = mappingDocument.Descendants(MappingXmlns + "bag").First(e => (string?)e.Attribute("name") == "ClassDefs");

		classDefsElement.SetAttributeValue("batch-size", "30");
	}

	#endregion

	internal static XDocument MappingXml
	{
		get
		{
			var xdoc = XDocument.Parse(
				"<?xml version='1.0' encoding='utf-8' ?>\r\n" +
				"<hibernate-mapping xmlns='urn:nhibernate-mapping-2.2'\r\n" +
				"                   assembly='" + typeof(InfoGroupDef).Assembly.GetName().Name + "'\r\n" +
				"                   namespace='Zentafen.DbModel.Entities'\r\n" +
				"                   >\r\n" +
				"  <class name='InfoGroupDef'\r\n" +
				"         table='`InfoGroupDef`'\r\n" +
				"         >\r\n" +
				"    <id name='MetaId'\r\n" +
				"        column='`MetaId`'\r\n" +
				"        >\r\n" +
				"      <generator class='foreign'>\r\n" +
				"        <param name='property'>Definition</param>\r\n" +
				"      </generator>\r\n" +
				"    </id>\r\n" +
				"    <property name='InfoGroupOrder'\r\n" +
				"              column='`InfoGroupOrder`'\r\n" +
				"              />\r\n" +
				"    <property name='IsVisible'\r\n" +
				"              column='`IsVisible`'\r\n" +
				"              />\r\n" +
				"    <bag name='ClassDefs'\r\n" +
				"          inverse='true'\r\n" +
				"          cascade='save-update'\r\n" +
				"          >\r\n" +
				"      <key column='`InfoGroupDefId`' />\r\n" +
				"      <one-to-many class='ClassDef' />\r\n" +
				"    </bag>\r\n" +
				"    <many-to-one name='Definition' class='Definition' column='`MetaId`' />\r\n" +
				"  </class>\r\n" +
				"</hibernate-mapping>");

			CustomizeMappingDocument(xdoc);

			return xdoc;
		}
	}
}
