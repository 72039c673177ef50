// Ported from 027 (the old project model): the project's own copy, stored by DataContractSerializer.
using System;
using System.Runtime.Serialization;
using System.Diagnostics;
using System.Xml.Serialization;
using Zentafen.Db.Common;

namespace Zentafen.Project.Tables
{
  /// <summary>
  /// Only the DataMember properties are written: the three ids, Square and
  /// HaveMultipleParentRelations; the loaded entities are not, so they must be restored with
  /// LoadEntities after reading.
  /// </summary>
  [DataContract(Name = "ObjectSummationData", Namespace = Defines.IntrasisNamespace)]
  [Serializable]
  public class ObjectSummationData
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int? _childId;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int? _parentId;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int? _relationDefId;

    /// <summary>
    /// Leaves all entities null; the flag tells LoadEntities to resolve whatever ids get set
    /// afterwards.
    /// </summary>
    public ObjectSummationData()
    {
      LoadEntitiesNeeded = true;
    }
    
    /// <summary>
    /// The entity constructors clear the flag because the entities are already present; unused ones
    /// stay null, so their ids read -1.
    /// </summary>
    public ObjectSummationData(IObject child, IObject parent)
    {
      Child = child;
      Parent = parent;
      LoadEntitiesNeeded = false;
    }
    
    public ObjectSummationData(IObject child, SummationSquare square)
    {
      Child = child;
      Square = square;
      LoadEntitiesNeeded = false;
    }
    
    public ObjectSummationData(IObject child, IObject parent, IRelationDef relationDef)
    {
      Child = child;
      Parent = parent;
      RelationDef = relationDef;
      LoadEntitiesNeeded = false;
    }
    
    [XmlIgnore]
    public IObject Child { get; private set; }
    
    [DataMember]
    
    public int ChildId
    {
      // A loaded Child wins over the stored id, and -1 means neither is known; the setter only
      // changes the stored id, so it has no visible effect while Child is set. Example: Child with
      // ObjectId 7 and stored id 3 reads 7.
      get => Child?.ObjectId ?? _childId ?? -1;
      set => _childId = value;
    }

    [XmlIgnore]
    public IObject Parent { get; private set; }
    
    [DataMember]
    
    public int ParentId
    {
      get => Parent?.ObjectId ?? _parentId ?? -1;
      set => _parentId = value;
    }

    [DataMember]

    public SummationSquare Square { get; set; }
    
    [XmlIgnore]
    public IRelationDef RelationDef { get; private set; }
    
    [DataMember]
    
    public int RelationDefId
    {
      get => RelationDef?.MetaId ?? _relationDefId ?? -1;
      set => _relationDefId = value;
    }

    [XmlIgnore]
    public bool LoadEntitiesNeeded { get; private set; }

    /// <summary>
    /// DataContractSerializer runs no constructor, so the flag is raised here to make the next
    /// LoadEntities resolve the ids just read.
    /// </summary>
    [OnDeserialized]
    internal void OnDeserializedMethod(StreamingContext context)
    {
      LoadEntitiesNeeded = true;
    }

    /// <summary>
    /// Set when several parents on the same relation level were found for the child; the first
    /// one was used.
    /// </summary>
    [DataMember]
    public bool HaveMultipleParentRelations { get; set; }

    /// <summary>
    /// Loads the child, parent and relation from their ids; false when one of them is no longer
    /// in the database.
    /// </summary>
    public bool LoadEntities(IDbSession dbSession)
    {
      // Once loaded, nothing is fetched again and the result is true.
      if (!LoadEntitiesNeeded)
        return true;

      // Only stored ids are looked up; an entity given to a constructor with no stored id is kept
      // as it is.
      if (_childId.HasValue)
        Child = dbSession.DbFacade.Get<IObject>(_childId.Value);
      
      if (_parentId.HasValue)
        Parent = dbSession.DbFacade.Get<IObject>(_parentId.Value);

      if (_relationDefId.HasValue)
        RelationDef = dbSession.DbFacade.Get<IRelationDef>(_relationDefId.Value);
      
      // The flag is cleared even when a lookup found nothing, so a second call returns true
      // without retrying.
      LoadEntitiesNeeded = false;
      return (!_childId.HasValue || Child != null) && (!_parentId.HasValue || Parent != null) &&
             (!_relationDefId.HasValue || RelationDef != null);
    }

    /// <summary>Keeps the ids of the loaded entities and drops the entities, before serializing.</summary>
    public void UnLoadEntities()
    {
      // Each id is copied before its entity is dropped, since afterwards the getter can only fall
      // back to the stored id.
      if (Child != null) _childId = Child.ObjectId;
      Child = null;
      if (Parent != null) _parentId = Parent.ObjectId;
      Parent = null;
      if (RelationDef != null) _relationDefId = RelationDef.MetaId;
      RelationDef = null;
      LoadEntitiesNeeded = true;
    }

    public override string ToString()
    {
      // Missing parent or child parts render empty, while ChildId always prints a number, -1 when
      // unknown.
      return Parent?.PublicId + ", " + Parent?.ClassName + ", " + ChildId + ", " + Child?.ClassName + ", " + Child?.SubClassName;
    }
  }
}
