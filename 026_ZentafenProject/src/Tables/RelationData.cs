/*
 * Holds one child found by a child-relations search: the child, every parent through which it was
 * reached, its depth, the relation text and the input object it came from. The object references
 * are not written out; ChildId, ParentIds and InputObjectId carry ids instead. Each id is taken
 * from the reference when present, else from the stored value, else -1 for the single ids.
 */
using System;
using System.Collections.Generic;
using Zentafen.Db.Common;
using Zentafen.Map.Utils;
using Zentafen.SystemUtils;
using System.Linq;
using System.Runtime.Serialization;

namespace Zentafen.Project.Tables;

[Serializable]
[DataContract(Name = "RelationData", Namespace = Defines.IntrasisNamespace)]
public class RelationData
{
  private int? _childId;
  private List<int>? _parentIds;
  private int? _inputObjectId;

  public RelationData()
  {
    // This constructor is used for serialization.
    _parentIds = new List<int>();
  }

  /// <summary>
  /// The deserialized parent ids are kept here. A list is created after members are set if none was read.
  /// </summary>
  [OnDeserialized]
  internal void OnDeserializedMethod(StreamingContext context)
  {
    // DataContract reading skips constructors, so without a ParentIds member in the data the list
    // would otherwise stay null.
    _parentIds ??= new List<int>();
  }

  public RelationData(IObject child, IObject parent, int level, string relText, IObject inputObject)
  {
    Child = child;
    Parents = new List<IObject> { parent };
    Level = level;
    RelationText = relText;
    InputObject = inputObject;
    _parentIds = new List<int>();
  }

  [System.Xml.Serialization.XmlIgnore]
  public IObject Child { get; private set; }

  [DataMember]
  public int ChildId
  {
    get => Child?.ObjectId ?? _childId ?? -1;
    set => _childId = value;
  }

  [System.Xml.Serialization.XmlIgnore]
  public IList<IObject> Parents { get; private set; }

  [DataMember]
  public List<int>? ParentIds
  {
    // Deserialized instances have no Parents, so the stored id list is returned. Live instances
    // report the parents' ObjectIds.
    get => Parents != null ? Parents.Select(obj => obj.ObjectId).ToList() : _parentIds;
    set => _parentIds = value;
  }

  [DataMember]
  public int Level { get; set; }
    
  [DataMember]
  public string RelationText { get; set; }
  [System.Xml.Serialization.XmlIgnore]
  public IObject InputObject { get; set; }
  [DataMember]
  public int InputObjectId
  {
    get => InputObject?.ObjectId ?? _inputObjectId ?? -1;
    set => _inputObjectId = value;
  }
}
