using System.CodeDom.Compiler;
using Zentafen.Db.Common;
using System.Xml.Linq;
using NHibernate.Validator.Constraints;

namespace Zentafen.DbModel.Entities
{
[GeneratedCodeAttribute("NHibernateModelGenerator", "1.0.0.0")]
#pragma warning disable 1591
public class DefinitionEventRel : PersistentBase, IDefinitionEventRel
#pragma warning restore 1591
{
	public DefinitionEventRel() { }

  #pragma warning disable 1591
	public virtual int EventId { get; set; }
	public virtual int DefinitionId { get; set; }
  #pragma warning restore 1591

	public virtual Definition Definition { get; set; }

	public virtual Event Event { get; set; }

	IEvent IDefinitionEventRel.Event => Event;

	IDefinition IDefinitionEventRel.Definition => Definition;


	public override bool Equals(object obj)
	{
		if(obj == null || obj.GetType() != GetType()) return false;
		DefinitionEventRel that = (DefinitionEventRel)obj;
		if(that.EventId != EventId) return false;
		if(that.DefinitionId != DefinitionId) return false;
		return true;
	}

	public override int GetHashCode()
	{
		int hc = 0;
		hc = 19 * hc + EventId.GetHashCode();
		hc = 19 * hc + DefinitionId.GetHashCode();
		return hc;
	}

	private static void CustomizeMappingDocument(XDocument mappingDocument)
	{
		XElement cel = mappingDocument.Root.Element(MappingXmlns + "class");
		if(cel != null)
		{
			XElement el = cel.FirstNode as XElement;
			while(el != null)
			{
				if(el.FirstAttribute != null)
				{
					if(el.FirstAttribute.Value == "Event" ||
						el.FirstAttribute.Value == "Definition")
					{
						el.SetAttributeValue("insert", "false");
						el.SetAttributeValue("update", "false");
					}
				}
				el = el.NextNode as XElement;
			}
		}
	}

	internal static XDocument MappingXml
	{
		get
		{
			XDocument mapping = XDocument.Parse("<?xml version='1.0' encoding='utf-8' ?>\r\n<hibernate-mapping xmlns='urn:nhibernate-mapping-2.2'\r\n " +
			  "                  assembly='" + typeof(DefinitionEventRel).Assembly.GetName().Name + "'\r\n                   namespace='Zentafen.DbModel.Entities'\r\n     " +
			  "              >\r\n  <class name='DefinitionEventRel'\r\n         table='`DefinitionEventRel`'\r\n         dynamic-insert='true'\r\n     " +
			  "    >\r\n    <composite-id>\r\n      <key-property name='EventId'\r\n                    column='`EventId" +
			  "`'\r\n                    />\r\n      <key-property name='DefinitionId'\r\n                    colum" +
			  "n='`DefinitionId`'\r\n                    />\r\n    </composite-id>\r\n    <many-to-one name='Defini" +
			  "tion' class='Definition' column='`DefinitionId`' />\r\n    <many-to-one name='Event' class='Event' c" +
			  "olumn='`EventId`' />\r\n  </class>\r\n</hibernate-mapping>");
			CustomizeMappingDocument(mapping);
			return mapping;
		}
	}
}
}
