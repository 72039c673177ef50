/*
 * One child found by ChildRelationsData, with its parents, depth, relation text and the input
 * object it was reached from. Like ChildRelationsData, each entity has a stored id used for XML.
 * The id getters prefer the live object and fall back to the stored id, or to -1.
 */
using Zentafen.Db.Common;
using System.Xml.Serialization;

namespace Zentafen.ProjectConversion.Tables;

[Serializable]
public class RelationData
{
  private int? _childId;
  private List<int> _parentIds;
  private int? _inputObjectId;

  public RelationData()
  {
    _parentIds = [];
  }

  public RelationData(IObject child, IObject parent, int level, string relText, IObject inputObject)
  {
    Child = child;
    // Starts with the single parent that led here. ChildRelationsData adds further parents found
    // on other paths.
    Parents = [parent];
    Level = level;
    RelationText = relText;
    InputObject = inputObject;
    _parentIds = [];
  }

  [XmlIgnore]
  public IObject Child { get; private set; }
  public int ChildId
  {
    get { return Child?.ObjectId ?? _childId ?? -1; }
    set { _childId = value; }
  }

  [XmlIgnore]
  public IList<IObject> Parents { get; private set; }
  public List<int> ParentIds
  {
    // The parameterless constructor leaves Parents null, so deserialized instances return the
    // stored ids.
    get { return Parents == null ? _parentIds : Parents.Select(obj => obj.ObjectId).ToList(); }
    set { _parentIds = value; }
  }
  public int Level { get; set; }
  public string RelationText { get; set; }

  [XmlIgnore]
  public IObject InputObject { get; set; }
  public int InputObjectId
  {
    get { return InputObject?.ObjectId ?? _inputObjectId ?? -1; }
    set { _inputObjectId = value; }
  }
}
