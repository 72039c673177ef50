/*
 * Holds the saved state of a database view: the IDF file it shows, which class layers are
 * unselected, how visible each class's geometry is, and how each class is grouped.
 * DatabaseViewContent is written with DataContract serialization. ClassVisibility, ClassGrouping
 * and GroupAttribute are the records stored in its lists. AddUnselectedLayer,
 * RemoveUnselectedLayer and SetClassGroupings cope with collections left null by deserialization.
 * After a change, they notify through the base class using the static property-name constants.
 */
using Zentafen.Common;
using Zentafen.Db.Common;
using Zentafen.Translations;
using System;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Zentafen.Project;

[Serializable]
[DataContract(Name = "DatabaseViewContent", Namespace = "http://www.heritage.example/Intrasis")]
public class DatabaseViewContent : ProjectContent
{
    /// <summary>
    /// Property names passed to OnPropertyChanged. They come from nameof, so they follow a rename
    /// of the property.
    /// </summary>
    public static string UnselectedLayersProperty => nameof(UnselectedLayers);
    public static string ClassGroupingsProperty => nameof(ClassGroupings);

    /// <summary>
    /// Chains to the IdfFile constructor with null, so the base gets Strings.Untitled and
    /// IdfFileName stays null.
    /// </summary>
    public DatabaseViewContent() : this(null)
    {
        UnselectedLayers = [];
        VisibleClassLayers = [];
        ClassGroupings = [];
    }
    /// <summary>
    /// The base gets the file's FullName, or Strings.Untitled when no file is given. Only a
    /// non-null file sets IdfFileName.
    /// </summary>
    public DatabaseViewContent(IdfFile idfFile)
        : base(idfFile is not null ? idfFile.FullName : Strings.Untitled)
    {
        IdfFile = idfFile;
        if (idfFile is not null)
        {
            IdfFileName = idfFile.FileName;
        }
        UnselectedLayers = [];
        VisibleClassLayers = [];
        ClassGroupings = [];
    }
    
    /// <summary>
    /// Neither serializer writes this, so it is null after loading; only IdfFileName is saved.
    /// </summary>
    [XmlIgnore]
    [IgnoreDataMember]
    public IdfFile IdfFile { get; set; }
    
    [DataMember(Name = nameof(IdfFileName))]
    public string IdfFileName { get; set; }

    /// <summary>
    /// Holds the class ids whose layers are unselected. Being a set, it keeps each id once.
    /// </summary>
    [DataMember(Name = nameof(UnselectedLayers))]
    public HashSet<int> UnselectedLayers { get; set; }

    [DataMember(Name = nameof(VisibleClassLayers))]
    public List<ClassVisibility> VisibleClassLayers { get; set; }

    [DataMember(Name = nameof(ClassGroupings))]
    public List<ClassGrouping> ClassGroupings { get; set; }

    public void AddUnselectedLayer(int classDefMetaId)
    {
        // The set can be null after deserialization, because the constructors are not run then.
        UnselectedLayers ??= [];
        // HashSet.Add returns false for an id already present, so adding a duplicate raises no
        // notification.
        if (UnselectedLayers.Add(classDefMetaId))
        {
            OnPropertyChanged(UnselectedLayersProperty);
        }
    }

    public void RemoveUnselectedLayer(int classDefMetaId)
    {
        // The null-conditional call treats a null set like a set without the id: nothing is
        // removed and no notification is raised.
        if (UnselectedLayers?.Remove(classDefMetaId) == true)
        {
            OnPropertyChanged(UnselectedLayersProperty);
        }
    }

    public void SetClassGroupings(int classDefMetaId, GroupAttribute primary, GroupAttribute secondary)
    {
        // Same null guard as AddUnselectedLayer, because deserialization skips the constructors.
        ClassGroupings ??= [];
        // Removes at most one existing entry for the class. The break is required: removing from
        // the list inside foreach would make the next iteration throw InvalidOperationException.
        foreach (var grouping in ClassGroupings)
        {
            if (grouping.ClassId == classDefMetaId)
            {
                ClassGroupings.Remove(grouping);
                break;
            }
        }
        // The new entry is appended, so a regrouped class moves to the end of the list. The
        // notification is raised even when no entry was replaced.
        ClassGroupings.Add(new ClassGrouping(classDefMetaId, primary, secondary));
        OnPropertyChanged(ClassGroupingsProperty);
    }
}

