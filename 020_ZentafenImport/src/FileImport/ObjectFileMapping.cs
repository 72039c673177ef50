using System;
using System.Collections.Generic;
using Zentafen.Db.Common.DAO;
using Zentafen.Translations;

namespace Zentafen.Import.FileImport;

/// <summary>
/// Class ObjectFileMapping.
/// </summary>
public class ObjectFileMapping
{
	/// <summary>
	/// Initializes a new instance of the <see cref="ObjectFileMapping"/> class.
	/// </summary>
	public ObjectFileMapping()
	{
		// Both dictionaries must exist before Clear runs, because Clear empties them instead of
		// replacing them.
		ClassAttributeFieldMappings = new Dictionary<int, Tuple<string, string>>();
		SubClassAttributeFieldMappings = new Dictionary<int, Tuple<string, string>>();
		Clear();
	}

	/// <summary>
	/// Clears in instance.
	/// </summary>
	public void Clear()
	{
		// DesignatorField is not reset here, so a designator mapping survives Clear.
		IdField = string.Empty;
		NameField = string.Empty;
		RelationObjectField = string.Empty;
		ClassAttributeFieldMappings.Clear();
		SubClassAttributeFieldMappings.Clear();
		RelationSelection = null;
	}

	/// <summary>
	/// Gets or sets the identifier field.
	/// </summary>
	/// <value>The identifier field.</value>
	public string IdField { get; set; }

	/// <summary>
	/// Gets or sets the name field.
	/// </summary>
	/// <value>The name field.</value>
	public string NameField { get; set; }

	/// <summary>
	/// Gets or sets the relation selection.
	/// </summary>
	/// <value>The relation selection.</value>
	public RelationSelection RelationSelection { get; set; }

	/// <summary>
	/// Gets or sets the relation object field.
	/// </summary>
	/// <value>The relation object field.</value>
	public string RelationObjectField { get; set; }

	/// <summary>
	/// Gets or sets the designator field.
	/// </summary>
	/// <value>The designator field.</value>
	public string DesignatorField { get; set; }

	/// <summary>
	/// Gets the class attribute field mappings.
	/// </summary>
	/// <value>The class attribute field mappings.</value>
	public Dictionary<int, Tuple<string, string>> ClassAttributeFieldMappings { get; private set; }

	/// <summary>
	/// Gets the sub class attribute field mappings.
	/// </summary>
	/// <value>The sub class attribute field mappings.</value>
	public Dictionary<int, Tuple<string, string>> SubClassAttributeFieldMappings { get; private set; }

	/// <summary>
	/// Gets all mappings.
	/// </summary>
	/// <value>All mappings.</value>
	public IList<string> AllMappings
	{
		// Field names come in a fixed order: id, name, relation object, designator, then class and
		// subclass attribute columns. Empty fields are skipped.
		get
		{
			var list = new List<string>();

			if (!string.IsNullOrEmpty(IdField))
			{
				list.Add(IdField);
			}
			if (!string.IsNullOrEmpty(NameField))
			{
				list.Add(NameField);
			}
			if (!string.IsNullOrEmpty(RelationObjectField))
			{
				list.Add(RelationObjectField);
			}
			if (!string.IsNullOrEmpty(DesignatorField))
			{
				list.Add(DesignatorField);
			}
			foreach (var pair in ClassAttributeFieldMappings)
			{
				// Item2 is the source column name, and Item1 is the display name that
				// AllMappingNames uses.
				list.Add(pair.Value.Item2);
			}
			foreach (var pair in SubClassAttributeFieldMappings)
			{
				list.Add(pair.Value.Item2);
			}

			return list;
		}
	}

	/// <summary>
	/// Gets all mapping names.
	/// </summary>
	/// <value>The name of all mapping.</value>
	public IList<string> AllMappingNames
	{
		// Entries follow the same order and skipping rules as AllMappings, so index i in the two
		// lists refers to the same mapping.
		get
		{
			var list = new List<string>();

			if (!string.IsNullOrEmpty(IdField))
			{
				list.Add(Strings.Id);
			}
			if (!string.IsNullOrEmpty(NameField))
			{
				list.Add(Strings.Name);
			}
			if (!string.IsNullOrEmpty(RelationObjectField))
			{
				list.Add(Strings.RelationObject);
			}
			if (!string.IsNullOrEmpty(DesignatorField))
			{
				list.Add(Strings.SubclassDesignator);
			}
			foreach (var pair in ClassAttributeFieldMappings)
			{
				list.Add(pair.Value.Item1);
			}
			foreach (var pair in SubClassAttributeFieldMappings)
			{
				list.Add(pair.Value.Item1);
			}

			return list;
		}
	}
}
