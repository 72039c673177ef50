/*
 * Holds the class, subclass and attribute choices of the class search and turns them into SQL.
 * Choosing a class rebuilds the subclass list and clears the subclass. Clearing it rebuilds the
 * attribute list from the class's attribute members plus those of any chosen subclass, so earlier
 * checks are dropped. Each checked attribute adds one column and two left joins, numbered in check
 * order, and the chosen class and subclass become the WHERE filter.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Zentafen.DatabaseSearch.Data;
using Zentafen.Db.Common;
using Zentafen.Map;
using Zentafen.UIBase;
using Zentafen.UIBase.Components.CheckComboBox;

namespace Zentafen.DatabaseSearch.ViewModels;

/// <summary>
/// The class search tab: a class (and subclass) of the template database and the attributes to
/// show, built into one query that DbMgr.UpdateSql maps onto each database.
/// </summary>
public class ClassAttributeSearchViewModel : BaseViewModel
{
    private ClassItem _selectedClass;
    private SubClassItem _selectedSubClass;

    public static string ClassesProperty { get { return "Classes"; } }
    public static string SelectedClassProperty { get { return "SelectedClass"; } }
    public static string SubClassesProperty { get { return "SubClasses"; } }
    public static string SelectedSubClassProperty { get { return "SelectedSubClass"; } }
    public static string AttributesProperty { get { return "Attributes"; } }

    public List<ClassItem> Classes { get; private set; } = new();
    public List<SubClassItem> SubClasses { get; private set; } = new();
    public List<AttributeItem> Attributes { get; private set; } = new();
    public bool GeometrySearch { get; set; }

    public ClassItem SelectedClass
    {
        get => _selectedClass;
        set
        {
            _selectedClass = value;
            OnPropertyChanged(SelectedClassProperty);
            // Assigning SelectedSubClass here, even when it is already null, runs its setter and
            // so refreshes Attributes for the new class.
            SubClasses = value?.ClassDef.SubClassDefs.Select(s => new SubClassItem(s)).ToList() ?? new();
            OnPropertyChanged(SubClassesProperty);
            SelectedSubClass = null;
        }
    }

    public SubClassItem SelectedSubClass
    {
        get => _selectedSubClass;
        set
        {
            _selectedSubClass = value;
            OnPropertyChanged(SelectedSubClassProperty);
            var members = _selectedClass?.ClassDef.ObjectDef.AttributeMembers.AsEnumerable() ?? [];
            if (value?.SubClassDef.ObjectDef != null)
            {
                members = members.Concat(value.SubClassDef.ObjectDef.AttributeMembers);
            }
            Attributes = members.Select(m => new AttributeItem(m.AttributeDef)).ToList();
            OnPropertyChanged(AttributesProperty);
        }
    }

    /// <summary>
    /// Loads the classes of the template database (none for null) and returns its SRID.
    /// </summary>
    public int Initialize(IDbSession dbSession)
    {
        // Classes are sorted by name. A null session leaves the list empty and returns -1 instead
        // of an SRID.
        Classes = dbSession?.DbFacade.ListEntitiesOfIType<IClassDef>().OrderBy(c => c.Name).Select(c => new ClassItem(c)).ToList() ?? new();
        OnPropertyChanged(ClassesProperty);
        SelectedClass = null;
        return dbSession == null ? -1 : GisDb.LoadSrid(dbSession);
    }

    /// <summary>
    /// One row per object of the selected class (and subclass) with the checked attributes; each
    /// attribute comes from its own join, so a database that lacks it gets a NULL in its place.
    /// </summary>
    public string BuildSqlQueryForExpressions(out List<QueryAttributeDef> attributes, bool geometry)
    {
        // The list is created before the class check, so callers get an empty list, not null, even
        // when no query is built.
        attributes = new List<QueryAttributeDef>();
        if (SelectedClass == null)
        {
            return null;
        }

        var select = new StringBuilder("SELECT o.\"ObjectId\", o.\"PublicId\", o.\"Name\"");
        var from = new StringBuilder(" FROM \"Object\" o");
        // Aliases are numbered from 1 in check order. For example, the second checked attribute,
        // with MetaId 42, joins a2 on MetaId = 42 and av2 on its AttributeId, and selects
        // av2."Value".
        var i = 0;
        foreach (var attribute in Attributes.Where(a => a.IsChecked))
        {
            i++;
            var queryAttribute = new QueryAttributeDef
            {
                AttributeDef = attribute.AttributeDef,
                ValueExp = $"av{i}.\"Value\"",
                JoinExp = $" LEFT JOIN \"Attribute\" a{i} ON a{i}.\"ObjectId\" = o.\"ObjectId\" AND a{i}.\"MetaId\" = {attribute.AttributeDef.MetaId}" +
                          $" LEFT JOIN \"AttributeValue\" av{i} ON av{i}.\"AttributeId\" = a{i}.\"AttributeId\""
            };
            attributes.Add(queryAttribute);
            // The label becomes a quoted column name with each inner double quote doubled, so the
            // label 5" pipe is written as "5"" pipe".
            select.Append($", {queryAttribute.ValueExp} AS \"{attribute.AttributeDef.Label.Replace("\"", "\"\"")}\"");
            from.Append(queryAttribute.JoinExp);
        }

        if (geometry)
        {
            // Unlike the attribute joins, these are inner joins. Objects without a geo relation
            // drop out, and an object with several geo objects gives one row for each.
            select.Append(", ST_AsEWKB(g.the_geom) AS the_geom");
            from.Append(" JOIN \"GeoRel\" gr ON gr.\"ObjectId\" = o.\"ObjectId\" JOIN \"GeoObject\" g ON g.\"ObjectId\" = gr.\"GeoObjectId\"");
        }

        // The WHERE clause is appended to the FROM text after every join, so the joins must stay
        // above this line.
        from.Append($" WHERE o.\"ClassId\" = {SelectedClass.ClassDef.MetaId}");
        if (SelectedSubClass != null)
        {
            from.Append($" AND o.\"SubClassId\" = {SelectedSubClass.SubClassDef.MetaId}");
        }

        return select.Append(from).ToString();
    }

    public class ClassItem(IClassDef classDef)
    {
        public IClassDef ClassDef { get; } = classDef;
        public override string ToString() => ClassDef.Name;
    }

    public class SubClassItem(ISubClassDef subClassDef)
    {
        public ISubClassDef SubClassDef { get; } = subClassDef;
        public override string ToString() => SubClassDef.Name;
    }

    /// <summary>
    /// Value and IsChecked are what the check combo box shows and toggles, and
    /// BuildSqlQueryForExpressions reads IsChecked.
    /// </summary>
    public class AttributeItem(IAttributeDef attributeDef) : ICheckComboBoxItem
    {
        public IAttributeDef AttributeDef { get; } = attributeDef;
        public string Value => AttributeDef.Label;
        public bool IsChecked { get; set; }
        public override string ToString() => AttributeDef.Label;
    }
}
