// Ported from 027 (the old project model): the project's own copy, stored by DataContractSerializer.
using System;
using System.Runtime.Serialization;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using Zentafen.Db.Common;

namespace Zentafen.Project.Tables
{
  [DataContract(Name = "SummedAttributes", Namespace = Defines.IntrasisNamespace)]
  [Serializable]
  public class SummedAttributes : IEnumerable<SummedAttribute>
  {
    /// <summary>
    /// Keyed by each entry's AttributeDefId at the time it is added, so enumeration, GetByIndex and
    /// SummedAttributeList all run in ascending definition id.
    /// </summary>
    private SortedList<int, SummedAttribute> _slSummedAttributes;

    // The serializer runs no constructor, so the list is made before the members are read.
    [OnDeserializing]
    internal void OnDeserializingMethod(StreamingContext context)
    {
      _slSummedAttributes = new SortedList<int, SummedAttribute>();
    }
    
    public SummedAttributes()
    {
      _slSummedAttributes = new SortedList<int, SummedAttribute>();
    }

    [XmlIgnore]
    public SummedAttribute this[int attributeDefId]
    {
      // A missing definition id gives null rather than throwing.
      get => _slSummedAttributes.ContainsKey(attributeDefId) ? _slSummedAttributes[attributeDefId] : null;
    }

    [XmlElement(ElementName = "SummedAttributeList")]
    [DataMember]
    public List<SummedAttribute> SummedAttributeList
    {
      // A copy in key order; adding to the returned list does not add entries.
      get => _slSummedAttributes.Values.ToList();
      set
      {
        // Entries are added to those already held; two with the same AttributeDefId throw, and an
        // entry with neither Attribute nor stored id is keyed -1.
        foreach(var sa in value)
          _slSummedAttributes.Add(sa.AttributeDefId, sa);
      }
    }

    [XmlIgnore]
    public int Count { get => _slSummedAttributes.Count; }

    [XmlIgnore]
    public bool LoadEntitiesNeeded { get; private set; }
    
    public void Add(object obj)
    {
      // Anything that is not a SummedAttribute, null included, is ignored without error.
      SummedAttribute sumAttr = obj as SummedAttribute;
      
      if(sumAttr != null)
        _slSummedAttributes.Add(sumAttr.AttributeDefId, sumAttr);
    }

    public void LoadEntities(IDbSession dbSession)
    {
      if (!LoadEntitiesNeeded)
        return;
      
      // Delegates to each entry, which skips its own lookup unless its flag is set.
      foreach (SummedAttribute sumAttr in _slSummedAttributes.Values)
        sumAttr.LoadEntities(dbSession);
      
      LoadEntitiesNeeded = false;
    }

    public void Add(DefViewModel numAttr, double numValue)
    {
      // The new entry holds only a DefaultSum; a definition already present throws, so later sums
      // for it go through this[id] on the existing entry.
      SummedAttribute sumAttr = new SummedAttribute(numAttr);
      sumAttr.DefaultSum = numValue;
      _slSummedAttributes.Add(sumAttr.AttributeDefId, sumAttr);
    }
    
    public void Add(DefViewModel numAttr, string attributeValue, double numValue)
    {
      SummedAttribute sumAttr = new SummedAttribute(numAttr);
      // The new entry holds one value sum and DefaultSum 0.
      sumAttr.Add(attributeValue, numValue);
      _slSummedAttributes.Add(sumAttr.AttributeDefId, sumAttr);
    }

    public bool ContainsKey(int attributeDefId)
    {
      return _slSummedAttributes.ContainsKey(attributeDefId);
    }
    public bool TryGetValue(int attributeDefId, string attributeValue, out double sumValue)
    {
      sumValue = 0;
      if (!_slSummedAttributes.ContainsKey(attributeDefId))
        return false;

      // Null and '|' values are handled by SummedAttribute.TryGetValue.
      return _slSummedAttributes[attributeDefId].TryGetValue(attributeValue, out sumValue);
    }

    public bool TryGetDefaultValue(int attributeDefId, string attributeValue, out double sumValue)
    {
      sumValue = 0;
      if (!_slSummedAttributes.ContainsKey(attributeDefId))
        return false;

      // attributeValue is not read: the definition's DefaultSum is returned whenever the
      // definition is present.
      sumValue = _slSummedAttributes[attributeDefId].DefaultSum;
      return true;
    }

    public SummedAttribute GetByIndex(int index)
    {
      // Past the end, null is returned; the enumerator's Current relies on this.
      if (_slSummedAttributes.Count >= (index + 1))
        return _slSummedAttributes.Values[index];
           
      return null;
    }
    
    public IEnumerator<SummedAttribute> GetEnumerator()
    {
      return new SummedAttributeEnumerator(this);
    }
    
    IEnumerator IEnumerable.GetEnumerator()
    {
      return new SummedAttributeEnumerator(this);
    }
  }

  /// <summary>
  /// Walks the collection by index through GetByIndex, reading Count live on each step.
  /// </summary>
  class SummedAttributeEnumerator : IEnumerator<SummedAttribute>
  {
    private SummedAttributes _summedAttributes;

    internal SummedAttributeEnumerator(SummedAttributes summedAttributes)
    {
      _summedAttributes = summedAttributes;
      Position = -1;
    }
    public int Position { get; private set; }

    public SummedAttribute Current => _summedAttributes?.GetByIndex(Position);

    public void Dispose()
    {
      // After Dispose, Current reads null.
      _summedAttributes = null;
    }

    [XmlIgnore]
    object IEnumerator.Current => Current;

    public bool MoveNext()
    {
      // Pre-increment: the first call moves from -1 to 0, so the first item is at index 0.
      return (++Position < _summedAttributes.Count);
    }

    public void Reset()
    {
      Position = -1;
    }
  }
}