/// <summary>
/// Contains visibility of a class and its existing geometry types.
/// </summary>
[Serializable]
[DataContract(Name = "ClassVisibility", Namespace = "http://www.heritage.example/Intrasis")]
public class ClassVisibility
{
    [DataMember(Name = nameof(ClassId))]
    public int ClassId { get; set; }
    [DataMember(Name = nameof(ClassVisible))]
    public bool ClassVisible { get; set; }
    [DataMember(Name = nameof(PointVisible))]
    public bool PointVisible { get; set; }
    [DataMember(Name = nameof(MultiPointVisible))]
    public bool MultiPointVisible { get; set; }
    [DataMember(Name = nameof(PolylinePointVisible))]
    public bool PolylinePointVisible { get; set; }
    [DataMember(Name = nameof(PolygonVisible))]
    public bool PolygonVisible { get; set; }
    [DataMember(Name = nameof(SquareVisible))]
    public bool SquareVisible { get; set; }
    [DataMember(Name = nameof(RasterVisible))]
    public bool RasterVisible { get; set; }


    /// <summary>
    /// Used by the serializer. All flags default to false and ClassId to 0, whereas the int
    /// constructor starts every flag as visible.
    /// </summary>
    public ClassVisibility()
    {
    }

    public ClassVisibility(int classId)
    {
        ClassId = classId;
        ClassVisible = true;
        PointVisible = true;
        MultiPointVisible = true;
        PolylinePointVisible = true;
        PolygonVisible = true;
        SquareVisible = true;
        RasterVisible = true;
    }

    /// <summary>
    /// LineString and MultiLineString share one flag. Any other type leaves every flag unchanged,
    /// so this method never sets SquareVisible, RasterVisible or ClassVisible.
    /// </summary>
    public void SetGeometryVisibility(Db.Common.Entities.GeometryType geomType, bool visible)
    {
        switch (geomType)
        {
            case Db.Common.Entities.GeometryType.Point:
                PointVisible = visible;
                break;
            case Db.Common.Entities.GeometryType.MultiPoint:
                MultiPointVisible = visible;
                break;
            case Db.Common.Entities.GeometryType.LineString:
            case Db.Common.Entities.GeometryType.MultiLineString:
                PolylinePointVisible = visible;
                break;
            case Db.Common.Entities.GeometryType.Polygon:
                PolygonVisible = visible;
                break;
            default:
                break;
        }
    }

    public bool GetVisibility(Db.Common.Entities.GeometryType geomType)
    {
        // Any geometry type without its own flag returns true, whatever the stored flags say.
        return geomType switch
        {
            Db.Common.Entities.GeometryType.Point => PointVisible,
            Db.Common.Entities.GeometryType.MultiPoint => MultiPointVisible,
            Db.Common.Entities.GeometryType.LineString or Db.Common.Entities.GeometryType.MultiLineString => PolylinePointVisible,
            Db.Common.Entities.GeometryType.Polygon => PolygonVisible,
            _ => true,
        };
    }
}

/// <summary>
/// Contain class ID and its grouping attributes where PrimaryGroupAttribute is the on beeing assigned.
/// SecondaryGroupAttribute can only have the value of UserGroupLevel1, the primary group in case the primary is UserGroupLevel2 or ParentClass.
/// </summary>
[Serializable]
[DataContract(Name = "ClassGrouping", Namespace = "http://www.heritage.example/Intrasis")]
public class ClassGrouping
{
    [DataMember(Name = nameof(ClassId))]
    public int ClassId { get; set; }
    [DataMember(Name = nameof(PrimaryGroupAttribute))]
    public GroupAttribute PrimaryGroupAttribute { get; set; }

    [DataMember(Name = nameof(SecondaryGroupAttribute))]
    public GroupAttribute SecondaryGroupAttribute { get; set; }

    public ClassGrouping() { }

    /// <summary>
    /// Reads primary.Type, so a null primary throws NullReferenceException.
    /// </summary>
    public ClassGrouping(int classDefMetaId, GroupAttribute primary, GroupAttribute secondary)
    {
        ClassId = classDefMetaId;
        PrimaryGroupAttribute = primary;
        // A UserGroupLevel1 primary also becomes the secondary and the secondary argument is
        // dropped. For example, primary (UserGroupLevel1, 7) with any secondary stores
        // (UserGroupLevel1, 7) in both properties.
        SecondaryGroupAttribute = primary.Type == GroupAttributeType.UserGroupLevel1 ? primary : secondary;
    }
}

/// <summary>
/// Pairs a GroupAttributeType with an attribute definition id. The parameterless constructor exists
/// for the serializer.
/// </summary>
[Serializable]
[DataContract(Name = "GroupAttribute", Namespace = "http://www.heritage.example/Intrasis")]
public class GroupAttribute
{
    [DataMember(Name = nameof(Type))]
    public GroupAttributeType Type { get; set; }
    [DataMember(Name = nameof(AttributeDefId))]
    public int AttributeDefId { get; set; }

    public GroupAttribute() { }

    public GroupAttribute(GroupAttributeType type, int attributeDefId)
    {
        Type = type;
        AttributeDefId = attributeDefId;
    }
}
