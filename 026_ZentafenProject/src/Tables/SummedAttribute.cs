// Ported from 027 (the old project model): the project's own copy, stored by DataContractSerializer.
using System;
using System.Runtime.Serialization;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Zentafen.Db.Common;

namespace Zentafen.Project.Tables
{
  [DataContract(Name = "SummedAttribute", Namespace = Defines.IntrasisNamespace)]
  [Serializable]
  public class SummedAttribute
  {
    /// <summary>
    /// Sums per attribute value text, kept sorted by key; a null value cannot be a key, so its sum
    /// lives in DefaultSum instead.
    /// </summary>
    private SortedList<string, double> _slAttributeSum;

    // The serializer runs no constructor, so the list is made before the members are read.
    [OnDeserializing]
    internal void OnDeserializingMethod(StreamingContext context)
    {
      _slAttributeSum = new SortedList<string, double>();
    }
    
    /// <summary>
    /// Stored attribute definition id, used by AttributeDefId while Attribute is not loaded.
    /// </summary>
    private int? _attributeId;

    public SummedAttribute()
    {
      _slAttributeSum = new SortedList<string, double>();
    }
    
    public SummedAttribute(DefViewModel attribute)
    {
      _slAttributeSum = new SortedList<string, double>();
      Attribute = attribute;
    }
    
    [XmlIgnore]
    public DefViewModel Attribute { get; set; }

    [DataMember]

    public int AttributeDefId
    {
      // The loaded Attribute's MetaId wins over the stored id; -1 when neither is known.
      get => Attribute?.MetaId ?? _attributeId ?? -1;
      set => _attributeId = value;
    }
    
    [DataMember]
    
    public double DefaultSum { get; set; }

    [XmlIgnore]
    public double this[string attributeValue]
    {
      // A null value writes DefaultSum; any other value overwrites an existing sum or adds a new
      // one, so repeats never throw here, unlike Add.
      set
      {
        if (attributeValue == null)
        {
          DefaultSum = value;
          return;
        }
        if (_slAttributeSum.ContainsKey(attributeValue))
          _slAttributeSum[attributeValue] = value;
        else
          _slAttributeSum.Add(attributeValue, value);
      }
      // An unknown value reads as 0 and is not added.
      get => attributeValue == null ? DefaultSum : (_slAttributeSum.ContainsKey(attributeValue) ? _slAttributeSum[attributeValue] : 0);
    }

    [XmlIgnore]
    public string[] AttributeValues { get => _slAttributeSum.Keys.ToArray(); }

    [DataMember]

    public List<NameDoubleValue> AttributeNameValues
    {
      // A copy in key order; changes to the returned list do not reach the sums.
      get => _slAttributeSum.Select(attrSum => new NameDoubleValue(attrSum.Key, attrSum.Value)).ToList();
      set
      {
        // Entries are added to what is already held, and a repeated name throws from
        // SortedList.Add.
        foreach (NameDoubleValue ndv in value)
          _slAttributeSum.Add(ndv.Name, ndv.Value);
      }
    }

    [XmlIgnore]
    public bool LoadEntitiesNeeded { get; private set; }

    /// <summary>
    /// Throws when the value already has a sum; the indexer overwrites instead.
    /// </summary>
    public void Add(string attributeValue, double numValue)
    {
      _slAttributeSum.Add(attributeValue, numValue);
    }
    
    public bool ContainsKey(string attributeValue)
    {
      return _slAttributeSum.ContainsKey(attributeValue);
    }

    public bool TryGetValue(string attributeValue, out double sumValue)
    {
      // A null value always succeeds with DefaultSum.
      if(attributeValue == null)
      {
        sumValue = DefaultSum;
        return true;
      }

      // A value joined with '|' sums every part that has an entry. Example: "a|b|c" with a = 2 and
      // c = 3 gives 5 and true; when no part matches, the whole string is looked up as one key
      // below.
      if (attributeValue.Contains('|'))
      {
        bool foundMatches = false;
        sumValue = 0;
        foreach (var val in attributeValue.Split('|').Where(attrValue => _slAttributeSum.ContainsKey(attrValue)))
        {
          _slAttributeSum.TryGetValue(val, out var conditionalSumValue);
          sumValue += conditionalSumValue;
          foundMatches = true;
        }
        if(foundMatches)
          return true;
      }
      
      return _slAttributeSum.TryGetValue(attributeValue, out sumValue);
    }
    
    public void LoadEntities(IDbSession dbSession)
    {
      if (!LoadEntitiesNeeded)
        return;

      if (_attributeId.HasValue)
      {
        IAttributeDef attrDef = dbSession.DbFacade.Get<IAttributeDef>(_attributeId.Value);
        // Attribute is rebuilt as a new DefViewModel from the definition's Definition and Label.
        Attribute = new DefViewModel(attrDef.Definition, attrDef.Label);
      }
      
      LoadEntitiesNeeded = false;
    }
  }

  [DataContract(Name = "NameDoubleValue", Namespace = Defines.IntrasisNamespace)]

  [Serializable]
  public class NameDoubleValue
  {
    public NameDoubleValue()
    {
    }

    public NameDoubleValue(string name, double value)
    {
      Name = name;
      Value = value;
    }
    
    [DataMember]
    
    public string Name { get; set; }
    
    [DataMember]
    
    public double Value { get; set; }
  }
}
