/*
 * Keeps a child-relations search: the input objects, up to four filters and the list of related
 * children found. It can serialize the input objects and filters as ids and reload them as
 * entities. LoadEntities must resolve the stored ids through a database session before
 * GetChildRelations, which iterates InputObjects. UnLoadEntities writes the ids back and drops the
 * entities. The search walks each input object's children depth-first through the static
 * SearchChildAndChildren, which tracks path, finished and loop ids in static sets shared by all
 * instances and reset at each search start. Results are cached together with the time they were
 * made.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.Serialization;
using System.Windows;
using Zentafen.Db.Common;
using Zentafen.SystemUtils;
using Zentafen.Translations;
using Zentafen.UIBase.Dialogs.Service;

namespace Zentafen.Project.Tables;

[Serializable]
[DataContract(Name = "ChildRelationsData", Namespace = Defines.IntrasisNamespace)]
public class ChildRelationsData
{
  /// <summary>
  /// Cached search result, sorted by child PublicId, and null until the first search.
  /// </summary>
  private IList<RelationData> _relations;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private List<int>? _inputObjectIds;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private int? _relationTypeFilterMetaId;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private int? _relationFilterMetaId;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private int? _classFilterMetaId;

  [DebuggerBrowsable(DebuggerBrowsableState.Never)]
  private int? _subClassFilterMetaId;

  /// <summary>
  /// Minutes a cached result counts as fresh in GetChildRelations.
  /// </summary>
  private static int MaxAgeToIgnoreForceSearch = 2; // Minutes

  public ChildRelationsData() : this(true)
  {
    // This constructor is used for serialization.
    LoadEntitiesNeeded = true;
  }

  public ChildRelationsData(bool loadEntities)
  {
    LoadEntitiesNeeded = loadEntities;
    ChildRelGuid = Guid.NewGuid();
  }

  /// <summary>
  /// DataContract deserialization runs no constructor, so the load flag is set here. ChildRelGuid
  /// is not a data member, so after such reading it is empty and gets a new value.
  /// </summary>
  [OnDeserialized]
  internal void OnDeserializedMethod(StreamingContext context)
  {
    LoadEntitiesNeeded = true;
    if (ChildRelGuid.Equals(Guid.Empty))
    {
      ChildRelGuid = Guid.NewGuid();
    }
  }

  [System.Xml.Serialization.XmlIgnore]
  public Guid ChildRelGuid { get; set; }
  [DataMember(IsRequired = false)]
  public bool InputObjectIsMissing { get; set; }
  [System.Xml.Serialization.XmlIgnore]
  public IList<IObject> InputObjects { get; set; }
  [DataMember]
  public List<int>? InputObjectIds
  {
    // Loaded objects win over stored ids. Before LoadEntities or after UnLoadEntities, the stored
    // list is returned.
    get => InputObjects != null ? InputObjects.Select(obj => obj.ObjectId).ToList() : _inputObjectIds;
    set => _inputObjectIds = value;
  }
  [System.Xml.Serialization.XmlIgnore]
  public IRelationTypeDef RelationTypeFilter { get; set; }
  [DataMember]
  public int RelationTypeFilterMetaId
  {
    // Fallback order: the loaded definition, then the stored id, then -1 when neither exists. The
    // three filter ids below work the same way.
    get => RelationTypeFilter?.MetaId ?? _relationTypeFilterMetaId ?? -1;
    set => _relationTypeFilterMetaId = value;
  }
  [System.Xml.Serialization.XmlIgnore]
  public IRelationDef RelationFilter { get; set; }
  [DataMember]
  public int RelationFilterMetaId
  {
    get => RelationFilter?.MetaId ?? _relationFilterMetaId ?? -1;
    set => _relationFilterMetaId = value;
  }
  [System.Xml.Serialization.XmlIgnore]
  public IClassDef ClassFilter { get; set; }
  [DataMember]
  public int ClassFilterMetaId
  {
    get => ClassFilter?.MetaId ?? _classFilterMetaId ?? -1;
    set => _classFilterMetaId = value;
  }
  [System.Xml.Serialization.XmlIgnore]
  public ISubClassDef SubClassFilter { get; set; }
  [DataMember]
  public int SubClassFilterMetaId
  {
    get => SubClassFilter?.MetaId ?? _subClassFilterMetaId ?? -1;
    set => _subClassFilterMetaId = value;
  }
  [DataMember]
  public string InputTableName { get; set; }
  [System.Xml.Serialization.XmlIgnore]
  public DateTime ProcessedDateTime { get; private set; }
  [System.Xml.Serialization.XmlIgnore]
  public string ProcessedDateTimeString
  {
    get
    {
      // Reading this string runs the whole search when nothing is cached, including the loop
      // message dialog.
      if (_relations == null) GetChildRelations();
      return ProcessedDateTime.ToShortDateString() + " " + ProcessedDateTime.ToShortTimeString();
    }
  }
  [System.Xml.Serialization.XmlIgnore]
  public bool LoadEntitiesNeeded { get; private set; }

  public void LoadEntities(IDbSession dbSession)
  {
    // Runs once per load: after success the flag is false until UnLoadEntities or deserialization
    // sets it again. Once an input object was missing, loading is never retried.
    if (!LoadEntitiesNeeded) return;
    if (InputObjectIsMissing) return;

    InputObjects = new List<IObject>();
    // The stored ids must be set; the InputObjectIds setter writes them into this backing field.
    foreach (var id in _inputObjectIds!)
    {
      var obj = dbSession.DbFacade.Get<IObject>(id);
      // The first id that no longer resolves stops the load. The message is shown, InputObjects is
      // emptied and the missing flag is set, while LoadEntitiesNeeded stays true and the filters
      // are not loaded.
      if (obj == null)
      {
        ShowInputObjectMissingMessage();
        InputObjects = new List<IObject>();
        InputObjectIsMissing = true;
        return;
      }

      InputObjects.Add(obj);
    }

    // A filter is looked up only when an id was stored for it. A filter without a stored id keeps
    // its current value.
    if (_relationTypeFilterMetaId != null)
      RelationTypeFilter =
        dbSession.DbFacade.Get<IRelationTypeDef>((int)_relationTypeFilterMetaId);
    if (_relationFilterMetaId != null)
      RelationFilter = dbSession.DbFacade.Get<IRelationDef>((int)_relationFilterMetaId);
    if (_classFilterMetaId != null)
      ClassFilter = dbSession.DbFacade.Get<IClassDef>((int)_classFilterMetaId);
    if (_subClassFilterMetaId != null)
      SubClassFilter = dbSession.DbFacade.Get<ISubClassDef>((int)_subClassFilterMetaId);

    LoadEntitiesNeeded = false;
  }

  public void UnLoadEntities()
  {
    // Ids are taken from the loaded objects before those are dropped. Without loaded objects the
    // stored ids are kept.
    _inputObjectIds = InputObjects?.Select(obj => obj.ObjectId).ToList() ?? _inputObjectIds;
    InputObjects = null;
    if (RelationTypeFilter != null) _relationTypeFilterMetaId = RelationTypeFilter.MetaId;
    RelationTypeFilter = null;
    if (RelationFilter != null) _relationFilterMetaId = RelationFilter.MetaId;
    RelationFilter = null;
    if (ClassFilter != null) _classFilterMetaId = ClassFilter.MetaId;
    ClassFilter = null;
    if (SubClassFilter != null) _subClassFilterMetaId = SubClassFilter.MetaId;
    SubClassFilter = null;

    LoadEntitiesNeeded = true;
  }

  public IList<RelationData> GetChildRelations() { return GetChildRelations(false); }
    
  public IList<RelationData> GetChildRelations(bool forceSearch)
  {
    // With forceSearch false, a cached list is returned whatever its age. Within
    // MaxAgeToIgnoreForceSearch minutes it returns here; later the search condition below is false
    // as well.
    if (!forceSearch && _relations != null)
    {
      if (ProcessedDateTime.AddMinutes(MaxAgeToIgnoreForceSearch) > DateTime.Now) return _relations;
    }

    if (_relations == null | forceSearch)
    {
      // The static sets are shared with every instance, so they are cleared before each search.
      // _doneObjectIds then carries over between input objects within one search.
      _previousObjectIds = null;
      _doneObjectIds = null;
      _loopChilds = null;
      IList<RelationData> relations = new List<RelationData>();
      foreach (var inputObject in InputObjects)
      {
        // Level 0 is the input object. SearchChildAndChildren increments before recording, so
        // direct children get level 1.
        int level = 0;
        foreach (var childObjectRel in inputObject.Children)
        {
          SearchChildAndChildren(RelationTypeFilter, RelationFilter, ClassFilter, SubClassFilter, childObjectRel, relations, level,
            inputObject);
        }
      }

      // Only the first loop id is shown, even when several were found.
      if (_loopChilds is { Count: > 0 })
      {
        Kernel32.DebugLog("_loopChilds.Count: {0} Culprit# {1}", _loopChilds.Count, _loopChilds.First());
        var m1 = string.Format(Strings.Object_0_IsCausing_a_RelationLoop_PleaseCorrectYourData,
          _loopChilds.First());
        DialogService.Instance.ShowMessage(m1, Strings.RelationLoopDetected);
      }

      // ProcessedDateTime stamps the time this cached list was made.
      _relations = relations.OrderBy(x => x.Child.PublicId).ToList();
      ProcessedDateTime = DateTime.Now;
    }

    return _relations;
  }

  public override string ToString() { return "ChildRelationsData"; }

  /// <summary>
  /// Sets of PublicIds: those on the current descent path, those whose subtrees were fully walked,
  /// and those found again on their own path.
  /// </summary>
  private static HashSet<int>? _previousObjectIds;
  private static HashSet<int>? _doneObjectIds;
  private static HashSet<int>? _loopChilds;

  public void ShowInputObjectMissingMessage()
  {
    DialogService.Instance.ShowMessageBox(null,
      Strings.InputObjectForChildRelationsSearchNoLongerExistInTheDatabase,
      Strings.Intrasis, MessageBoxButton.OK, MessageBoxImage.Information);
  }

  /// <summary>
  /// Walks down depth-first. Each child reached through a matching relation is recorded once.
  /// Children are descended into once per search. A child met again on its own path is reported
  /// as a loop and not descended into.
  /// </summary>
  private static void SearchChildAndChildren(IRelationTypeDef relationTypeFilter, IRelationDef? relationFilter, IClassDef? classFilter, ISubClassDef? subClassFilter,
    IObjectRel childObjectRel, IList<RelationData> relations, int level, IObject inputObject)
  {
    _previousObjectIds ??= new HashSet<int>();

    level++;
    var childObject = childObjectRel.Child;
    // A relation failing the type or relation filter ends the branch. A child failing the class or
    // subclass filter is only not recorded, and the walk goes on below it. The relation type
    // filter must be set.
    if (childObjectRel.Meta.RelationTypeDef.MetaId != relationTypeFilter.MetaId
        || (relationFilter != null && childObjectRel.MetaId != relationFilter.MetaId)) return;

    if (classFilter == null || childObject.ClassId == classFilter.MetaId)
    {
      if (subClassFilter == null || childObject.SubClassId == subClassFilter.MetaId)
      {
        // A child already recorded gains this parent and is not walked again. Example: A→B, A→C,
        // B→D and C→D from input A record B and C at level 1, and D once at level 2 with Parents
        // [B, C].
        var rel = relations.FirstOrDefault(rd => rd.Child.ObjectId == childObject.ObjectId);
        if (rel != null)
        {
          rel.Parents.Add(childObjectRel.Parent);
          return;
        }
        else
          relations.Add(new RelationData(childObject, childObjectRel.Parent, level, childObjectRel.Meta.ChildText, inputObject));
      }
    }


    // Only ids on the current path count as a loop. A shared descendant reached again through
    // another branch is not walked a second time.
    if (_previousObjectIds.Contains(childObject.PublicId))
    {
      Kernel32.DebugLog("Found loop! child# {0}, Name: {1}, Class: {2}",
        childObject.PublicId, childObject.Name ?? "", childObject.ClassName);
      _loopChilds ??= new HashSet<int>();
      _loopChilds.Add(childObject.PublicId);
    }
    else if (_doneObjectIds == null || !_doneObjectIds.Contains(childObject.PublicId))
    {
      // The id stays on the path only while its children are walked. It then moves to the done
      // set, so other branches skip its subtree.
      _previousObjectIds.Add(childObject.PublicId);
      foreach (var childRel in childObject.Children)
      {
        SearchChildAndChildren(relationTypeFilter, relationFilter, classFilter, subClassFilter, childRel, relations, level, inputObject);
      }
      _previousObjectIds.Remove(childObject.PublicId);
      (_doneObjectIds ??= new HashSet<int>()).Add(childObject.PublicId);
    }
  }
}
