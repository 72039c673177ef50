/*
 * Holds the serializable settings for a graph of one object: its public id, a relation type
 * definition id, a relation definition id and a relation mode. The constructor that takes an
 * object sets the mode to Object and picks the relation type from the object's first child
 * relation, else its first parent relation, else its class's first child rule, else its first
 * parent rule. If none of these exist, the id stays -1. Each setter raises a property-changed
 * notification only when the value really differs.
 */
using Zentafen.Db.Common;
using Zentafen.Geometry;
using System;
using System.Linq;
using System.Runtime.Serialization;
using Zentafen.Translations;

namespace Zentafen.Project;
[Serializable]
[DataContract(Name = "GraphContent", Namespace = "http://www.zalmerex.se/Intrasis")]
public class GraphContent : ProjectContent
{
    public static string ObjectPublicIdProperty => nameof(ObjectPublicId);
    public static string RelationTypeDefIdProperty => nameof(RelationTypeDefId);
    public static string RelationDefIdProperty => nameof(RelationDefId);
    public static string GraphRelationModeProperty => nameof(GraphRelationMode);

    /// <summary>
    /// -1 marks an id that has not been chosen; RelationDefId is still -1 after either constructor.
    /// </summary>
    private int _objectPublicId = -1;
    private int _relationTypeDefId = -1;
    private int _relationDefId = -1;
    private GraphRelationMode _graphRelationMode;

    /// <summary>
    /// Leaves every id at -1, the mode at its default and CreationDate at DateTime's default value.
    /// </summary>
    public GraphContent() : base(Strings.Unknown) { }

    public GraphContent(IObject obj) : base(string.Format(Strings.Graph_0, obj.DisplayName()))
    {
        ObjectPublicId = obj.PublicId;
        GraphRelationMode = GraphRelationMode.Object;

        if (obj.Children.Any())
        {
            RelationTypeDefId = obj.Children.First().Meta.RelationTypeDef.MetaId;
        }
        else if (obj.Parent.Any())
        {
            RelationTypeDefId = obj.Parent.First().Meta.RelationTypeDef.MetaId;
        }
        else if (obj.Class.RelationRulesByChild.Any())
        {
            RelationTypeDefId = obj.Class.RelationRulesByChild.First().MetaId;
        }
        else if (obj.Class.RelationRulesByParent.Any())
        {
            RelationTypeDefId = obj.Class.RelationRulesByParent.First().MetaId;
        }

        // Local time, and set only in this constructor.
        CreationDate = DateTime.Now;
    }

    [DataMember]
    public int ObjectPublicId
    {
        get { return _objectPublicId; }
        set
        {
            // Returning early means assigning the same value twice raises no change notification.
            if (_objectPublicId == value) { return; }
            _objectPublicId = value;
            OnPropertyChanged(ObjectPublicIdProperty);
        }
    }
    [DataMember]
    public int RelationTypeDefId
    {
        get { return _relationTypeDefId; }
        set
        {
            if (_relationTypeDefId == value) { return; }
            _relationTypeDefId = value;
            OnPropertyChanged(RelationTypeDefIdProperty);
        }
    }
    [DataMember]
    public int RelationDefId
    {
        get { return _relationDefId; }
        set
        {
            if (_relationDefId == value) { return; }
            _relationDefId = value;
            OnPropertyChanged(RelationDefIdProperty);
        }
    }
    [DataMember]
    public GraphRelationMode GraphRelationMode
    {
        get { return _graphRelationMode; }
        set
        {
            if (_graphRelationMode == value) { return; }
            _graphRelationMode = value;
            OnPropertyChanged(GraphRelationModeProperty);
        }
    }

    [DataMember]
    public DateTime CreationDate { get; set; }
}
