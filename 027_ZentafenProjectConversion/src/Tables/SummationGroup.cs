/*
 * Collects the objects summed under one key, together with their SummedAttributes totals; the key
 * is a parent object, a SummationSquare or a relation definition. Each constructor starts the
 * group with a single child. The grouped objects and key entities are XML-ignored and serialized
 * as ids, and LoadEntities restores them after deserialization.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Zentafen.Db.Common;

namespace Zentafen.ProjectConversion.Tables
{
  [Serializable]
  public class SummationGroup
  {
    private int? _groupByObjectId;
    private int? _groupByRelationDefId;
    private List<int> _groupedObjectIds;

    public SummationGroup()
    {
      LoadEntitiesNeeded = true;
    }
    
    public SummationGroup(IObject parent, IObject child)
    {
      GroupByObject = parent;
      GroupedObjects = new List<IObject> { child };
      SummedAttributes = new SummedAttributes();
      LoadEntitiesNeeded = false;
    }

    public SummationGroup(SummationSquare square, IObject child)
    {
      GroupBySquare = square;
      GroupedObjects = new List<IObject> { child };
      SummedAttributes = new SummedAttributes();
      LoadEntitiesNeeded = false;
    }

    public SummationGroup(IRelationDef relationDef, IObject child)
    {
      GroupByRelationDef = relationDef;
      GroupedObjects = new List<IObject> { child };
      SummedAttributes = new SummedAttributes();
      LoadEntitiesNeeded = false;
    }
    
    [XmlIgnore]
    public IObject GroupByObject { get; set; }

    public int GroupByObjectId
    {
      get => GroupByObject?.ObjectId ?? _groupByObjectId ?? -1;
      set => _groupByObjectId = value;
    }
    
    public SummationSquare GroupBySquare { get; set; }
    
    [XmlIgnore]
    public IRelationDef GroupByRelationDef { get; set; }

    public int GroupByRelationDefId
    {
      get => GroupByRelationDef?.MetaId ?? _groupByRelationDefId ?? -1;
      set => _groupByRelationDefId = value;
    }

    [XmlIgnore]
    public List<IObject> GroupedObjects { get; set; }

    public List<int> GroupedObjectIds
    {
      get => GroupedObjects?.Select(obj => obj.ObjectId).ToList() ?? _groupedObjectIds;
      set => _groupedObjectIds = value;
    }

    public SummedAttributes SummedAttributes { get; set; }

    [XmlIgnore]
    public bool LoadEntitiesNeeded { get; private set; }

    public void LoadEntities(SessionBase dbSession)
    {
      if (!LoadEntitiesNeeded)
        return;

      // The Id getters return -1 when no entity is set, so a square- or relation-keyed group
      // round-trips with -1 here. Skipping -1 avoids a fetch for that id and leaves that key null.
      if (_groupByObjectId.HasValue && _groupByObjectId.Value != -1)
        GroupByObject = dbSession.DbFacade.Get<IObject>(_groupByObjectId.Value);

      if (_groupByRelationDefId.HasValue && _groupByRelationDefId.Value != -1)
        GroupByRelationDef = dbSession.DbFacade.Get<IRelationDef>(_groupByRelationDefId.Value);
      
      // GroupedObjects is rebuilt in stored id order; _groupedObjectIds must be non-null here.
      GroupedObjects = new List<IObject>();
      foreach (int objId in _groupedObjectIds)
        GroupedObjects.Add(dbSession.DbFacade.Get<IObject>(objId));

      LoadEntitiesNeeded = false;
    }
  }
}
