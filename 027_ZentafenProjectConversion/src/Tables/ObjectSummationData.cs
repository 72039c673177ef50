/*
 * Records one child object's link to a summation target: a parent object, a SummationSquare, or a
 * parent with a relation definition. Object references exist twice: as live IObject or
 * IRelationDef entities excluded from XML, and as integer Id properties that are serialized. Each
 * Id getter prefers the live entity's id, then a stored id, then -1. Instances built from entities
 * need no loading. One created through the parameterless constructor holds only ids until
 * LoadEntities resolves them through the session's DbFacade.
 */
using System;
using System.Diagnostics;
using System.Xml.Serialization;
using Zentafen.Db.Common;

namespace Zentafen.ProjectConversion.Tables
{
  [Serializable]
  public class ObjectSummationData
  {
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int? _childId;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int? _parentId;
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private int? _relationDefId;

    public ObjectSummationData()
    {
      // Only ids can be present at this point, so entities must be fetched before Child, Parent or
      // RelationDef are non-null.
      LoadEntitiesNeeded = true;
    }
    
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
    
    public int ChildId
    {
      get => Child?.ObjectId ?? _childId ?? -1;
      set => _childId = value;
    }

    [XmlIgnore]
    public IObject Parent { get; private set; }
    
    public int ParentId
    {
      get => Parent?.ObjectId ?? _parentId ?? -1;
      set => _parentId = value;
    }

    public SummationSquare Square { get; set; }
    
    [XmlIgnore]
    public IRelationDef RelationDef { get; private set; }
    
    public int RelationDefId
    {
      get => RelationDef?.MetaId ?? _relationDefId ?? -1;
      set => _relationDefId = value;
    }

    [XmlIgnore]
    public bool LoadEntitiesNeeded { get; private set; }

    /// <summary>
    /// Fetches each entity whose id setter ran; an id that was never set leaves its entity null.
    /// The flag is cleared at the end, so a second call does nothing.
    /// </summary>
    public void LoadEntities(SessionBase dbSession)
    {
      if (!LoadEntitiesNeeded)
        return;

      if (_childId.HasValue)
        Child = dbSession.DbFacade.Get<IObject>(_childId.Value);
      
      if (_parentId.HasValue)
        Parent = dbSession.DbFacade.Get<IObject>(_parentId.Value);

      if (_relationDefId.HasValue)
        RelationDef = dbSession.DbFacade.Get<IRelationDef>(_relationDefId.Value);
      
      LoadEntitiesNeeded = false;
    }

    /// <summary>
    /// Fields of an unresolved Parent or Child, as for square-based entries, whose Parent
    /// is null, or before LoadEntities has run, are left empty.
    /// </summary>
    public override string ToString()
    {
      return Parent?.PublicId + ", " + Parent?.ClassName + ", " + ChildId + ", " + Child?.ClassName + ", " + Child?.SubClassName;
    }
  }
}
