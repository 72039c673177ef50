/*
 * Gathers every descendant of a set of input objects that is reached through relations of one
 * relation type, optionally narrowed by relation, class and subclass. The result is a list of
 * RelationData sorted by the child's public id. Each entity is paired with a stored integer id, so
 * XML serialization writes only ids. After deserialization, LoadEntities must run before
 * GetChildRelations, which walks the object tree and caches its result.
 */
using Zentafen.Db.Common;
using Zentafen.Db.Common.Entities;
using System.Diagnostics;
using System.Xml.Serialization;

namespace Zentafen.ProjectConversion.Tables;

[Serializable]
public class ChildRelationsData
{
  private IList<RelationData> _relations;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private List<int> _inputObjectIds;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private int? _relationTypeFilterMetaId;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private int? _relationFilterMetaId;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private int? _classFilterMetaId;
  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private int? _subClassFilterMetaId;
  public ChildRelationsData()
  {
    LoadEntitiesNeeded = true;
  }
  /// <summary>
  /// The string argument is not used. This overload is for callers that assign the entities
  /// directly, so LoadEntities returns at once.
  /// </summary>
  public ChildRelationsData(string ignored)
  { LoadEntitiesNeeded = false; }

  [XmlIgnore]
  public IList<IObject> InputObjects { get; set; }
  public List<int> InputObjectIds
  {
    // When InputObjects is set, this builds a fresh list from it, so editing the returned list
    // changes nothing. Otherwise it returns the stored ids.
    get { return InputObjects == null? _inputObjectIds :InputObjects.Select(obj => obj.ObjectId).ToList(); }
    set { _inputObjectIds = value; }
  }

  [XmlIgnore]
  public IRelationTypeDef RelationTypeFilter { get; set; }
  public int RelationTypeFilterMetaId
  {
    // Uses the live filter first, then the stored id, and returns -1 when neither is set. The
    // three filter id getters below work the same way.
    get { return RelationTypeFilter?.MetaId ?? _relationTypeFilterMetaId ?? -1; }
    set { _relationTypeFilterMetaId = value; }
  }

  [XmlIgnore]
  public IRelationDef RelationFilter { get; set; }
  public int RelationFilterMetaId
  {
    get { return RelationFilter?.MetaId ?? _relationFilterMetaId ?? -1; }
    set { _relationFilterMetaId = value; }
  }

  [XmlIgnore]
  public IClassDef ClassFilter { get; set; }
  public int ClassFilterMetaId
  {
    get { return ClassFilter?.MetaId ?? _classFilterMetaId ?? -1; }
    set { _classFilterMetaId = value; }
  }

  [XmlIgnore]
  public ISubClassDef SubClassFilter { get; set; }
  public int SubClassFilterMetaId
  {
    get { return SubClassFilter?.MetaId ?? _subClassFilterMetaId ?? -1; }
    set { _subClassFilterMetaId = value; }
  }

  public string InputTableName { get; set; }

  [XmlIgnore]
  public DateTime ProcessedDateTime { get; private set; }

  [XmlIgnore]
  public string ProcessedDateTimeString
  {
    get
    {
      // Runs a search first if none has run yet, so the timestamp comes from a real search rather
      // than the default DateTime.
      if (_relations == null)
      {
        GetChildRelations();
      }
      return ProcessedDateTime.ToShortDateString() + " " + ProcessedDateTime.ToShortTimeString();
    }
  }

  [XmlIgnore]
  public bool LoadEntitiesNeeded { get; private set; }

  public void LoadEntities(SessionBase dbSession)
  {
    // Looks up each stored id through the session's DbFacade. A filter is fetched only when its id
    // was assigned, and the flag is then cleared.
    if (!LoadEntitiesNeeded) return;

    InputObjects = [];
    foreach (var inputObjId in _inputObjectIds)
    {
      InputObjects.Add(dbSession.DbFacade.Get<IObject>(inputObjId));
    }

    if (_relationTypeFilterMetaId.HasValue)
    {
      RelationTypeFilter = dbSession.DbFacade.Get<IRelationTypeDef>(_relationTypeFilterMetaId.Value);
    }

    if (_relationFilterMetaId.HasValue)
    {
      RelationFilter = dbSession.DbFacade.Get<IRelationDef>(_relationFilterMetaId.Value);
    }

    if (_classFilterMetaId.HasValue)
    {
      ClassFilter = dbSession.DbFacade.Get<IClassDef>(_classFilterMetaId.Value);
    }

    if (_subClassFilterMetaId.HasValue)
    {
      SubClassFilter = dbSession.DbFacade.Get<ISubClassDef>(_subClassFilterMetaId.Value);
    }

    LoadEntitiesNeeded = false;
  }


  public IList<RelationData> GetChildRelations()
  {
    return GetChildRelations(false);
  }

  public IList<RelationData> GetChildRelations(bool forceSearch)
  {
    // Reuses the cached list unless no search has run yet or forceSearch is true. A new search
    // also resets ProcessedDateTime to the current local time.
    if (_relations == null || forceSearch)
    {
      IList<RelationData> foundRelations = [];
      foreach (var inputObject in InputObjects)
      {
        // The recursion increments level as soon as it enters, so direct children of an input
        // object get level 1 and grandchildren get level 2.
        int level = 0;
        foreach (var childObjectRel in inputObject.Children)
        {
          SearchChildAndChildren(RelationTypeFilter, RelationFilter, ClassFilter, SubClassFilter, childObjectRel, foundRelations, level, inputObject);
        }
      }

      _relations = [.. foundRelations.OrderBy(x => x.Child.PublicId)];

      ProcessedDateTime = DateTime.Now;
    }

    return _relations;
  }

  public override string ToString()
  {
    return "ChildRelationsData";
  }

  /// <summary>
  /// Depth-first walk over one relation. A relation type that differs from the type filter, or a
  /// mismatch with a set relation filter, stops this branch. Class and subclass filters only decide
  /// whether the child is recorded; its children are still searched. A child already recorded, for
  /// example C reached through both B1 and B2, gains the second parent, and its subtree is not
  /// walked again.
  /// </summary>
  private static void SearchChildAndChildren(IRelationTypeDef relationTypeFilter, IRelationDef relationFilter, IClassDef classFilter, ISubClassDef subClassFilter, IObjectRel childObjectRel, IList<RelationData> relations, int level, IObject inputObject)
  {
    level++;
    var child = childObjectRel.Child;

    if (childObjectRel.Meta.RelationTypeDef.MetaId != relationTypeFilter.MetaId)
    {
      return;
    }

    if (relationFilter != null && childObjectRel.MetaId != relationFilter.MetaId)
    {
      return;
    }

    if (classFilter == null || child.ClassId == classFilter.MetaId)
    {
      if (subClassFilter == null || child.SubClassId == subClassFilter.MetaId)
      {
        // Matching is by ObjectId across all input objects, so each child gets one entry, which
        // keeps the level and input object of its first visit.
        var existingRelation = relations.FirstOrDefault(rd => rd.Child.ObjectId == child.ObjectId);
        if (existingRelation != null)
        {
          existingRelation.Parents.Add(childObjectRel.Parent);
          return;
        }
        else
        {
          relations.Add(new RelationData(child, childObjectRel.Parent, level, childObjectRel.Meta.ChildText, inputObject));
        }
      }
    }
    foreach (var childrenRel in child.Children)
    {
      SearchChildAndChildren(relationTypeFilter, relationFilter, classFilter, subClassFilter, childrenRel, relations, level, inputObject);
    }
  }
}
