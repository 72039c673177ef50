// Ported from 027 (the old project model): the project's own copy, stored by DataContractSerializer.
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Zentafen.Db.Common;

namespace Zentafen.Project.Tables
{
  [DataContract(Name = "SummationGroup", Namespace = Defines.IntrasisNamespace)]
  [Serializable]
  public class SummationGroup
  {
    /// <summary>
    /// Stored ids: read by the id getters only while the matching entities are not loaded, and
    /// filled by deserialization or UnLoadEntities.
    /// </summary>
    private int? _groupByObjectId;
    private int? _groupByRelationDefId;
    private List<int> _groupedObjectIds;

    public SummationGroup()
    {
      LoadEntitiesNeeded = true;
    }
    
    /// <summary>
    /// Each entity constructor sets one grouping key, starts the group with a single grouped child
    /// and an empty SummedAttributes, and clears the flag since the entities are present.
    /// </summary>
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

    [DataMember]

    public int GroupByObjectId
    {
      // Same fallback as the other id getters: the loaded entity, else the stored id, else -1.
      get => GroupByObject?.ObjectId ?? _groupByObjectId ?? -1;
      set => _groupByObjectId = value;
    }
    
    [DataMember]
    
    public SummationSquare GroupBySquare { get; set; }
    
    [XmlIgnore]
    public IRelationDef GroupByRelationDef { get; set; }

    [DataMember]

    public int GroupByRelationDefId
    {
      get => GroupByRelationDef?.MetaId ?? _groupByRelationDefId ?? -1;
      set => _groupByRelationDefId = value;
    }

    [XmlIgnore]
    public List<IObject> GroupedObjects { get; set; }

    [DataMember]
    public List<int> GroupedObjectIds
    {
      // While GroupedObjects is set this returns a fresh list on each call, so changes to it are
      // lost; otherwise it returns the stored list itself.
      get => GroupedObjects?.Select(obj => obj.ObjectId).ToList() ?? _groupedObjectIds;
      set => _groupedObjectIds = value;
    }

    [DataMember]

    public SummedAttributes SummedAttributes { get; set; }

    [XmlIgnore]
    public bool LoadEntitiesNeeded { get; private set; }

    /// <summary>
    /// Raised because the serializer skips constructors and only the ids were read.
    /// </summary>
    [OnDeserialized]
    internal void OnDeserializedMethod(StreamingContext context)
    {
      LoadEntitiesNeeded = true;
    }

    public void LoadEntities(IDbSession dbSession)
    {
      if (!LoadEntitiesNeeded)
        return;

      // -1 is what the getter writes when there was no grouping object, so it is skipped rather
      // than looked up.
      if (_groupByObjectId.HasValue && _groupByObjectId.Value != -1)
        GroupByObject = dbSession.DbFacade.Get<IObject>(_groupByObjectId.Value);

      if (_groupByRelationDefId.HasValue && _groupByRelationDefId.Value != -1)
        GroupByRelationDef = dbSession.DbFacade.Get<IRelationDef>(_groupByRelationDefId.Value);
      
      // The grouped objects are rebuilt in the order of the stored ids, replacing any list already
      // set.
      GroupedObjects = new List<IObject>();
      foreach (int objId in _groupedObjectIds)
        GroupedObjects.Add(dbSession.DbFacade.Get<IObject>(objId));

      LoadEntitiesNeeded = false;
    }

    /// <summary>Keeps the ids of the loaded entities and drops the entities, before serializing.</summary>
    public void UnLoadEntities()
    {
      // Ids are captured before the entities are cleared so the getters keep returning them;
      // GroupBySquare and SummedAttributes are left as they are.
      if (GroupByObject != null) _groupByObjectId = GroupByObject.ObjectId;
      GroupByObject = null;
      if (GroupByRelationDef != null) _groupByRelationDefId = GroupByRelationDef.MetaId;
      GroupByRelationDef = null;
      if (GroupedObjects != null) _groupedObjectIds = GroupedObjects.Select(obj => obj.ObjectId).ToList();
      GroupedObjects = null;
      LoadEntitiesNeeded = true;
    }
  }
}
