/*
 * Gives entity classes a helper that edits their NHibernate mapping so the Definition reference is
 * loaded but never written by inserts or updates.
 */
using System;
using NHibernate.Validator.Constraints;
using System.Xml.Linq;
using System.Linq;

namespace Zentafen.DbModel.Entities
{
public class DefinitionSubclassBase : PersistentBase
{
	protected static void CustomizeDefinitionProperty(XDocument mappingDocument)
	{
		// First throws if the mapping has no many-to-one named Definition, and only the first
		// match is changed.
		XElement el = mappingDocument.Descendants(MappingXmlns + "many-to-one").Where((e) =>
		  (string)e.Attribute("name") == "Definition").First();
		el.SetAttributeValue("insert", "false");
		el.SetAttributeValue("update", "false");
	}
}
}

namespace Zentafen.DbModel.Entities
{
/// <summary>
/// The form ObjectDef and RelationDef derive from, naming themselves.
/// </summary>
public class DefinitionSubclassBase<T> : DefinitionSubclassBase
{
}
}
