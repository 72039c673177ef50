/*
 * Holds the settings and results of one summation run. These are the class, subclass, relation and
 * filter attributes that select objects, the numerical attributes to sum, grouping options, output
 * flags, and the resulting SummationGroups and ObjectSummations. Each database entity has an
 * XML-ignored live property and a serialized Id property that falls back from the entity to a
 * stored id to -1, or, for lists, to the stored id list. After deserialization, LoadEntities turns
 * the stored ids back into entities and cascades into filter attributes, groups and object
 * summations.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Diagnostics;
using System.Linq;
using System.Xml.Serialization;
using Zentafen.Db.Common;
using Zentafen.SystemUtils;

namespace Zentafen.ProjectConversion.Tables
{
  [Serializable]
  public class SummationData
    {
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private int? _classId;
    
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
      private int? _subClassId;
    
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private int? _relationTypeDefId;
    
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private int? _relationDefId;
    
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
      private int? _summationInfoGroupDefId;
    
      [DebuggerBrowsable(DebuggerBrowsableState.Never)]
      private List<FilterAttribute> _numericalFilterAttributes;
      
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
      private List<int> _summationClassIds;
      
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
      private List<int> _summationSubClassIds;
           
      [DebuggerBrowsable(DebuggerBrowsableState.Never)] 
      private List<int> _filteredObjectIds;
      
      /// <summary>
      /// Shared by all instances in the process. Each constructor pre-increments it, so ids start
      /// at 1. SumDataId is not written to XML, so a deserialized instance gets a fresh id rather
      /// than its saved one.
      /// </summary>
      private static int _nextId;

      /// <summary>
      /// Used by the XML serializer; marks the instance as holding only ids until LoadEntities
      /// runs.
      /// </summary>
      public SummationData()
      {
        LoadEntitiesNeeded = true;
        SumDataId = ++_nextId;
      }

      /// <summary>
      /// The string argument is not read; it only selects this overload, which clears the loading
      /// flag so LoadEntities returns at once for this instance.
      /// </summary>
      public SummationData(string ignored)
      {
        LoadEntitiesNeeded = false;
        SumDataId = ++_nextId;
      }
      
      public delegate void ProgressChangedEventHandler(int progressPercentage, string format, params object[] args);

      public event ProgressChangedEventHandler ProgressChanged;

      public delegate void CurrentStepChangedEventHandler(string currentStepMessage);

      public event CurrentStepChangedEventHandler CurrentStepChanged;
      
      private void SetProgress(int progressPercentage, string format, params object[] args)
      {
        ProgressChanged?.Invoke(progressPercentage, format, args);
      }
      
      private void SetCurrentStep(string currentStepMessage)
      {
        CurrentStepChanged?.Invoke(currentStepMessage);
      }
      
      [XmlIgnore]
      public int SumDataId { get; }

      public DataTable FileData { get; set; }

      public string FileDataPath { get; set; }

      public int IdxZentafenId { get; set; }

      [XmlIgnore]
      public IClassDef Class { get; set; }

      public int ClassId
      {
        get => Class?.MetaId ?? _classId ?? -1;
        set => _classId = value;
      }

      [XmlIgnore]
      public ISubClassDef SubClass { get; set; }

      public int SubClassId
      {
        get => SubClass?.MetaId ?? _subClassId ?? -1;
        set => _subClassId = value;
      }

      [XmlIgnore]
      public IRelationTypeDef RelationType { get; set; }

      public int RelationTypeDefId
      {
        get => RelationType?.MetaId ?? _relationTypeDefId ?? -1;
        set => _relationTypeDefId = value;
      }

      [XmlIgnore]
      public IRelationDef Relation { get; set; }

      public int RelationDefId
      {
        get => Relation?.MetaId ?? _relationDefId ?? -1;
        set => _relationDefId = value;
      }

      public FilterAttribute FilterAttribute { get; set; }

      public List<FilterAttribute> AdditionalFilterAttributes { get; set; }

      [XmlIgnore]
      public List<DefViewModel> NumericalAttributes { get; set; }

      /// <summary>
      /// Returns null only when neither the stored list nor NumericalAttributes exists. Otherwise
      /// the stored list wins; if it is absent, it is built once from NumericalAttributes and
      /// cached, so later changes to NumericalAttributes are not reflected. Example: with the
      /// stored list null and two view models present, the first read converts both and keeps that
      /// two-item list.
      /// </summary>
      public List<FilterAttribute> NumericalFilterAttributes
      {
        get
        {
          return (_numericalFilterAttributes == null) && (NumericalAttributes == null)
            ? null
            : _numericalFilterAttributes ??
              (_numericalFilterAttributes = NumericalAttributes?.Select(dfVm => dfVm.AsFilterAttribute()).ToList());
        }
        set => _numericalFilterAttributes = value;
      }

      public ValueHandlingType ValueHandling { get; set; }

      public SummationType SummationType { get; set; }

      public int ObjectRepresentedByMoreThanOneGeoObject { get; set; }

      public List<SummationGroup> SummationGroups { get; set; }

      [XmlIgnore]
      public List<IClassDef> SummationClasses { get; set; }

      /// <summary>
      /// A non-null SummationClasses list is projected to its MetaIds on every read, giving a new
      /// list each time; otherwise the stored ids are returned as they are.
      /// </summary>
      public List<int> SummationClassIds
      {
        get => SummationClasses?.Select(cd => cd.MetaId).ToList() ?? _summationClassIds;
        set => _summationClassIds = value;
      }

      [XmlIgnore]
      public List<ISubClassDef> SummationSubClasses { get; set; }

      public List<int> SummationSubClassIds
      {
        get => SummationSubClasses?.Select(scd => scd.MetaId).ToList() ?? _summationSubClassIds;
        set => _summationSubClassIds = value;
      }

      [XmlIgnore]
      public IInfoGroupDef SummationInfoGroupDef { get; set; }

      public int SummationInfoGroupDefId
      {
        get => SummationInfoGroupDef?.MetaId ?? _summationInfoGroupDefId ?? -1;
        set => _summationInfoGroupDefId = value;
      }

      public double SummationCoordinateSquareSize { get; set; }

      public GeographicSummationType GeographicSummationType { get; set; }

      [XmlIgnore]
      public bool OutputLayer { get; set; }

      [XmlIgnore]
      public bool OutputTable { get; set; }

      [XmlIgnore]
      public bool OutputObjectTable { get; set; }

      [XmlIgnore]
      public IList<IObject> FilteredObjects { get; set; }
      
      /// <summary>
      /// Same precedence as SummationClassIds: live FilteredObjects map to their ObjectIds,
      /// otherwise the stored id list is returned, which may be null.
      /// </summary>
      public List<int> FilteredObjectIds
      {
        get => FilteredObjects?.Select(obj => obj.ObjectId).ToList() ?? _filteredObjectIds;
        set => _filteredObjectIds = value;
      }
      
      public List<ObjectSummationData> ObjectSummations { get; set; }

      [XmlIgnore]
      public bool LoadEntitiesNeeded { get; private set; }

      /// <summary>
      /// Resolves every stored id through dbSession.DbFacade and then loads nested objects; the
      /// flag guard makes repeat calls no-ops. SummationGroups, ObjectSummations and the three
      /// stored id lists are enumerated without a null check, so they must be set before this runs.
      /// </summary>
      public void LoadEntities(SessionBase dbSession)
      {
        if (!LoadEntitiesNeeded)
          return;

        if (_classId.HasValue)
          Class = dbSession.DbFacade.Get<IClassDef>(_classId.Value);
        
        if (_subClassId.HasValue)
          SubClass = dbSession.DbFacade.Get<ISubClassDef>(_subClassId.Value);
        
        if (_relationTypeDefId.HasValue)
          RelationType = dbSession.DbFacade.Get<IRelationTypeDef>(_relationTypeDefId.Value);
        
        if (_relationDefId.HasValue)
          Relation = dbSession.DbFacade.Get<IRelationDef>(_relationDefId.Value);
        
        // FilterAttribute and the entries in AdditionalFilterAttributes are resolved here.
        FilterAttribute?.LoadEntity(dbSession);
        if (AdditionalFilterAttributes != null)
          foreach (var addAttr in AdditionalFilterAttributes)
            addAttr?.LoadEntity(dbSession);

        // Each group and object summation keeps its own loading flag, so ones built from live
        // entities are skipped.
        foreach (var dg in SummationGroups)
        {
          dg.LoadEntities(dbSession);
        }
        
        // The live lists are replaced, not merged; afterwards SummationClassIds and
        // SummationSubClassIds read back the loaded entities' MetaIds.
        SummationClasses = new List<IClassDef>();
        foreach(var classId in _summationClassIds)
          SummationClasses.Add(dbSession.DbFacade.Get<IClassDef>(classId));
        
        SummationSubClasses = new List<ISubClassDef>();
        foreach(var subClassId in _summationSubClassIds)
          SummationSubClasses.Add(dbSession.DbFacade.Get<ISubClassDef>(subClassId));
        
        if (_summationInfoGroupDefId.HasValue)
          SummationInfoGroupDef = dbSession.DbFacade.Get<IInfoGroupDef>(_summationInfoGroupDefId.Value);
        
        FilteredObjects = new List<IObject>();
        foreach (var filteredObjectId in _filteredObjectIds)
        {
          FilteredObjects.Add(dbSession.DbFacade.Get<IObject>(filteredObjectId));
        }

        foreach (var objSum in ObjectSummations)
        {
          objSum.LoadEntities(dbSession);
        }
        
        // Numerical attributes travel in XML as filter attributes. Once their entities are loaded,
        // NumericalAttributes is rebuilt from them, while an empty or missing list leaves it
        // untouched.
        if ((_numericalFilterAttributes is { Count: > 0 }))
        {
          foreach(var nAttr in _numericalFilterAttributes)
            nAttr.LoadEntity(dbSession);
          
          NumericalAttributes = _numericalFilterAttributes.Select(fAttr => fAttr.AsDefViewModel()).ToList();
        }

        LoadEntitiesNeeded = false;
      }   
    }
}
